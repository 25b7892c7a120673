using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// One column of the board: five slots, row 0 at the bottom and row 4 at the top, each holding a
/// block at world (2·column, 2·row). A block made to refill the column waits above the top row,
/// in heaven, until it is let fall into the top row.
/// </summary>
public class ClusterColumnScript : MonoBehaviour {

	private int mColumnNumber;
	private StartEmptyScript mStartEmptyScript;
	private GameObject[] mClusters;
	private List<GameObject> mHeavenClusters;
	private List<GameObject> mCreatedClusters;
	private float mRowHeight = 2.0f;

	public void buildClusterColumn(int columnNumber, StartEmptyScript startEmptyScript) {
		mColumnNumber = columnNumber;
		mStartEmptyScript = startEmptyScript;
		mClusters = new GameObject[5];
		mHeavenClusters = new List<GameObject>();
		mCreatedClusters = new List<GameObject>();

		for (int row = 0; row < mClusters.Length; row++) {
			mClusters[row] = createCluster(row);
		}
	}

	/// <summary>
	/// A block of this column from the frame prefab, standing at the height of the given row; its
	/// icons are drawn by whoever asked for it.
	/// </summary>
	private GameObject createCluster(int row) {
		GameObject cluster = (GameObject)Instantiate(Resources.Load("ClusterFrame"), new Vector3(mColumnNumber * mRowHeight, row * mRowHeight, 0.0f), Quaternion.identity);
		ClusterBlockScript clusterScript = (ClusterBlockScript)cluster.GetComponent("ClusterBlockScript");
		clusterScript.setClusterColumnScript(this);
		clusterScript.setStartEmptyScript(mStartEmptyScript);
		clusterScript.setRowNumber(row);
		mCreatedClusters.Add(cluster);
		return cluster;
	}

	public int getHowManyRowsColumnHas() {
		return mClusters.Length;
	}

	public GameObject getClusterAtHeightIndex(int row) {
		return mClusters[row];
	}

	public int getColumnNumber() {
		return mColumnNumber;
	}

	public StartEmptyScript getStartEmptyScript() {
		return mStartEmptyScript;
	}

	public void removeClusterAtHeightIndex(int row) {
		GameObject cluster = mClusters[row];
		if (cluster != null) {
			mClusters[row] = null;
			((ClusterBlockScript)cluster.GetComponent("ClusterBlockScript")).removeClusterBlock();
		}
	}

	/// <summary>
	/// The column forgets the block wherever it holds it; a slot that already holds another block
	/// keeps it.
	/// </summary>
	public void removeCreatedCluster(GameObject cluster) {
		mCreatedClusters.Remove(cluster);
		mHeavenClusters.Remove(cluster);
		for (int row = 0; row < mClusters.Length; row++) {
			if (mClusters[row] == cluster) {
				mClusters[row] = null;
			}
		}
	}

	/// <summary>
	/// The new block's icons are drawn again for as long as they would make a match as soon as the
	/// block lands in the top row.
	/// </summary>
	public void createClusterInHeaven() {
		GameObject cluster = createCluster(mClusters.Length);
		ClusterBlockScript clusterScript = (ClusterBlockScript)cluster.GetComponent("ClusterBlockScript");

		InstantView instantView = new InstantView(mStartEmptyScript);
		instantView.generateIconSnapshot();
		string iconCombinationType = mStartEmptyScript.getIconCombinationTypeOfCluster();
		string[] icons = clusterScript.generateFourClusterIcons(mStartEmptyScript.getGameIconSubset(), iconCombinationType);
		while (instantView.isMatchWithNewClusterIcons(icons, mColumnNumber, mClusters.Length - 1)) {
			icons = clusterScript.generateFourClusterIcons(mStartEmptyScript.getGameIconSubset(), iconCombinationType);
		}
		instantView.destroyInstantView();

		clusterScript.buildClusterWithIcons(icons[0], icons[1], icons[2], icons[3]);
		mHeavenClusters.Add(cluster);
	}

	/// <summary>
	/// The block that has waited longest in heaven falls into the top row, if that row is empty.
	/// </summary>
	public void letHeavenClusterFallDown() {
		int topRow = mClusters.Length - 1;
		if (mClusters[topRow] == null && mHeavenClusters.Count > 0) {
			GameObject cluster = mHeavenClusters[0];
			mHeavenClusters.RemoveAt(0);
			mClusters[topRow] = cluster;

			ClusterBlockScript clusterScript = (ClusterBlockScript)cluster.GetComponent("ClusterBlockScript");
			clusterScript.setRowNumber(topRow);
			clusterScript.setTargetRowIndex(topRow);
			clusterScript.setTargetRowHeight(topRow * mRowHeight);
			StartCoroutine(clusterScript.OnMakeClusterFallFromHeaven());
		}
	}

	/// <summary>
	/// The block above the empty row takes its slot and falls to it; once it starts, it pulls down
	/// the block above itself in turn. Above the top row, heaven gives the block.
	/// </summary>
	public void pullDownAboveCluster(int row) {
		if (row == mClusters.Length - 1) {
			letHeavenClusterFallDown();
		}
		else if (mClusters[row] == null && mClusters[row + 1] != null) {
			GameObject cluster = mClusters[row + 1];
			mClusters[row + 1] = null;
			mClusters[row] = cluster;

			ClusterBlockScript clusterScript = (ClusterBlockScript)cluster.GetComponent("ClusterBlockScript");
			clusterScript.setRowNumber(row);
			clusterScript.setTargetRowIndex(row);
			clusterScript.setTargetRowHeight(row * mRowHeight);
			StartCoroutine(clusterScript.OnDelayClusterFall(row + 1));
		}
	}

	/// <summary>
	/// The landed block can be played again. Rows still empty below other blocks get their next
	/// fall, and the board is searched for the matches the landing made.
	/// </summary>
	public void clusterFinishedFallingDown(int row) {
		GameObject cluster = mClusters[row];
		if (cluster != null) {
			ClusterBlockScript clusterScript = (ClusterBlockScript)cluster.GetComponent("ClusterBlockScript");
			clusterScript.setCurrentState(ClusterBlockScript.STATE_AVAILABLE);
			mStartEmptyScript.playClusterCollideEffect(cluster, clusterScript);
		}
		mStartEmptyScript.makeClusterDeadFromHavingBeenShowingEffect();
		mStartEmptyScript.findMatches();
		mStartEmptyScript.setNotCheckedPossibleMoves();
	}

	/// <summary>
	/// A block that stands in none of the slots, such as one waiting in heaven, starts no match
	/// search.
	/// </summary>
	public void userFinishedRotatingCluster(ClusterBlockScript clusterBlock) {
		mStartEmptyScript.setUserInteracting(false);
		mStartEmptyScript.registerLastClickAsNow();
		if (System.Array.IndexOf(mClusters, clusterBlock.gameObject) >= 0 && mStartEmptyScript.findLocalMatchesAroundClusterAfterRotation(clusterBlock, mColumnNumber)) {
			mStartEmptyScript.findMatches();
		}
		mStartEmptyScript.setNotCheckedPossibleMoves();
	}

	/// <summary>
	/// A new block with these icons takes the row's slot and is returned; the caller removes the
	/// block it replaces.
	/// </summary>
	public ClusterBlockScript replaceCluster(int row, string topLeft, string topRight, string bottomLeft, string bottomRight) {
		GameObject cluster = createCluster(row);
		ClusterBlockScript clusterScript = (ClusterBlockScript)cluster.GetComponent("ClusterBlockScript");
		clusterScript.buildClusterWithIcons(topRight, topLeft, bottomLeft, bottomRight);
		mClusters[row] = cluster;
		return clusterScript;
	}

	/// <summary>
	/// Destroys a block this column made that stands in no slot, is not waiting in heaven and is
	/// not falling.
	/// </summary>
	public void findAndRemoveGhostCluster() {
		foreach (GameObject cluster in new List<GameObject>(mCreatedClusters)) {
			ClusterBlockScript clusterScript = (ClusterBlockScript)cluster.GetComponent("ClusterBlockScript");
			if (System.Array.IndexOf(mClusters, cluster) < 0 && !mHeavenClusters.Contains(cluster) && !clusterScript.isMovingDown()) {
				mCreatedClusters.Remove(cluster);
				Destroy(cluster);
			}
		}
	}
}
