using UnityEngine;

public class PauseScript : MonoBehaviour {


	
	private StartEmptyScript mStartEmptyScript;
	
	
	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	public void connectStartEmptyScript(StartEmptyScript startEmptyScript){
		mStartEmptyScript = startEmptyScript;
	}
	
	/// <summary>
	/// Acts on release only and has no pressed sprite. Nothing happens before
	/// connectStartEmptyScript is called.
	/// </summary>
	void OnMouseUp () {
		if (mStartEmptyScript != null) {
			mStartEmptyScript.pauseButtonClicked();
		}
		
	}
}
