using System.Collections.Generic;
using UnityEngine;


/// <summary>
/// Keeps a per-column, per-row copy of the four corner icon strings of every cluster, so new
/// cluster icons can be tested against the side neighbours without reading the live columns. "-"
/// marks a cell with no usable icons.
/// </summary>
public class InstantView
{
	private StartEmptyScript mStartEmptyScript;
	private GameObject []mClusterColumns;

	private int mHowManyColumns;
	private int mHowManyRows;

	private List<ClusterState[]> mClusterStateCols;

	public InstantView (StartEmptyScript startEmptyScript)
	{
		mStartEmptyScript = startEmptyScript;

		mClusterColumns = mStartEmptyScript.getClusterColumns ();
		mHowManyColumns = mClusterColumns.Length;
		// The row count comes from column 0 only, and every column gets that many cells. The
		// snapshot list is only built when the first column exists.
		GameObject columnObject = mClusterColumns [0];
		if (columnObject != null) {
			//find how many rows the columns have
			ClusterColumnScript clusterColumn = (ClusterColumnScript)columnObject.GetComponent ("ClusterColumnScript");
			mHowManyRows = clusterColumn.getHowManyRowsColumnHas ();
			mClusterStateCols = new List<ClusterState[]> ();
			ClusterState []initClusterStateCols = null;
			for (int col=0; col<mHowManyColumns; col++) {
				initClusterStateCols = new ClusterState[mHowManyRows];
				for (int row=0; row<mHowManyRows; row++) {
					// Constructor order is top-right, top-left, bottom-left, bottom-right, the
					// same order generateIconSnapshot passes to changeIcons.
					initClusterStateCols [row] = new ClusterState ("-", "-", "-", "-");
				}
				mClusterStateCols.Add (initClusterStateCols);
			}
		}
	}

	/// <summary>
	/// iconCharacters follows the same corner order: [0] top-right, [1] top-left, [2] bottom-left,
	/// [3] bottom-right. A match needs an equal pair on one edge of the new cluster plus the same
	/// icon in the touching corner of a neighbour. For example, top row "A","A" with the left
	/// neighbour's top-right "A" makes three in a row.
	/// </summary>
	public bool isMatchWithNewClusterIcons (string []iconCharacters, int colNum, int rowNum)
	{
		bool isMatched = false;

		ClusterState []secondToLeftClusterCols = null;
		ClusterState secondToLeftClusterCol = null;

		ClusterState []secondToRightClusterCols = null;
		ClusterState secondToRightClusterCol = null;

		ClusterState []aboveClusterCols = null;
		ClusterState aboveClusterCol = null;

		//reseach the structure from left to right and find the second nighbour cell or closer 1 cell and a possible other matrix cell

		//research from left cell nighbour
		if (colNum > 0) {
			// Side neighbours are read from the snapshot at the same row, so the result is only as
			// current as the last generateIconSnapshot call.
			secondToLeftClusterCols = mClusterStateCols [colNum - 1];
			secondToLeftClusterCol = secondToLeftClusterCols [rowNum];
			//check top left
			if (iconCharacters [1] == iconCharacters [0]) {

				if (secondToLeftClusterCol.getCurrentTopRightIconString () == iconCharacters [1]) {
					isMatched = true;
				}
			}
			//check bottom left
			if (!isMatched) {
				if (iconCharacters [2] == iconCharacters [3]) {
					if (secondToLeftClusterCol.getCurrentBottomRightIconString () == iconCharacters [2]) {
						isMatched = true;
					}
				}
			}
		}

		if (!isMatched) {
			//research from right cell nighbour
			if (colNum < mHowManyColumns - 1) {
				secondToRightClusterCols = mClusterStateCols [colNum + 1];
				secondToRightClusterCol = secondToRightClusterCols [rowNum];
				//check top right
				if (iconCharacters [1] == iconCharacters [0]) {
					if (secondToRightClusterCol.getCurrentTopLeftIconString () == iconCharacters [0]) {
						isMatched = true;
					}
				}
				//check bottom right
				if (!isMatched) {
					if (iconCharacters [2] == iconCharacters [3]) {
						if (secondToRightClusterCol.getCurrentBottomLeftIconString () == iconCharacters [3]) {
							isMatched = true;
						}
					}
				}
			}
		}

		if (!isMatched) {
			//research for above icons
			aboveClusterCols = mClusterStateCols [colNum];
			bool clusterAvailable = false;
			ClusterBlockScript clusterAvailableScript = null;

			GameObject columnObject = mClusterColumns [colNum];
			if (columnObject != null) {
				//find the first cell that is available, not dead or gone or empty, to research for it`s contents
				ClusterColumnScript clusterColumn = (ClusterColumnScript)columnObject.GetComponent ("ClusterColumnScript");
				// This also replaces mHowManyRows, which generateIconSnapshot then uses for every
				// column.
				mHowManyRows = clusterColumn.getHowManyRowsColumnHas ();
				//between 0-4 returns 4-0
				GameObject cluster = null;
				ClusterBlockScript nextClusterScript;
				// Scans from the highest index down to 0 and stops at the first cluster that is
				// available, preparing to fall or falling.
				for (int height=mHowManyRows-1; height>=0 && !clusterAvailable; height--) {
					cluster = clusterColumn.getClusterAtHeightIndex (height);
					if (cluster != null) {
						nextClusterScript = (ClusterBlockScript)cluster.GetComponent ("ClusterBlockScript");
						if (nextClusterScript != null) {
							if(nextClusterScript.getCurrentState()==ClusterBlockScript.STATE_AVAILABLE || nextClusterScript.getCurrentState()==ClusterBlockScript.STATE_PREPARING_TO_FALL || nextClusterScript.getCurrentState()==ClusterBlockScript.STATE_FALLING){
								clusterAvailable = true;
								clusterAvailableScript = nextClusterScript;
							}
						}
					}
				}
				// The vertical pairs are tested against the found cluster: the left pair [1]/[2]
				// against its top-left, and the right pair [0]/[3] against its top-right.
				if(clusterAvailable){
					//research for the first allowed character participation from the top ones
					//check top left
					if (iconCharacters [1] == iconCharacters [2]) {
						if (clusterAvailableScript.getCurrentTopLeftIconString () == iconCharacters [2]) {
							isMatched = true;
						}
					}
					//check top right
					if (!isMatched) {
						if (iconCharacters [0] == iconCharacters [3]) {
							if (clusterAvailableScript.getCurrentTopRightIconString () == iconCharacters [3]) {
								isMatched = true;
							}
						}
					}
				}
			}
		}

		return isMatched;

	}

	/// <summary>
	/// Calls destroyClusterState on each cell and nulls its slot. The column arrays stay in the
	/// list.
	/// </summary>
	public void destroyInstantView(){
		ClusterState []destroyClusterStateCols=null;
		for (int col=0; col<mClusterStateCols.Count; col++) {
			destroyClusterStateCols = mClusterStateCols[col];
			for (int row=0; row<destroyClusterStateCols.Length; row++){
				destroyClusterStateCols[row].destroyClusterState();
				destroyClusterStateCols[row] = null;
			}
		}
	}

	//run this function whenever there has been a new cascaded cluster added, 
	//the icon contents in the cluster columns might have changed since last analyse
	public void generateIconSnapshot ()
	{		
		// A slot with no cluster keeps its previous icons. Only clusters in STATE_AVAILABLE copy
		// their icons. Any other state, or a missing block script, writes "-".
		GameObject columnObject;
		ClusterColumnScript clusterColumn;
		GameObject cluster;
		
		for (int col=0; col<mHowManyColumns; col++) {
			
			for (int row=0; row<mHowManyRows; row++) {
				
				columnObject = mClusterColumns [col];
				clusterColumn = (ClusterColumnScript)columnObject.GetComponent ("ClusterColumnScript");
				cluster = clusterColumn.getClusterAtHeightIndex (row);
				if (cluster != null) {
					ClusterBlockScript clusterBlockScript = (ClusterBlockScript)cluster.GetComponent ("ClusterBlockScript");
					ClusterState []updateClusterColumns = mClusterStateCols [col];
					ClusterState updateCluster = updateClusterColumns [row];
					if (clusterBlockScript != null) {
						if(clusterBlockScript.getCurrentState()==ClusterBlockScript.STATE_AVAILABLE){
							updateCluster.changeIcons (clusterBlockScript.getCurrentTopRightIconString (), 
			                          clusterBlockScript.getCurrentTopLeftIconString (), 
			                          clusterBlockScript.getCurrentBottomLeftIconString (), 
			                          clusterBlockScript.getCurrentBottomRightIconString ()); 
						} else {
							updateCluster.changeIcons ("-", "-", "-", "-");
						}

					} else {
						updateCluster.changeIcons ("-", "-", "-", "-");
					}
				}
			}
		
		}
	}

}
