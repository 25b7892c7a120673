/*
 * Drives three one-script levels: each test loads a level, feeds key presses, clicks and frames or
 * seconds, then checks what is drawn, which level was asked for, the piece's rotation and whether
 * its brick still exists.
 */
using UnityEngine;
using Xunit;

public class SplashTests : GameTest
{
	[Fact]
	public void splashDrawsItsImageUntilItsDisplayTimePastItsSwitchTimeAndThenAsksForLevelOne()
	{
		load(Levels.SPLASH);
		Assert.Contains("splashImage", Engine.getDrawings());

		// Start ran at 1/60 s with a display time of 1.5 s, so the switch point is about 1.52 s.
		seconds(2.9f);
		Assert.Contains("splashImage", Engine.getDrawings());
		// The level is asked for only about 1.5 s after the switch point, near 3.02 s, which lies
		// between these two checks at 2.9 s and 3.2 s.
		seconds(0.3f);
		Assert.Equal("mainMenu", Engine.getLoadedLevel());
	}
}

public class ArrowKeyTests : GameTest
{
	private GameObject piece()
	{
		return find("arrowKeyPiece");
	}

	[Fact]
	public void rightTurnsFiveDegreesAFrameClockwiseToTheQuarterTurnAndTheBrickGoesFiveSecondsLater()
	{
		load(Levels.ARROW_KEY_PIECE);
		GameObject brick = find("Brick(Clone)");
		Assert.Same(piece().transform, brick.transform.parent);

		Engine.setKey("right", true);
		frames(1);
		Engine.setKey("right", false);
		// Euler z is kept in 0 to 360, so five degrees clockwise from 0 reads 355.
		Assert.Equal(355.0f, piece().transform.rotation.eulerAngles.z);

		frames(30);
		// Thirty more steps would pass 270, but the turn stops at the quarter.
		Assert.Equal(270.0f, piece().transform.rotation.eulerAngles.z);
		seconds(4.5f);
		Assert.NotNull(find("Brick(Clone)"));
		seconds(0.6f);
		Assert.Null(find("Brick(Clone)"));
	}

	[Fact]
	public void leftTurnsCounterClockwiseAndOnlyTheFirstClockwiseQuarterFromZeroRemovesTheBrick()
	{
		load(Levels.ARROW_KEY_PIECE);
		Engine.setKey("left", true);
		frames(1);
		Engine.setKey("left", false);
		frames(30);
		Assert.Equal(90.0f, piece().transform.rotation.eulerAngles.z);

		// Back clockwise from 90 to 0 is not the first quarter turn from 0.
		Engine.setKey("right", true);
		frames(1);
		Engine.setKey("right", false);
		frames(30);
		Assert.Equal(0.0f, piece().transform.rotation.eulerAngles.z);
		seconds(6.0f);
		Assert.NotNull(find("Brick(Clone)"));

		// A piece placed a quarter turn round stops at the next quarter turn.
		Engine.loadLevel(Levels.ARROW_KEY_PIECE.ToString());
		// The rotation is set before the frame runs, so the script starts from 90.
		piece().transform.rotation = Quaternion.Euler(new Vector3(0.0f, 0.0f, 90.0f));
		frames(1);
		Engine.setKey("left", true);
		frames(1);
		Engine.setKey("left", false);
		frames(30);
		Assert.Equal(180.0f, piece().transform.rotation.eulerAngles.z);
	}
}

public class PowerupsButtonTests : GameTest
{
	[Fact]
	public void aClickAsksForTheGameOverLevel()
	{
		load(Levels.POWERUPS_BUTTON);
		click("powerupsButton");
		Assert.Equal("gameOver", Engine.getLoadedLevel());
	}
}
