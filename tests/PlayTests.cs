using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using UnityEngine;
using Xunit;

public class PlayTests : GameLevelTest
{
	/// <summary>
	/// The game's private move search, called as SendMessage does: pair block, then neighbour.
	/// </summary>
	private string possibleMove()
	{
		PossibleMatch move = (PossibleMatch)Engine.sendMessage(find("startEmpty"), "findPossibleMove", new object[0])[0];
		return move == null ? "none" : move.getCluster1Col() + "," + move.getCluster1Row() + "-" + move.getCluster2Col() + "," + move.getCluster2Row();
	}

	/// <summary>
	/// The glyphs of a drawn text, read by reflection: the moves left have no getter.
	/// </summary>
	private List<string> glyphs(string field)
	{
		return ((List<GameObject>)typeof(StartEmptyScript).GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(game())).Select(glyph => glyph.name).ToList();
	}

	private void dragTo(ClusterBlockScript held, float dx, float dy)
	{
		Vector3 centre = held.transform.position;
		Engine.moveMouse(Engine.worldToScreenPoint(new Vector3(centre.x + dx, centre.y + dy, 0.0f)));
		frames(20);
	}

	/// <summary>
	/// Every lane as a string of icons: the ten rows of lane positions, then the eight columns.
	/// </summary>
	private List<string> lanes()
	{
		GameObject[] columns = game().getClusterColumns();
		string[,] grid = new string[8, 10];
		for (int x = 0; x < 8; x++) {
			for (int y = 0; y < 10; y++) {
				GameObject cluster = ((ClusterColumnScript)columns[x / 2].GetComponent("ClusterColumnScript")).getClusterAtHeightIndex(y / 2);
				string[] slots = ((ClusterBlockScript)cluster.GetComponent("ClusterBlockScript")).getCurrentCluster();
				grid[x, y] = y % 2 == 1 ? slots[1 - x % 2] : slots[2 + x % 2];
			}
		}
		return Enumerable.Range(0, 10).Select(y => string.Concat(Enumerable.Range(0, 8).Select(x => grid[x, y])))
			.Concat(Enumerable.Range(0, 8).Select(x => string.Concat(Enumerable.Range(0, 10).Select(y => grid[x, y])))).ToList();
	}

	private static bool hasLineOfThree(string lane)
	{
		return Enumerable.Range(0, lane.Length - 2).Any(i => lane[i] == lane[i + 1] && lane[i] == lane[i + 2]);
	}

	[Fact]
	public void theFirstGameShowsTwoHowToPlayPagesAfterTheCountdownAndPlayBeginsAfterSwipingBoth()
	{
		load(Levels.GAME);
		Assert.NotNull(find("CountDownGO(Clone)"));
		Assert.False(game().isUserAllowedToClickOnGameScreen());
		seconds(2.5f);

		Assert.Null(find("CountDownGO(Clone)"));
		Assert.Equal(4, game().getClusterColumns().Length);
		Assert.Equal(5, column(3).getHowManyRowsColumnHas());
		Assert.DoesNotContain(lanes(), hasLineOfThree);
		Assert.Equal(0, StartEmptyScript.mScore);
		Assert.NotNull(find("howToPlay1"));
		Assert.Null(find("pauseButton"));
		Assert.False(game().isUserAllowedToClickOnGameScreen());

		swipe("howToPlay1", 50.0f);
		Assert.NotNull(find("howToPlay1"));
		swipe("howToPlay1", -51.0f);
		Assert.Null(find("howToPlay1"));
		Assert.NotNull(find("howToPlay2"));
		Assert.Null(find("pauseButton"));
		swipe("howToPlay2", 120.0f);

		Assert.Null(find("howToPlay2"));
		Assert.NotNull(find("pauseButton"));
		Assert.True(game().isUserAllowedToClickOnGameScreen());
	}

	[Fact]
	public void aTurnMovesTheIconsWithTheBlockAndCostsOneMoveUnlessAFullTurnBringsItBack()
	{
		startRound();
		placeBoardWithOneMove();
		frames(2);
		Assert.Equal(new[] { "Clear0(Clone)", "Clear5(Clone)" }, glyphs("mMovesLeftCharacters"));
		ClusterBlockScript turned = block(1, 2);
		string[] start = (string[])turned.getCurrentCluster().Clone();
		// Clockwise the top-left icon goes to the top-right, the top-right to the bottom-right...
		string[] quarter = { start[1], start[2], start[3], start[0] };

		turn(1, 2, true);
		Assert.Equal(quarter, turned.getCurrentCluster());
		Assert.Equal(270.0f, turned.transform.rotation.eulerAngles.z);
		Assert.Equal(new[] { "Clear9(Clone)", "Clear4(Clone)" }, glyphs("mMovesLeftCharacters"));

		// Four quarter turns counter-clockwise in one hold, from -90 to 270 degrees.
		Engine.pressMouse(turned.gameObject, Engine.worldToScreenPoint(turned.transform.position + new Vector3(0.5f, 0.5f, 0.0f)));
		frames(1);
		dragTo(turned, -0.5f, 0.5f);
		Assert.Equal(start, turned.getCurrentCluster());
		dragTo(turned, -0.5f, -0.5f);
		dragTo(turned, 0.5f, -0.5f);
		dragTo(turned, 0.5f, 0.5f);
		Engine.releaseMouse();
		frames(5);
		Assert.Equal(quarter, turned.getCurrentCluster());
		Assert.Equal(new[] { "Clear9(Clone)", "Clear4(Clone)" }, glyphs("mMovesLeftCharacters"));

		turn(1, 2, false);
		Assert.Equal(start, turned.getCurrentCluster());
		Assert.Equal(new[] { "Clear8(Clone)", "Clear4(Clone)" }, glyphs("mMovesLeftCharacters"));
	}

	[Fact]
	public void aVerticalLaneMatchClearsTheBlocksAndItsScoreRisesFromThemAndGoesAfterAboutTwoSeconds()
	{
		startRound();
		placeBoardWithOneMove();
		// Turning block (1,2) counter-clockwise brings its top-right "A" to the top-left, under the
		// two "A"s of the left lane of block (1,3).
		place(1, 2, icon(2, 5) + "A" + icon(2, 4) + icon(3, 4));
		place(1, 3, "A" + icon(3, 7) + "A" + icon(3, 6));
		ClusterBlockScript turned = block(1, 2);
		ClusterBlockScript above = block(1, 3);
		frames(2);

		turn(1, 2, false);

		Assert.Equal(120, StartEmptyScript.mScore);
		Assert.Equal(new[] { "Clear0(Clone)", "Clear2(Clone)", "Clear1(Clone)" }, glyphs("mScoreCharacters"));
		MovingScore floating = Object.FindObjectsOfType<MovingScore>().Single();
		List<GameObject> digits = floating.mMovingScoreCharacters.ToList();
		Assert.Equal(new[] { "Clear0(Clone)", "Clear2(Clone)", "Clear1(Clone)" }, digits.Select(digit => digit.name));
		float startHeight = digits[0].transform.position.y;
		Assert.InRange(startHeight, 4.0f, 4.3f);
		Assert.All(digits, digit => Assert.InRange(digit.transform.position.x, 1.0f, 3.0f));
		seconds(0.2f);
		Assert.True(turned == null);
		Assert.True(above == null);

		seconds(1.4f);
		Assert.True(digits[0].transform.position.y > startHeight + 1.0f);
		seconds(0.5f);
		Assert.True(digits.All(digit => digit == null));
		seconds(0.6f);
		Assert.True(floating == null);
		Assert.True(settled(1));
	}

	[Fact]
	public void aBlockThatFallsIntoALineOfThreeIsClearedInACascade()
	{
		startRound();
		placeBoardWithOneMove();
		// Turning block (0,0) clockwise lines up three "A"s in the upper lane of row 0. Block (1,1)
		// then falls into row 0, where its bottom-right "E" meets the two "E"s of block (2,0).
		place(0, 0, "A" + icon(1, 1) + icon(0, 0) + icon(1, 0));
		place(1, 0, "AA" + icon(2, 0) + icon(3, 0));
		place(1, 1, icon(2, 3) + icon(3, 3) + icon(2, 2) + "E");
		place(2, 0, icon(4, 1) + icon(5, 1) + "EE");
		ClusterBlockScript falling = block(1, 1);
		ClusterBlockScript waiting = block(2, 0);
		frames(2);

		turn(0, 0, true);
		Assert.Equal(120, StartEmptyScript.mScore);
		Assert.True(waiting != null);

		seconds(1.5f);
		Assert.True(falling == null);
		Assert.True(waiting == null);
		// New blocks from heaven may make further matches of their own.
		Assert.True(StartEmptyScript.mScore >= 240);
		seconds(1.0f);
		Assert.True(settled(0) && settled(1) && settled(2));
	}

	[Fact]
	public void afterThreeSecondsWithoutATouchTheMarkersShowTheTwoBlocksOfAPossibleMove()
	{
		startRound();
		placeBoardWithOneMove();
		// A turn that makes no match; the game then looks for a move on the new board.
		turn(0, 0, true);
		Thread.Sleep(2500);
		frames(1);
		Assert.Null(find("matchMarker1"));
		Thread.Sleep(600);
		frames(1);

		Assert.Equal(new Vector3(5.98f, 8.0f, 0.0f).ToString(), find("matchMarker1").transform.position.ToString());
		Assert.Equal(new Vector3(3.98f, 8.0f, 0.0f).ToString(), find("matchMarker2").transform.position.ToString());
		Engine.pressMouse(block(0, 0).gameObject, Engine.worldToScreenPoint(block(0, 0).transform.position));
		frames(1);
		Assert.Null(find("matchMarker1"));
		Assert.Null(find("matchMarker2"));
		Engine.releaseMouse();
		frames(1);
	}

	[Fact]
	public void aBoardWithoutAPossibleMoveExplodesAndIsRebuiltUntilItHasOne()
	{
		startRound();
		placeBoardWithOneMove();
		placePattern(3, 4);
		Assert.Equal("none", possibleMove());
		ClusterBlockScript old = block(2, 2);

		turn(0, 0, true);
		frames(10);

		Assert.NotNull(find("noAvailableMoves"));
		Assert.Equal(80, Object.FindObjectsOfType<GameObject>().Count(go => go.name == "ParticleHolder(Clone)"));
		Assert.True(old == null);
		Assert.NotEqual("none", possibleMove());
		Assert.True(settled(0) && settled(1) && settled(2) && settled(3));
		seconds(1.0f);
		Assert.Null(find("noAvailableMoves"));
	}

	/// <summary>
	/// The board is random, so it is built a hundred times, with the steps the game takes when it
	/// rebuilds a board that has no possible move.
	/// </summary>
	[Fact]
	public void aNewBoardIsBuiltWithoutAnyLineOfThree()
	{
		startRound();
		GameObject startEmpty = find("startEmpty");
		for (int round = 0; round < 100; round++) {
			Assert.DoesNotContain(lanes(), hasLineOfThree);
			Engine.sendMessage(startEmpty, "removeAllClustersFromColumns", new object[0]);
			Engine.sendMessage(startEmpty, "buildClusterColumns", new object[0]);
			Engine.sendMessage(startEmpty, "populateExistingClusterColumns", new object[0]);
			frames(1);
		}
	}

	[Fact]
	public void aPossibleMoveIsAPairInABlockWithThatIconInANeighbourAlongThePair()
	{
		startRound();
		placeBoardWithOneMove();
		placePattern(3, 4);

		// A top pair against the right and the left neighbour, then a bottom pair.
		place(1, 2, "AA" + icon(2, 4) + icon(3, 4));
		place(2, 2, icon(4, 5) + icon(5, 5) + icon(4, 4) + "A");
		Assert.Equal("1,2-2,2", possibleMove());
		placePattern(2, 2);
		Assert.Equal("none", possibleMove());
		place(0, 2, "A" + icon(1, 5) + icon(0, 4) + icon(1, 4));
		Assert.Equal("1,2-0,2", possibleMove());
		placePattern(0, 2);
		place(1, 2, icon(2, 5) + icon(3, 5) + "AA");
		place(2, 2, "A" + icon(5, 5) + icon(4, 4) + icon(5, 4));
		Assert.Equal("1,2-2,2", possibleMove());
		// ...but not against the blocks above and below.
		placePattern(2, 2);
		place(1, 3, "A" + icon(3, 7) + icon(2, 6) + icon(3, 6));
		place(1, 1, "A" + icon(3, 3) + icon(2, 2) + icon(3, 2));
		Assert.Equal("none", possibleMove());

		// A left pair against the blocks above and below, then a right pair.
		place(1, 2, "A" + icon(3, 5) + "A" + icon(3, 4));
		Assert.Equal("1,2-1,3", possibleMove());
		placePattern(1, 3);
		Assert.Equal("1,2-1,1", possibleMove());
		placePattern(1, 1);
		Assert.Equal("none", possibleMove());
		place(1, 2, icon(2, 5) + "A" + icon(2, 4) + "A");
		place(1, 3, icon(2, 7) + icon(3, 7) + icon(2, 6) + "A");
		Assert.Equal("1,2-1,3", possibleMove());
		// ...but not against the side neighbours, nor a neighbour that is not available.
		placePattern(1, 3);
		place(2, 2, "A" + icon(5, 5) + icon(4, 4) + icon(5, 4));
		Assert.Equal("none", possibleMove());
		place(1, 3, icon(2, 7) + icon(3, 7) + icon(2, 6) + "A");
		block(1, 3).setCurrentState(ClusterBlockScript.STATE_FALLING);
		Assert.Equal("none", possibleMove());
	}

	/// <summary>
	/// After a turn of block (1,2), findMatches runs only if that block now makes a line of three
	/// with a neighbour in its row or column.
	/// </summary>
	[Fact]
	public void theSearchAfterATurnRunsOnlyForALineThroughTheTurnedBlockAndANeighbour()
	{
		startRound();
		placeBoardWithOneMove();
		placePattern(3, 4);
		System.Func<bool> lineFound = () => game().findLocalMatchesAroundClusterAfterRotation(block(1, 2), 1);
		Assert.False(lineFound());

		// Left: the neighbour's pair and the turned block's near icon...
		place(0, 2, "AA" + icon(0, 4) + icon(1, 4));
		place(1, 2, "A" + icon(3, 5) + icon(2, 4) + icon(3, 4));
		Assert.True(lineFound());
		// ...but not with the neighbour not available, nor for a line away from the turned block.
		block(0, 2).setCurrentState(ClusterBlockScript.STATE_SHOWING_EFFECT);
		Assert.False(lineFound());
		placePattern(0, 2);
		place(2, 2, "EE" + icon(4, 4) + icon(5, 4));
		place(3, 2, "E" + icon(7, 5) + icon(6, 4) + icon(7, 4));
		Assert.False(lineFound());
		placePattern(2, 2);
		placePattern(3, 2);
		// Left, lower lane, through a wildcard in the neighbour.
		place(0, 2, icon(0, 5) + icon(1, 5) + "A4");
		place(1, 2, icon(2, 5) + icon(3, 5) + "A" + icon(3, 4));
		Assert.True(lineFound());
		placePattern(0, 2);
		// Right: the turned block's pair and the neighbour's near icon.
		place(1, 2, icon(2, 5) + icon(3, 5) + "EE");
		place(2, 2, icon(4, 5) + icon(5, 5) + "E" + icon(5, 4));
		Assert.True(lineFound());
		placePattern(2, 2);
		// Down: the turned block's right pair and the top-right icon of the block below.
		place(1, 2, icon(2, 5) + "E" + icon(2, 4) + "E");
		Assert.False(lineFound());
		place(1, 1, icon(2, 3) + "E" + icon(2, 2) + icon(3, 2));
		Assert.True(lineFound());
	}
}
