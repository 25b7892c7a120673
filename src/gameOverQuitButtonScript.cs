/*
 * Shows the down sprite while the button is pressed and the up sprite on release, loading each by
 * its path from Resources. On release it also tells the StartEmptyScript linked through
 * connectStartEmptyScript that game-over quit was clicked.
 */
using UnityEngine;

public class GameOverQuitButtonScript : MonoBehaviour {

	//Clickedstate
	public string downButtonImage;
	//Play state
	public string upButtonImage;
	
	//Connection to StartEmptyScript
	private StartEmptyScript mStartEmptyScript;

	void Start() 
	{
	}
		
	void Update () 
	{
	}
	
	//Call from StartEmptyScript
	public void connectStartEmptyScript(StartEmptyScript startEmptyScript)
	{
		mStartEmptyScript = startEmptyScript;
	}
	
	void OnMouseDown()
	{
		GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>(downButtonImage);
		
	}
	void OnMouseUp() 
	{
		GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>(upButtonImage);		
		
		// Until connectStartEmptyScript has run, a release only restores the up sprite.
		if(mStartEmptyScript != null)
		{
			mStartEmptyScript.gameOverQuitButtonClicked();
		}
	}
}
