/*
 * Loads and plays the game's sound effects, gives out random bonus credits during play, and runs
 * the board's match detection. addAudios attaches one AudioSource per clip to this GameObject and
 * must run before any play helper; those helpers do nothing while mSoundIsOn is false, and
 * destroySound removes the same set of sources. Board matching goes through findMatches, which
 * looks for galaxies first and, unless onlyGalaxyCreation is set, then for supernovas, black holes
 * and plain row and column matches. findLocalMatchesAroundClusterAfterRotation answers a narrower
 * question: whether a just-rotated cluster now forms a three-icon line with one of its four
 * neighbours. Credits, score and the drag count live in shared fields of the class.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

public partial class StartEmptyScript : MonoBehaviour
{
	/// <summary>
	/// Adds eighteen AudioSource components to this GameObject, one per clip, each loaded from a
	/// Resources path under "audios/". The "as AudioClip" cast leaves a clip null if the asset is
	/// missing or is not an audio clip, and that source then plays nothing. Calling this twice
	/// would attach a second set of sources and repoint the fields at the new ones, leaving the
	/// first set attached.
	/// </summary>
	private void addAudios ()
	{
		mThreeIconSound = gameObject.AddComponent<AudioSource> ();
		mThreeIconSound.clip = Resources.Load ("audios/points_3") as AudioClip;
		
		mFourIconSound = gameObject.AddComponent<AudioSource> ();
		mFourIconSound.clip = Resources.Load ("audios/points_4") as AudioClip;
		
		mMultiIconSound = gameObject.AddComponent<AudioSource> ();
		mMultiIconSound.clip = Resources.Load ("audios/points_5_more") as AudioClip;
		
		m321GoSound = gameObject.AddComponent<AudioSource> ();
		m321GoSound.clip = Resources.Load ("audios/3_2_1") as AudioClip;
		
		mClusterPickedUp = gameObject.AddComponent<AudioSource> ();
		mClusterPickedUp.clip = Resources.Load ("audios/cluster_pickup") as AudioClip;
		
		mClusterDropped = gameObject.AddComponent<AudioSource> ();
		mClusterDropped.clip = Resources.Load ("audios/cluster_drop") as AudioClip;

		mSupernovaCreation = gameObject.AddComponent<AudioSource> ();
		mSupernovaCreation.clip = Resources.Load ("audios/supernova_created") as AudioClip;

		mSupernovaExplosion = gameObject.AddComponent<AudioSource> ();
		mSupernovaExplosion.clip = Resources.Load ("audios/supernova_match") as AudioClip;

		mBlackholeCreation = gameObject.AddComponent<AudioSource> ();
		mBlackholeCreation.clip = Resources.Load ("audios/black_hole_created") as AudioClip;

		mBlackholeExplosion = gameObject.AddComponent<AudioSource> ();
		mBlackholeExplosion.clip = Resources.Load ("audios/black_hole_match") as AudioClip;

		mGalaxyCreation = gameObject.AddComponent<AudioSource> ();
		mGalaxyCreation.clip = Resources.Load ("audios/galaxy_created") as AudioClip;
		
		mGalaxyMatch = gameObject.AddComponent<AudioSource> ();
		mGalaxyMatch.clip = Resources.Load ("audios/galaxy_match") as AudioClip;
		
		mBGMusic = gameObject.AddComponent<AudioSource> ();
		mBGMusic.clip = Resources.Load ("audios/music_quick_game") as AudioClip;
		
		mCreditsSound = gameObject.AddComponent<AudioSource> ();
		mCreditsSound.clip = Resources.Load ("audios/credits") as AudioClip;

		mNoMoreMovesSound = gameObject.AddComponent<AudioSource> ();
		mNoMoreMovesSound.clip = Resources.Load ("audios/no_more_moves") as AudioClip;

		mNoAvailableMovesSound = gameObject.AddComponent<AudioSource> ();
		mNoAvailableMovesSound.clip = Resources.Load ("audios/no_available_moves") as AudioClip;

		mMenuClick = gameObject.AddComponent<AudioSource> ();
		mMenuClick.clip = Resources.Load ("audios/menu_click") as AudioClip;
		
		mLevelUpSound = gameObject.AddComponent<AudioSource> ();
		mLevelUpSound.clip = Resources.Load ("audios/level_up") as AudioClip;
	}

	/// <summary>
	/// Plays only when sound is on, and needs addAudios to have run first, since until then the
	/// field is null and Play would throw.
	/// </summary>
	public void playClusterPickedupEffect ()
	{
		if (mSoundIsOn) {
			mClusterPickedUp.Play ();
		}


	}

	public void playClusterDroppedEffect ()
	{
		if (mSoundIsOn) {
			mClusterDropped.Play ();
		}
	}
	
	/// <summary>
	/// Only a visual effect: the cluster argument is not used, the ClusterBlockScript builds a
	/// "clusterCollide" effect, and unlike the sound helpers there is no mSoundIsOn check.
	/// </summary>
	public void playClusterCollideEffect (GameObject cluster, ClusterBlockScript cbs)
	{
		cbs.buildIconEffect ("clusterCollide");
	}

	/// <summary>
	/// Like the other play helpers below, this does nothing while mSoundIsOn is false, so callers
	/// need not test the flag themselves.
	/// </summary>
	private void playGalaxyCreationSound ()
	{
		if (mSoundIsOn) {
			mGalaxyCreation.Play ();
		}
	}

	private void playGalaxyMatchSound ()
	{
		if (mSoundIsOn) {
			mGalaxyMatch.Play ();
		}
	}

	private void playSupernovaCreationSound ()
	{
		if (mSoundIsOn) {
			mSupernovaCreation.Play ();
		}
	}
	
	private void playSupernovaExplosionSound ()
	{
		if (mSoundIsOn) {
			mSupernovaExplosion.Play ();
		}
	}
	

	private void playBlackHoleCreationSound ()
	{
		if (mSoundIsOn) {
			mBlackholeCreation.Play ();
		}
	}

	private void playBlackHoleExplosionSound ()
	{
		if (mSoundIsOn) {
			mBlackholeExplosion.Play ();
		}
	}

	private void playCreditsSound ()
	{
		if (mSoundIsOn) {
			mCreditsSound.Play ();
		}
	}

	private void playNoMoreMovesSound ()
	{
		if (mSoundIsOn) {
			mNoMoreMovesSound.Play ();
		}
	}

	private void playNoAvailableMovesSound ()
	{
		if (mSoundIsOn) {
			mNoAvailableMovesSound.Play ();
		}
	}

	/// <summary>
	/// Destroys each of the eighteen AudioSource components that addAudios created. The fields
	/// still refer to the destroyed components afterwards, so addAudios must run again before any
	/// play helper is used.
	/// </summary>
	private void destroySound ()
	{
		Destroy (mThreeIconSound);
		Destroy (mFourIconSound);
		Destroy (mMultiIconSound);
		Destroy (m321GoSound);
		Destroy (mClusterPickedUp);
		Destroy (mClusterDropped);

		Destroy (mBlackholeCreation);
		Destroy (mBlackholeExplosion);
		Destroy (mSupernovaCreation);
		Destroy (mSupernovaExplosion);
		Destroy (mGalaxyCreation);
		Destroy (mGalaxyMatch);
		Destroy (mBGMusic);
		Destroy (mCreditsSound);
		Destroy (mNoMoreMovesSound);
		Destroy (mNoAvailableMovesSound);
		Destroy (mMenuClick);
		Destroy (mLevelUpSound);
	}
	
	/// <summary>
	/// Decides whether this drag earns bonus credits. The first award needs mLastDragsLeft to equal
	/// mWhenToStartGivingBonusCredits exactly, so if that value passes without a call here, no
	/// award ever starts. mTimesGivenBonusCredits counts awards, not calls, so there are at most
	/// five awards in total: the first one plus up to four random ones.
	/// </summary>
	public void checkForBonusCredits (ClusterBlockScript clusterBlock)
	{	
		int maxTimesToGiveBonusCredits = 5;
		if (mTimesGivenBonusCredits == 0 && mLastDragsLeft == mWhenToStartGivingBonusCredits) {
			giveRandomBonusCredits (clusterBlock);
			mTimesGivenBonusCredits++;
		} else if (mTimesGivenBonusCredits > 0 && mTimesGivenBonusCredits < maxTimesToGiveBonusCredits) {
			int bonusChance = 50;
			// Rolls 0 through 50 inclusive win; how often that happens depends on the range
			// getRandomNumber returns for these bounds.
			int randomValue = getRandomNumber (0, 100);
			if (randomValue >= 0 && randomValue <= bonusChance) {
				giveRandomBonusCredits (clusterBlock);
				mTimesGivenBonusCredits++;
			}
		}
	}

	/// <summary>
	/// Maps a roll of 1, 2 or 3 to 100, 150 or 200 credits. Any other roll leaves the bonus at 0,
	/// but the method still saves, plays the credits sound and shows the image. Whether 3 can come
	/// up depends on getRandomNumber's upper bound.
	/// </summary>
	private void giveRandomBonusCredits (ClusterBlockScript clusterBlock)
	{
		int bonusKind = getRandomNumber (1, 3);
		int bonusCredits = 0;
		if (bonusKind == 1) {
			bonusCredits = 100;
		} else if (bonusKind == 2) {
			bonusCredits = 150;
		} else if (bonusKind == 3) {
			bonusCredits = 200;
		}
		Debug.Log ("Bonus credits = " + bonusCredits);
		// The new total is written to PlayerPrefs under "storedCredits" and saved at once, before
		// the screen and sound updates, so the stored value already holds the bonus when they run.
		mStoredCredits += bonusCredits;
		PlayerPrefs.SetInt ("storedCredits", mStoredCredits);
		PlayerPrefs.Save ();
		updateStoredCreditsOnScreen ();
		playCreditsSound ();
		StartCoroutine (showFreeCreditsImageForAWhile (clusterBlock));
	}
	
	/// <summary>
	/// Decrements with no floor, so nothing here stops the count from going below zero.
	/// </summary>
	public void extractOneDrag ()
	{
		mNumberOfDrag--;
	}
	
	private int getRemainingNumberOfDrags ()
	{
		return mNumberOfDrag;
	}
	
	/// <summary>
	/// Returns the field's array itself, not a copy, so a caller that writes into it changes the
	/// subset for every other user.
	/// </summary>
	public string[] getIconSubset ()
	{
		return mIconSubset;
	}
	
	public string[] getGameIconSubset ()
	{
		return mGameIconSubset;
	}
	
	/// <summary>
	/// Reports whether rotating cbs in column colNum created a line of three matching icons that
	/// crosses an edge shared with a neighbour. Sides are tried left, right, up, then down, and the
	/// first hit skips the rest. The bounds assume columns 0 to 3 and rows 0 to 4. A neighbour
	/// counts only if it exists and is in STATE_AVAILABLE. isMultiMatchingIconType works as a
	/// wildcard: if either icon in a comparison is of that type, the comparison passes.
	/// </summary>
	public bool findLocalMatchesAroundClusterAfterRotation (ClusterBlockScript cbs, int colNum)
	{
		bool foundLocalMatches = false;
		// foundLocalMatches is still false here, so the first side check below always runs.
		findBlackHoles ();// blackholes supercede all other situations, so always check for these first and early
		
		if (foundLocalMatches == false) {
			// LEFT SIDE
			if (colNum > 0) {
				GameObject leftColumn = mClusterColumns [colNum - 1];
				ClusterColumnScript leftColumnScript = (ClusterColumnScript)leftColumn.GetComponent ("ClusterColumnScript");
				ClusterBlockScript leftCBS = null;
				// The neighbour is looked up at the same height index as cbs in the adjacent
				// column; a null result means there is no cluster there.
				GameObject leftCluster = leftColumnScript.getClusterAtHeightIndex (cbs.getRowNumber ());
				
				if (leftCluster != null) {
					leftCBS = (ClusterBlockScript)leftCluster.GetComponent ("ClusterBlockScript");
					if (leftCBS != null && leftCBS.getCurrentState () == ClusterBlockScript.STATE_AVAILABLE) {
						// Top row across the left seam, where the three icons are either left TL,
						// left TR, cbs TL or left TR, cbs TL, cbs TR. One block's own pair must
						// match and the two icons touching the seam must match too. Example: left
						// TL = TR = "moon" and cbs TL = "moon" gives true.
						if (leftCBS.getCurrentTopLeftIconString () == leftCBS.getCurrentTopRightIconString () || isMultiMatchingIconType (leftCBS.getCurrentTopLeftIconString ()) || isMultiMatchingIconType (leftCBS.getCurrentTopRightIconString ())) {
							if (leftCBS.getCurrentTopRightIconString () == cbs.getCurrentTopLeftIconString () || isMultiMatchingIconType (leftCBS.getCurrentTopRightIconString ()) || isMultiMatchingIconType (cbs.getCurrentTopLeftIconString ())) {
								foundLocalMatches = true;
							} else {
							}
						} else if (cbs.getCurrentTopLeftIconString () == cbs.getCurrentTopRightIconString () || isMultiMatchingIconType (cbs.getCurrentTopLeftIconString ()) || isMultiMatchingIconType (cbs.getCurrentTopRightIconString ())) {
							if (cbs.getCurrentTopLeftIconString () == leftCBS.getCurrentTopRightIconString () || isMultiMatchingIconType (cbs.getCurrentTopLeftIconString ()) || isMultiMatchingIconType (leftCBS.getCurrentTopRightIconString ())) {
								foundLocalMatches = true;
							} else {
							}
						}
						
						// The bottom row is tested the same way only if the top row failed, with
						// the seam between the left block's bottom-right icon and cbs's
						// bottom-left icon.
						if (!foundLocalMatches) {
							if (leftCBS.getCurrentBottomLeftIconString () == leftCBS.getCurrentBottomRightIconString () || isMultiMatchingIconType (leftCBS.getCurrentBottomLeftIconString ()) || isMultiMatchingIconType (leftCBS.getCurrentBottomRightIconString ())) {
								if (leftCBS.getCurrentBottomRightIconString () == cbs.getCurrentBottomLeftIconString () || isMultiMatchingIconType (leftCBS.getCurrentBottomRightIconString ()) || isMultiMatchingIconType (cbs.getCurrentBottomLeftIconString ())) {
									foundLocalMatches = true;
								} else {
								}
							} else if (cbs.getCurrentBottomLeftIconString () == cbs.getCurrentBottomRightIconString () || isMultiMatchingIconType (cbs.getCurrentBottomLeftIconString ()) || isMultiMatchingIconType (cbs.getCurrentBottomRightIconString ())) {
								if (cbs.getCurrentBottomLeftIconString () == leftCBS.getCurrentBottomRightIconString () || isMultiMatchingIconType (cbs.getCurrentBottomLeftIconString ()) || isMultiMatchingIconType (leftCBS.getCurrentBottomRightIconString ())) {
									foundLocalMatches = true;
								} else {
								}
							}
						}
					}
				}
			}
		}
		
		if (foundLocalMatches == false) {
			// RIGHT SIDE
			if (colNum < 3) {
				GameObject rightColumn = mClusterColumns [colNum + 1];
				ClusterColumnScript rightColumnScript = (ClusterColumnScript)rightColumn.GetComponent ("ClusterColumnScript");
				ClusterBlockScript rightCBS = null;
				GameObject rightCluster = rightColumnScript.getClusterAtHeightIndex (cbs.getRowNumber ());
				
				if (rightCluster != null) {
					rightCBS = (ClusterBlockScript)rightCluster.GetComponent ("ClusterBlockScript");
					if (rightCBS != null && rightCBS.getCurrentState () == ClusterBlockScript.STATE_AVAILABLE) {
						if (rightCBS.getCurrentTopLeftIconString () == rightCBS.getCurrentTopRightIconString () || isMultiMatchingIconType (rightCBS.getCurrentTopLeftIconString ()) || isMultiMatchingIconType (rightCBS.getCurrentTopRightIconString ())) {
							if (rightCBS.getCurrentTopLeftIconString () == cbs.getCurrentTopRightIconString () || isMultiMatchingIconType (rightCBS.getCurrentTopLeftIconString ()) || isMultiMatchingIconType (cbs.getCurrentTopRightIconString ())) {
								foundLocalMatches = true;
							} else {
							}
						} else if (cbs.getCurrentTopLeftIconString () == cbs.getCurrentTopRightIconString () || isMultiMatchingIconType (cbs.getCurrentTopLeftIconString ()) || isMultiMatchingIconType (cbs.getCurrentTopRightIconString ())) {

							if (cbs.getCurrentTopRightIconString () == rightCBS.getCurrentTopLeftIconString () || isMultiMatchingIconType (cbs.getCurrentTopRightIconString ()) || isMultiMatchingIconType (rightCBS.getCurrentTopLeftIconString ())) {
								foundLocalMatches = true;
							} else {
							}
						}
						
						if (!foundLocalMatches) {
							if (rightCBS.getCurrentBottomLeftIconString () == rightCBS.getCurrentBottomRightIconString () || isMultiMatchingIconType (rightCBS.getCurrentBottomLeftIconString ()) || isMultiMatchingIconType (rightCBS.getCurrentBottomRightIconString ())) {
								if (rightCBS.getCurrentBottomLeftIconString () == cbs.getCurrentBottomRightIconString () || isMultiMatchingIconType (rightCBS.getCurrentBottomLeftIconString ()) || isMultiMatchingIconType (cbs.getCurrentBottomRightIconString ())) {
									foundLocalMatches = true;
								} else {
								}
							} else if (cbs.getCurrentBottomLeftIconString () == cbs.getCurrentBottomRightIconString () || isMultiMatchingIconType (cbs.getCurrentBottomLeftIconString ()) || isMultiMatchingIconType (cbs.getCurrentBottomRightIconString ())) {
								if (cbs.getCurrentBottomRightIconString () == rightCBS.getCurrentBottomLeftIconString () || isMultiMatchingIconType (cbs.getCurrentBottomRightIconString ()) || isMultiMatchingIconType (rightCBS.getCurrentBottomLeftIconString ())) {
									foundLocalMatches = true;
								} else {
								}
							}
						}
					}		
				}
			}
		}
		
		if (foundLocalMatches == false) {
			// UP
			if (cbs.getRowNumber () < 4) {
				GameObject upColumn = mClusterColumns [colNum];
				ClusterColumnScript upColumnScript = (ClusterColumnScript)upColumn.GetComponent ("ClusterColumnScript");
				ClusterBlockScript upCBS = null;
				GameObject upCluster = upColumnScript.getClusterAtHeightIndex (cbs.getRowNumber () + 1);
				
				if (upCluster != null) {
					upCBS = (ClusterBlockScript)upCluster.GetComponent ("ClusterBlockScript");
					if (upCBS != null && upCBS.getCurrentState () == ClusterBlockScript.STATE_AVAILABLE) {
						// Left lane candidates: up TL, up BL, cbs TL, or up BL, cbs TL, cbs BL.
						if (upCBS.getCurrentTopLeftIconString () == upCBS.getCurrentBottomLeftIconString () || isMultiMatchingIconType (upCBS.getCurrentTopLeftIconString ()) || isMultiMatchingIconType (upCBS.getCurrentBottomLeftIconString ())) {
							if (upCBS.getCurrentBottomLeftIconString () == cbs.getCurrentTopLeftIconString () || isMultiMatchingIconType (upCBS.getCurrentBottomLeftIconString ()) || isMultiMatchingIconType (cbs.getCurrentTopLeftIconString ())) {
								foundLocalMatches = true;
							} else {
							}
						} else if (cbs.getCurrentTopLeftIconString () == cbs.getCurrentBottomLeftIconString () || isMultiMatchingIconType (cbs.getCurrentTopLeftIconString ()) || isMultiMatchingIconType (cbs.getCurrentBottomLeftIconString ())) {
							if (cbs.getCurrentTopLeftIconString () == upCBS.getCurrentBottomLeftIconString () || isMultiMatchingIconType (cbs.getCurrentTopLeftIconString ()) || isMultiMatchingIconType (upCBS.getCurrentBottomLeftIconString ())) {
								foundLocalMatches = true;
							} else {
							}
						}
						
						if (!foundLocalMatches) {
							if (upCBS.getCurrentTopRightIconString () == upCBS.getCurrentBottomRightIconString () || isMultiMatchingIconType (upCBS.getCurrentTopRightIconString ()) || isMultiMatchingIconType (upCBS.getCurrentBottomRightIconString ())) {
								if (upCBS.getCurrentBottomRightIconString () == cbs.getCurrentTopRightIconString () || isMultiMatchingIconType (upCBS.getCurrentBottomRightIconString ()) || isMultiMatchingIconType (cbs.getCurrentTopRightIconString ())) {
									foundLocalMatches = true;
								} else {
								}
							} else if (cbs.getCurrentTopRightIconString () == cbs.getCurrentBottomRightIconString () || isMultiMatchingIconType (cbs.getCurrentTopRightIconString ()) || isMultiMatchingIconType (cbs.getCurrentBottomRightIconString ())) {
								if (cbs.getCurrentTopRightIconString () == upCBS.getCurrentBottomRightIconString () || isMultiMatchingIconType (cbs.getCurrentTopRightIconString ()) || isMultiMatchingIconType (upCBS.getCurrentBottomRightIconString ())) {
									foundLocalMatches = true;
								} else {
								}
							}
						}
					}
				}
			}
		}
		
		if (foundLocalMatches == false) {
			// DOWN
			if (cbs.getRowNumber () > 0) {
				GameObject downColumn = mClusterColumns [colNum];
				ClusterColumnScript downColumnScript = (ClusterColumnScript)downColumn.GetComponent ("ClusterColumnScript");
				ClusterBlockScript downCBS = null;
				GameObject downCluster = downColumnScript.getClusterAtHeightIndex (cbs.getRowNumber () - 1);
				
				if (downCluster != null) {
					downCBS = (ClusterBlockScript)downCluster.GetComponent ("ClusterBlockScript");
					if (downCBS != null && downCBS.getCurrentState () == ClusterBlockScript.STATE_AVAILABLE) {
						if (downCBS.getCurrentTopLeftIconString () == downCBS.getCurrentBottomLeftIconString () || isMultiMatchingIconType (downCBS.getCurrentTopLeftIconString ()) || isMultiMatchingIconType (downCBS.getCurrentBottomLeftIconString ())) {
							if (downCBS.getCurrentTopLeftIconString () == cbs.getCurrentBottomLeftIconString () || isMultiMatchingIconType (downCBS.getCurrentTopLeftIconString ()) || isMultiMatchingIconType (cbs.getCurrentBottomLeftIconString ())) {
								foundLocalMatches = true;
							} else {
							}
						} else if (cbs.getCurrentTopLeftIconString () == cbs.getCurrentBottomLeftIconString () || isMultiMatchingIconType (cbs.getCurrentTopLeftIconString ()) || isMultiMatchingIconType (cbs.getCurrentBottomLeftIconString ())) {
							if (cbs.getCurrentBottomLeftIconString () == downCBS.getCurrentTopLeftIconString () || isMultiMatchingIconType (cbs.getCurrentBottomLeftIconString ()) || isMultiMatchingIconType (downCBS.getCurrentTopLeftIconString ())) {
								foundLocalMatches = true;
							} else {
							}
						}
						
						if (!foundLocalMatches) {
							if (downCBS.getCurrentTopRightIconString () == downCBS.getCurrentBottomRightIconString () || isMultiMatchingIconType (downCBS.getCurrentTopRightIconString ()) || isMultiMatchingIconType (downCBS.getCurrentBottomRightIconString ())) {
								if (downCBS.getCurrentTopRightIconString () == cbs.getCurrentBottomRightIconString () || isMultiMatchingIconType (downCBS.getCurrentTopRightIconString ()) || isMultiMatchingIconType (cbs.getCurrentBottomRightIconString ())) {
									foundLocalMatches = true;
								} else {
								}
							} else if (cbs.getCurrentTopRightIconString () == cbs.getCurrentBottomRightIconString () || isMultiMatchingIconType (cbs.getCurrentTopRightIconString ()) || isMultiMatchingIconType (cbs.getCurrentBottomRightIconString ())) {
								if (cbs.getCurrentBottomRightIconString () == downCBS.getCurrentTopRightIconString () || isMultiMatchingIconType (cbs.getCurrentBottomRightIconString ()) || isMultiMatchingIconType (downCBS.getCurrentTopRightIconString ())) {
									foundLocalMatches = true;
								} else {
								}
							}
						}
					}	
				}
			}
		}
		
		return foundLocalMatches;
	}
	
	/// <summary>
	/// If onlyGalaxyCreation is true once galaxy detection returns, the other searches are skipped
	/// for this call.
	/// </summary>
	public void findMatches ()
	{
		findGalaxyMatches ();
		if (onlyGalaxyCreation == false) {
			findSupernovas ();
			findBlackHoles ();
			// Both lists are built before either marking call runs, so the vertical search is not
			// affected by the horizontal marks.
			List<IconMatch> horizontalList = findHorizontalIconMatches ();
			List<IconMatch> verticalList = findVerticalIconMatches ();
			markHorizontallyMatchedClustersAsShowingEffect (horizontalList);
			markVerticallyMatchedClustersAsShowingEffect (verticalList);
		}
	}

	/// <summary>
	/// Horizontal galaxies are searched before vertical ones.
	/// </summary>
	private void findGalaxyMatches ()
	{
		findHorizontalGalaxyMatches ();
		findVerticalGalaxyMatches ();
	}

	/// <summary>
	/// For each column, looks for a galaxy formed where a vertical match in the column's left lane
	/// overlaps one in its right lane. The right lane is only investigated once the left lane has
	/// produced a match, and only the first entry of each list is used. Both lists are reused and
	/// cleared for each column, so results never carry over.
	/// </summary>
	private void findVerticalGalaxyMatches ()
	{
		List<IconMatch> leftmostMatchList = new List<IconMatch> ();
		List<IconMatch> rightmostMatchList = new List<IconMatch> ();
		GameObject testColumn = mClusterColumns [0];
		ClusterColumnScript testColumnScript = (ClusterColumnScript)testColumn.GetComponent ("ClusterColumnScript");
		for (int i=0; i<mClusterColumns.Length; i++) {
			leftmostMatchList.Clear ();
			rightmostMatchList.Clear ();
			investigateLeftSideOfSimClusterColumn (i, leftmostMatchList);
			if (leftmostMatchList.Count > 0) {
				investigateRightSideOfSimClusterColumn (i, rightmostMatchList);

				if (leftmostMatchList.Count > 0 && rightmostMatchList.Count > 0) {
					IconMatch leftmostFoundTemp = leftmostMatchList [0];
					IconMatch rightmostFoundTemp = rightmostMatchList [0];
					int leftmostHowManyOver = leftmostMatchList [0].getHowManyClustersMatchConsistsOf ();
					int rightmostHowManyOver = rightmostMatchList [0].getHowManyClustersMatchConsistsOf ();
					if (getVerticalLaneIconOverlap (leftmostMatchList [0], rightmostMatchList [0])) {
						int rowStart = -1, rowEnd = -1;
						// rowStart is the lower of the two matches' starting rows; when both start
						// on the same row, that shared row is used.
						if (leftmostFoundTemp.getRowNumber () < rightmostFoundTemp.getRowNumber ()) {
							rowStart = leftmostFoundTemp.getRowNumber ();
						} else if (rightmostFoundTemp.getRowNumber () < leftmostFoundTemp.getRowNumber ()) {
							rowStart = rightmostFoundTemp.getRowNumber ();
						} else if (rightmostFoundTemp.getRowNumber () == leftmostFoundTemp.getRowNumber ()) {
							rowStart = leftmostFoundTemp.getRowNumber ();
						}
						
						// rowEnd is the higher of the two matches' last rows, each being start row
						// + cluster count - 1. Example: a left-lane match from row 1 over 3
						// clusters ends at 3, and a right-lane match from row 2 over 3 clusters
						// ends at 4, so the galaxy spans rows 1 to 4.
						if (leftmostFoundTemp.getRowNumber () + (leftmostFoundTemp.getHowManyClustersMatchConsistsOf () - 1) > rightmostFoundTemp.getRowNumber () + (rightmostFoundTemp.getHowManyClustersMatchConsistsOf () - 1)) {
							rowEnd = leftmostFoundTemp.getRowNumber () + (leftmostFoundTemp.getHowManyClustersMatchConsistsOf () - 1);
						} else if (rightmostFoundTemp.getRowNumber () + (rightmostFoundTemp.getHowManyClustersMatchConsistsOf () - 1) > leftmostFoundTemp.getRowNumber () + (leftmostFoundTemp.getHowManyClustersMatchConsistsOf () - 1)) {
							rowEnd = rightmostFoundTemp.getRowNumber () + (rightmostFoundTemp.getHowManyClustersMatchConsistsOf () - 1);
						} else {
							rowEnd = leftmostFoundTemp.getRowNumber () + (leftmostFoundTemp.getHowManyClustersMatchConsistsOf () - 1);
						}
						
						GameObject travelColumn = null;
						ClusterColumnScript travelColumnScript = null;
						GameObject travelCluster = null;
						ClusterBlockScript travelCBS = null;
						int startColumn = leftmostFoundTemp.getColumnNumber ();
						// The galaxy's icon type is taken from the left-lane match only.
						string deathIconType = leftmostFoundTemp.getIconType ();
						// Walks every row of the span in this column, skipping clusters that are
						// missing or not available.
						for (int rowLoop = rowStart; rowLoop <= rowEnd; rowLoop++) {
							travelColumn = mClusterColumns [i];
							travelColumnScript = (ClusterColumnScript)travelColumn.GetComponent ("ClusterColumnScript");				
							travelCluster = travelColumnScript.getClusterAtHeightIndex (rowLoop);
							if (travelCluster != null) {
								travelCBS = (ClusterBlockScript)travelCluster.GetComponent ("ClusterBlockScript");
								if (travelCBS.getCurrentState () == ClusterBlockScript.STATE_AVAILABLE) {
									// Clusters above rowStart are consumed: each is set to
									// showing-effect, tagged with the galaxy's icon type and
									// handed to a coroutine that waits out the effect. The cluster
									// at rowStart only shows the corner effects and keeps its
									// state, since it receives the galaxy next.
									if (rowLoop > rowStart) {
										travelCBS.setCurrentState (ClusterBlockScript.STATE_SHOWING_EFFECT);
										travelCBS.setDeathByIconType (deathIconType);
										travelCBS.buildIconEffect ("topLeft");
										travelCBS.buildIconEffect ("topRight");
										travelCBS.buildIconEffect ("bottomLeft");
										travelCBS.buildIconEffect ("bottomRight");
										StartCoroutine (travelCBS.waitWhileEffectRuns ());
									} else {
										travelCBS.buildIconEffect ("topLeft");
										travelCBS.buildIconEffect ("topRight");
										travelCBS.buildIconEffect ("bottomLeft");
										travelCBS.buildIconEffect ("bottomRight");
									}
								}
							}
						}
						// The galaxy goes into the bottom-left corner of the cluster at rowStart.
						// This happens, and the score is awarded, even if no cluster in the span
						// was available.
						placeGalaxyInCluster (i, rowStart, "bottomLeft", deathIconType);
						playGalaxyCreationSound ();
						int score = 0;
						// Either power-up flag doubles the creation bonus. The amount is added to
						// mScore and shown as a moving score at the galaxy's cluster.
						if (leftPowerupSpecialScore || rightPowerupSpecialScore) {
							score = specialIconCreationBonus * 2;
						} else {
							score = specialIconCreationBonus;
						}
						mScore += score;
						showMovingScore (i, rowStart, score.ToString ());
					}
				}
			}
		}
	}
}
