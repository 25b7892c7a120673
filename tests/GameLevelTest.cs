using System;
using UnityEngine;
using Xunit;

/// <summary>
/// Tests on the game level (level 2): a round that has been played before, so that no how-to-play
/// page comes first, is started and the countdown is let run out.
/// </summary>
public abstract class GameLevelTest : GameTest
{
	private static readonly string[] ICONS = { "H", "B", "C", "D", "I", "F", "G" };

	protected void startRound()
	{
		PlayerPrefs.SetString("firstTimeShowingGame", "true");
		load(Levels.GAME);
		seconds(2.5f);
		Assert.True(game().isUserAllowedToClickOnGameScreen());
	}

	protected StartEmptyScript game()
	{
		return find("startEmpty").GetComponent<StartEmptyScript>();
	}

	protected ClusterColumnScript column(int col)
	{
		return (ClusterColumnScript)game().getClusterColumns()[col].GetComponent("ClusterColumnScript");
	}

	protected ClusterBlockScript block(int col, int row)
	{
		GameObject cluster = column(col).getClusterAtHeightIndex(row);
		return cluster == null ? null : (ClusterBlockScript)cluster.GetComponent("ClusterBlockScript");
	}

	/// <summary>
	/// The icons of a block, read left to right: top-left, top-right, bottom-left, bottom-right.
	/// </summary>
	protected string icons(int col, int row)
	{
		return icons(block(col, row));
	}

	protected static string icons(ClusterBlockScript cluster)
	{
		return cluster.getCurrentTopLeftIconString() + cluster.getCurrentTopRightIconString() + cluster.getCurrentBottomLeftIconString() + cluster.getCurrentBottomRightIconString();
	}

	/// <summary>
	/// Puts a block with these icons (top-left, top-right, bottom-left, bottom-right) in the slot,
	/// as the game does when it places a special icon.
	/// </summary>
	protected void place(int col, int row, string fourIcons)
	{
		ClusterBlockScript old = block(col, row);
		column(col).replaceCluster(row, fourIcons.Substring(0, 1), fourIcons.Substring(1, 1), fourIcons.Substring(2, 1), fourIcons.Substring(3, 1));
		old.removeClusterBlock();
	}

	/// <summary>
	/// Lays out the whole board so that it holds no match: no two touching icons are equal, the
	/// icon at lane position (x, y) being ICONS[(x + 3y) % 7], but for one possible move at the
	/// top right, so that the game sees no need to rebuild the board.
	/// </summary>
	protected void placeBoardWithOneMove()
	{
		for (int col = 0; col < 4; col++) {
			for (int row = 0; row < 5; row++) {
				placePattern(col, row);
			}
		}
		place(3, 4, icon(4, 8) + icon(4, 8) + icon(6, 8) + icon(7, 8));
	}

	protected void placePattern(int col, int row)
	{
		place(col, row, icon(2 * col, 2 * row + 1) + icon(2 * col + 1, 2 * row + 1) + icon(2 * col, 2 * row) + icon(2 * col + 1, 2 * row));
	}

	protected static string icon(int x, int y)
	{
		return ICONS[(x + 3 * y) % 7];
	}

	/// <summary>
	/// Presses the block at its top-right quarter and drags round its centre to the bottom-right
	/// (clockwise) or the top-left (counter-clockwise), then lets go and lets the turn finish.
	/// </summary>
	protected void turn(int col, int row, bool clockwise)
	{
		Vector3 centre = block(col, row).transform.position;
		Engine.pressMouse(block(col, row).gameObject, Engine.worldToScreenPoint(new Vector3(centre.x + 0.5f, centre.y + 0.5f, 0.0f)));
		frames(1);
		Engine.moveMouse(Engine.worldToScreenPoint(clockwise ? new Vector3(centre.x + 0.5f, centre.y - 0.5f, 0.0f) : new Vector3(centre.x - 0.5f, centre.y + 0.5f, 0.0f)));
		frames(1);
		Engine.releaseMouse();
		frames(20);
	}

	protected bool settled(int col)
	{
		for (int row = 0; row < 5; row++) {
			ClusterBlockScript cluster = block(col, row);
			if (cluster == null || cluster.getCurrentState() != ClusterBlockScript.STATE_AVAILABLE || cluster.transform.position.y != 2.0f * row) {
				return false;
			}
		}
		return true;
	}
}
