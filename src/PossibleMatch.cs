/*
 * Pairs two cluster blocks with an item type string. Column and row are read from the blocks on
 * every call, so they follow the blocks if they move.
 */
using UnityEngine;

public class PossibleMatch
{
	private ClusterBlockScript mCluster1;
	private ClusterBlockScript mCluster2;
	private string mItemType;

	public PossibleMatch (ClusterBlockScript cluster1, ClusterBlockScript cluster2, string itemType)
	{
		mCluster1 = cluster1;
		mCluster2 = cluster2;
		mItemType = itemType;
	}

	public int getCluster1Col ()
	{
		// The column comes from the block's column script, but the row comes from the block
		// itself.
		return mCluster1.getClusterColumnScript ().getColumnNumber ();
	}

	public int getCluster1Row ()
	{
		return mCluster1.getRowNumber ();
	}

	public int getCluster2Col ()
	{
		return mCluster2.getClusterColumnScript ().getColumnNumber ();
	}

	public int getCluster2Row ()
	{
		return mCluster2.getRowNumber ();
	}

	public ClusterBlockScript getCluster1 ()
	{
		return mCluster1;
	}

	public ClusterBlockScript getCluster2 ()
	{
		return mCluster2;
	}
}
