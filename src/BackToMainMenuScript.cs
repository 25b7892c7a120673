using UnityEngine;

public class BackToMainMenuScript : MonoBehaviour 
{
	// --- Script reference ---
	private GUISceneScript mGUISceneScript;
	// ---                  ---

	// Set a down button image via the unity editor.
	public string downButtonImage;
	// Set up button image via the unity editor.
	public string upButtonImage;
	
	// Use this for initialization
	void Start () 
	{
	}
	
	// Update is called once per frame
	void Update () 
	{
	}
	
	public void connectGUISceneScript (GUISceneScript guiSceneScript)
	{
		mGUISceneScript = guiSceneScript;
	}
	
	/// <summary>
	/// Image names come from the editor and load through Resources, so they must name sprites under
	/// a Resources folder.
	/// </summary>
	void OnMouseDown ()
	{
		this.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>(downButtonImage);
	}
	
	void OnMouseUp()
	{
		this.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>(upButtonImage);
		
		// Change to the main menu
		if(mGUISceneScript!=null) 
		{	
			// Does nothing until connectGUISceneScript has been called.
			mGUISceneScript.backFromSettingsToMainMenuButtonClicked();
		}
	}
}
