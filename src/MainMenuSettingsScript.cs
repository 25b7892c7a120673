/*
 * Lets one button component serve many GUI scene actions: the per-instance buttonName string picks
 * which scene method runs on release, and the down and up sprites are optional.
 */
using UnityEngine;

public class MainMenuSettingsScript : MonoBehaviour {

	private GUISceneScript mGUISceneScript;

	public string buttonName;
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
	public void connectGUISceneScript(GUISceneScript guiSceneScript){
		mGUISceneScript = guiSceneScript;
	}

	void OnMouseDown () {
		if (downButtonImage != string.Empty) {
			this.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>(downButtonImage);
		}
	}

	void OnMouseUp (){

		if (upButtonImage != string.Empty) {
			this.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>(upButtonImage);
		}

		if (mGUISceneScript != null) {
			// buttonName is compared case-sensitively with fixed names. A name that matches none
			// of them makes a release only swap the sprite.
			if(buttonName=="settings"){
				mGUISceneScript.settingsButtonClicked();
			}
			else if(buttonName=="backToMainMenu"){
				mGUISceneScript.closeSettingsScreen();
			}
			else if(buttonName=="backButton"){
				mGUISceneScript.backButtonClicked();
			}
			else if(buttonName=="resetGame"){
				mGUISceneScript.resetGameButtonClicked();
			}
			else if(buttonName=="soundOn"){
				mGUISceneScript.soundOnButtonClicked();
			}
			else if(buttonName=="soundOff"){
				mGUISceneScript.soundOffButtonClicked();
			}
			else if(buttonName=="plusCredits"){
				mGUISceneScript.plusCreditsButtonClicked();
			}
			else if(buttonName=="continueButton"){
				mGUISceneScript.continueButtonClicked();
			}
			else if(buttonName=="credButton1"){
				// The four credits buttons share one scene method and tell it apart by passing 1
				// to 4.
				mGUISceneScript.creditsButtonClicked(1);
			}
			else if(buttonName=="credButton2"){
				mGUISceneScript.creditsButtonClicked(2);
			}
			else if(buttonName=="credButton3"){
				mGUISceneScript.creditsButtonClicked(3);
			}
			else if(buttonName=="credButton4"){
				mGUISceneScript.creditsButtonClicked(4);
			}
			else if(buttonName=="facebookLogin"){
				mGUISceneScript.facebookLoginButtonClicked();
			}
			else if(buttonName=="facebookLogout"){
				mGUISceneScript.facebookLogoutButtonClicked();
			}
		}
	}
}
