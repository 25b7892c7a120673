/*
 * Swaps the button sprite on press and release, and on release tells the connected GUI scene
 * script to start the game.
 */
using UnityEngine;

public class MainMenuStartGameScript : MonoBehaviour {



	private GUISceneScript mGUISceneScript;

	public string downButtonImage;
	public string upButtonImage;
	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	/// <summary>
	/// Until this is called, a release only swaps the sprite and starts nothing.
	/// </summary>
	public void connectGUISceneScript(GUISceneScript guiSceneScript){
		mGUISceneScript = guiSceneScript;
	}

	void OnMouseDown () {
		this.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>(downButtonImage);
	}
	
	void OnMouseUp (){

		this.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>(upButtonImage);

		if (mGUISceneScript != null) {
			mGUISceneScript.startGameButtonClicked();
		}
		
	}
}
