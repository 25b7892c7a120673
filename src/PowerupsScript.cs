/*
 * Loads scene index 3 when the object is clicked. The two static fields hold powerup names that
 * are shared across all instances.
 */
using UnityEngine;

public class PowerupsScript : MonoBehaviour {
	
	public GUISkin mainSkin; 
	public GUIStyle newStyle;
	public static string firstChosenPowerup = "ExtraMove";
	public static string secondChosenPowerup = "SecondExtraMove";
	private GUIText button;
	
	// Use this for initialization
	void Start () {
		// Start expects an object tagged Button with a GUIText to exist in the scene.
		button = GameObject.FindWithTag("Button").GetComponent<GUIText>();
	}
	
	// Update is called once per frame
	void Update () {
	}

	void OnMouseUp () {
			Application.LoadLevel(3);
	}
	
	void OnGUI () {
	}
	
	void startGameSite() {
		Application.LoadLevel(3);
	}
}
