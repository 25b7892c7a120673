using System;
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
	public const int MAIN_MENU = 1;
	public const int GAME = 2;
	public const int GAME_OVER = 3;
	public const int ARROW_KEY_PIECE = 4;
	public const int POWERUPS_BUTTON = 5;

	/// <summary>
	/// The particle-effect prefabs that ClusterBlockScript.showParticleEffect instantiates; each
	/// carries RepairMemory, which removes the effect once it has played.
	/// </summary>
	private static readonly string[] PARTICLE_EFFECTS = {
		"ParticleHolder", "BlackHoleParticle", "BlackHoleIconExplosion", "SupernovaParticle",
		"SupernovaExplosion", "GalaxyCreate", "GalaxyCreateRainbow", "ParticleClusterCollide",
	};

	private static bool sPrefabsFilled;

	public static void register()
	{
		if (!sPrefabsFilled) {
			sPrefabsFilled = true;
			foreach (string effect in PARTICLE_EFFECTS) {
				((GameObject)Resources.Load(effect)).AddComponent<RepairMemory>();
			}
		}
		Engine.registerLevel(SPLASH, "splash", buildSplash);
		Engine.registerLevel(MAIN_MENU, "mainMenu", buildMainMenu);
		Engine.registerLevel(GAME, "game", buildGame);
		Engine.registerLevel(GAME_OVER, "gameOver", buildGameOver);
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

	/// <summary>
	/// The menu buttons that share MainMenuSettingsScript are told apart by its buttonName.
	/// </summary>
	private static void buildMainMenu()
	{
		GUISceneScript menu = GameObject.Find("guiScene").AddComponent<GUISceneScript>();
		menu.scene = "game";
		string[] buttons = {
			"buttonSettings", "settings", "backButton", "backButton", "buttonResetGame", "resetGame",
			"buttonSoundOn", "soundOn", "buttonSoundOff", "soundOff", "buttonFacebookLogin", "facebookLogin",
			"buttonFacebookLogout", "facebookLogout", "buttonCredits", "plusCredits", "buttonContinue", "continueButton",
			"credButton1", "credButton1", "credButton2", "credButton2", "credButton3", "credButton3", "credButton4", "credButton4",
		};
		for (int i = 0; i < buttons.Length; i += 2) {
			GameObject.Find(buttons[i]).AddComponent<MainMenuSettingsScript>().buttonName = buttons[i + 1];
		}
	}

	/// <summary>
	/// The online highscores go to the score server that SCORE_SERVER_URL names, by default the
	/// score server stand-in on this machine, never to the address written in HSController.
	/// </summary>
	private static void buildGame()
	{
		HSController highscores = GameObject.Find("hsController").AddComponent<HSController>();
		string server = Environment.GetEnvironmentVariable("SCORE_SERVER_URL");
		server = string.IsNullOrEmpty(server) ? "http://127.0.0.1:8765/" : server.TrimEnd('/') + "/";
		highscores.addScoreURL = server + "addscore.php?";
		highscores.highscoreURL = server + "display.php";

		StartEmptyScript game = GameObject.Find("startEmpty").AddComponent<StartEmptyScript>();
		game.HSControllerScriptGameObject = highscores.gameObject;
		game.GUITouchScrollScript = GameObject.Find("guiTouchScroll").AddComponent<GUITouchScroll>();
		// The new blocks' icon draws: 30 and 20 as getIconCombinationTypeOfCluster's comment
		// gives, and a plain 20 more for three equal icons while a solid-clusters powerup is on.
		game.diagonalTwoIconsPercentage = 30;
		game.threeIconsPercentage = 20;
		game.solidClustersPercentage = 20;
	}

	private static void buildGameOver()
	{
		GameoverScript gameOver = GameObject.Find("gameOver").AddComponent<GameoverScript>();
		gameOver.restartGameTexture = Resources.Load<Texture>("restartGame");
		gameOver.restartGamePressenTexture = Resources.Load<Texture>("restartGamePressed");
		gameOver.quitButtonTexture = Resources.Load<Texture>("quitButton");
		gameOver.quitButtonPressedTexture = Resources.Load<Texture>("quitButtonPressed");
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
