/*
 * Swaps the button's sprite to downButtonImage while pressed and back to upButtonImage on release,
 * then tells the connected StartEmptyScript of the click; until connectStartEmptyScript is called,
 * only the sprite changes.
 */
using UnityEngine;

/// <summary>
/// The pause menu's continue button.
/// </summary>
public class ContinueScript : MonoBehaviour {

	private StartEmptyScript mStartEmptyScript;

	public string downButtonImage;
	public string upButtonImage;

	public void connectStartEmptyScript(StartEmptyScript startEmptyScript){
		mStartEmptyScript = startEmptyScript;
	}

	void OnMouseDown () {
		this.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>(downButtonImage);
	}

	void OnMouseUp (){
		this.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>(upButtonImage);

		if (mStartEmptyScript != null) {
			mStartEmptyScript.continueButtonClicked();
		}
	}
}
