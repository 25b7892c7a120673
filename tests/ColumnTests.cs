using UnityEngine;
using Xunit;

public class ColumnTests : GameLevelTest
{
	[Fact]
	public void aColumnFillsFiveRowsOfBlocksTwoUnitsApart()
	{
		startRound();
		for (int row = 0; row < 5; row++) {
			Assert.Equal(new Vector3(4.0f, 2.0f * row, 0.0f).ToString(), block(2, row).transform.position.ToString());
			Assert.Equal(row, block(2, row).getRowNumber());
			Assert.Equal(4, icons(2, row).Length);
		}
		Assert.Equal(5, column(2).getHowManyRowsColumnHas());
	}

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
	public void aReplacedBlockKeepsItsSlotWhenTheOldBlockIsRemoved()
	{
		startRound();
		ClusterBlockScript old = block(3, 1);
		ClusterBlockScript replacement = column(3).replaceCluster(1, "H", "B", "C", "D");
		old.removeClusterBlock();
		frames(10);

		Assert.Same(replacement, block(3, 1));
		Assert.Equal("HBCD", icons(3, 1));
		Assert.True(old == null);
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

public class FadingImageTests : GameLevelTest
{
	[Fact]
	public void theLevelBonusImageFadesAndThenTheRoundReachesItsGameOverScreen()
	{
		startRound();
		GameObject image = (GameObject)Object.Instantiate(Resources.Load("levelBonus"), new Vector3(3.0f, 5.9f, 0.0f), Quaternion.identity);
		FadingImage fading = (FadingImage)image.GetComponent("FadingImage");
		fading.mStartEmptyScript = game();
		fading.endBonus = true;
		fading.waitForHowManySeconds = 0.7f;
		game().StartCoroutine(fading.OnDelayFade());

		seconds(1.0f);
		Assert.True(image != null);
		Assert.Null(find("gameOverRestartButton"));
		seconds(1.0f);
		Assert.True(image == null);
		Assert.NotNull(find("gameOverRestartButton"));
		Assert.Null(block(0, 0));
	}
}
