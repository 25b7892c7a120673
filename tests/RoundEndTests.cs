using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>
/// The pause menu, the end of a round, the game-over screen with its buttons and the Facebook
/// stand-in at game over, on the game level.
/// </summary>
public class RoundEndTests : GameLevelTest
{
	/// <summary>
	/// The game-over figure drawn at that height: the total score at 8, the next level's target at
	/// 5.33; empty when none is drawn.
	/// </summary>
	private static string figureAt(float y)
	{
		return Seen.spelled(UnityEngine.Object.FindObjectsOfType<MovingScore>().Where(score => score.mStartWorldY == y).SelectMany(score => score.mMovingScoreCharacters));
	}

	/// <summary>
	/// Row 1 to 5 of the local top five on the game-over screen, one unit apart from 4.2 down.
	/// </summary>
	private static string topFiveRow(int row)
	{
		float y = 4.2f - (row - 1);
		return Seen.spelled(UnityEngine.Object.FindObjectsOfType<GameObject>().Where(g => g.name.StartsWith("Clear") && g.transform.parent == null && g.transform.position.y == y));
	}

	/// <summary>
	/// Lays out a board with no match, leaves one move and turns a block that lines nothing up, so
	/// the round ends with no points before the bonuses.
	/// </summary>
	private void playTheLastMoveWithoutAMatch()
	{
		placeBoardWithOneMove();
		frames(2);
		game().addExtraMoves(-49);
		turn(0, 2, true);
	}

	private static GUITouchScroll leaderboard()
	{
		return find("guiTouchScroll").GetComponent<GUITouchScroll>();
	}

	// ---------------- job 7: pause ----------------

	[Fact]
	public void pauseHidesTheBoardAndContinueBringsBackTheBoardAndOnlyTheMarkersThatWereShowing()
	{
		startRound();
		game().visibleMarkersInMilliseconds = int.MaxValue;
		click("pauseButton");
		Assert.False(block(1, 1).gameObject.activeSelf);
		Assert.NotNull(find("pauseContinueButton"));
		Assert.NotNull(find("pauseQuitButton"));
		Assert.NotNull(find("pauseHowToPlayButton"));
		click("pauseContinueButton");
		Assert.True(block(1, 1).gameObject.activeSelf);
		Assert.Null(find("pauseContinueButton"));
		Assert.Null(find("matchMarker1"));

		// The hint markers show at once when the idle time before them is nil.
		game().visibleMarkersInMilliseconds = 0;
		frames(2);
		Assert.NotNull(find("matchMarker1"));
		click("pauseButton");
		Assert.Null(find("matchMarker1"));
		Assert.Null(find("matchMarker2"));
		click("pauseContinueButton");
		Assert.NotNull(find("matchMarker1"));
		Assert.NotNull(find("matchMarker2"));
		Assert.NotNull(find("pauseButton"));
	}

	[Fact]
	public void howToPlayFromThePauseMenuShowsFourPagesThenThePauseScreenAgainAndQuitGoesToTheMainMenu()
	{
		startRound();
		click("pauseButton");
		click("pauseHowToPlayButton");
		Assert.Null(find("pauseContinueButton"));
		for (int page = 1; page <= 4; page++) {
			Assert.NotNull(find("howToPlay" + page));
			swipe("howToPlay" + page);
			Assert.Null(find("howToPlay" + page));
		}
		Assert.NotNull(find("pauseContinueButton"));
		Assert.NotNull(find("pauseHowToPlayButton"));
		Assert.NotNull(find("game_bg"));
		Assert.NotNull(find("levelBadge"));

		click("pauseQuitButton");
		Assert.Equal("mainMenu", Engine.getLoadedLevel());
		Assert.False(ClusterBlockScript.gameIsPaused);
	}

	// ---------------- job 8: game over ----------------

	[Fact]
	public void theLastMoveAddsTheLevelBonusAndTheGameOverScreenShowsTotalNextTargetTopFiveAndTheLevelUp()
	{
		PlayerPrefs.SetInt("totalScore", 19500);
		startRound();
		playTheLastMoveWithoutAMatch();

		Assert.Equal(1000, StartEmptyScript.mScore);
		GameObject levelBonus = find("levelBonus(Clone)");
		Assert.NotNull(levelBonus);
		Assert.Null(find("gameOverRestartButton"));
		seconds(2.0f);
		Assert.True(levelBonus == null);

		Assert.NotNull(find("gameOverRestartButton"));
		Assert.NotNull(find("gameOverQuitButton"));
		Assert.Equal("20,500", figureAt(8.0f));
		Assert.Equal("30,000", figureAt(5.33f));
		string today = DateTime.Now.ToString("dd/MM/yyyy", System.Globalization.CultureInfo.InvariantCulture);
		Assert.Equal("1)1000-" + today, topFiveRow(1));
		Assert.Equal(1000, PlayerPrefs.GetInt("firstScore"));
		Assert.Equal(today, PlayerPrefs.GetString("firstDate"));
		Assert.Equal(20500, PlayerPrefs.GetInt("totalScore"));

		Assert.Equal("Levels/level02", find("levelBadge").GetComponent<SpriteRenderer>().sprite.name);
		Assert.NotNull(find("LevelUp(Clone)"));
		Assert.Equal(2, PlayerPrefs.GetInt("oldLevelNumberIcon"));
	}

	[Fact]
	public void theSpecialIconsBlowUpWhenTheMovesRunOutAndTheEndBonusPaysThirtyForEachDestroyedBlock()
	{
		PlayerPrefs.SetString("rightPowerupZone", "powerupEndBonus");
		startRound();
		placeBoardWithOneMove();
		place(2, 3, "1" + icons(2, 3).Substring(1));
		ClusterBlockScript blackHole = block(2, 3);
		frames(2);
		game().addExtraMoves(-49);

		turn(0, 2, true);

		// The score is read each frame until the level-bonus image comes (the blown-up blocks take
		// longer to refill than the turn): in that frame the end bonus and the level bonus are
		// added, and nothing else scores.
		int scoreBefore = 0;
		for (int frame = 0; frame < 600 && find("levelBonus(Clone)") == null; frame++) {
			scoreBefore = StartEmptyScript.mScore;
			frames(1);
		}
		Assert.NotNull(find("levelBonus(Clone)"));
		Assert.True(blackHole == null);
		Assert.True(scoreBefore >= 4 * 80);
		Assert.True(game().getHowManyDestroyedClusters() >= 5);
		Assert.Equal(scoreBefore + 30 * game().getHowManyDestroyedClusters() + 1000, StartEmptyScript.mScore);
	}

	[Fact]
	public void onTheFirstGameEverHowToPlayPageFourComesBeforeTheGameOverScreenAndASwipeShowsIt()
	{
		load(Levels.GAME);
		seconds(2.5f);
		swipe("howToPlay1");
		swipe("howToPlay2");
		Assert.True(game().isUserAllowedToClickOnGameScreen());
		// How-to-play from the pause menu during the round does not change how the round ends.
		click("pauseButton");
		click("pauseHowToPlayButton");
		for (int page = 1; page <= 4; page++) {
			swipe("howToPlay" + page);
		}
		click("pauseContinueButton");
		playTheLastMoveWithoutAMatch();
		seconds(2.0f);

		Assert.NotNull(find("howToPlay4"));
		Assert.Null(find("gameOverRestartButton"));
		Assert.Null(find("levelBadge"));
		swipe("howToPlay4");
		Assert.Null(find("howToPlay4"));
		Assert.NotNull(find("gameOverRestartButton"));
		Assert.NotNull(find("levelBadge"));
		Assert.Equal("1,000", figureAt(8.0f));
		Assert.Equal(1000, PlayerPrefs.GetInt("totalScore"));
	}

	// ---------------- job 9: restart and quit ----------------

	[Fact]
	public void restartBuildsANewBoardWithScoreAndMovesResetInTheSameLevelAndQuitGoesToTheMainMenu()
	{
		// The first round ends with a level-up to level 2, which the restarted round keeps.
		PlayerPrefs.SetInt("totalScore", 19500);
		startRound();
		playTheLastMoveWithoutAMatch();
		seconds(2.0f);
		click("gameOverRestartButton");

		Assert.Equal("game", Engine.getLoadedLevel());
		Assert.Null(find("gameOverRestartButton"));
		Assert.Equal(0, StartEmptyScript.mScore);
		Assert.Equal("", figureAt(8.0f));
		Assert.Equal("", topFiveRow(1));
		for (int col = 0; col < 4; col++) {
			Assert.True(settled(col));
		}
		Assert.True(game().isUserAllowedToClickOnGameScreen());
		Assert.Equal("50", Seen.spelled(UnityEngine.Object.FindObjectsOfType<GameObject>().Where(g => g.name.StartsWith("Clear") && g.transform.position.y == 11.13f && g.renderer.sortingLayerName == "LevelLayer")));

		// The second round ends in level 2: its level bonus is 2000.
		playTheLastMoveWithoutAMatch();
		Assert.Equal(2000, StartEmptyScript.mScore);
		seconds(2.0f);
		Assert.Equal("22,500", figureAt(8.0f));
		click("gameOverQuitButton");
		Assert.Equal("mainMenu", Engine.getLoadedLevel());
	}

	// ---------------- job 10: Facebook at game over ----------------

	[Fact]
	public void loggedInTheBetterScoreIsPostedAndTheLeaderboardIsShownAndScrollsByTouch()
	{
		FacebookManager.Instance.Login("", () => { }, reason => { });
		FacebookManager.Instance.PostScore(400, () => { }, reason => { });
		startRound();
		playTheLastMoveWithoutAMatch();
		seconds(2.0f);

		int kept = 0;
		FacebookManager.Instance.RequestScores(scores => kept = scores.Single(entry => entry.Id == "me").Score, reason => { });
		Assert.Equal(1000, kept);
		Assert.True(leaderboard().showFacebookHighscore);
		Assert.Null(find("buttonFacebookLogin"));

		// The scroll position is private and drawn by the (blank) GUI stand-in, so it is read by
		// reflection. The list window lies round the screen's middle.
		FieldInfo scrollPosition = typeof(GUITouchScroll).GetField("scrollPosition", BindingFlags.NonPublic | BindingFlags.Instance);
		Engine.touch(TouchPhase.Moved, new Vector2(320.0f, 480.0f), new Vector2(0.0f, 30.0f));
		frames(1);
		Assert.Equal(30.0f, ((Vector2)scrollPosition.GetValue(leaderboard())).y);
		Engine.touch(TouchPhase.Moved, new Vector2(320.0f, 50.0f), new Vector2(0.0f, 30.0f));
		frames(1);
		Assert.Equal(30.0f, ((Vector2)scrollPosition.GetValue(leaderboard())).y);

		// A flick over a list longer than its window coasts on, slowing down.
		for (int i = 0; i < 9; i++) {
			leaderboard().getLeaderboardEntries().Add(new Facebook.LeaderboardEntry { Id = "friend" + i, Name = "Friend", Score = i });
		}
		frames(1);
		Engine.touch(TouchPhase.Ended, new Vector2(320.0f, 480.0f), new Vector2(0.0f, 30.0f));
		float[] coasted = Enumerable.Range(0, 6).Select(i => { frames(1); return ((Vector2)scrollPosition.GetValue(leaderboard())).y; }).ToArray();
		Assert.All(coasted.Zip(coasted.Skip(1)), step => Assert.True(step.Second > step.First));

		click("gameOverRestartButton");
		Assert.False(leaderboard().showFacebookHighscore);
	}

	[Fact]
	public void loggedOutTheLoginButtonLogsInAndHidesItselfAndTheInviteAndWallButtonsCallFacebook()
	{
		startRound();
		playTheLastMoveWithoutAMatch();
		seconds(2.0f);

		Assert.False(leaderboard().showFacebookHighscore);
		click("buttonFacebookLogin");
		Assert.True(FacebookManager.Instance.LoggedIn);
		Assert.Null(find("buttonFacebookLogin"));
		Assert.Contains("Facebook stand-in: would send invitations", Seen.printed(() => click("buttonFacebookInvite")));
		Assert.Contains("Facebook stand-in: would post to the wall: I scored 1000 points", Seen.printed(() => click("buttonFacebookScore")));

		// Logged out again, the next game over's invite button logs in and the login button goes.
		FacebookManager.Instance.Logout();
		click("gameOverRestartButton");
		seconds(2.5f);
		playTheLastMoveWithoutAMatch();
		seconds(2.0f);
		Assert.NotNull(find("buttonFacebookLogin"));
		Assert.Contains("Facebook stand-in: would send invitations", Seen.printed(() => click("buttonFacebookInvite")));
		Assert.True(FacebookManager.Instance.LoggedIn);
		Assert.Null(find("buttonFacebookLogin"));
	}

	// ---------------- rules ----------------

	/// <summary>
	/// The kept score is set through the stand-in, which prints each score posted; the round's
	/// score is StartEmptyScript.mScore.
	/// </summary>
	[Fact]
	public void theFacebookScoreIsPostedOnlyWhenItBeatsThePlayersKeptScore()
	{
		FacebookManager.Instance.Login("", () => { }, reason => { });
		load(Levels.GAME);
		StartEmptyScript.mScore = 500;
		foreach (int kept in new[] { 700, 500, 499 }) {
			FacebookManager.Instance.PostScore(kept, () => { }, reason => { });
			leaderboard().getFriendsFromFacebook();
			string posted = Seen.printed(() => Engine.sendMessage(find("startEmpty"), "sendScoreToFacebook", new object[] { true }));
			Assert.Equal(kept < 500, posted.Contains("Facebook stand-in: score 500 posted"));
		}
		Assert.True(leaderboard().showFacebookHighscore);
	}

	/// <summary>
	/// With pointDoublingBeginsAt 20000 the levels begin at 0, 20000, 30000, 45000, ... each 1.5
	/// times the last; the 25th and last at 20000 × 1.5^23.
	/// </summary>
	[Fact]
	public void theLevelTableGrowsByHalfFromPointDoublingBeginsAt()
	{
		load(Levels.GAME);
		int[,] totalAndLevel = { { 19999, 0 }, { 20000, 1 }, { 29999, 1 }, { 30000, 2 }, { 67500, 4 }, { int.MaxValue, 24 } };
		for (int i = 0; i < totalAndLevel.GetLength(0); i++) {
			StartEmptyScript.mTotalScore = totalAndLevel[i, 0];
			Assert.Equal(totalAndLevel[i, 1], Engine.sendMessage(find("startEmpty"), "calculateCurrentLevelBasedOnTotalPoints", new object[0]).Single());
		}
	}
}
