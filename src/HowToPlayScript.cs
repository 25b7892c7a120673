using UnityEngine;

public class HowToPlayScript : MonoBehaviour {

	// for having reference to actual class that create all the stuff mostly 3d.
	private StartEmptyScript mStartEmptyScript;

	public string downButtonImage;
	public string upButtonImage;

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void connectStartEmptyScript(StartEmptyScript startEmptyScript){
		mStartEmptyScript = startEmptyScript;
	}

	void OnMouseDown(){
		// The image names are Resources paths, so the sprites must live under a Resources folder.
		GetComponent<SpriteRenderer> ().sprite = Resources.Load<Sprite> (downButtonImage);
	}

	void OnMouseUp() {
		GetComponent<SpriteRenderer> ().sprite = Resources.Load<Sprite> (upButtonImage);

		// OnMouseUp also fires when the press started here but is released elsewhere. The click is
		// forwarded only after connectStartEmptyScript has been called.
		if( mStartEmptyScript != null ) {
			mStartEmptyScript.howToPlayButtonClicked();
		}
	}
}
