using UnityEngine;

/// <summary>
/// The four corner icon strings of one cell of an InstantView snapshot, in the corner order that
/// ClusterBlockScript.buildClusterWithIcons takes: top-right, top-left, bottom-left, bottom-right.
/// </summary>
public class ClusterState {

	private string mCurrentTopRightIconString;
	private string mCurrentTopLeftIconString;
	private string mCurrentBottomLeftIconString;
	private string mCurrentBottomRightIconString;

	public ClusterState(string topRight, string topLeft, string bottomLeft, string bottomRight) {
		changeIcons(topRight, topLeft, bottomLeft, bottomRight);
	}

	public void changeIcons(string topRight, string topLeft, string bottomLeft, string bottomRight) {
		mCurrentTopRightIconString = topRight;
		mCurrentTopLeftIconString = topLeft;
		mCurrentBottomLeftIconString = bottomLeft;
		mCurrentBottomRightIconString = bottomRight;
	}

	public string getCurrentTopRightIconString() {
		return mCurrentTopRightIconString;
	}

	public string getCurrentTopLeftIconString() {
		return mCurrentTopLeftIconString;
	}

	public string getCurrentBottomLeftIconString() {
		return mCurrentBottomLeftIconString;
	}

	public string getCurrentBottomRightIconString() {
		return mCurrentBottomRightIconString;
	}

	public void destroyClusterState() {
		changeIcons(null, null, null, null);
	}
}
