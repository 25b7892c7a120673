using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class ColumnTests : GameLevelTest
{
	[Fact]
	public void removingAMiddleBlockLetsTheBlocksAboveFallAndANewOneComeFromHeaven()
	{
		startRound();
		placeBoardWithOneMove();
		ClusterBlockScript removed = block(1, 2);
		ClusterBlockScript third = block(1, 3);
		ClusterBlockScript top = block(1, 4);

		removed.setCurrentState(ClusterBlockScript.STATE_DEAD);
		game().makeClusterDeadFromHavingBeenShowingEffect();
		seconds(1.0f);

		Assert.True(removed == null);
		Assert.Same(third, block(1, 2));
		Assert.Same(top, block(1, 3));
		Assert.NotSame(top, block(1, 4));
		Assert.NotNull(block(1, 4));
		Assert.True(settled(1));
	}

	[Fact]
	public void aBlockWaitingInHeavenIsPressedAndReleasedWithoutAMatchSearchAndABusyOneIsNotDropped()
	{
		startRound();
		column(1).createClusterInHeaven();
		GameObject waiting = waitingInHeaven().First().gameObject;
		Engine.pressMouse(waiting, Engine.worldToScreenPoint(waiting.transform.position));
		frames(1);
		Engine.releaseMouse();
		frames(1);

		Assert.Empty(Engine.getErrors());
		Assert.True(game().isUserAllowedToClickOnGameScreen());

		// A block showing an effect is not picked up, so letting go does not drop it either.
		ClusterBlockScript busy = block(1, 2);
		busy.setCurrentState(ClusterBlockScript.STATE_SHOWING_EFFECT);
		Engine.pressMouse(busy.gameObject, Engine.worldToScreenPoint(busy.transform.position));
		frames(1);
		Engine.releaseMouse();
		frames(1);
		Assert.Equal(ClusterBlockScript.STATE_SHOWING_EFFECT, busy.getCurrentState());
	}

	[Fact]
	public void aNewBlockInHeavenIsDrawnAgainWhileItWouldMakeALineInTheTopRow()
	{
		startRound();
		placeBoardWithOneMove();
		// A pair of "H"s along the new block's top, bottom or left side lines up with the "H"s of
		// block (0,4) or the top-left "H" of block (1,4).
		place(0, 4, icon(0, 9) + "H" + icon(0, 8) + "H");
		place(1, 4, "H" + icon(3, 9) + icon(2, 8) + icon(3, 8));
		for (int i = 0; i < 100; i++) {
			column(1).createClusterInHeaven();
		}

		foreach (ClusterBlockScript drawn in waitingInHeaven()) {
			string four = icons(drawn);
			Assert.NotEqual("HH", four.Substring(0, 2));
			Assert.NotEqual("HH", four.Substring(2, 2));
			Assert.False(four[0] == 'H' && four[2] == 'H');
		}

		// With no other block of the column standing, the left side lines up with the top-left
		// "H" of its bottom block.
		place(1, 0, "H" + icon(3, 1) + icon(2, 0) + icon(3, 0));
		for (int row = 1; row < 5; row++) {
			block(1, row).setCurrentState(ClusterBlockScript.STATE_DEAD);
		}
		for (int i = 0; i < 300; i++) {
			column(1).createClusterInHeaven();
		}
		Assert.All(waitingInHeaven(), drawn => Assert.False(icons(drawn)[0] == 'H' && icons(drawn)[2] == 'H'));
	}

	/// <summary>
	/// The blocks that the columns have made in heaven, above the top row, and not yet let fall.
	/// </summary>
	private static IEnumerable<ClusterBlockScript> waitingInHeaven()
	{
		return Object.FindObjectsOfType<GameObject>().Where(go => go.name == "ClusterFrame(Clone)" && go.transform.position.y == 10.0f).Select(go => (ClusterBlockScript)go.GetComponent("ClusterBlockScript"));
	}

	[Fact]
	public void twoBlocksRemovedAboveEachOtherAreRefilledInMorePasses()
	{
		startRound();
		placeBoardWithOneMove();
		ClusterBlockScript top = block(0, 4);
		block(0, 1).setCurrentState(ClusterBlockScript.STATE_DEAD);
		block(0, 2).setCurrentState(ClusterBlockScript.STATE_DEAD);
		game().makeClusterDeadFromHavingBeenShowingEffect();
		seconds(1.5f);

		Assert.Same(top, block(0, 2));
		Assert.True(settled(0));
	}
}
