using System;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>
/// The main menu (level 1, GUISceneScript) as the start program builds it. The powerup icons are
/// made by the engine stand-in at the world origin, which is therefore their home; the drop zones
/// snap a placed icon to (2.6, 1.92) on the left and (5.38, 1.92) on the right.
/// </summary>
public class MainMenuTests : GameTest
{
	private const string HOME = "(0, 0, 0)";
	private const string LEFT_ZONE = "(2.6, 1.92, 0)";
	private const string RIGHT_ZONE = "(5.38, 1.92, 0)";

	/// <summary>
	/// Loads the menu for a player who has seen the intro before, with these credits, and presses
	/// start once, which shows the powerup screen at once.
	/// </summary>
	private void openPowerupScreen(int credits)
	{
		PlayerPrefs.SetString("firstTimeShowingIntro", "true");
		PlayerPrefs.SetInt("storedCredits", credits);
		load(Levels.MAIN_MENU);
		click("buttonStartGame");
		Assert.NotNull(find("powerupExtraMoves"));
	}

	private static string credits()
	{
		return find("creditsLeft").GetComponent<TextMesh>().text;
	}

	private static string position(string name)
	{
		return find(name).transform.position.ToString();
	}

	/// <summary>
	/// Presses on the powerup, drags it to the point and, given a zone tag, lets it enter the drop
	/// zone's trigger as the host's trigger command does; then lets go.
	/// </summary>
	private void drag(string powerup, float x, float y, string zoneTag)
	{
		GameObject icon = find(powerup);
		Assert.NotNull(icon);
		Engine.pressMouse(icon, Engine.worldToScreenPoint(icon.transform.position));
		frames(1);
		Engine.moveMouse(Engine.worldToScreenPoint(new Vector3(x, y, 0.0f)));
		frames(1);
		if (zoneTag != null) {
			Engine.sendMessage(icon, "OnTriggerEnter2D", new object[] { GameObject.FindWithTag(zoneTag).GetComponent<Collider2D>() });
			frames(1);
		}
		Engine.releaseMouse();
		frames(1);
	}

	private void dropLeft(string powerup)
	{
		drag(powerup, 2.6f, 1.92f, "LeftPowerupDropZone");
	}

	private void dropRight(string powerup)
	{
		drag(powerup, 5.38f, 1.92f, "RightPowerupDropZone");
	}

	private static void assertMainButtons()
	{
		foreach (string button in new[] { "buttonStartGame", "buttonSettings", "buttonHowToPlay", "buttonInfo" }) {
			Assert.NotNull(find(button));
		}
	}

	[Fact]
	public void startShowsHowToPlayThreeTheFirstTimeThenThePowerupsAndTheSecondPressSavesThemAndLoadsTheGame()
	{
		PlayerPrefs.SetInt("storedCredits", 5000);
		load(Levels.MAIN_MENU);
		click("buttonStartGame");
		Assert.NotNull(find("howToPlay3"));
		Assert.Null(find("powerupExtraMoves"));
		Assert.Null(find("buttonStartGame"));

		swipe("howToPlay3");
		Assert.Null(find("howToPlay3"));
		Assert.NotNull(find("powerupExtraMoves"));
		Assert.NotNull(find("backButton"));
		dropLeft("powerupExtraMoves");

		click("buttonStartGame");
		Assert.Equal("game", Engine.getLoadedLevel());
		Assert.Equal("powerupExtraMoves", PlayerPrefs.GetString("leftPowerupZone"));
		Assert.Equal("", PlayerPrefs.GetString("rightPowerupZone"));
		Assert.Equal(3000, PlayerPrefs.GetInt("storedCredits"));
	}

	[Fact]
	public void thePlusButtonShowsThePurchaseMenuWhoseUnpaidButtonsLeaveTheCreditsAndContinueGoesBack()
	{
		openPowerupScreen(1000);
		click("buttonCredits");
		foreach (string shown in new[] { "iapMenu", "credButton1", "credButton2", "credButton3", "credButton4", "buttonContinue" }) {
			Assert.NotNull(find(shown));
		}
		Assert.Null(find("powerupExtraMoves"));
		Assert.Null(find("buttonStartGame"));

		Assert.Contains("You are not using an iOS-application", Seen.printed(() => click("credButton1")));
		Assert.Equal("1000", credits());
		Assert.Equal(1000, PlayerPrefs.GetInt("storedCredits"));

		click("buttonContinue");
		Assert.Null(find("iapMenu"));
		Assert.Null(find("credButton1"));
		Assert.NotNull(find("powerupExtraMoves"));
		Assert.NotNull(find("buttonStartGame"));
		Assert.NotNull(find("backButton"));
	}

	/// <summary>
	/// The music itself cannot be heard or read in the stand-in; the saved choice is read back by
	/// loading the menu again.
	/// </summary>
	[Fact]
	public void settingsShowsTheSavedSoundStateWhichItsSoundButtonsSwapAndSaveAndBackReturnsToTheMainButtons()
	{
		load(Levels.MAIN_MENU);
		click("buttonSettings");
		Assert.NotNull(find("settingsScreen"));
		Assert.NotNull(find("buttonResetGame"));
		Assert.NotNull(find("buttonSoundOn"));
		Assert.Null(find("buttonSoundOff"));
		Assert.Null(find("buttonStartGame"));

		click("buttonSoundOn");
		Assert.Null(find("buttonSoundOn"));
		Assert.NotNull(find("buttonSoundOff"));
		Assert.Equal("soundOff", PlayerPrefs.GetString("soundIsOnOrOff"));
		click("settingsToMainMenu");
		Assert.Null(find("settingsScreen"));
		Assert.Null(find("buttonSoundOff"));
		assertMainButtons();

		load(Levels.MAIN_MENU);
		click("buttonSettings");
		Assert.Null(find("buttonSoundOn"));
		click("buttonSoundOff");
		Assert.NotNull(find("buttonSoundOn"));
		Assert.Null(find("buttonSoundOff"));
		Assert.Equal("soundOn", PlayerPrefs.GetString("soundIsOnOrOff"));
	}

	[Fact]
	public void resetClearsTheScoreTheLevelAndTheFirstTimeFlagsSoStartShowsHowToPlayThreeAgain()
	{
		PlayerPrefs.SetString("firstTimeShowingIntro", "true");
		PlayerPrefs.SetString("firstTimeShowingGame", "true");
		PlayerPrefs.SetInt("totalScore", 12345);
		PlayerPrefs.SetInt("oldLevelNumberIcon", 3);
		PlayerPrefs.SetString("levelIconName", "level3");
		load(Levels.MAIN_MENU);
		click("buttonSettings");
		click("buttonResetGame");

		Assert.Equal(0, PlayerPrefs.GetInt("totalScore"));
		foreach (string key in new[] { "oldLevelNumberIcon", "levelIconName", "firstTimeShowingIntro", "firstTimeShowingGame" }) {
			Assert.False(PlayerPrefs.HasKey(key), key);
		}
		Assert.Null(find("settingsScreen"));
		assertMainButtons();

		click("buttonStartGame");
		Assert.NotNull(find("howToPlay3"));
		Assert.Null(find("powerupExtraMoves"));
	}

	[Fact]
	public void facebookLoginAndLogoutCloseSettingsAndReopeningShowsTheOtherButton()
	{
		load(Levels.MAIN_MENU);
		click("buttonSettings");
		Assert.NotNull(find("buttonFacebookLogin"));
		Assert.Null(find("buttonFacebookLogout"));

		click("buttonFacebookLogin");
		Assert.True(FacebookManager.Instance.LoggedIn);
		Assert.Null(find("settingsScreen"));
		assertMainButtons();
		click("buttonSettings");
		Assert.NotNull(find("buttonFacebookLogout"));
		Assert.Null(find("buttonFacebookLogin"));

		click("buttonFacebookLogout");
		Assert.False(FacebookManager.Instance.LoggedIn);
		click("buttonSettings");
		Assert.NotNull(find("buttonFacebookLogin"));
		Assert.Null(find("buttonFacebookLogout"));
	}

	[Fact]
	public void howToPlayGoesThroughItsFourPagesBySwipesAndThenBackToTheMainButtons()
	{
		load(Levels.MAIN_MENU);
		click("buttonHowToPlay");
		Assert.Null(find("buttonStartGame"));
		for (int page = 1; page <= 4; page++) {
			Assert.NotNull(find("howToPlay" + page));
			swipe("howToPlay" + page);
			Assert.Null(find("howToPlay" + page));
		}
		assertMainButtons();
	}

	[Fact]
	public void infoShowsTheInfoPageAndASwipeClosesIt()
	{
		load(Levels.MAIN_MENU);
		click("buttonInfo");
		Assert.NotNull(find("infoScreen"));
		Assert.Null(find("buttonStartGame"));
		swipe("infoScreen");
		Assert.Null(find("infoScreen"));
		assertMainButtons();
	}

	[Fact]
	public void backFromThePowerupScreenShowsTheMainButtonsAndStartThenShowsThePowerupsAgain()
	{
		openPowerupScreen(0);
		click("backButton");
		Assert.Null(find("powerupExtraMoves"));
		Assert.Null(find("creditsLeft"));
		Assert.Null(find("backButton"));
		assertMainButtons();

		click("buttonStartGame");
		Assert.Equal("mainMenu", Engine.getLoadedLevel());
		Assert.NotNull(find("powerupExtraMoves"));
	}

	// ---------------- the rules the jobs rest on ----------------

	[Fact]
	public void eachPowerupCostsItsTableCreditsAndTheOneItReplacesInTheZoneIsSentHomeAndRefunded()
	{
		openPowerupScreen(100000);
		string previous = null;
		foreach ((string powerup, int cost) in new[] {
			("powerupExtraMoves", 2000), ("powerupSolidClusters", 2000), ("powerupDoubleSmall", 5000), ("powerupDiversity", 8000),
			("powerupDoubleBig", 5000), ("powerupSpecialScore", 5000), ("powerupEndBonus", 8000),
		}) {
			dropLeft(powerup);
			Assert.Equal(LEFT_ZONE, position(powerup));
			Assert.Equal((100000 - cost).ToString(), credits());
			if (previous != null) {
				Assert.Equal(HOME, position(previous));
			}
			previous = powerup;
		}
	}

	/// <summary>
	/// 5000 credits: after 2000 go on the left, 3000 are left, too few for a 5000 powerup on the
	/// right, but enough on the left, where the 2000 powerup would be given back.
	/// </summary>
	[Fact]
	public void theCreditCheckCountsOnlyThePowerupInTheSameZoneAndAFailedDropGoesHomeWithTheNotEnoughText()
	{
		openPowerupScreen(5000);
		dropLeft("powerupExtraMoves");
		Assert.Equal("3000", credits());

		dropRight("powerupDoubleSmall");
		Assert.Equal(HOME, position("powerupDoubleSmall"));
		Assert.Equal("3000", credits());
		Assert.Equal("notEnough", find("powerupText").GetComponent<SpriteRenderer>().sprite.name);

		dropLeft("powerupDoubleSmall");
		Assert.Equal(LEFT_ZONE, position("powerupDoubleSmall"));
		Assert.Equal(HOME, position("powerupExtraMoves"));
		Assert.Equal("0", credits());
	}

	[Fact]
	public void releasingAPlacedPowerupRefundsAndForgetsItAndOneReleasedOutsideTheZonesGoesHomeFree()
	{
		openPowerupScreen(2000);
		dropRight("powerupSolidClusters");
		Assert.Equal("0", credits());

		drag("powerupSolidClusters", 3.0f, 6.0f, null);
		Assert.Equal(HOME, position("powerupSolidClusters"));
		Assert.Equal("2000", credits());

		drag("powerupExtraMoves", 3.0f, 6.0f, null);
		Assert.Equal(HOME, position("powerupExtraMoves"));
		Assert.Equal("2000", credits());

		click("buttonStartGame");
		Assert.Equal("", PlayerPrefs.GetString("rightPowerupZone"));
		Assert.Equal(2000, PlayerPrefs.GetInt("storedCredits"));
	}

	/// <summary>
	/// The zones saved from the last game are filled again when the powerup screen opens, each
	/// powerup only while the credits still pay for it: 5000 of 7000 for the left one leaves too
	/// little for the right one, which stays at home.
	/// </summary>
	[Fact]
	public void thePowerupsUsedLastTimeArePlacedAgainAtStartOnlyWhenAffordable()
	{
		PlayerPrefs.SetString("leftPowerupZone", "powerupDoubleSmall");
		PlayerPrefs.SetString("rightPowerupZone", "powerupEndBonus");
		openPowerupScreen(7000);
		Assert.Equal(LEFT_ZONE, position("powerupDoubleSmall"));
		Assert.Equal(HOME, position("powerupEndBonus"));
		Assert.Equal("2000", credits());
	}

	/// <summary>
	/// The store stand-in never completes a purchase, so the test raises each product's purchase
	/// as the store's event would.
	/// </summary>
	[Fact]
	public void aCompletedPurchaseAddsItsProductsCreditsShowsTheSuccessImageAndIsSavedOnStart()
	{
		openPowerupScreen(1000);
		click("buttonCredits");
		GUISceneScript menu = find("guiScene").GetComponent<GUISceneScript>();
		int expected = 1000;
		foreach ((string product, int added) in new[] { ("credits_40000", 40000), ("credits_240000", 240000), ("credits_560000", 560000), ("credits_2000000", 2000000) }) {
			menu.TransactionPurchased(product);
			expected += added;
			Assert.Equal(expected.ToString(), credits());
		}
		Assert.NotNull(find("transactionSuccesful"));

		click("buttonContinue");
		click("buttonStartGame");
		Assert.Equal(expected, PlayerPrefs.GetInt("storedCredits"));
	}
}
