using UnityEngine;
using System.Collections.Generic;

public partial class StartEmptyScript : MonoBehaviour
{
	/// <summary>
	/// Scans every row along the bottom icon lane, and along the top lane when that found a run, for runs
	/// of three or more same-type icons crossing cluster boundaries. Each cluster adds two icons to
	/// a lane, left then right. A galaxy is made only when the first bottom-lane run and the first
	/// top-lane run of the same row share an icon index; later runs in either lane are never
	/// tested.
	/// </summary>
	private void findHorizontalGalaxyMatches ()
	{
		// Both lists are cleared at the start of each row, so matches never carry over from one
		// row to the next.
		List<IconMatch> bottomLaneMatches = new List<IconMatch>();
		List<IconMatch> topLaneMatches = new List<IconMatch>();

		//templates for first column file
		//access cluster of responsibility of the column
		GameObject dummy = mClusterColumns[0];
		ClusterColumnScript dummyScript = (ClusterColumnScript) dummy.GetComponent ("ClusterColumnScript");

		//one iteration for each row of the columns
		for (int rowNumber = 0; rowNumber < dummyScript.getHowManyRowsColumnHas (); rowNumber++) 
		{
			bottomLaneMatches.Clear ();
			topLaneMatches.Clear ();
			// The run state resets per row, so a run never wraps from the last column of one row
			// into the first column of the next.
			int howManyMatchingIcons = 0;
			//start out with an invalid icon type value
			string currentIconType = string.Empty;
			//0-based index for columns
			int arrayPositionOfFirstMatch = 0;
			int currentClusterPosition = 0;

			GameObject tempClusterColumn = null;
			ClusterColumnScript tempColumnScript = null;
			ClusterBlockScript tempClusterScript = null;

			//loop through the array of GameObjects that represent ClusterColumns here
			for (int num = 0; num < mClusterColumns.Length; num++) 
			{
				tempClusterColumn = mClusterColumns [num];
				tempColumnScript = (ClusterColumnScript) tempClusterColumn.GetComponent("ClusterColumnScript");
				//sanity check
				if(tempColumnScript != null)
				{
					GameObject cluster = tempColumnScript.getClusterAtHeightIndex(rowNumber);

					if(cluster != null)
					{

						tempClusterScript = (ClusterBlockScript) cluster.GetComponent ("ClusterBlockScript");
						
						if(tempClusterScript != null && tempClusterScript.getCurrentState () == ClusterBlockScript.STATE_AVAILABLE)
						{
							// An empty type means no run is open, either at the row start or after
							// a missing or unavailable cluster broke the run.
							if (currentIconType == string.Empty) 
							{
								//start at bottom left icon of this cluster here
								currentIconType = tempClusterScript.getCurrentBottomLeftIconString();
								arrayPositionOfFirstMatch = num;
								howManyMatchingIcons = 1;
								currentClusterPosition = 0;
								
								// If the cluster's two bottom icons differ, the run restarts on
								// the right icon with position 1, so only that icon can lead into
								// the next column.
								if(currentIconType == tempClusterScript.getCurrentBottomRightIconString())
								{
									howManyMatchingIcons = 2;
								}
								else
								{
									arrayPositionOfFirstMatch = num;
									howManyMatchingIcons = 1;
									currentClusterPosition = 1;
									currentIconType = tempClusterScript.getCurrentBottomRightIconString();
								}
							}
							else
							{
								if (currentIconType == tempClusterScript.getCurrentBottomLeftIconString()) 
								{
									//increment howManyMatchingIcons here
									howManyMatchingIcons++;
								} 
								else 
								{
									// The left icon breaks the open run, so a run of three or more
									// is recorded before the count restarts on this cluster's left
									// icon.
									if(howManyMatchingIcons >= 3)
									{
										//create IconMatch here
										IconMatch newIconMatch = new IconMatch(IconMatch.HORIZONTAL_MATCH, arrayPositionOfFirstMatch, rowNumber, howManyMatchingIcons, currentClusterPosition, IconMatch.LOWER_LANE, currentIconType);
										//populate list of IconMatches here
										bottomLaneMatches.Add(newIconMatch);
									}
									
									//reset variables here
									arrayPositionOfFirstMatch = num;
									currentClusterPosition = 0;
									howManyMatchingIcons = 1;
									currentIconType = tempClusterScript.getCurrentBottomLeftIconString();
								}
								
								if(currentIconType == tempClusterScript.getCurrentBottomRightIconString())
								{
									howManyMatchingIcons++;
									
									// A run that reaches the last column has no later cluster to
									// end it, so it is recorded here. For example, with four
									// columns a run starting at column 2, left icon, and covering
									// columns 2 and 3 has count 4 and is added at num == 3.
									if(num == mClusterColumns.Length - 1)
									{
										if(howManyMatchingIcons >= 3)
										{
											//create IconMatch here
											IconMatch newIconMatch = new IconMatch(IconMatch.HORIZONTAL_MATCH, arrayPositionOfFirstMatch, rowNumber, howManyMatchingIcons, currentClusterPosition, IconMatch.LOWER_LANE, currentIconType);
											//populate list of IconMatches here
											bottomLaneMatches.Add(newIconMatch);
										}
									}
								}
								else
								{
									
									// The right icon breaks the run. Any run of three or more,
									// which may include this cluster's left icon, is recorded, and
									// a new run starts at this cluster's right icon.
									if(howManyMatchingIcons >= 3)
									{
										//create IconMatch here
										IconMatch newIconMatch = new IconMatch(IconMatch.HORIZONTAL_MATCH, arrayPositionOfFirstMatch, rowNumber, howManyMatchingIcons, currentClusterPosition, IconMatch.LOWER_LANE, currentIconType);
										//populate list of IconMatches here
										bottomLaneMatches.Add(newIconMatch);
									}
									
									//reset variables here
									arrayPositionOfFirstMatch = num;
									howManyMatchingIcons = 1;
									currentClusterPosition = 1;
									currentIconType = tempClusterScript.getCurrentBottomRightIconString();
								}

							}
						}
						else
						{
							// An unavailable cluster breaks the lane. Any open run of three or
							// more is dropped without being recorded, because recording happens
							// only when a differing icon or the last column is reached.
							currentIconType = string.Empty;
							howManyMatchingIcons = 0;
							currentClusterPosition = 0;
						}
					}
					else
					{
						// A missing cluster breaks the run in the same way as an unavailable one.
						currentIconType = string.Empty;
						howManyMatchingIcons = 0;
						currentClusterPosition = 0;
						
					}
				}
			}

			//aggregate collection of top lane matches here
			if(bottomLaneMatches.Count > 0)
			{
				howManyMatchingIcons = 0;
				//start out with an invalid icon type value
				currentIconType = string.Empty;
				//0-based index for columns
				arrayPositionOfFirstMatch = 0;
				currentClusterPosition = 0;
				
				tempClusterColumn = null;
				tempColumnScript = null;
				tempClusterScript = null;
				
				//loop through the array of GameObjects that represent ClusterColumns here
				for (int num = 0; num < mClusterColumns.Length; num++) 
				{
					tempClusterColumn = mClusterColumns [num];
					tempColumnScript = (ClusterColumnScript) tempClusterColumn.GetComponent("ClusterColumnScript");
					//sanity check
					if(tempColumnScript != null)
					{
						GameObject cluster = tempColumnScript.getClusterAtHeightIndex(rowNumber);
						
						if(cluster != null)
						{
							
							tempClusterScript = (ClusterBlockScript) cluster.GetComponent ("ClusterBlockScript");
							
							if(tempClusterScript != null && tempClusterScript.getCurrentState () == ClusterBlockScript.STATE_AVAILABLE)
							{
								// This mirrors the bottom-lane scan using the top-left and
								// top-right icons, so the same run rules apply and the two lanes
								// can be compared index for index.
								if (currentIconType == string.Empty) 
								{
									//start at top left icon of this cluster here
									currentIconType = tempClusterScript.getCurrentTopLeftIconString();
									arrayPositionOfFirstMatch = num;
									howManyMatchingIcons = 1;
									currentClusterPosition = 0;
									
									if(currentIconType == tempClusterScript.getCurrentTopRightIconString())
									{
										howManyMatchingIcons = 2;
									}
									else
									{
										arrayPositionOfFirstMatch = num;
										howManyMatchingIcons = 1;
										currentClusterPosition = 1;
										currentIconType = tempClusterScript.getCurrentTopRightIconString();
									}
								}
								else
								{
									if (currentIconType == tempClusterScript.getCurrentTopLeftIconString()) 
									{
										//increment howManyMatchingIcons here
										howManyMatchingIcons++;
									} 
									else 
									{
										if(howManyMatchingIcons >= 3)
										{
											//create IconMatch here
											IconMatch newIconMatch = new IconMatch(IconMatch.HORIZONTAL_MATCH, arrayPositionOfFirstMatch, rowNumber, howManyMatchingIcons, currentClusterPosition, IconMatch.UPPER_LANE, currentIconType);
											//populate list of IconMatches here
											topLaneMatches.Add(newIconMatch);
										}
										
										//reset variables here
										arrayPositionOfFirstMatch = num;
										currentClusterPosition = 0;
										howManyMatchingIcons = 1;
										currentIconType = tempClusterScript.getCurrentTopLeftIconString();
									}

									if(currentIconType == tempClusterScript.getCurrentTopRightIconString())
									{
										howManyMatchingIcons++;
										
										if(num == mClusterColumns.Length - 1)
										{
											if(howManyMatchingIcons >= 3)
											{
												//create IconMatch here
												IconMatch newIconMatch = new IconMatch(IconMatch.HORIZONTAL_MATCH, arrayPositionOfFirstMatch, rowNumber, howManyMatchingIcons, currentClusterPosition, IconMatch.UPPER_LANE, currentIconType);
												//populate list of IconMatches here
												topLaneMatches.Add(newIconMatch);
											}
										}
									}
									else
									{
										
										if(howManyMatchingIcons >= 3)
										{
											//create IconMatch here
											IconMatch newIconMatch = new IconMatch(IconMatch.HORIZONTAL_MATCH, arrayPositionOfFirstMatch, rowNumber, howManyMatchingIcons, currentClusterPosition, IconMatch.UPPER_LANE, currentIconType);
											//populate list of IconMatches here
											topLaneMatches.Add(newIconMatch);
										}
										
										//reset variables here
										arrayPositionOfFirstMatch = num;
										howManyMatchingIcons = 1;
										currentClusterPosition = 1;
										currentIconType = tempClusterScript.getCurrentTopRightIconString();
									}
								}
							}
							else
							{
								currentIconType = string.Empty;
								howManyMatchingIcons = 0;
								currentClusterPosition = 0;
							}
						}
						else
						{
							currentIconType = string.Empty;
							howManyMatchingIcons = 0;
							currentClusterPosition = 0;
							
						}
					}
				}
				
				if(topLaneMatches.Count > 0)
				{
					//test here to see if a match collection from the bottom lane intersects a match collection from the top lane
					//only the first match from each collection is tested
					
					//an intersection of those two IconMatch objects results in the creation of a special power up icon...
										
					IconMatch bottomLaneMatch = bottomLaneMatches[0];
					IconMatch topLaneMatch = topLaneMatches[0];
					
					int bottomLaneHorizontalMatchLength = bottomLaneMatches[0].getHowManyClustersMatchConsistsOf();
					int topLaneHorizontalMatchLength = topLaneMatches[0].getHowManyClustersMatchConsistsOf();
					
					// The two runs must share at least one horizontal icon index. Runs that sit
					// side by side in different columns do not count.
					if(getHorizontalLaneIconOverlap(bottomLaneMatches[0], topLaneMatches[0]))
					{
						// The cleared span runs from the leftmost start column to the rightmost
						// end column of the two runs. For example, runs covering columns 0–2 and
						// 1–3 clear columns 0 to 3.
						int lowestColumnValue = -1;
						int highestColumnValue = -1;
						
						//find lower of two column values (used in loop)
						if(bottomLaneMatch.getColumnNumber() < topLaneMatch.getColumnNumber())
						{
							lowestColumnValue = bottomLaneMatch.getColumnNumber();
						}
						else if(topLaneMatch.getColumnNumber() < bottomLaneMatch.getColumnNumber())
						{
							lowestColumnValue = topLaneMatch.getColumnNumber();
						}
						else if(topLaneMatch.getColumnNumber() == bottomLaneMatch.getColumnNumber())
						{
							lowestColumnValue = bottomLaneMatch.getColumnNumber();
						}
						
						//find higher of two endpoint values (used in loop)
						if(bottomLaneMatch.getColumnNumber() + (bottomLaneMatch.getHowManyClustersMatchConsistsOf() - 1) 
						   	> 
						   topLaneMatch.getColumnNumber() + (topLaneMatch.getHowManyClustersMatchConsistsOf() - 1))
						{
							highestColumnValue = bottomLaneMatch.getColumnNumber() + (bottomLaneMatch.getHowManyClustersMatchConsistsOf() - 1);
						}
						else if(topLaneMatch.getColumnNumber() + (topLaneMatch.getHowManyClustersMatchConsistsOf() - 1) 
						        > 
						        bottomLaneMatch.getColumnNumber() + (bottomLaneMatch.getHowManyClustersMatchConsistsOf() - 1))
						{
							highestColumnValue = topLaneMatch.getColumnNumber() + (topLaneMatch.getHowManyClustersMatchConsistsOf() - 1);
						}
						else
						{
							highestColumnValue = bottomLaneMatch.getColumnNumber() + (bottomLaneMatch.getHowManyClustersMatchConsistsOf() - 1);
						}
						
						//clear clusters based on column values and making use of local variables
						
						//object containing the current ClusterColumnScript which must be accessed
						GameObject clusterColumnObject = null;
						ClusterColumnScript clusterColumnScript = null;
						GameObject clusterHolder = null;
						ClusterBlockScript clusterScript = null;

						// Both runs come from the same row, so the bottom match's row serves for
						// both.
						int currentRowValue = bottomLaneMatch.getRowNumber();
						//at least for now, it won't matter which of these two matches you access
						string matchedIconType = bottomLaneMatch.getIconType();
						for(int i = lowestColumnValue; i <= highestColumnValue; i++)
						{
							clusterColumnObject = mClusterColumns[i];
							clusterColumnScript = (ClusterColumnScript) clusterColumnObject.GetComponent("ClusterColumnScript");

							clusterHolder = clusterColumnScript.getClusterAtHeightIndex(currentRowValue);

							if(clusterHolder != null)
							{
								
								clusterScript = (ClusterBlockScript)clusterHolder.GetComponent("ClusterBlockScript");
								
								if(clusterScript.getCurrentState () == ClusterBlockScript.STATE_AVAILABLE)
								{
									// Every cluster except the leftmost is marked as showing an
									// effect and starts its removal coroutine. The leftmost
									// cluster keeps its state because placeGalaxyInCluster
									// replaces it only while it is still available.
									if(i > lowestColumnValue)
									{
										
										clusterScript.setCurrentState( ClusterBlockScript.STATE_SHOWING_EFFECT);
										clusterScript.setDeathByIconType(matchedIconType);
										clusterScript.buildIconEffect("topLeft");
										clusterScript.buildIconEffect("topRight");
										clusterScript.buildIconEffect("bottomLeft");
										clusterScript.buildIconEffect("bottomRight");
										
										StartCoroutine(clusterScript.waitWhileEffectRuns());
										
									}
									else
									{
										clusterScript.buildIconEffect("topLeft");
										clusterScript.buildIconEffect("topRight");
										clusterScript.buildIconEffect("bottomLeft");
										clusterScript.buildIconEffect("bottomRight");
									}
								}
							}
						}
						
						// The galaxy always goes in the bottom-left slot of the leftmost cluster
						// of the span, whichever lane started further left.
						placeGalaxyInCluster(lowestColumnValue, currentRowValue, "bottomLeft",  matchedIconType);
						
						playGalaxyCreationSound();
						
						//perform score tally...
						int scoreIncrementForCreationOfSpecialIcon = 0;

						// The creation bonus doubles while either bonus power-up flag is set.
						if( leftPowerupSpecialScore || rightPowerupSpecialScore )
						{
							scoreIncrementForCreationOfSpecialIcon = specialIconCreationBonus * 2;
						}
						else
						{
							scoreIncrementForCreationOfSpecialIcon = specialIconCreationBonus;
						}

						mScore += scoreIncrementForCreationOfSpecialIcon;
						
						showMovingScore(lowestColumnValue, currentRowValue, scoreIncrementForCreationOfSpecialIcon.ToString());
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Returns true as soon as any index appears in both runs. An empty index array on either side
	/// gives false.
	/// </summary>
	private bool getHorizontalLaneIconOverlap(IconMatch bottomLaneMatch, IconMatch topLaneMatch)
	{
		bool laneOverlapValueFound = false;
		
		int[] bottomLaneHorizontalIconIndexCollection = bottomLaneMatch.getHorizontalIconIndexCollection();
		int[] topLaneHorizontalIconIndexCollection = topLaneMatch.getHorizontalIconIndexCollection();
		
		int currentBottomLaneIconIndex = 0;
		int currentTopLaneIconIndex = 0;
		
		for(int i = 0; i < bottomLaneHorizontalIconIndexCollection.Length && !laneOverlapValueFound; i++)
		{
			currentBottomLaneIconIndex = bottomLaneHorizontalIconIndexCollection[i];
			
			for(int j = 0; j < topLaneHorizontalIconIndexCollection.Length && !laneOverlapValueFound; j++)
			{
				currentTopLaneIconIndex = topLaneHorizontalIconIndexCollection[j];
				
				if(currentBottomLaneIconIndex == currentTopLaneIconIndex)
				{
					laneOverlapValueFound = true;
				}
			}
		}
		
		return laneOverlapValueFound;
	}
	
	/// <summary>
	/// This is the vertical counterpart of the horizontal overlap test, with the same early exit
	/// and the same empty-array result.
	/// </summary>
	private bool getVerticalLaneIconOverlap(IconMatch leftLaneMatch, IconMatch rightLaneMatch)
	{
		bool laneOverlapValueFound = false;
		
		int[] leftLaneVerticalIconIndexCollection = leftLaneMatch.getVerticalIconIndexCollection();
		int[] rightLaneVerticalIconIndexCollection = rightLaneMatch.getVerticalIconIndexCollection();
		
		int currentLeftLaneIconIndex = 0;
		int currentRightLaneIconIndex = 0;
		
		for(int i = 0; i < leftLaneVerticalIconIndexCollection.Length && !laneOverlapValueFound; i++)
		{
			currentLeftLaneIconIndex = leftLaneVerticalIconIndexCollection[i];
			
			for(int j = 0; j < rightLaneVerticalIconIndexCollection.Length && !laneOverlapValueFound; j++)
			{
				currentRightLaneIconIndex = rightLaneVerticalIconIndexCollection[j];
				
				if(currentLeftLaneIconIndex == currentRightLaneIconIndex)
				{
					laneOverlapValueFound = true;
				}
			}
		}
		
		return laneOverlapValueFound;
	}
	
	/// <summary>
	/// Places a supernova for each horizontal or vertical match that spans at least
	/// howManyClustersForSupernova clusters. It then plays effects on, and removes, the following
	/// clusters that hold the rest of the matched icons.
	/// </summary>
	private void findSupernovas()
	{
		//each IconMatch contains only one type of match (because each cluster has one type icon in it per state)
		List<IconMatch> currentValidHorizontalIconMatches = findHorizontalIconMatches ();
		List<IconMatch> currentValidVerticalIconMatches = findVerticalIconMatches ();
		IconMatch currentIconMatch = null;
		
		//find supernovas set off by horizontal matches
		for(int i = 0; i < currentValidHorizontalIconMatches.Count; i++)
		{
			currentIconMatch = currentValidHorizontalIconMatches[i];

			if(currentIconMatch != null)
			{
				int howManyIcons = currentIconMatch.getHowManyMatchingIcons();
				int howManyClusters = currentIconMatch.getHowManyClustersMatchConsistsOf();
				int colNum = currentIconMatch.getColumnNumber();
				int rowNum = currentIconMatch.getRowNumber();
				int iconIndexWithinTheCluster = currentIconMatch.getIconStartIndex();
				
				//gather string type of icon being operated on here
				string iconPositionWithinCluster = null;
				
				//nested ifs needed here for each type of match icon positions
				
				if(currentIconMatch.getLaneType() == IconMatch.UPPER_LANE)
				{
					if(iconIndexWithinTheCluster == 0)
					{
						iconPositionWithinCluster =  "topLeft";
					}
					else
					{
						iconPositionWithinCluster = "topRight";
					}
				}
				else if(currentIconMatch.getLaneType() == IconMatch.LOWER_LANE)
				{
					if(iconIndexWithinTheCluster == 0)
					{
						iconPositionWithinCluster =  "bottomLeft";
					}
					else
					{
						iconPositionWithinCluster = "bottomRight";
					}
				}

				if(howManyClusters >= howManyClustersForSupernova)
				{
					playSupernovaCreationSound();

					placeSupernovaInCluster(colNum, rowNum, iconPositionWithinCluster,  currentIconMatch.getIconType());
					
					//perform score tally...
					int scoreIncrementForCreationOfSpecialIcon = 0;

					if( leftPowerupSpecialScore || rightPowerupSpecialScore )
					{
						scoreIncrementForCreationOfSpecialIcon = specialIconCreationBonus * 2;
					}
					else
					{
						scoreIncrementForCreationOfSpecialIcon = specialIconCreationBonus;
					}
					
					mScore += scoreIncrementForCreationOfSpecialIcon;

					showMovingScore(colNum, rowNum, scoreIncrementForCreationOfSpecialIcon.ToString());

					int specialIconsCreated = howManyIcons;

					playSoundEffectOnMatch(howManyIcons);
										
					//if they match from index zero to index one consistent with cluster positions,
					//then we know we have at least two matching icons

					//if they match from index one to index two consistent with cluster positions,
					//then we know we have at least one matching icon
					if(iconIndexWithinTheCluster == 0)
					{
						// Removes the icons that belong to the supernova's own cluster: two when
						// the run starts on the left slot, one when it starts on the right. The
						// rest are spread two per cluster.
						specialIconsCreated -= 2;
					}
					else if(iconIndexWithinTheCluster == 1)
					{
						specialIconsCreated--;
					}

					//this covers odd or even numbers of special icon clusters
					int halfnum = 0;

					// Rounds up so that a final cluster holding a single icon is still visited.
					// For example, 7 icons starting at index 1 leave 6, giving halfnum 3 and a
					// loop over 4 columns. Starting at index 0 leaves 5, which also gives halfnum
					// 3.
					if(specialIconsCreated % 2 == 0)
					{
						halfnum = specialIconsCreated / 2;
					}
					else
					{
						halfnum = (specialIconsCreated / 2) + 1;
					}

					//next two clusters both need icons on all appropriate sides, because the match has icons from
					//clusters on positions to the left and also to the right of the special icons location,
					//so icons need to be accounted for on both the cluster to the left and the cluster to the right of the new special icon
					
					//add one back for the special icon itself here
					//halfnum is the number of clusters displaying the supernova
					int colNumExtended = 1 + halfnum;

					//begin at the column of the supernova
					//loop (halfnum + 1) times
					
					ClusterColumnScript tempColumnScript = null;
					GameObject tempClusterColumn = null;
					GameObject clusterCheck = null;
					ClusterBlockScript tempClusterScript =  null;
					
					//grab icon type from this match
					string iconTypeToDestroy = currentIconMatch.getIconType();
					
					int iconsDestroyedSoFar = 0;
					
					// Counts down as effects are built, so each later cluster shows two, one or
					// zero icons, depending on how many of the run's icons are left.
					int supernovaIconsRemainingUntilNextCluster = howManyIcons;
					bool clusterWasAvailable = false;
					
					// The loop covers the supernova column and halfnum columns after it. The bound
					// relies on the match staying inside mClusterColumns.
					for(int j = colNum; j < colNum + colNumExtended; j++)
					{
						clusterWasAvailable = false;
						
						tempClusterColumn = mClusterColumns[j];
						tempColumnScript = (ClusterColumnScript) tempClusterColumn.GetComponent("ClusterColumnScript");
						
						clusterCheck = tempColumnScript.getClusterAtHeightIndex(rowNum);
						
						if(clusterCheck != null)
						{	
							tempClusterScript =(ClusterBlockScript) clusterCheck.GetComponent("ClusterBlockScript");
							
							//i.e. if it hasn't been removed
							if(tempClusterScript.getCurrentState() == ClusterBlockScript.STATE_AVAILABLE)
							{
								//iterate icon collection 
								if(tempClusterScript.getCurrentTopLeftIconString() == iconTypeToDestroy)
								{
									iconsDestroyedSoFar++;
								}
								
								if(tempClusterScript.getCurrentTopRightIconString() == iconTypeToDestroy)
								{
									iconsDestroyedSoFar++;
								}
								
								if(tempClusterScript.getCurrentBottomLeftIconString() == iconTypeToDestroy)
								{
									iconsDestroyedSoFar++;
								}
								
								if(tempClusterScript.getCurrentBottomRightIconString() == iconTypeToDestroy)
								{
									iconsDestroyedSoFar++;
								}
								
								// The flag is set only for clusters that were still available, so
								// clusters already removed do not start a second removal
								// coroutine.
								clusterWasAvailable = true;
							}
							
							if(j == colNum)
							{
								//column of the supernova
								//icon effects depend on the value of iconIndexWithinTheCluster and the lane of the match
								
								if(iconIndexWithinTheCluster == 0)
								{
									if(currentIconMatch.getLaneType() == IconMatch.LOWER_LANE)
									{
										tempClusterScript.buildIconEffect("bottomLeft");
										tempClusterScript.buildIconEffect("bottomRight");
										supernovaIconsRemainingUntilNextCluster -= 2;
									}
									else if(currentIconMatch.getLaneType() == IconMatch.UPPER_LANE)
									{
										tempClusterScript.buildIconEffect("topLeft");
										tempClusterScript.buildIconEffect("topRight");
										supernovaIconsRemainingUntilNextCluster -= 2;
									}
								}
								else if(iconIndexWithinTheCluster == 1)
								{
									if(currentIconMatch.getLaneType() == IconMatch.LOWER_LANE)
									{
										tempClusterScript.buildIconEffect("bottomRight");
										supernovaIconsRemainingUntilNextCluster--;
									}
									else if(currentIconMatch.getLaneType() == IconMatch.UPPER_LANE)
									{
										tempClusterScript.buildIconEffect("topRight");
										supernovaIconsRemainingUntilNextCluster--;
									}
								}
							}
							else
							{
								if(supernovaIconsRemainingUntilNextCluster >= 2)
								{
									if(currentIconMatch.getLaneType() == IconMatch.LOWER_LANE)
									{
										tempClusterScript.buildIconEffect("bottomLeft");
										tempClusterScript.buildIconEffect("bottomRight");
										supernovaIconsRemainingUntilNextCluster -= 2;
									}
									else if(currentIconMatch.getLaneType() == IconMatch.UPPER_LANE)
									{
										tempClusterScript.buildIconEffect("topLeft");
										tempClusterScript.buildIconEffect("topRight");
										supernovaIconsRemainingUntilNextCluster -= 2;
									}
								}
								else if(supernovaIconsRemainingUntilNextCluster == 1)
								{
									if(currentIconMatch.getLaneType() == IconMatch.LOWER_LANE)
									{
										tempClusterScript.buildIconEffect("bottomLeft");
										supernovaIconsRemainingUntilNextCluster--;
									}
									else if(currentIconMatch.getLaneType() == IconMatch.UPPER_LANE)
									{
										tempClusterScript.buildIconEffect("topLeft");
										supernovaIconsRemainingUntilNextCluster--;
									}
								}
							}
							
							//the cluster holding the supernova does not run the effect
							if(clusterWasAvailable && j != colNum)
							{
								StartCoroutine(tempClusterScript.waitWhileEffectRuns());
							}
						}
					}
				}
			}
		}
		
		//find supernovas set off by vertical matches
		for(int i = 0; i < currentValidVerticalIconMatches.Count; i++)
		{
			currentIconMatch = currentValidVerticalIconMatches[i];
			
			if(currentIconMatch != null)
			{
				int howManyIcons = currentIconMatch.getHowManyMatchingIcons();
				int howManyClusters = currentIconMatch.getHowManyClustersMatchConsistsOf();
				int colNum = currentIconMatch.getColumnNumber();
				int rowNum = currentIconMatch.getRowNumber();
				int iconIndexWithinTheCluster = currentIconMatch.getIconStartIndex();
				
				//icons on the left lane will have different logic applied to them
				string iconPositionWithinCluster = null;
				
				//nested ifs needed here for each type of match icon positions
				
				if(currentIconMatch.getLaneType() == IconMatch.LEFT_LANE)
				{
					if(iconIndexWithinTheCluster == 0)
					{
						iconPositionWithinCluster =  "bottomLeft";
					}
					else
					{
						iconPositionWithinCluster = "topLeft";
					}
				}
				else if(currentIconMatch.getLaneType() == IconMatch.RIGHT_LANE)
				{
					if(iconIndexWithinTheCluster == 0)
					{
						iconPositionWithinCluster =  "bottomRight";
					}
					else
					{
						iconPositionWithinCluster = "topRight";
					}
				}
				
				if(howManyClusters >= howManyClustersForSupernova)
				{
					//we create the power-up icon in the cluster where the match starts
					placeSupernovaInCluster(colNum, rowNum, iconPositionWithinCluster,  currentIconMatch.getIconType());
				
					int specialIconsCreated = howManyIcons;
					
					playSupernovaCreationSound();
					
					//perform score tally...
					int scoreIncrementForCreationOfSpecialIcon = 0;

					if( leftPowerupSpecialScore || rightPowerupSpecialScore )
					{
						scoreIncrementForCreationOfSpecialIcon = specialIconCreationBonus * 2;
					}
					else
					{
						scoreIncrementForCreationOfSpecialIcon = specialIconCreationBonus;
					}

					mScore += scoreIncrementForCreationOfSpecialIcon;

					showMovingScore(colNum, rowNum, scoreIncrementForCreationOfSpecialIcon.ToString());
										
					//if they match from index zero to index one consistent with cluster positions,
					//then we know we have at least two matching icons
					
					//if they match from index one to index two consistent with cluster positions,
					//then we know we have at least one matching icon
					if(iconIndexWithinTheCluster == 0)
					{
						specialIconsCreated -= 2;
					}
					else if(iconIndexWithinTheCluster == 1)
					{
						specialIconsCreated--;
					}
					
					//this covers odd or even numbers of special icon clusters
					int halfnum = 0;
					
					if(specialIconsCreated % 2 == 0)
					{
						halfnum = specialIconsCreated / 2;
					}
					else
					{
						halfnum = (specialIconsCreated / 2) + 1;
					}
					
					//add one back for the special icon itself here
					//halfnum is the number of clusters displaying the supernova
					int rowNumExtended = 1 + halfnum;
					
					//begin at the row of the supernova
					//loop (halfnum + 1) times
					
					ClusterColumnScript tempColumnScript = null;
					GameObject tempClusterColumn = null;
					tempClusterColumn = mClusterColumns[colNum];
					tempColumnScript = (ClusterColumnScript) tempClusterColumn.GetComponent("ClusterColumnScript");

					//templates for the rest of the column file
					GameObject clusterCheck = null;
					ClusterBlockScript tempClusterScript =  null;
					
					//grab icon type from this match
					string iconTypeToDestroy = currentIconMatch.getIconType();
					
					int iconsDestroyedSoFar = 0;
					
					int supernovaIconsRemainingUntilNextCluster = howManyIcons;
					
					// Moves upward through one column from the supernova's row. The count of
					// clusters walked is derived in the same way as for horizontal matches.
					for(int j = rowNum; j < rowNum + rowNumExtended; j++)
					{
						clusterCheck = tempColumnScript.getClusterAtHeightIndex(j);
						
						if(clusterCheck != null)
						{	
							tempClusterScript =(ClusterBlockScript) clusterCheck.GetComponent("ClusterBlockScript");

							if(j == rowNum)
							{
								//row of the supernova
								//icon effects depend on the value of iconIndexWithinTheCluster and the lane of the match
								
								if(iconIndexWithinTheCluster == 0)
								{
									if(currentIconMatch.getLaneType() == IconMatch.LEFT_LANE)
									{
										tempClusterScript.buildIconEffect("bottomLeft");
										tempClusterScript.buildIconEffect("topLeft");
										supernovaIconsRemainingUntilNextCluster -= 2;
									}
									else if(currentIconMatch.getLaneType() == IconMatch.RIGHT_LANE)
									{
										tempClusterScript.buildIconEffect("bottomRight");
										tempClusterScript.buildIconEffect("topRight");
										supernovaIconsRemainingUntilNextCluster -= 2;
									}
								}
								else if(iconIndexWithinTheCluster == 1)
								{
									if(currentIconMatch.getLaneType() == IconMatch.LEFT_LANE)
									{
										tempClusterScript.buildIconEffect("topLeft");
										supernovaIconsRemainingUntilNextCluster--;
									}
									else if(currentIconMatch.getLaneType() == IconMatch.RIGHT_LANE)
									{
										tempClusterScript.buildIconEffect("topRight");
										supernovaIconsRemainingUntilNextCluster--;
									}
								}
							}
							else
							{
								if(supernovaIconsRemainingUntilNextCluster >= 2)
								{
									if(currentIconMatch.getLaneType() == IconMatch.LEFT_LANE)
									{
										tempClusterScript.buildIconEffect("bottomLeft");
										tempClusterScript.buildIconEffect("topLeft");
										supernovaIconsRemainingUntilNextCluster -= 2;
									}
									else if(currentIconMatch.getLaneType() == IconMatch.RIGHT_LANE)
									{
										tempClusterScript.buildIconEffect("bottomRight");
										tempClusterScript.buildIconEffect("topRight");
										supernovaIconsRemainingUntilNextCluster -= 2;
									}
								}
								else if(supernovaIconsRemainingUntilNextCluster == 1)
								{
									if(currentIconMatch.getLaneType() == IconMatch.LEFT_LANE)
									{
										// On the last partial cluster only the bottom slot shows
										// the effect, because the run continues upward from the
										// bottom.
										tempClusterScript.buildIconEffect("bottomLeft");
										supernovaIconsRemainingUntilNextCluster--;
									}
									else if(currentIconMatch.getLaneType() == IconMatch.RIGHT_LANE)
									{
										tempClusterScript.buildIconEffect("bottomRight");
										supernovaIconsRemainingUntilNextCluster--;
									}
								}
							}
							
							if(tempClusterScript.getCurrentState() == ClusterBlockScript.STATE_AVAILABLE)
							{
								//iterate icon collection 
								if(tempClusterScript.getCurrentTopLeftIconString() == iconTypeToDestroy)
								{
									iconsDestroyedSoFar++;
								}
								
								if(tempClusterScript.getCurrentTopRightIconString() == iconTypeToDestroy)
								{
									iconsDestroyedSoFar++;
								}
								
								if(tempClusterScript.getCurrentBottomLeftIconString() == iconTypeToDestroy)
								{
									iconsDestroyedSoFar++;
								}
								
								if(tempClusterScript.getCurrentBottomRightIconString() == iconTypeToDestroy)
								{
									iconsDestroyedSoFar++;
								}
								
								// Like the horizontal case, only available clusters past the
								// supernova's own row start their removal coroutine.
								if(j != rowNum)
								{
									StartCoroutine(tempClusterScript.waitWhileEffectRuns());
								}
							}
						}
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Sets off every black hole and supernova on the board. Returns true if at least one was
	/// found, so the caller can tell whether the power-up did anything.
	/// </summary>
	public bool blowUpAllSpecialIcons()
	{
		bool bButtonPoweredUpSuccessfully = false;
		
		//templates for first column file
		//access cluster of responsibility of the column
		GameObject dummy = mClusterColumns[0];
		ClusterColumnScript dummyScript = (ClusterColumnScript) dummy.GetComponent ("ClusterColumnScript");
		
		//one iteration for each row of the columns
		for (int rowNumber = 0; rowNumber < dummyScript.getHowManyRowsColumnHas (); rowNumber++) 
		{
			
			GameObject tempClusterColumn = null;
			ClusterColumnScript tempColumnScript = null;
			
			GameObject clusterHolder = null;
			ClusterBlockScript clusterScript = null;
			
			for (int num = 0; num < mClusterColumns.Length; num++) 
			{
				tempClusterColumn = mClusterColumns [num];
				tempColumnScript = (ClusterColumnScript) tempClusterColumn.GetComponent("ClusterColumnScript");
				//sanity check
				if(tempColumnScript != null)
				{
					clusterHolder = tempColumnScript.getClusterAtHeightIndex(rowNumber);
					
					if(clusterHolder != null)
					{
						
						clusterScript = (ClusterBlockScript) clusterHolder.GetComponent ("ClusterBlockScript");
						
						//the cluster has not engaged in the destruction sequences yet
						if(clusterScript != null && clusterScript.getCurrentState() == ClusterBlockScript.STATE_AVAILABLE)
						{								
							if(clusterScript.containsBlackHole ())
							{
								bButtonPoweredUpSuccessfully = true;
								
								//mark it destroyed so that it can't be destroyed again by being found through another icon explosion of the other type
								clusterScript.setCurrentState(ClusterBlockScript.STATE_SHOWING_EFFECT);
								clusterScript.setDeathByIconType(clusterScript.findTypeToUseInSpecialIconExplosion());
								StartCoroutine(clusterScript.waitWhileEffectRuns());
							}
							else if(clusterScript.containsSupernova ())
							{
								//mark boolean true to reflect the fact that bButtonPoweredUpSuccessfully
								bButtonPoweredUpSuccessfully = true;
								
								//mark the cluster destroyed here
								clusterScript.setCurrentState(ClusterBlockScript.STATE_SHOWING_EFFECT);
								clusterScript.setDeathByIconType(clusterScript.findTypeToUseInSpecialIconExplosion());
								StartCoroutine(clusterScript.waitWhileEffectRuns());
							}
						}
					}
				}
			}
		}
		
		return bButtonPoweredUpSuccessfully;
	}
	
	//http://answers.unity3d.com/questions/15481/any-way-to-speed-this-checkerboard-matchingtile-al.html
	public void findBlackHoles()
	{
		//templates for first column file
		//access cluster of responsibility of the column
		GameObject dummy = mClusterColumns[0];
		ClusterColumnScript dummyScript = (ClusterColumnScript) dummy.GetComponent ("ClusterColumnScript");
		
		//templates for the rest of the column file
		GameObject firstColumnCluster = null;
		ClusterColumnScript firstColumnScript =  null;
		GameObject firstClusterHolder = null;
		ClusterBlockScript firstClusterScript =  null;
		
		GameObject secondColumnCluster = null;
		ClusterColumnScript secondColumnScript = null;
		GameObject secondClusterHolder = null;
		ClusterBlockScript secondClusterScript = null;
		
		ClusterBlockScript secondRowFirstClusterScript =  null;
		
		//one iteration for each row of the columns
		for (int tempRowNum = 0; tempRowNum < dummyScript.getHowManyRowsColumnHas (); tempRowNum++) 
		{
			for (int tempColNum = 0; tempColNum < mClusterColumns.Length; tempColNum++) 
			{
				firstColumnCluster = mClusterColumns [tempColNum];
				firstColumnScript = (ClusterColumnScript) firstColumnCluster.GetComponent("ClusterColumnScript");
				//sanity check
				if(firstColumnScript != null)
				{
					firstClusterHolder = firstColumnScript.getClusterAtHeightIndex(tempRowNum);
					
					if(firstClusterHolder != null)
					{
						
						firstClusterScript =(ClusterBlockScript) firstClusterHolder.GetComponent ("ClusterBlockScript");
						
						//the cluster has not engaged in the destruction sequences yet
						if(firstClusterScript != null && firstClusterScript.getCurrentState() == ClusterBlockScript.STATE_AVAILABLE)
						{								
							// Needs a right-hand neighbour. The fixed bound 3 assumes four
							// columns.
							if(tempColNum < 3)
							{
								//second column adjacent to first...
								
								secondColumnCluster = mClusterColumns[tempColNum + 1];
								secondColumnScript = (ClusterColumnScript) secondColumnCluster.GetComponent("ClusterColumnScript");
								
								if(secondColumnScript != null)
								{
									secondClusterHolder = secondColumnScript.getClusterAtHeightIndex(tempRowNum);
									
									if(secondClusterHolder != null)
									{
										
										secondClusterScript =(ClusterBlockScript) secondClusterHolder.GetComponent ("ClusterBlockScript");
										
										//one of the clusters to the left has been destroyed by one of the swap sequences already, or is already destroyed from a smaller match or similar
										//no need to check for STATE_SHOWING_EFFECT because in that case, it is already a destroyed icon, which will be checked for immediately anyway, so no need for the redundancy
										if(secondClusterScript != null && secondClusterScript.getCurrentState() == ClusterBlockScript.STATE_AVAILABLE)
										{
											//the horizontal hole boundary will be icon 2 for both and icon 4 for both...
											if(firstClusterScript.getCurrentTopRightIconString() == firstClusterScript.getCurrentBottomRightIconString()
											   && secondClusterScript.getCurrentTopLeftIconString() == secondClusterScript.getCurrentBottomLeftIconString()
											   && firstClusterScript.getCurrentTopRightIconString() == secondClusterScript.getCurrentTopLeftIconString())
											{
												placeBlackHoleInCluster(tempColNum, tempRowNum, "topLeft");
												
												playBlackHoleCreationSound();
												
												//perform score tally...
												int scoreIncrementForCreationOfSpecialIcon = 0;
												
												if( leftPowerupSpecialScore || rightPowerupSpecialScore )
												{
													scoreIncrementForCreationOfSpecialIcon = specialIconCreationBonus * 2;
												}
												else
												{
													scoreIncrementForCreationOfSpecialIcon = specialIconCreationBonus;
												}
		
												mScore += scoreIncrementForCreationOfSpecialIcon;
		
												showMovingScore(tempColNum, tempRowNum, scoreIncrementForCreationOfSpecialIcon.ToString());

												// The first cluster was just replaced in its column
												// by placeBlackHoleInCluster. These effects are
												// built on the previous script, which
												// removeClusterBlock has already been called on.
												firstClusterScript.buildIconEffect("blackHoleUpperLeft");
												
												firstClusterScript.buildIconEffect("topRight");
												firstClusterScript.buildIconEffect("bottomRight");
												
												secondClusterScript.buildIconEffect("topLeft");
												secondClusterScript.buildIconEffect("bottomLeft");

												// Only the neighbour is consumed. The first cluster
												// now holds the black hole and stays on the board.
												secondClusterScript.setCurrentState(ClusterBlockScript.STATE_SHOWING_EFFECT);
												
												StartCoroutine(secondClusterScript.waitWhileEffectRuns());
											}
										}
									}
								}
							}
							
							// Needs a cluster above. The fixed bound 4 assumes five rows.
							if(tempRowNum < 4)
							{
								//same column's next cluster ahead of time order....
								secondClusterHolder = firstColumnScript.getClusterAtHeightIndex(tempRowNum + 1);
								
								if(secondClusterHolder != null)
								{
									
									secondRowFirstClusterScript =(ClusterBlockScript) secondClusterHolder.GetComponent ("ClusterBlockScript");
									
									//the cluster above may have been destroyed by one of the swap sequences already, or is already destroyed from a smaller match or similar
									//no need to check for STATE_SHOWING_EFFECT because in that case, it is already a destroyed icon, which will be checked for immediately anyway, so no need for the redundancy
									if(secondRowFirstClusterScript != null && secondRowFirstClusterScript.getCurrentState() == ClusterBlockScript.STATE_AVAILABLE)
									{
										//the vertical hole boundary is the top pair of this cluster and the bottom pair of the one above
										if(secondRowFirstClusterScript.getCurrentBottomLeftIconString() == secondRowFirstClusterScript.getCurrentBottomRightIconString()
										   && firstClusterScript.getCurrentTopLeftIconString() == firstClusterScript.getCurrentTopRightIconString()
										   && firstClusterScript.getCurrentTopLeftIconString() == secondRowFirstClusterScript.getCurrentBottomLeftIconString())
										{
											// Placement is skipped if the first cluster is no
											// longer available. That can happen when the
											// horizontal check on the same cluster already
											// replaced it, yet the effects and the removal of the
											// cluster above still run.
											placeBlackHoleInCluster(tempColNum, tempRowNum, "bottomRight");
											
											playBlackHoleCreationSound();
											
											firstClusterScript.buildIconEffect("blackHoleLowerRight");
											
											firstClusterScript.buildIconEffect("topLeft");
											firstClusterScript.buildIconEffect("topRight");

											secondRowFirstClusterScript.buildIconEffect("bottomLeft");
											secondRowFirstClusterScript.buildIconEffect("bottomRight");

											secondRowFirstClusterScript.setCurrentState(ClusterBlockScript.STATE_SHOWING_EFFECT);

											StartCoroutine(secondRowFirstClusterScript.waitWhileEffectRuns());
										}
									}
								}
							}
						}
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Rebuilds the cluster at the given cell with the named slot set to the black hole icon code
	/// and every other slot kept. The old block is then removed. Nothing happens when the column
	/// script or the cluster is missing, or when the cluster is not available.
	/// </summary>
	private void placeBlackHoleInCluster(int colNumber, int rowNumber, string iconPositionWithinCluster)
	{
		GameObject columnForReplacement = null;
		
		GameObject clusterLocationToBeUpdated = null;
		ClusterColumnScript columnScriptForReplacement = null;
		
		columnForReplacement = mClusterColumns[colNumber];
		columnScriptForReplacement = (ClusterColumnScript) columnForReplacement.GetComponent ("ClusterColumnScript");
		
		if(columnScriptForReplacement != null)
		{
			clusterLocationToBeUpdated = columnScriptForReplacement.getClusterAtHeightIndex(rowNumber);
			
			if(clusterLocationToBeUpdated != null)
			{
				ClusterBlockScript scriptForBlockBeingReplaced = (ClusterBlockScript) clusterLocationToBeUpdated.GetComponent ("ClusterBlockScript");
				
				if(scriptForBlockBeingReplaced != null && scriptForBlockBeingReplaced.getCurrentState() == ClusterBlockScript.STATE_AVAILABLE)
				{
					string upperLeftIcon = scriptForBlockBeingReplaced.getCurrentTopLeftIconString();
					string upperRightIcon = scriptForBlockBeingReplaced.getCurrentTopRightIconString();
					string bottomLeftIcon = scriptForBlockBeingReplaced.getCurrentBottomLeftIconString();
					string bottomRightIcon = scriptForBlockBeingReplaced.getCurrentBottomRightIconString();
					
					if(iconPositionWithinCluster == "topLeft")
					{
						upperLeftIcon = "1";
					}
					else if(iconPositionWithinCluster == "topRight")
					{
						upperRightIcon = "1";
					}
					else if(iconPositionWithinCluster == "bottomLeft")
					{
						bottomLeftIcon = "1";
					}
					else if(iconPositionWithinCluster == "bottomRight")
					{
						bottomRightIcon = "1";
					}
					
					ClusterBlockScript clusterICantDestroyDirectlyHere = scriptForBlockBeingReplaced;
										
					// The replacement is created before the old block is removed, because its icon
					// strings are read from the old block.
					ClusterBlockScript possiblyPartlyDefunctNewCluster = columnScriptForReplacement.replaceCluster(rowNumber, upperLeftIcon, upperRightIcon, bottomLeftIcon, bottomRightIcon);
					
					clusterICantDestroyDirectlyHere.removeClusterBlock();
				}
			}
		}
	}
	
	/// <summary>
	/// Works like placeBlackHoleInCluster but can set any combination of the four slots to the
	/// universal icon code in one replacement.
	/// </summary>
	private void placeUniversalIconInCluster(int colNumber, int rowNumber, bool universalIconTopLeft, bool universalIconTopRight, bool universalIconBottomLeft, bool universalIconBottomRight)
	{
		GameObject columnForReplacement = null;
		
		GameObject clusterLocationToBeUpdated = null;
		ClusterColumnScript columnScriptForReplacement = null;
		
		columnForReplacement = mClusterColumns[colNumber];
		columnScriptForReplacement = (ClusterColumnScript) columnForReplacement.GetComponent ("ClusterColumnScript");
		
		if(columnScriptForReplacement != null)
		{
			clusterLocationToBeUpdated = columnScriptForReplacement.getClusterAtHeightIndex(rowNumber);
			
			if(clusterLocationToBeUpdated != null)
			{
				ClusterBlockScript scriptForBlockBeingReplaced = (ClusterBlockScript) clusterLocationToBeUpdated.GetComponent ("ClusterBlockScript");
				
				if(scriptForBlockBeingReplaced != null && scriptForBlockBeingReplaced.getCurrentState() == ClusterBlockScript.STATE_AVAILABLE)
				{
					string upperLeftIcon = scriptForBlockBeingReplaced.getCurrentTopLeftIconString();
					string upperRightIcon = scriptForBlockBeingReplaced.getCurrentTopRightIconString();
					string bottomLeftIcon = scriptForBlockBeingReplaced.getCurrentBottomLeftIconString();
					string bottomRightIcon = scriptForBlockBeingReplaced.getCurrentBottomRightIconString();
					
					if(universalIconTopLeft == true)
					{
						upperLeftIcon = "4";
					}
					
					if(universalIconTopRight == true)
					{
						upperRightIcon = "4";
					}
					
					if(universalIconBottomLeft == true)
					{
						bottomLeftIcon = "4";
					}
					
					if(universalIconBottomRight == true)
					{
						bottomRightIcon = "4";
					}
					
					ClusterBlockScript clusterICantDestroyDirectlyHere = scriptForBlockBeingReplaced;
					
					ClusterBlockScript possiblyPartlyDefunctNewCluster = columnScriptForReplacement.replaceCluster(rowNumber, upperLeftIcon, upperRightIcon, bottomLeftIcon, bottomRightIcon);

					clusterICantDestroyDirectlyHere.removeClusterBlock();

					// The effects are built on the old script after removeClusterBlock was called
					// on it.
					if(universalIconTopLeft == true)
					{
						scriptForBlockBeingReplaced.buildIconEffect("universalUpperLeft");
					}
					
					if(universalIconTopRight == true)
					{
						scriptForBlockBeingReplaced.buildIconEffect("universalUpperRight");
					}
					
					if(universalIconBottomLeft == true)
					{
						scriptForBlockBeingReplaced.buildIconEffect("universalLowerLeft");
					}
					
					if(universalIconBottomRight == true)
					{
						scriptForBlockBeingReplaced.buildIconEffect("universalLowerRight");
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Replaces one slot with the galaxy icon code and then builds the matching galaxy effect. An
	/// unknown slot name leaves every icon unchanged and passes a null effect name.
	/// </summary>
	private void placeGalaxyInCluster(int colNumber, int rowNumber, string iconPositionWithinCluster, string matchedIconType)
	{
		GameObject columnForReplacement = null;
		
		GameObject clusterLocationToBeUpdated = null;
		ClusterColumnScript columnScriptForReplacement = null;
		
		columnForReplacement = mClusterColumns[colNumber];
		columnScriptForReplacement = (ClusterColumnScript) columnForReplacement.GetComponent ("ClusterColumnScript");
		
		
		if(columnScriptForReplacement != null)
		{
			clusterLocationToBeUpdated = columnScriptForReplacement.getClusterAtHeightIndex(rowNumber);
			
			//sanity
			if(clusterLocationToBeUpdated != null)
			{
				ClusterBlockScript scriptForBlockBeingReplaced = (ClusterBlockScript) clusterLocationToBeUpdated.GetComponent ("ClusterBlockScript");
				
				if(scriptForBlockBeingReplaced != null && scriptForBlockBeingReplaced.getCurrentState() == ClusterBlockScript.STATE_AVAILABLE)
				{
					string upperLeftIcon = scriptForBlockBeingReplaced.getCurrentTopLeftIconString();
					string upperRightIcon = scriptForBlockBeingReplaced.getCurrentTopRightIconString();
					string bottomLeftIcon = scriptForBlockBeingReplaced.getCurrentBottomLeftIconString();
					string bottomRightIcon = scriptForBlockBeingReplaced.getCurrentBottomRightIconString();
					
					if(iconPositionWithinCluster == "topLeft")
					{
						upperLeftIcon = "3";
					}
					else if(iconPositionWithinCluster == "topRight")
					{
						upperRightIcon = "3";
					}
					else if(iconPositionWithinCluster == "bottomLeft")
					{
						bottomLeftIcon = "3";
					}
					else if(iconPositionWithinCluster == "bottomRight")
					{
						bottomRightIcon = "3";
					}
					
					ClusterBlockScript clusterICantDestroyDirectlyHere = scriptForBlockBeingReplaced;
					
					ClusterBlockScript possiblyPartlyDefunctNewCluster = columnScriptForReplacement.replaceCluster(rowNumber, upperLeftIcon, upperRightIcon, bottomLeftIcon, bottomRightIcon);
					
					clusterICantDestroyDirectlyHere.removeClusterBlock();
					
					string iconEffectToBuild = null;
					
					if(iconPositionWithinCluster == "topLeft")
					{
						iconEffectToBuild = "galaxyUpperLeft";
					}
					else if(iconPositionWithinCluster == "topRight")
					{
						iconEffectToBuild = "galaxyUpperRight";
					}
					else if(iconPositionWithinCluster == "bottomLeft")
					{
						iconEffectToBuild = "galaxyLowerLeft";
					}
					else if(iconPositionWithinCluster == "bottomRight")
					{
						iconEffectToBuild = "galaxyLowerRight";
					}
					
					possiblyPartlyDefunctNewCluster.buildIconEffect(iconEffectToBuild);
				}
			}
		}
	}
}
