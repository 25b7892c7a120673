using UnityEngine;

/// <summary>
/// The Facebook buttons of the game-over screen, told apart by their object's name:
/// buttonFacebookInvite, buttonFacebookScore and buttonFacebookLogin.
/// </summary>
public class FacebookButtonScript : MonoBehaviour {

	private StartEmptyScript mStartEmptyScript;

	public void connectStartEmptyScript(StartEmptyScript startEmptyScript){
		mStartEmptyScript = startEmptyScript;
	}

	void OnMouseUp (){
		if (mStartEmptyScript == null) {
			return;
		}
		if (gameObject.name == "buttonFacebookInvite") {
			mStartEmptyScript.facebookInviteButtonClicked();
		}
		else if (gameObject.name == "buttonFacebookScore") {
			mStartEmptyScript.facebookScoreButtonClicked();
		}
		else if (gameObject.name == "buttonFacebookLogin") {
			mStartEmptyScript.playMenuClickEffect();
			FacebookManager.Instance.Login("public_profile,user_friends,publish_actions", () => {
				if (FacebookManager.Instance.LoggedIn) {
					foreach (GameObject go in GameObject.FindObjectsOfType<GameObject>()) {
						go.BroadcastMessage("OnFacebookLogin", SendMessageOptions.DontRequireReceiver);
					}
				}
			}, (string reason) => {
			});
		}
	}

	/// <summary>
	/// Any login at the game-over screen hides the login button, which only players who are not
	/// signed in are shown.
	/// </summary>
	void OnFacebookLogin (){
		if (gameObject.name == "buttonFacebookLogin") {
			gameObject.SetActive(false);
		}
	}
}
