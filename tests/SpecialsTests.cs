using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

public class SpecialsTests : GameLevelTest
{
	private static GameObject[] named(string name)
	{
		return UnityEngine.Object.FindObjectsOfType<GameObject>().Where(go => go.name == name).ToArray();
	}

	private static int scoreOf(Action play)
	{
		int before = StartEmptyScript.mScore;
		play();
		return StartEmptyScript.mScore - before;
	}

	/// <summary>
	/// Lets the removed blocks be refilled until every block stands available in its slot.
	/// </summary>
	private void settle()
	{
		for (int i = 0; i < 600 && !Enumerable.Range(0, 4).All(settled); i++) {
			frames(1);
		}
	}

	/// <summary>
	/// The moves counter as drawn: its digits are the only ones drawn at the moves scale.
	/// </summary>
	private string movesShown()
	{
		return string.Concat(UnityEngine.Object.FindObjectsOfType<GameObject>()
			.Where(go => go.name.StartsWith("Clear") && go.transform.localScale.x == game().movesLeftScale)
			.OrderBy(go => go.transform.position.x).Select(go => go.name.Substring(5, 1)));
	}

	/// <summary>
	/// The move that brings the first bonus credits is a random draw kept in a private field, so
	/// the tests fix it by reflection.
	/// </summary>
	private void giveBonusCreditsWhenMovesLeftAre(int moves)
	{
		typeof(StartEmptyScript).GetField("mWhenToStartGivingBonusCredits", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(game(), moves);
	}

	/// <summary>
	/// Turning block (0,0) clockwise lines up three "A"s in the bottom lane of row 0, as in MatchTests.
	/// </summary>
	private void placeThreeAMoveAtTheBottomLeft()
	{
		placeBoardWithOneMove();
		place(0, 0, icon(0, 1) + "A" + icon(0, 0) + icon(1, 0));
		place(1, 0, icon(2, 1) + icon(3, 1) + "AA");
		frames(2);
	}

	[Fact]
	public void aBlackHoleSquareMadeByATurnScoresTheCreationBonusAndItsEffectIsGoneAboutThreeSecondsLater()
	{
		startRound();
		placeBoardWithOneMove();
		// Counter-clockwise, the bottom pair of block (0,0) becomes its right pair, beside the left pair of block (1,0).
		place(0, 0, icon(0, 1) + icon(1, 1) + "AA");
		place(1, 0, "A" + icon(3, 1) + "A" + icon(3, 0));
		ClusterBlockScript neighbour = block(1, 0);
		frames(2);

		Assert.Equal(200, scoreOf(() => turn(0, 0, false)));
		Assert.Equal("1A" + icon(0, 1) + "A", icons(0, 0));
		GameObject effect = Assert.Single(named("BlackHoleParticle(Clone)"));
		seconds(2.9f);
		Assert.True(neighbour == null);
		Assert.True(effect != null);
		seconds(0.3f);
		Assert.True(effect == null);
	}

	[Fact]
	public void aBlackHoleSquareUpAColumnPutsTheBlackHoleInTheLowerBlockAndUsesUpTheUpperOne()
	{
		startRound();
		placeBoardWithOneMove();
		place(2, 1, "EE" + icon(4, 2) + icon(5, 2));
		place(2, 2, icon(4, 5) + icon(5, 5) + "EE");
		ClusterBlockScript upper = block(2, 2);

		game().findMatches();
		Assert.Equal("EE" + icon(4, 2) + "1", icons(2, 1));
		Assert.Equal(ClusterBlockScript.STATE_SHOWING_EFFECT, upper.getCurrentState());
	}

	[Fact]
	public void aMatchedBlackHoleSetsOffTheBlocksBesideAboveAndBelowItForEightyEach()
	{
		startRound();
		placeBoardWithOneMove();
		// The black hole at the bottom-right of block (1,1) joins the two "A"s of block (2,1).
		place(1, 1, icon(2, 3) + icon(3, 3) + icon(2, 2) + "1");
		place(2, 1, icon(4, 3) + icon(5, 3) + "AA");
		ClusterBlockScript[] around = { block(0, 1), block(1, 2), block(1, 0), block(2, 1) };

		Assert.Equal(4 * 80, scoreOf(game().findMatches));
		seconds(0.2f);
		Assert.All(around, cluster => Assert.True(cluster == null));
	}

	[Fact]
	public void aGalaxyNeedsRunsInBothLanesOfARowOrColumnThatOverlap()
	{
		startRound();
		placeBoardWithOneMove();
		place(0, 0, "AAAA");
		place(1, 0, "A" + icon(3, 1) + "A" + icon(3, 0));
		Assert.Equal(200, scoreOf(game().findMatches));
		Assert.Equal("AA3A", icons(0, 0));
		settle();

		placeBoardWithOneMove();
		// Column 2: both lanes run over rows 1 and 2. Column 0: the left lane runs over rows 0 and
		// 1, the right lane over rows 3 and 4, which makes two plain matches of 3 * 20 * 2 points.
		place(2, 1, "AAAA");
		place(2, 2, icon(4, 5) + icon(5, 5) + "AA");
		place(0, 0, "A" + icon(1, 1) + "A" + icon(1, 0));
		place(0, 1, icon(0, 3) + icon(1, 3) + "A" + icon(1, 2));
		place(0, 3, icon(0, 7) + "A" + icon(0, 6) + "A");
		place(0, 4, icon(0, 9) + icon(1, 9) + icon(0, 8) + "A");
		Assert.Equal(200 + 2 * 120, scoreOf(game().findMatches));
		Assert.Equal("AA3A", icons(2, 1));
		Assert.DoesNotContain("3", icons(0, 0));
	}

	/// <summary>
	/// Two runs that end on the same block but start on different ones make one galaxy in the first
	/// block of the span, which takes the span's other blocks and stays on the board.
	/// </summary>
	[Fact]
	public void aGalaxyFromRunsThatEndOnTheSameBlockTakesTheWholeSpanUpAColumnAndAlongARow()
	{
		startRound();
		placeBoardWithOneMove();
		// Column 2: the left lane runs over rows 0 to 2, the right lane over rows 1 and 2.
		place(2, 0, "A" + icon(5, 1) + icon(4, 0) + icon(5, 0));
		place(2, 1, "AAAA");
		place(2, 2, icon(4, 5) + icon(5, 5) + "AA");
		ClusterBlockScript[] taken = { block(2, 1), block(2, 2) };
		Assert.Equal(200, scoreOf(game().findMatches));
		Assert.Equal("A" + icon(5, 1) + "3" + icon(5, 0), icons(2, 0));
		Assert.All(taken, cluster => Assert.Equal(ClusterBlockScript.STATE_SHOWING_EFFECT, cluster.getCurrentState()));
		settle();

		placeBoardWithOneMove();
		// Row 2: the lower lane runs over columns 0 to 2, the upper lane over columns 1 and 2.
		place(0, 2, icon(0, 5) + icon(1, 5) + icon(0, 4) + "A");
		place(1, 2, "AAAA");
		place(2, 2, "A" + icon(5, 5) + "A" + icon(5, 4));
		taken = new ClusterBlockScript[] { block(1, 2), block(2, 2) };
		Assert.Equal(200, scoreOf(game().findMatches));
		Assert.Equal(icon(0, 5) + icon(1, 5) + "3A", icons(0, 2));
		Assert.All(taken, cluster => Assert.Equal(ClusterBlockScript.STATE_SHOWING_EFFECT, cluster.getCurrentState()));
	}

	/// <summary>
	/// A wild icon that a block gives a lane as its second icon continues a run that came from the
	/// blocks before, in each of the four lanes.
	/// </summary>
	[Fact]
	public void aWildIconInABlocksSecondLaneSlotContinuesARunInEachLane()
	{
		startRound();
		placeBoardWithOneMove();
		// Row 1, lower lane: "A", "A" and a black hole at the bottom-right of block (2,1).
		place(1, 1, icon(2, 3) + icon(3, 3) + icon(2, 2) + "A");
		place(2, 1, icon(4, 3) + icon(5, 3) + "A1");
		ClusterBlockScript[] around = { block(1, 1), block(3, 1), block(2, 0), block(2, 2) };
		Assert.Equal(4 * 80, scoreOf(game().findMatches));
		seconds(0.2f);
		Assert.All(around, cluster => Assert.True(cluster == null));
		settle();

		placeBoardWithOneMove();
		// A universal icon ends a run of three: up the right lane of column 0 at the top-right of
		// block (0,4), up the left lane of column 2 at the top-left of block (2,2), and along the
		// upper lane of row 0 at the top-right of block (2,0).
		place(0, 3, icon(0, 7) + "A" + icon(0, 6) + icon(1, 6));
		place(0, 4, icon(0, 9) + "4" + icon(0, 8) + "A");
		place(2, 1, "A" + icon(5, 3) + icon(4, 2) + icon(5, 2));
		place(2, 2, "4" + icon(5, 5) + "A" + icon(5, 4));
		place(1, 0, icon(2, 1) + "A" + icon(2, 0) + icon(3, 0));
		place(2, 0, "A4" + icon(4, 0) + icon(5, 0));
		ClusterBlockScript[] taken = { block(0, 3), block(0, 4), block(2, 1), block(2, 2), block(1, 0), block(2, 0) };
		Assert.Equal(3 * 80, scoreOf(game().findMatches));
		Assert.All(taken, cluster => Assert.Equal(ClusterBlockScript.STATE_SHOWING_EFFECT, cluster.getCurrentState()));
	}

	[Fact]
	public void aMatchedGalaxyTurnsEveryIconOfTheMatchedTypeIntoAUniversalIconAndScoresNothing()
	{
		startRound();
		placeBoardWithOneMove();
		place(1, 1, icon(2, 3) + icon(3, 3) + icon(2, 2) + "3");
		place(2, 1, icon(4, 3) + icon(5, 3) + "AA");
		place(0, 4, "A" + icon(1, 9) + icon(0, 8) + "A");

		Assert.Equal(0, scoreOf(game().findMatches));
		Assert.Equal("4" + icon(1, 9) + icon(0, 8) + "4", icons(0, 4));
	}

	[Fact]
	public void aRunOverFiveBlocksUpAColumnMakesASupernovaAndAMatchedOneBlowsUpEveryBlockWithTheMatchedIcon()
	{
		startRound();
		placeBoardWithOneMove();
		// Eight "A"s up the left lane of column 0, from the top-left of row 0 to the bottom-left of row 4.
		place(0, 0, "A" + icon(1, 1) + icon(0, 0) + icon(1, 0));
		for (int row = 1; row < 4; row++) {
			place(0, row, "A" + icon(1, 2 * row + 1) + "A" + icon(1, 2 * row));
		}
		place(0, 4, icon(0, 9) + icon(1, 9) + "A" + icon(1, 8));
		Assert.Equal(200, scoreOf(game().findMatches));
		Assert.Equal("2" + icon(1, 1) + icon(0, 0) + icon(1, 0), icons(0, 0));
		settle();

		placeBoardWithOneMove();
		// "A", supernova, "A" along row 1 (2 "A"s * 20 * 2 blocks), and three blocks elsewhere with
		// four "A"s, two in one block (4 icons * 20 * 3 blocks).
		place(0, 1, icon(0, 3) + icon(1, 3) + icon(0, 2) + "A");
		place(1, 1, icon(2, 3) + icon(3, 3) + "2A");
		place(3, 3, "A" + icon(7, 7) + icon(6, 6) + "A");
		place(0, 4, "A" + icon(1, 9) + icon(0, 8) + icon(1, 8));
		place(2, 4, icon(4, 9) + icon(5, 9) + icon(4, 8) + "A");
		ClusterBlockScript[] far = { block(3, 3), block(0, 4), block(2, 4) };
		Assert.Equal(80 + 240, scoreOf(game().findMatches));
		seconds(0.2f);
		Assert.All(far, cluster => Assert.True(cluster == null));
	}

	[Fact]
	public void theUniversalIconFlagsPutAUniversalIconInTheChosenSlotAndItMatchesAnyIcon()
	{
		PlayerPrefs.SetString("firstTimeShowingGame", "true");
		Engine.loadLevel(Levels.GAME.ToString());
		game().universalIconTopRight = true;
		game().universalIconColumn = 2;
		game().universalIconRow = 3;
		frames(1);
		Assert.Equal("4", icons(2, 3).Substring(1, 1));
		Assert.Single(named("GalaxyCreateRainbow(Clone)"));

		seconds(2.5f);
		settle();
		placeBoardWithOneMove();
		// Counter-clockwise, the universal icon of block (1,0) comes between two "A"s.
		place(0, 0, icon(0, 1) + icon(1, 1) + icon(0, 0) + "A");
		place(1, 0, "4" + icon(3, 1) + "A" + icon(3, 0));
		frames(2);
		Assert.Equal(2 * 20 * 2, scoreOf(() => turn(1, 0, false)));
	}

	[Fact]
	public void bonusCreditsComeAtTheChosenMoveAndAreSavedShownAndRiseFromTheTurnedBlock()
	{
		startRound();
		placeBoardWithOneMove();
		frames(2);
		giveBonusCreditsWhenMovesLeftAre(49);

		turn(2, 1, true);
		Assert.False(PlayerPrefs.HasKey("storedCredits"));
		Assert.Null(find("freeCredits"));

		turn(2, 1, true);
		int credits = PlayerPrefs.GetInt("storedCredits");
		Assert.Contains(credits, new[] { 100, 150, 200 });
		string saved = File.ReadAllText(Path.Combine(Environment.GetEnvironmentVariable("GAME_PREFS_DIR"), "playerprefs.json"));
		Assert.Contains("\"storedCredits\":" + credits, saved);
		Assert.Equal(credits.ToString(), find("creditsLeft").GetComponent<TextMesh>().text);
		Vector3 image = find("freeCredits").transform.position;
		Assert.Equal(4.0f, image.x);
		Assert.InRange(image.y, 2.1f, 3.0f);
		seconds(3.7f);
		Assert.Null(find("freeCredits"));
	}

	[Fact]
	public void afterTheFirstBonusCreditsEachMoveMayBringMoreUpToFiveGrantsInAll()
	{
		startRound();
		giveBonusCreditsWhenMovesLeftAre(50);
		int grants = 0;
		int credits = 0;
		for (int i = 0; i < 200; i++) {
			game().checkForBonusCredits(block(1, 1));
			if (PlayerPrefs.GetInt("storedCredits") != credits) {
				grants++;
				credits = PlayerPrefs.GetInt("storedCredits");
			}
		}
		Assert.Equal(5, grants);
	}

	[Fact]
	public void extraMovesChosenOnBothSidesAddFiveEachAndBothPowerupButtonsShow()
	{
		PlayerPrefs.SetString("leftPowerupZone", "powerupExtraMoves");
		PlayerPrefs.SetString("rightPowerupZone", "powerupExtraMoves");
		startRound();

		Assert.Equal("60", movesShown());
		Assert.Equal("powerup/powerupbuttonextramove", find("leftPowerup").GetComponent<SpriteRenderer>().sprite.name);
		Assert.Equal("powerup/powerupbuttonextramove", find("rightPowerup").GetComponent<SpriteRenderer>().sprite.name);
	}

	[Fact]
	public void doubleSmallDoublesAThreeIconMatchTogetherWithTheDiversityBonusForEachDistinctIcon()
	{
		PlayerPrefs.SetString("leftPowerupZone", "powerupDoubleSmall");
		PlayerPrefs.SetString("rightPowerupZone", "powerupDiversity");
		startRound();
		placeThreeAMoveAtTheBottomLeft();

		// Block (0,0) holds four distinct icons and block (1,0) three; the plain score is 120.
		Assert.Equal(2 * (100 * 4 + 100 * 3 + 120), scoreOf(() => turn(0, 0, true)));
	}

	[Fact]
	public void doubleBigDoublesOnlyMatchesOfMoreThanThreeIconsAndSpecialScoreDoublesTheCreationBonus()
	{
		PlayerPrefs.SetString("leftPowerupZone", "powerupSpecialScore");
		PlayerPrefs.SetString("rightPowerupZone", "powerupDoubleBig");
		startRound();
		placeBoardWithOneMove();
		// Four "A"s along the bottom of row 0, three "E"s along the bottom of row 2, a black-hole square in row 3.
		place(0, 0, icon(0, 1) + icon(1, 1) + "AA");
		place(1, 0, icon(2, 1) + icon(3, 1) + "AA");
		place(2, 2, icon(4, 5) + icon(5, 5) + icon(4, 4) + "E");
		place(3, 2, icon(6, 5) + icon(7, 5) + "EE");
		place(0, 3, icon(0, 7) + "A" + icon(0, 6) + "A");
		place(1, 3, "A" + icon(3, 7) + "A" + icon(3, 6));

		Assert.Equal(2 * (4 * 20 * 2) + 3 * 20 * 2 + 2 * 200, scoreOf(game().findMatches));
	}

	[Fact]
	public void theSolidClustersPowerupDoublesTheDrawsOfBlocksWithThreeEqualIcons()
	{
		PlayerPrefs.SetString("leftPowerupZone", "powerupSolidClusters");
		startRound();

		// With the host's percentages, 40 of the 101 values draw three equal icons while the
		// powerup is on, 20 without it.
		int solid = Enumerable.Range(0, 1000).Count(i => game().getIconCombinationTypeOfCluster() == "SolidClusterThreeSameIcons");
		Assert.InRange(solid, 300, 500);
	}
}
