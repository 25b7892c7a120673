/*
 * Swaps the button sprite on press and release, and on release forwards the click to the connected
 * StartEmptyScript's pause-quit handler.
 */
using UnityEngine;

public class PauseQuitScript : MonoBehaviour {

	private StartEmptyScript mStartEmptyScript;
	
	public string downButtonImage;
	public string upButtonImage;
	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	/// <summary>
	/// Until this is called, a release only swaps the sprite and triggers nothing.
	/// </summary>
	public void connectStartEmptyScript(StartEmptyScript startEmptyScript){
		mStartEmptyScript = startEmptyScript;
	}
	
	void OnMouseDown () {
		this.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>(downButtonImage);
	}
	
	void OnMouseUp (){
		
		this.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>(upButtonImage);
		
		if (mStartEmptyScript != null) {
			mStartEmptyScript.pauseQuitButtonClicked();
		}
	}
}
