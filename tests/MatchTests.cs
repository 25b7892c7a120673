using UnityEngine;
using Xunit;

public class MatchTests : GameLevelTest
{
	[Fact]
	public void aTurnThatLinesUpThreeEqualIconsClearsTheBlocksAndScores()
	{
		startRound();
		placeBoardWithOneMove();
		// Turning block (0,0) clockwise brings its top-right "A" to the bottom-right, beside the
		// two "A"s at the bottom of block (1,0).
		place(0, 0, icon(0, 1) + "A" + icon(0, 0) + icon(1, 0));
		place(1, 0, icon(2, 1) + icon(3, 1) + "AA");
		ClusterBlockScript turned = block(0, 0);
		ClusterBlockScript neighbour = block(1, 0);
		frames(2);

		turn(0, 0, true);

		Assert.Equal(120, StartEmptyScript.mScore);
		seconds(0.2f);
		Assert.True(turned == null);
		Assert.True(neighbour == null);
		seconds(1.5f);
		Assert.True(settled(0));
		Assert.True(settled(1));
	}
}
