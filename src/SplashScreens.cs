using UnityEngine;

public class SplashScreens : MonoBehaviour {

	public Texture imageToDisplay2;
	public float timeToDisplayImage;
	public int nextLevelToLoad;
	private float timeForNextLevel;

	public void Start() 
	{ 
		// timeForNextLevel is an absolute time, not a duration.
		timeForNextLevel = Time.time + timeToDisplayImage;
	}

	public void OnGUI() 
	{
		if (Time.time > timeForNextLevel ) 
		{
			// The image is shown for the display time once more past the switch point. Starting at
			// 1 s with a display time of 3 s, the switch point is 4 s and loading happens after 7 s.
			if (Time.time < timeForNextLevel + timeToDisplayImage ) //display an ad for a while
			{
				GUI.DrawTexture(new Rect(0,0,Screen.width, Screen.height), imageToDisplay2);
			}
			else
			Application.LoadLevel(nextLevelToLoad);
		}
		else
		GUI.DrawTexture(new Rect(0,0,Screen.width, Screen.height), imageToDisplay2);
	}
}
