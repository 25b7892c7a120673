/*
 * Finds runs of three or more matching icons along the lanes of a grid of four-icon clusters,
 * scores and marks the clusters in each run, and later clears dead clusters and drops the ones
 * above into the gaps. The investigate methods walk a column from height index 0 upward along its
 * left or right lane, or a row from column 0 along its lower lane, and append an IconMatch for
 * each run long enough. The mark methods take such lists, switch each available cluster in a match
 * to the showing-effect state, build half-cluster effects, start a wait coroutine and add to
 * mScore. Icons accepted by isMultiMatchingIconType join any run, and placeSupernovaInCluster
 * writes one of them into a chosen quarter of a cluster.
 * makeClusterDeadFromHavingBeenShowingEffect does the cleanup, removing dead clusters and then
 * filling empty rows from above, and every method reads mClusterColumns by column number and each
 * column's clusters by height index.
 */
using System.Collections.Generic;
using UnityEngine;

public partial class StartEmptyScript : MonoBehaviour {

    /// <summary>
    /// Swaps one quarter of an available cluster for the string "2" by having the column build a
    /// new cluster with the edited icons, then removes the old block and puts a supernova effect on
    /// the new one. Nothing happens if the column has no ClusterColumnScript, the row is empty, or
    /// the cluster is not in the available state.
    /// </summary>
    void placeSupernovaInCluster(int colNumber, int rowNumber, string iconPositionWithinCluster, string matchedIconType)
    {
        //We locate the cluster
        GameObject column = null;

        ClusterColumnScript colScript = null;

        GameObject cluster = null;

        // colNumber is used as an index into mClusterColumns without a range check, so it must lie
        // between 0 and Length - 1.
        column = mClusterColumns[colNumber];
        colScript = (ClusterColumnScript)column.GetComponent("ClusterColumnScript");

        if (colScript != null)
        {
            cluster = colScript.getClusterAtHeightIndex(rowNumber);

            if (cluster != null)
            {
                ClusterBlockScript clusterScript = (ClusterBlockScript)cluster.GetComponent("ClusterBlockScript");

                // Only an available cluster is changed, so a cluster already showing an effect or
                // dead keeps its icons.
                if (clusterScript != null && clusterScript.getCurrentState() == ClusterBlockScript.STATE_AVAILABLE)
                {
                    // All four icons are read first so that the replacement cluster keeps the
                    // three quarters that are not being changed.
                    string topLeftIcon = clusterScript.getCurrentTopLeftIconString();
                    string topRightIcon = clusterScript.getCurrentTopRightIconString();
                    string bottomLeftIcon = clusterScript.getCurrentBottomLeftIconString();
                    string bottomRightIcon = clusterScript.getCurrentBottomRightIconString();


                    //"topLeft" "topRight" "bottomLeft" "bottomRight"


                    if (iconPositionWithinCluster == "topLeft")
                    {
                        // "2" is one of the four strings isMultiMatchingIconType accepts, so after
                        // this swap the quarter can join a run of any icon type in the investigate
                        // scans.
                        topLeftIcon = "2";
                    }
                    else if (iconPositionWithinCluster == "topRight")
                    {
                        topRightIcon = "2";
                    }
                    else if (iconPositionWithinCluster == "bottomLeft")
                    {
                        bottomLeftIcon = "2";
                    }
                    else if (iconPositionWithinCluster == "bottomRight")
                    {
                        bottomRightIcon = "2";
                    }

                    // The old script is kept in its own variable because replaceCluster returns
                    // the new block's script. The old block is removed only after the column has
                    // put the replacement at rowNumber.
                    ClusterBlockScript oldClusterToBeReplaced = clusterScript;
                    ClusterBlockScript newReplacementCluster = colScript.replaceCluster(rowNumber, topLeftIcon, topRightIcon, bottomLeftIcon, bottomRightIcon);
                    oldClusterToBeReplaced.removeClusterBlock();



                    //We build the effect on it
                    string effectName = null;

                    // The effect name follows the same four positions as the icon swap above, one
                    // name for each quarter.
                    if (iconPositionWithinCluster == "topLeft")
                    {
                        effectName = "supernovaUpperLeft";
                    }
                    else if (iconPositionWithinCluster == "topRight")
                    {
                        effectName = "supernovaUpperRight";
                    }
                    else if(iconPositionWithinCluster == "bottomLeft")
                    {
                        effectName = "supernovaLowerLeft";
                    }
                    else if (iconPositionWithinCluster == "bottomRight")
                    {
                        effectName = "supernovaLowerRight";
                    }


                    // The effect is built on the new block, which stands where the old one stood.
                    // An unrecognised position leaves effectName null and changes no icon.
                    newReplacementCluster.buildIconEffect(effectName);

                    
                }
            }
        }
    }




    /// <summary>
    /// Dead clusters are removed before the fall pass, so the rows they held are seen as empty when
    /// makeSpecificClustersFallDown scans for gaps.
    /// </summary>
    public void makeClusterDeadFromHavingBeenShowingEffect()
    {
        removeDeadClustersFromColumns();

        //This only makes specific clusters fall down.
        makeSpecificClustersFallDown();
    }



    /// <summary>
    /// Each column is handled on its own in two passes. The first records every height index with
    /// no cluster, and the second asks the column to pull down the cluster one above each such gap.
    /// A gap in the top row is filled by letHeavenClusterFallDown instead. One call handles each
    /// recorded gap once, from the lowest index upward.
    /// </summary>
    void makeSpecificClustersFallDown()
    {
        //For each column, we find the rows where there is no cluster
        //and make the clusters above fall down into them.

        //Now go to all columns

        GameObject column = null;

        ClusterColumnScript colScript = null;

        GameObject cluster = null;

        ClusterBlockScript clusterScript = null;

        for (int i = 0; i<mClusterColumns.Length; i++)
        {
            
            //Left
            column = mClusterColumns[i];
            // GetComponent with a type name returns a Component, or null when the column has no
            // such script, so the result is cast and then checked.
            colScript = (ClusterColumnScript)column.GetComponent("ClusterColumnScript");
            // A fresh list is made for every column, so gaps found in one column never affect
            // another.
            List<int> rowsToFall = new List<int>();

            if (colScript != null)
            {

                // The gaps are collected before anything moves, so the second pass works on this
                // snapshot even when a pull-down changes the column.
                for (int j = 0; j < colScript.getHowManyRowsColumnHas(); j++)
                {
                    cluster = colScript.getClusterAtHeightIndex(j);

                    if (cluster == null)
                    {
                        rowsToFall.Add(j);
                    }
                }
            }

            // When colScript is null, rowsToFall stays empty and the loop below does not run, so
            // colScript is never dereferenced while null.
            int clusterIndex = 0;
            GameObject clusterAbove = null;

            for (int x = 0; x < rowsToFall.Count; x++)
            {
                clusterIndex = rowsToFall[x];

                // With 5 rows and gaps at rows 1 and 4, rowsToFall is [1, 4]. Row 1 is below 4
                // (the top index), so the cluster at row 2 is checked. Row 4 equals the top index
                // and takes the heaven branch.
                if (clusterIndex < colScript.getHowManyRowsColumnHas() - 1)
                {
                    clusterAbove = colScript.getClusterAtHeightIndex(clusterIndex + 1);

                    

                    
                    // When the cell above a gap is also empty, that gap gets nothing from this
                    // call.
                    if (clusterAbove != null)
                    {
                        clusterScript = (ClusterBlockScript)clusterAbove.GetComponent("ClusterBlockScript");
                        // A cluster above that is showing an effect or dead is not pulled down, so
                        // it stays where it is and the gap under it remains.
                        if (clusterScript != null && clusterScript.getCurrentState() == ClusterBlockScript.STATE_AVAILABLE)
                        {
                            colScript.pullDownAboveCluster(clusterIndex);
                        }
                        
                    }
                }
                else if(clusterIndex == colScript.getHowManyRowsColumnHas()-1)
                {
                    // Nothing lies above the top row inside the column, so that gap is filled by
                    // the column's heaven cluster.
                    colScript.letHeavenClusterFallDown();
                    
                }


                
            }
        }
    }



    /// <summary>
    /// Scans every column for clusters in the dead state, removes each one from its column, and
    /// creates one heaven cluster for each cluster removed. The column's count of heaven clusters
    /// therefore grows by exactly the number of dead clusters found.
    /// </summary>
    void removeDeadClustersFromColumns()
    {
        //We find the dead clusters
        //We execute a removal in the columns

        GameObject column = null;

        ClusterColumnScript colScript = null;

        GameObject cluster = null;

        ClusterBlockScript clusterScript = null;


        for (int i = 0; i < mClusterColumns.Length; i++)
        {
            column = mClusterColumns[i];
            colScript = (ClusterColumnScript)column.GetComponent("ClusterColumnScript");
            // Columns without a ClusterColumnScript are skipped.
            if (colScript != null)
            {
                for (int j = 0; j < colScript.getHowManyRowsColumnHas(); j++)
                {
                    cluster = colScript.getClusterAtHeightIndex(j);
                    if (cluster != null)
                    {
                        clusterScript = (ClusterBlockScript)cluster.GetComponent("ClusterBlockScript");
                        // Only the dead state triggers removal. Available and showing-effect
                        // clusters stay in place.
                        if (clusterScript != null && clusterScript.getCurrentState() == ClusterBlockScript.STATE_DEAD)
                        {
                            colScript.removeClusterAtHeightIndex(j);

                            // A heaven cluster is created right after each removal, so later fall
                            // passes have one ready for every gap.
                            colScript.createClusterInHeaven();
                        }
                    }
                }
            }
        }
    }

    
    /// <summary>
    /// Uses a List as a set by adding iconType only when an equal string is not already present.
    /// Feeding it the four corners of a cluster leaves between 1 and 4 distinct strings.
    /// </summary>
    void addIconToSet(List<string> listToAddIconTo, string iconType)
    {
        if (!listToAddIconTo.Contains(iconType))
        {
            listToAddIconTo.Add(iconType);
        }
    }



    /// <summary>
    /// Turns each horizontal IconMatch into marked clusters and score. A match covers howMany icons
    /// along one lane of a row, starting in column colNumber at half iconStartIndex (0 is the left
    /// half, 1 is the right half). Each available cluster in the covered columns is switched to the
    /// showing-effect state, and lane-half effects are built until howMany halves are used. The
    /// match's points are then added to mScore and shown. Null entries in the list are skipped.
    /// </summary>
    void markHorizontallyMatchedClustersAsShowingEffect(List<IconMatch> foundHorizontalMatches)
    {
        int tempScore = 0;

        int sizeOfMatchAddingPoints = 0;

        List<string> setOfMatchedIcons = null;

        IconMatch iconMatchObject = null;

        for (int i = 0; i < foundHorizontalMatches.Count; i++)
        {
            iconMatchObject = foundHorizontalMatches[i];

            if (iconMatchObject != null)
            {
                //We get the iconMatch object
                tempScore = 0;
                // howMany is the run length in icons (half-clusters), as counted by the
                // investigate scans.
                int howMany = iconMatchObject.getHowManyMatchingIcons();

                int colNumber = iconMatchObject.getColumnNumber();
                int rowNumber = iconMatchObject.getRowNumber();
                int iconStartIndex = iconMatchObject.getIconStartIndex();

                int iconCount = howMany;

                
                // The sound is played for every match, before any cluster is checked.
                playSoundEffectOnMatch(howMany);
                



                // Removes the icons that lie in the first cluster: both halves when the run starts
                // at half 0, one half when it starts at half 1. For any other start index,
                // iconCount stays equal to howMany.
                if (iconStartIndex == 0)
                {
                    iconCount = iconCount - 2;
                }
                else if (iconStartIndex == 1)
                {
                    iconCount = iconCount - 1;
                }



                int clusterCount = 0;
                // Takes the ceiling of iconCount / 2, the number of further clusters needed at two
                // icons per cluster.
                if (iconCount % 2 == 0)
                {
                    clusterCount = iconCount / 2;
                }
                else
                {
                    clusterCount = (iconCount / 2) + 1;
                }

                // Counts the first cluster plus the further ones. For howMany 3 from half 0,
                // iconCount is 1, clusterCount is 1 and colCount is 2. For howMany 5 from half 1,
                // iconCount is 4, clusterCount is 2 and colCount is 3.
                int colCount = 1 + clusterCount;

                ClusterColumnScript colScript = null;

                GameObject column = null;
                GameObject cluster = null;

                ClusterBlockScript clusterScript = null;


                string iconType = iconMatchObject.getIconType();

                int tempScoreBonusCount = 0;

                // limit counts the halves still to receive an effect. It starts at howMany and
                // shrinks as effects are built, so only the run's own icons light up.
                int limit = howMany;

                bool hasBeenFilled = false;

                // Visits columns colNumber through colNumber + colCount - 1. This uses
                // mClusterColumns without a range check, so the match must fit inside the grid.
                for (int j = colNumber; j < colNumber + colCount; j++)
                {
                    hasBeenFilled = false;
                    

                    column = mClusterColumns[j];
                    colScript = (ClusterColumnScript)column.GetComponent("ClusterColumnScript");
                    cluster = colScript.getClusterAtHeightIndex(rowNumber);
                    if (cluster != null)
                    {
                        clusterScript = (ClusterBlockScript)cluster.GetComponent("ClusterBlockScript");
                        // Only a cluster that is still available is marked and scored. A cluster
                        // already marked by an earlier match in this list adds no second score and
                        // starts no second coroutine.
                        if (clusterScript.getCurrentState() == ClusterBlockScript.STATE_AVAILABLE)
                        {
                            clusterScript.setCurrentState(ClusterBlockScript.STATE_SHOWING_EFFECT);
                            // Records which icon type removed this cluster.
                            clusterScript.setDeathByIconType(iconType);


                            // All four corners are compared with iconType, not just the two in the
                            // matched lane. A cluster whose four quarters all equal iconType adds
                            // 4.
                            if (clusterScript.getCurrentTopLeftIconString() == iconType)
                            {
                                tempScoreBonusCount++;
                            }
                            if (clusterScript.getCurrentTopRightIconString() == iconType)
                            {
                                tempScoreBonusCount++;
                            }
                            if (clusterScript.getCurrentBottomLeftIconString() == iconType)
                            {
                                tempScoreBonusCount++;
                            }
                            if (clusterScript.getCurrentBottomRightIconString() == iconType)
                            {
                                tempScoreBonusCount++;
                            }


                            // Marks that this pass changed the cluster's state, so the coroutine
                            // below is started only for clusters changed here.
                            hasBeenFilled = true;

                            // A fresh list per cluster, so the diversity count covers only this
                            // cluster's four corners.
                            setOfMatchedIcons = new List<string>();

                            if (leftPowerupDiversity || rightPowerupDiversity)
                            {
                                addIconToSet(setOfMatchedIcons, clusterScript.getCurrentTopLeftIconString());
                                addIconToSet(setOfMatchedIcons, clusterScript.getCurrentTopRightIconString());
                                addIconToSet(setOfMatchedIcons, clusterScript.getCurrentBottomLeftIconString());
                                addIconToSet(setOfMatchedIcons, clusterScript.getCurrentBottomRightIconString());

                                
                                // With corners "A", "A", "B", "C" the set holds 3 strings, so 3 *
                                // diversityBonusPerIcon is added. Either side's diversity flag is
                                // enough.
                                tempScore += diversityBonusPerIcon * setOfMatchedIcons.Count;
                            }

                        }

                        // Effects are built whether or not this cluster was available. The first
                        // column gets the halves that start the run, chosen by iconStartIndex and
                        // the lane.
                        if (j == colNumber)
                        {
                            //We put effects only on the first block
                            if (iconStartIndex == 0)
                            {
                                if (iconMatchObject.getLaneType() == IconMatch.LOWER_LANE)
                                {
                                    clusterScript.buildIconEffect("bottomLeft");
                                    clusterScript.buildIconEffect("bottomRight");
                                    limit = limit - 2;
                                }
                                else if (iconMatchObject.getLaneType() == IconMatch.UPPER_LANE)
                                {
                                    clusterScript.buildIconEffect("topLeft");
                                    clusterScript.buildIconEffect("topRight");
                                    limit = limit - 2;
                                }
                            }
                            else if (iconStartIndex == 1)
                            {
                                // A run starting at half 1 uses only the right half of the first
                                // cluster, the half next to the following column.
                                if (iconMatchObject.getLaneType() == IconMatch.LOWER_LANE)
                                {
                                    clusterScript.buildIconEffect("bottomRight");
                                    limit--;
                                }
                                else if (iconMatchObject.getLaneType() == IconMatch.UPPER_LANE)
                                {
                                    clusterScript.buildIconEffect("topRight");
                                    limit--;
                                }
                            }
                        }
                        else
                        {
                            // Later columns get both lane halves while at least two icons remain.
                            // For howMany 5 from half 1: the first column uses 1 (limit 4), the
                            // second uses 2 (limit 2) and the third uses 2 (limit 0).
                            if (limit >= 2)
                            {
                                if (iconMatchObject.getLaneType() == IconMatch.LOWER_LANE)
                                {
                                    clusterScript.buildIconEffect("bottomLeft");
                                    clusterScript.buildIconEffect("bottomRight");
                                    limit = limit - 2;
                                }
                                else if (iconMatchObject.getLaneType() == IconMatch.UPPER_LANE)
                                {
                                    clusterScript.buildIconEffect("topLeft");
                                    clusterScript.buildIconEffect("topRight");
                                    limit = limit - 2;
                                }
                            }
                            else if (limit == 1)
                            {
                                // With one icon left, only the left half is lit, the half next to
                                // the previous column, so the run's end stops inside this cluster.
                                if (iconMatchObject.getLaneType() == IconMatch.LOWER_LANE)
                                {
                                    clusterScript.buildIconEffect("bottomLeft");
                                    limit--;
                                }
                                else if (iconMatchObject.getLaneType() == IconMatch.UPPER_LANE)
                                {
                                    clusterScript.buildIconEffect("topLeft");
                                    limit--;
                                }
                            }
                        }

                        if (hasBeenFilled)
                        {
                            // The wait coroutine runs on this MonoBehaviour, once for each cluster
                            // switched to the showing-effect state in this pass.
                            StartCoroutine(clusterScript.waitWhileEffectRuns());
                        }
                        



                    }

                }
                //Multiple score per column by size of row match
                tempScore += tempScoreBonusCount * 20 * colCount;
                // tempScore now holds the diversity bonus plus 20 points for each matching corner
                // times colCount. Three matching corners over 2 columns give 3 * 20 * 2 = 120. The
                // small doubling applies only to three-icon runs and the big one only to longer
                // runs, so a match is doubled at most once.
                if (leftPowerupDoubleSmall || rightPowerupDoubleSmall)
                {
                    if (howMany == 3)
                    {
                        tempScore *= 2;
                    }
                }
                if (leftPowerupDoubleBig || rightPowerupDoubleBig)
                {
                    if (howMany > 3)
                    {
                        tempScore *= 2;
                    }
                }

                // The match's points are added to the running total after all doubling.
                mScore += tempScore;

                // A match that scores nothing shows no floating score.
                if (tempScore > 0)
                {
                    showMovingScore(colNumber, rowNumber, tempScore.ToString());
                }
            }
        }
    }

    /// <summary>
    /// Plays one of three sounds by run length when sound is enabled: 3 icons, 4 icons, or more
    /// than 4. Shorter runs play nothing.
    /// </summary>
    void playSoundEffectOnMatch(int numberOfMatchedIcons)
    {
        if (mSoundIsOn)
        {
            if (numberOfMatchedIcons == 3)
            {
                mThreeIconSound.Play();
            }
            else if (numberOfMatchedIcons == 4)
            {
                mFourIconSound.Play();
            }
            else if (numberOfMatchedIcons > 4)
            {
                mMultiIconSound.Play();
            }
        }
    }

    /// <summary>
    /// Vertical counterpart of the horizontal marker. A match covers howMany icons along the left
    /// or right lane of one column, starting at row rowNumber at half iconStartIndex (0 is the
    /// bottom half, 1 is the top half). Clusters in rows rowNumber onward get lane-half effects
    /// until howMany halves are used. Each available one is switched to the showing-effect state,
    /// scored and given a wait coroutine.
    /// </summary>
    void markVerticallyMatchedClustersAsShowingEffect(List<IconMatch> foundVerticalMatches)
    {
        int tempScore = 0;

        int sizeOfMatchAddingPoints = 0;

        List<string> setOfMatchedIcons = null;

        IconMatch iconMatchObject = null;

        for (int i = 0; i < foundVerticalMatches.Count; i++)
        {
            // Reset for every list entry, so a null entry leaves the total at 0 for that step.
            tempScore = 0;

            iconMatchObject = foundVerticalMatches[i];

            if (iconMatchObject != null)
            {
                //We get the iconMatch object
                int howMany = iconMatchObject.getHowManyMatchingIcons();

                int colNumber = iconMatchObject.getColumnNumber();
                int rowNumber = iconMatchObject.getRowNumber();
                int iconStartIndex = iconMatchObject.getIconStartIndex();

                int iconCount = howMany;

                playSoundEffectOnMatch(howMany);

                // Subtracts the icons held by the first cluster: 2 when the run starts in its
                // bottom half, 1 when it starts in its top half.
                if (iconStartIndex == 0)
                {
                    iconCount = iconCount - 2;
                }
                else if (iconStartIndex == 1)
                {
                    iconCount = iconCount - 1;
                }



                int clusterCount = 0;
                if (iconCount % 2 == 0)
                {
                    clusterCount = iconCount / 2;
                }
                else
                {
                    clusterCount = (iconCount / 2) + 1;
                }

                // For howMany 4 from half 1: iconCount is 3, clusterCount is 2 and rowCount is 3,
                // covering rows rowNumber to rowNumber + 2.
                int rowCount = 1 + clusterCount;

                ClusterColumnScript colScript = null;

                GameObject column = null;
                GameObject cluster = null;

                ClusterBlockScript clusterScript = null;

                // A vertical match lies in one column, so its script is looked up once. colNumber
                // must be a valid index.
                column = mClusterColumns[colNumber];
                colScript = (ClusterColumnScript)column.GetComponent("ClusterColumnScript");

                string iconType = iconMatchObject.getIconType();

                int tempScoreBonusCount = 0;

                int limit = howMany;


                for (int j = rowNumber; j < rowNumber + rowCount; j++)
                {
                    cluster = colScript.getClusterAtHeightIndex(j);

                    if (cluster != null)
                    {
                        clusterScript = (ClusterBlockScript)cluster.GetComponent("ClusterBlockScript");

                        // Effects are built before the state check below, so a cluster already
                        // marked by another match still gets its lane halves lit.
                        if (j == rowNumber)
                        {
                            //We put effects only on the first block
                            if (iconStartIndex == 0)
                            {
                                if (iconMatchObject.getLaneType() == IconMatch.LEFT_LANE)
                                {
                                    clusterScript.buildIconEffect("bottomLeft");
                                    clusterScript.buildIconEffect("topLeft");
                                    limit = limit - 2;
                                }
                                else if (iconMatchObject.getLaneType() == IconMatch.RIGHT_LANE)
                                {
                                    clusterScript.buildIconEffect("bottomRight");
                                    clusterScript.buildIconEffect("topRight");
                                    limit = limit - 2;
                                }
                            }
                            else if (iconStartIndex == 1)
                            {
                                // A run starting at half 1 uses only the top half of the first
                                // cluster, the half next to the following row.
                                if (iconMatchObject.getLaneType() == IconMatch.LEFT_LANE)
                                {
                                    clusterScript.buildIconEffect("topLeft");
                                    limit--;
                                }
                                else if (iconMatchObject.getLaneType() == IconMatch.RIGHT_LANE)
                                {
                                    clusterScript.buildIconEffect("topRight");
                                    limit--;
                                }
                            }
                        }
                        else
                        {
                            // For howMany 4 from half 1: row rowNumber lights its top half (limit
                            // 3), the next row lights both halves (limit 1), and the third row
                            // lights one half (limit 0).
                            if (limit >= 2)
                            {
                                if (iconMatchObject.getLaneType() == IconMatch.LEFT_LANE)
                                {
                                    clusterScript.buildIconEffect("bottomLeft");
                                    clusterScript.buildIconEffect("topLeft");
                                    limit = limit - 2;
                                }
                                else if (iconMatchObject.getLaneType() == IconMatch.RIGHT_LANE)
                                {
                                    clusterScript.buildIconEffect("bottomRight");
                                    clusterScript.buildIconEffect("topRight");
                                    limit = limit - 2;
                                }
                            }
                            else if (limit == 1)
                            {
                                // With one icon left, only the bottom half is lit, the half next
                                // to the previous row.
                                if (iconMatchObject.getLaneType() == IconMatch.LEFT_LANE)
                                {
                                    clusterScript.buildIconEffect("bottomLeft");
                                    limit--;
                                }
                                else if (iconMatchObject.getLaneType() == IconMatch.RIGHT_LANE)
                                {
                                    clusterScript.buildIconEffect("bottomRight");
                                    limit--;
                                }
                            }
                        }

                        // State change, corner count, diversity bonus and coroutine all happen
                        // only for a cluster that is still available, as in the horizontal marker.
                        if (clusterScript.getCurrentState() == ClusterBlockScript.STATE_AVAILABLE)
                        {
                            //Do the state change
                            clusterScript.setCurrentState(ClusterBlockScript.STATE_SHOWING_EFFECT);
                            clusterScript.setDeathByIconType(iconType);


                            // All four corners count toward the bonus, not only the matched lane.
                            if (clusterScript.getCurrentTopLeftIconString() == iconType)
                            {
                                tempScoreBonusCount++;
                            }
                            if (clusterScript.getCurrentTopRightIconString() == iconType)
                            {
                                tempScoreBonusCount++;
                            }
                            if (clusterScript.getCurrentBottomLeftIconString() == iconType)
                            {
                                tempScoreBonusCount++;
                            }
                            if (clusterScript.getCurrentBottomRightIconString() == iconType)
                            {
                                tempScoreBonusCount++;
                            }


                            setOfMatchedIcons = new List<string>();



                            if (leftPowerupDiversity || rightPowerupDiversity)
                            {
                                addIconToSet(setOfMatchedIcons, clusterScript.getCurrentTopLeftIconString());
                                addIconToSet(setOfMatchedIcons, clusterScript.getCurrentTopRightIconString());
                                addIconToSet(setOfMatchedIcons, clusterScript.getCurrentBottomLeftIconString());
                                addIconToSet(setOfMatchedIcons, clusterScript.getCurrentBottomRightIconString());


                                // Distinct corner strings times the per-icon bonus. A cluster
                                // whose four quarters all hold one icon adds one bonus.
                                tempScore += diversityBonusPerIcon * setOfMatchedIcons.Count;
                            }



                            // One coroutine per cluster switched to showing effect in this pass.
                            StartCoroutine(clusterScript.waitWhileEffectRuns());

                        }

                    }
                }



                //Multiple score per column by size of column match
                tempScore += tempScoreBonusCount * 20 * rowCount;
                // The formula above uses rowCount in place of colCount. Doubling is as in the
                // horizontal marker: at most once, for runs of exactly 3 or for runs longer than
                // 3.
                if (leftPowerupDoubleSmall || rightPowerupDoubleSmall)
                {
                    if (howMany == 3)
                    {
                        tempScore *= 2;
                    }
                      
                }
                if (leftPowerupDoubleBig || rightPowerupDoubleBig)
                {
                    if (howMany > 3)
                    {
                        tempScore *= 2;
                    }

                }
                // Added to the running total, and shown at the match's starting cluster only if
                // positive.
                mScore += tempScore;


                if (tempScore > 0)
                {
                    showMovingScore(colNumber, rowNumber, tempScore.ToString());
                }


            }
        }
    }
    
    /// <summary>
    /// Scans one column's right lane from height index 0 upward. Each cluster adds its bottom-right
    /// icon and then its top-right icon, so the lane is one sequence of two icons per row. A run of
    /// 3 or more equal icons, with multi-matching icons counting as any type, becomes a vertical
    /// IconMatch added to foundMatches. An IconMatch holds the starting row, the count, the
    /// starting half (0 bottom, 1 top), the lane and the type. Empty or unavailable clusters end
    /// the current run.
    /// </summary>
    void investigateRightSideOfSimClusterColumn(int colNumber, List<IconMatch> foundMatches)
    {
        int matchedIcons = 0;

        // matchedIconType is the type of the current run, and empty means no run is open.
        // matchedIcons is its length in halves. startIndex is the row of its first cluster.
        // newStartIndex is the half it starts in.
        string matchedIconType = string.Empty;
        int newStartIndex = 0;
        int startIndex = 0;


        ClusterColumnScript colScript = null;
        ClusterBlockScript clusterScript = null;
        GameObject column = mClusterColumns[colNumber];
        colScript = (ClusterColumnScript)column.GetComponent("ClusterColumnScript");

        GameObject cluster = null;

        // spareMultiChar holds the last icon read. When a run breaks, a multi-matching icon just
        // before the break opens the new run with it, so the new run starts one half earlier with
        // a count of 2.
        string spareMultiChar = string.Empty;

        for (int i = 0; i < colScript.getHowManyRowsColumnHas(); i++)
        {
            cluster = colScript.getClusterAtHeightIndex(i);
            if (cluster != null)
            {
                clusterScript = (ClusterBlockScript)cluster.GetComponent("ClusterBlockScript");

                if (clusterScript != null && clusterScript.getCurrentState() == ClusterBlockScript.STATE_AVAILABLE)
                {

                    // Opens a run from the first available cluster after a gap, or at index 0,
                    // using both of its right-lane icons.
                    if (matchedIconType == string.Empty)
                    {
                        matchedIconType = clusterScript.getCurrentBottomRightIconString();
                        startIndex = i;
                        matchedIcons = 1;
                        newStartIndex = 0;
                        // A multi-matching bottom icon takes the type of the top icon. With ("1",
                        // "B") the run is two icons of type "B" starting at the bottom half.
                        if (isMultiMatchingIconType(matchedIconType))
                        {
                            matchedIcons = 2;
                            matchedIconType = clusterScript.getCurrentTopRightIconString();
                            spareMultiChar = clusterScript.getCurrentTopRightIconString();
                        }
                        else if (isMultiMatchingIconType(matchedIconType) == false && isMultiMatchingIconType(clusterScript.getCurrentTopRightIconString()))
                        {
                            // A multi-matching top icon joins the bottom one. With ("A", "1") the
                            // run is two icons of type "A".
                            matchedIcons = 2;
                            matchedIconType = clusterScript.getCurrentBottomRightIconString();
                            spareMultiChar = clusterScript.getCurrentTopRightIconString();
                        }
                        else if (matchedIconType == clusterScript.getCurrentTopRightIconString())
                        {
                            matchedIcons = 2;
                            spareMultiChar = clusterScript.getCurrentTopRightIconString();
                        }
                        else
                        {
                            // The two halves differ and neither is multi-matching, so the run
                            // starts at the top half alone. With ("A", "B") it is one "B" icon
                            // from half 1.
                            startIndex = i;
                            matchedIcons = 1;
                            newStartIndex = 1;
                            matchedIconType = clusterScript.getCurrentTopRightIconString();
                            spareMultiChar = clusterScript.getCurrentTopRightIconString();
                        }
                    }
                    else
                    {
                        // The run's type is itself a multi-matching string only when every icon so
                        // far was multi-matching. The bottom icon then joins and decides the type.
                        if (isMultiMatchingIconType(matchedIconType))
                        {
                            matchedIcons++;

                            matchedIconType = clusterScript.getCurrentBottomRightIconString();

                            spareMultiChar = clusterScript.getCurrentBottomRightIconString();
                        }
                        else if (matchedIconType == clusterScript.getCurrentBottomRightIconString() || isMultiMatchingIconType(clusterScript.getCurrentBottomRightIconString()))
                        {

                            // The bottom icon extends the run when it equals the type or is
                            // multi-matching. In the second case the type stays unchanged.
                            matchedIcons++;

                            spareMultiChar = clusterScript.getCurrentBottomRightIconString();
                        }
                        else
                        {
                            // The bottom icon breaks the run, so the finished run is saved if it
                            // reached 3 icons.
                            if (matchedIcons >= 3)
                            {
                                IconMatch newIconMatch = new IconMatch(IconMatch.VERTICAL_MATCH, colNumber, startIndex, matchedIcons, newStartIndex, IconMatch.RIGHT_LANE, matchedIconType);
                                foundMatches.Add(newIconMatch);
                            }

                            // spareMultiChar here is the previous cluster's top icon. If it is
                            // multi-matching, the new run starts at that half (row i - 1, half 1)
                            // with a count of 2. Otherwise it starts at this bottom half with a
                            // count of 1.
                            if (isMultiMatchingIconType(spareMultiChar))
                            {
                                startIndex = i - 1;
                                newStartIndex = 1;
                                matchedIcons = 2;
                            }
                            else
                            {
                                startIndex = i;
                                newStartIndex = 0;
                                matchedIcons = 1;
                            }
                            matchedIconType = clusterScript.getCurrentBottomRightIconString();
                            spareMultiChar = clusterScript.getCurrentBottomRightIconString();

                        }

                        // The top half gets the same three-way test as the bottom half. Runs still
                        // open at the last row are saved here, because no later cluster will break
                        // them.
                        if (isMultiMatchingIconType(matchedIconType))
                        {
                            matchedIcons++;

                            matchedIconType = clusterScript.getCurrentTopRightIconString();
                            spareMultiChar = clusterScript.getCurrentTopRightIconString();

                            // On the last row an open run reaching 3 is saved now. For rows ("A",
                            // "B"), ("B", "B"), ("C", "C"), the run of three "B" icons is saved
                            // when "C" breaks it at row 2, not here.
                            if (i == colScript.getHowManyRowsColumnHas() - 1)
                            {
                                if (matchedIcons >= 3)
                                {
                                    IconMatch newIconMatch = new IconMatch(IconMatch.VERTICAL_MATCH, colNumber, startIndex, matchedIcons, newStartIndex, IconMatch.RIGHT_LANE, matchedIconType);
                                    foundMatches.Add(newIconMatch);
                                }
                            }
                            
                        }
                        else if (matchedIconType == clusterScript.getCurrentTopRightIconString() || isMultiMatchingIconType(clusterScript.getCurrentTopRightIconString()))
                        {
                            matchedIcons++;

                            spareMultiChar = clusterScript.getCurrentTopRightIconString();

                            if (i == colScript.getHowManyRowsColumnHas() - 1)
                            {
                                if (matchedIcons >= 3)
                                {
                                    IconMatch newIconMatch = new IconMatch(IconMatch.VERTICAL_MATCH, colNumber, startIndex, matchedIcons, newStartIndex, IconMatch.RIGHT_LANE, matchedIconType);
                                    foundMatches.Add(newIconMatch);
                                }
                            }
                            
                        }
                        else
                        {
                            // The top icon breaks the run. The finished run is saved if long
                            // enough, and a new run opens at this row.
                            if (matchedIcons >= 3)
                            {
                                IconMatch newIconMatch = new IconMatch(IconMatch.VERTICAL_MATCH, colNumber, startIndex, matchedIcons, newStartIndex, IconMatch.RIGHT_LANE, matchedIconType);
                                foundMatches.Add(newIconMatch);
                            }

                            // spareMultiChar is this cluster's bottom icon. If it is
                            // multi-matching, the new run starts at half 0 of this row with a
                            // count of 2. Otherwise it starts at half 1 with a count of 1.
                            if (isMultiMatchingIconType(spareMultiChar))
                            {
                                startIndex = i;
                                newStartIndex = 0;
                                matchedIcons = 2;
                            }
                            else
                            {
                                startIndex = i;
                                newStartIndex = 1;
                                matchedIcons = 1;
                            }

                            matchedIconType = clusterScript.getCurrentTopRightIconString();
                            spareMultiChar = clusterScript.getCurrentTopRightIconString();
                        }
                    }




                }
                else
                {
                    // An unavailable cluster closes the run without saving it. The next available
                    // cluster opens a fresh run through the empty-type branch.
                    matchedIconType = string.Empty;
                    matchedIcons = 0;
                    newStartIndex = 0;
                }
            }
            else
            {
                // An empty cell acts like an unavailable cluster: the run is dropped and the next
                // available cluster opens a new one.
                matchedIconType = string.Empty;
                matchedIcons = 0;
                newStartIndex = 0;
            }
        }
    }

    /// <summary>
    /// Mirror of the right-lane scan for the left lane. It reads bottomLeft then topLeft from each
    /// cluster, has the same run, wildcard and saving rules, and tags each match as LEFT_LANE.
    /// </summary>
    void investigateLeftSideOfSimClusterColumn(int colNumber, List<IconMatch> foundMatches)
    {
        int matchedIcons = 0;

        string matchedIconType = string.Empty;
        int newStartIndex = 0;
        int startIndex = 0;


        ClusterColumnScript colScript = null;
        ClusterBlockScript clusterScript = null;
        GameObject column = mClusterColumns[colNumber];

        colScript = (ClusterColumnScript)column.GetComponent("ClusterColumnScript");

        GameObject cluster = null;

        string spareMultiChar = string.Empty;

        for (int i = 0; i < colScript.getHowManyRowsColumnHas(); i++)
        {
            cluster = colScript.getClusterAtHeightIndex(i);
            if (cluster != null)
            {
                clusterScript = (ClusterBlockScript)cluster.GetComponent("ClusterBlockScript");

                if (clusterScript != null && clusterScript.getCurrentState() == ClusterBlockScript.STATE_AVAILABLE)
                {
                    
                    if (matchedIconType == string.Empty)
                    {
                        // The first available cluster opens a run from its two left-lane icons, by
                        // the same cases as the right-lane scan.
                        matchedIconType = clusterScript.getCurrentBottomLeftIconString();
                        startIndex = i;
                        matchedIcons = 1;
                        newStartIndex = 0;
                        if (isMultiMatchingIconType(matchedIconType))
                        {
                            matchedIcons = 2;
                            matchedIconType = clusterScript.getCurrentTopLeftIconString();
                            spareMultiChar = clusterScript.getCurrentTopLeftIconString();
                        }
                        else if (isMultiMatchingIconType(matchedIconType) == false && isMultiMatchingIconType(clusterScript.getCurrentTopLeftIconString()))
                        {
                            matchedIcons = 2;
                            matchedIconType = clusterScript.getCurrentBottomLeftIconString();
                            spareMultiChar = clusterScript.getCurrentTopLeftIconString();
                        }
                        else if (matchedIconType == clusterScript.getCurrentTopLeftIconString())
                        {
                            matchedIcons = 2;
                            spareMultiChar = clusterScript.getCurrentTopLeftIconString();
                        }
                        else
                        {
                            startIndex = i;
                            matchedIcons = 1;
                            newStartIndex = 1;
                            matchedIconType = clusterScript.getCurrentTopLeftIconString();
                            spareMultiChar = clusterScript.getCurrentTopLeftIconString();
                        }
                    }
                    else
                    {
                        // The bottom-left icon is tested as in the right-lane scan: it may adopt
                        // the type after a chain of multi-matching icons, extend the run, or break
                        // it.
                        if (isMultiMatchingIconType(matchedIconType))
                        {
                            matchedIcons++;

                            matchedIconType = clusterScript.getCurrentBottomLeftIconString();

                            spareMultiChar = clusterScript.getCurrentBottomLeftIconString();
                        }
                        else if (matchedIconType == clusterScript.getCurrentBottomLeftIconString() || isMultiMatchingIconType(clusterScript.getCurrentBottomLeftIconString()))
                        {

                            matchedIcons++;

                            spareMultiChar = clusterScript.getCurrentBottomLeftIconString();
                        }
                        else
                        {
                            if (matchedIcons >= 3)
                            {
                                IconMatch newIconMatch = new IconMatch(IconMatch.VERTICAL_MATCH, colNumber, startIndex, matchedIcons, newStartIndex, IconMatch.LEFT_LANE, matchedIconType);
                                foundMatches.Add(newIconMatch);
                            }

                            // If the previous top-left icon was multi-matching, the new run opens
                            // at row i - 1, half 1, with a count of 2.
                            if (isMultiMatchingIconType(spareMultiChar))
                            {
                                startIndex = i - 1;
                                newStartIndex = 1;
                                matchedIcons = 2;
                            }
                            else
                            {
                                startIndex = i;
                                newStartIndex = 0;
                                matchedIcons = 1;
                            }
                            matchedIconType = clusterScript.getCurrentBottomLeftIconString();
                            spareMultiChar = clusterScript.getCurrentBottomLeftIconString();

                        }

                        if (isMultiMatchingIconType(matchedIconType))
                        {
                            matchedIcons++;

                            matchedIconType = clusterScript.getCurrentTopLeftIconString();
                            spareMultiChar = clusterScript.getCurrentTopLeftIconString();

                            // On the last row an open run of 3 or more is saved, since no later
                            // cluster will close it.
                            if (i == colScript.getHowManyRowsColumnHas()-1)
                            {
                                if (matchedIcons >= 3)
                                {
                                    IconMatch newIconMatch = new IconMatch(IconMatch.VERTICAL_MATCH, colNumber, startIndex, matchedIcons, newStartIndex, IconMatch.LEFT_LANE, matchedIconType);
                                    foundMatches.Add(newIconMatch);
                                }
                            }
                            
                        }
                        else if (matchedIconType == clusterScript.getCurrentTopLeftIconString() || isMultiMatchingIconType(clusterScript.getCurrentTopLeftIconString()))
                        {
                            matchedIcons++;

                            spareMultiChar = clusterScript.getCurrentTopLeftIconString();

                            if (i == colScript.getHowManyRowsColumnHas() - 1)
                            {
                                if (matchedIcons >= 3)
                                {
                                    IconMatch newIconMatch = new IconMatch(IconMatch.VERTICAL_MATCH, colNumber, startIndex, matchedIcons, newStartIndex, IconMatch.LEFT_LANE, matchedIconType);
                                    foundMatches.Add(newIconMatch);
                                }
                            }
                            
                        }
                        else
                        {
                            if (matchedIcons >= 3)
                            {
                                IconMatch newIconMatch = new IconMatch(IconMatch.VERTICAL_MATCH, colNumber, startIndex, matchedIcons, newStartIndex, IconMatch.LEFT_LANE, matchedIconType);
                                foundMatches.Add(newIconMatch);
                            }

                            // When the bottom-left icon of this row is multi-matching, the new run
                            // starts at half 0 of this row with a count of 2. Otherwise it starts
                            // at half 1 with a count of 1.
                            if (isMultiMatchingIconType(spareMultiChar))
                            {
                                startIndex = i;
                                newStartIndex = 0;
                                matchedIcons = 2;
                            }
                            else
                            {
                                startIndex = i;
                                newStartIndex = 1;
                                matchedIcons = 1;
                            }

                            matchedIconType = clusterScript.getCurrentTopLeftIconString();
                            spareMultiChar = clusterScript.getCurrentTopLeftIconString();
                        }
                    }




                }
                else
                {
                    // An unavailable or missing cluster drops the open run without saving it.
                    matchedIconType = string.Empty;
                    matchedIcons = 0;
                    newStartIndex = 0;
                }
            }
            else
            {
                matchedIconType = string.Empty;
                matchedIcons = 0;
                newStartIndex = 0;
            }
        }
    }


    /// <summary>
    /// Returns true for exactly the four strings "1", "2", "3" and "4". The scans treat these icons
    /// as matching any type, and any other string, null included, returns false.
    /// </summary>
    bool isMultiMatchingIconType(string iconType)
    {
        bool isMultiIcon = false;
        if (iconType == "1" || iconType == "2" || iconType == "3" || iconType == "4")
        {
            isMultiIcon = true;
        }

        return isMultiIcon;
    }

    /// <summary>
    /// Scans one row across the columns, from index 0 upward, along the lower lane. Each cluster
    /// adds its bottom-left icon and then its bottom-right icon. Runs of 3 or more are saved as
    /// horizontal IconMatch entries tagged LOWER_LANE. The rules are the same as the column scans,
    /// with startIndex holding the starting column instead of a row.
    /// </summary>
    void investigateBottomSideOfSimClusterRow(int rowNumber, List<IconMatch> foundMatches)
    {
        int matchedIcons = 0;

        string matchedIconType = string.Empty;
        int newStartIndex = 0;
        int startIndex = 0;

        GameObject column = null;

        ClusterColumnScript colScript = null;
        ClusterBlockScript clusterScript = null;

        string spareMultiChar = string.Empty;

        for (int i = 0; i < mClusterColumns.Length; i++)
        {
            column = mClusterColumns[i];

            colScript = (ClusterColumnScript)column.GetComponent("ClusterColumnScript");

            // A column without a ClusterColumnScript is skipped without resetting, so a run open
            // on either side of it continues across it.
            if (colScript != null)
            {
                GameObject cluster = colScript.getClusterAtHeightIndex(rowNumber);

                if (cluster != null)
                {
                    clusterScript = (ClusterBlockScript)cluster.GetComponent("ClusterBlockScript");

                    if (clusterScript != null && clusterScript.getCurrentState() == ClusterBlockScript.STATE_AVAILABLE)
                    {
                        // The first available cluster opens a run from its bottom-left and
                        // bottom-right icons. A multi-matching left icon takes the right icon's
                        // type, and unequal ordinary icons start the run at the right half alone.
                        if (matchedIconType == string.Empty)
                        {
                            matchedIconType = clusterScript.getCurrentBottomLeftIconString();
                            startIndex = i;
                            matchedIcons = 1;
                            newStartIndex = 0;
                            if (isMultiMatchingIconType(matchedIconType))
                            {
                                matchedIcons = 2;
                                matchedIconType = clusterScript.getCurrentBottomRightIconString();
                                spareMultiChar = clusterScript.getCurrentBottomRightIconString();
                            }
                            else if (!isMultiMatchingIconType(matchedIconType) && isMultiMatchingIconType(clusterScript.getCurrentBottomRightIconString()))
                            {
                                matchedIcons = 2;
                                matchedIconType = clusterScript.getCurrentBottomLeftIconString();
                                spareMultiChar = clusterScript.getCurrentBottomRightIconString();
                            }
                            else if (matchedIconType == clusterScript.getCurrentBottomRightIconString())
                            {
                                matchedIcons = 2;
                                spareMultiChar = clusterScript.getCurrentBottomRightIconString();
                            }
                            else
                            {
                                startIndex = i;
                                matchedIcons = 1;
                                newStartIndex = 1;
                                matchedIconType = clusterScript.getCurrentBottomRightIconString();
                                spareMultiChar = clusterScript.getCurrentBottomRightIconString();
                            }
                        }
                        else
                        {
                            // When the run's type is itself multi-matching, the bottom-left icon
                            // joins and decides the type.
                            if (isMultiMatchingIconType(matchedIconType))
                            {
                                matchedIcons++;

                                matchedIconType = clusterScript.getCurrentBottomLeftIconString();

                                spareMultiChar = clusterScript.getCurrentBottomLeftIconString();
                            }
                            else if (matchedIconType == clusterScript.getCurrentBottomLeftIconString() || isMultiMatchingIconType(clusterScript.getCurrentBottomLeftIconString()))
                            {

                                matchedIcons++;

                                spareMultiChar = clusterScript.getCurrentBottomLeftIconString();

                            }
                            else
                            {
                                // The saved run begins at column startIndex of this row, in the
                                // half given by newStartIndex (0 left, 1 right).
                                if (matchedIcons >= 3)
                                {
                                    IconMatch newIconMatch = new IconMatch(IconMatch.HORIZONTAL_MATCH, startIndex, rowNumber, matchedIcons, newStartIndex, IconMatch.LOWER_LANE, matchedIconType);
                                    foundMatches.Add(newIconMatch);
                                }


                                if (isMultiMatchingIconType(spareMultiChar))
                                {
                                    // When the previous cluster's bottom-right icon was
                                    // multi-matching, the new run begins at column i - 1, right
                                    // half, with a count of 2.
                                    startIndex = i - 1;
                                    newStartIndex = 1;
                                    matchedIcons = 2;
                                }
                                else
                                {
                                    startIndex = i;
                                    newStartIndex = 0;
                                    matchedIcons = 1;
                                }
                                matchedIconType = clusterScript.getCurrentBottomLeftIconString();
                                spareMultiChar = clusterScript.getCurrentBottomLeftIconString();

                            }

                            if (isMultiMatchingIconType(matchedIconType))
                            {
                                matchedIcons++;

                                matchedIconType = clusterScript.getCurrentBottomRightIconString();
                                spareMultiChar = clusterScript.getCurrentBottomRightIconString();

                                // At the last column an open run of 3 or more is saved, since no
                                // later cluster will close it.
                                if (i == mClusterColumns.Length - 1)
                                {
                                    if (matchedIcons >= 3)
                                    {
                                        IconMatch newIconMatch = new IconMatch(IconMatch.HORIZONTAL_MATCH, startIndex, rowNumber, matchedIcons, newStartIndex, IconMatch.LOWER_LANE, matchedIconType);
                                        foundMatches.Add(newIconMatch);
                                    }
                                }
                                
                            }
                            else if (matchedIconType == clusterScript.getCurrentBottomRightIconString() || isMultiMatchingIconType(clusterScript.getCurrentBottomRightIconString()))
                            {
                                matchedIcons++;
                                spareMultiChar = clusterScript.getCurrentBottomRightIconString();

                                if (i == mClusterColumns.Length - 1)
                                {
                                    if (matchedIcons >= 3)
                                    {
                                        IconMatch newIconMatch = new IconMatch(IconMatch.HORIZONTAL_MATCH, startIndex, rowNumber, matchedIcons, newStartIndex, IconMatch.LOWER_LANE, matchedIconType);
                                        foundMatches.Add(newIconMatch);
                                    }
                                }
                                
                            }
                            else
                            {
                                // The bottom-right icon breaks the run. A run of 3 or more is
                                // saved, and a new run opens in this column. It starts at the left
                                // half with a count of 2 when the bottom-left icon is
                                // multi-matching, otherwise at the right half with a count of 1.
                                if (matchedIcons >= 3)
                                {
                                    IconMatch newIconMatch = new IconMatch(IconMatch.HORIZONTAL_MATCH, startIndex, rowNumber, matchedIcons, newStartIndex, IconMatch.LOWER_LANE, matchedIconType);
                                    foundMatches.Add(newIconMatch);
                                }

                                if (isMultiMatchingIconType(spareMultiChar))
                                {
                                    startIndex = i;
                                    newStartIndex = 0;
                                    matchedIcons = 2;
                                }
                                else
                                {
                                    startIndex = i;
                                    newStartIndex = 1;
                                    matchedIcons = 1;
                                }

                                matchedIconType = clusterScript.getCurrentBottomRightIconString();
                                spareMultiChar = clusterScript.getCurrentBottomRightIconString();
                            }
                        }




                    }
                    else
                    {
                        // An unavailable or empty cluster drops the open run without saving it,
                        // and the next available cluster opens a fresh one.
                        matchedIconType = string.Empty;
                        matchedIcons = 0;
                        newStartIndex = 0;
                    }
                }
                else
                {
                    matchedIconType = string.Empty;
                    matchedIcons = 0;
                    newStartIndex = 0;
                }
            }
        }
    }
}
