using UnityEngine;

/// <summary>
/// The game's levels as the start program builds them. The scenes themselves are not part of the
/// project: each level gets its script's object and, before the script starts, the scene objects
/// whose inspector values a script needs. Everything else a script finds by name is made for it
/// by the engine stand-in.
/// </summary>
public static class Levels
{
	public const int SPLASH = 0;
	public const int ARROW_KEY_PIECE = 4;
	public const int POWERUPS_BUTTON = 5;

	public static void register()
	{
		Engine.registerLevel(SPLASH, "splash", buildSplash);
		Engine.registerLevel(ARROW_KEY_PIECE, "arrowKeyPiece", buildArrowKeyPiece);
		Engine.registerLevel(POWERUPS_BUTTON, "powerupsButton", buildPowerupsButton);
	}

	private static void buildSplash()
	{
		SplashScreens splash = GameObject.Find("splashScreens").AddComponent<SplashScreens>();
		splash.imageToDisplay2 = Resources.Load<Texture>("splashImage");
		splash.timeToDisplayImage = 1.5f;
		splash.nextLevelToLoad = 1;
	}

	private static void buildArrowKeyPiece()
	{
		GameObject.Find("arrowKeyPiece").AddComponent<ArrowKeyControl>();
	}

	private static void buildPowerupsButton()
	{
		GameObject.Find("powerupsButton").AddComponent<PowerupsScript>();
	}
}
