using UnityEngine;

public class ButtonClickScript : MonoBehaviour {

	public StartEmptyScript startEmptyScript;
				
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	/// <summary>
	/// Logs the click only; nothing else happens when a script is set.
	/// </summary>
	void OnMouseUp ()
	{
		Debug.Log("ButtonClickScript::OnMouseUp - I got clicked!!!!!!!!!!");
		
		if(startEmptyScript!=null)
		{
		}

	}
}
