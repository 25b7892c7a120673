/*
 * Resolves special-cluster explosions on the grid of cluster columns held in mClusterColumns,
 * where each column's ClusterColumnScript hands out clusters by row index. A black hole hits its
 * own cluster, the ones directly above and below, and the same-row clusters in the neighbouring
 * columns. A supernova blows up every available cluster holding the triggering icon type. A galaxy
 * destroys nothing and instead swaps the matching icons for universal icons. A hit cluster moves
 * from STATE_AVAILABLE to STATE_SHOWING_EFFECT and runs waitWhileEffectRuns as a coroutine on this
 * MonoBehaviour, and that state check keeps a cluster from being hit twice. Black hole and
 * supernova add to mScore and show the points with showMovingScore.
 */
#region

using UnityEngine;

#endregion

public partial class StartEmptyScript : MonoBehaviour
{
    private enum LoadingState
    {
        WAITING_FOR_INIT,
        WAITING_FOR_INITIAL_PLAYER_DATA,
        DONE,
    }

    /// <summary>
    /// Hits at most five clusters in a plus shape around the black hole: left, right, above, at and
    /// below. The bounds checks treat column indices as 0 to 3 and row indices as 0 to 4. Diagonal
    /// neighbours are never touched.
    /// </summary>
    public void createBlackHoleExplosion(ClusterBlockScript blackHoleCluster)
    {
        var columnNum = blackHoleCluster.getClusterColumnScript().getColumnNumber();
        var rowNumber = blackHoleCluster.getRowNumber();


        GameObject column;
        ClusterColumnScript ccs;
        GameObject cluster;
        ClusterBlockScript cbs1;
        
        // Counts only clusters that were still available. A cluster already showing an effect
        // still gets the visual overlay, but it adds no points.
        var clustersBlownUp = 0;

        //left one column
        if (columnNum > 0)
        {
            // Uses the same row in the left neighbour column, so columns are expected to line up
            // row by row.
            column = mClusterColumns[columnNum - 1];

            // GetComponent with a string name returns a plain Component, hence the cast to the
            // script type.
            ccs = (ClusterColumnScript)column.GetComponent("ClusterColumnScript");
            cluster = ccs.getClusterAtHeightIndex(rowNumber);
            if (cluster != null)
            {
                cbs1 = (ClusterBlockScript)cluster.GetComponent("ClusterBlockScript");
                if (cbs1 != null)
                {
                    // The four builds place one effect on each quadrant of the cluster, and they
                    // run whether or not the cluster is available.
                    cbs1.buildIconEffect("blackHoleExplosionTopLeft");
                    cbs1.buildIconEffect("blackHoleExplosionTopRight");
                    cbs1.buildIconEffect("blackHoleExplosionBottomLeft");
                    cbs1.buildIconEffect("blackHoleExplosionBottomRight");

                    //if cluster not already in bombed state
                    if (cbs1.getCurrentState() == ClusterBlockScript.STATE_AVAILABLE)
                    {
                        clustersBlownUp++;
                        cbs1.setDeathByIconType(blackHoleCluster.getDeathByIconType());
                        // The state is set before the coroutine starts, so any later availability
                        // check skips this cluster. That includes the other blocks in this method
                        // and other explosions.
                        cbs1.setCurrentState(ClusterBlockScript.STATE_SHOWING_EFFECT);
                        StartCoroutine(cbs1.waitWhileEffectRuns());
                    }
                }
            }
        }

        //middle one column
        ccs = blackHoleCluster.getClusterColumnScript();

        // Row 4 is the highest index these checks allow, so the cluster above exists only for rows
        // 0 to 3.
        if (rowNumber < 4)
        {
            cluster = ccs.getClusterAtHeightIndex(rowNumber + 1);
            if (cluster != null)
            {
                cbs1 = (ClusterBlockScript)cluster.GetComponent("ClusterBlockScript");
                if (cbs1 != null)
                {
                    cbs1.buildIconEffect("blackHoleExplosionTopLeft");
                    cbs1.buildIconEffect("blackHoleExplosionTopRight");
                    cbs1.buildIconEffect("blackHoleExplosionBottomLeft");
                    cbs1.buildIconEffect("blackHoleExplosionBottomRight");

                    //if cluster not already in bombed state
                    if (cbs1.getCurrentState() == ClusterBlockScript.STATE_AVAILABLE)
                    {
                        clustersBlownUp++;
                        cbs1.setDeathByIconType(blackHoleCluster.getDeathByIconType());
                        cbs1.setCurrentState(ClusterBlockScript.STATE_SHOWING_EFFECT);
                        StartCoroutine(cbs1.waitWhileEffectRuns());
                    }
                }
            }
        }


        // The black hole's own cluster is included. If it is still available, it is counted and
        // put into the effect state like its neighbours.
        cluster = ccs.getClusterAtHeightIndex(rowNumber);
        if (cluster != null)
        {
            cbs1 = (ClusterBlockScript)cluster.GetComponent("ClusterBlockScript");
            cbs1.buildIconEffect("blackHoleExplosionTopLeft");
            cbs1.buildIconEffect("blackHoleExplosionTopRight");
            cbs1.buildIconEffect("blackHoleExplosionBottomLeft");
            cbs1.buildIconEffect("blackHoleExplosionBottomRight");

            //if cluster not already in bombed state
            if (cbs1.getCurrentState() == ClusterBlockScript.STATE_AVAILABLE)
            {
                clustersBlownUp++;
                cbs1.setDeathByIconType(blackHoleCluster.getDeathByIconType());
                cbs1.setCurrentState(ClusterBlockScript.STATE_SHOWING_EFFECT);
                StartCoroutine(cbs1.waitWhileEffectRuns());
            }
        }


        // The row below exists only when the black hole is not on row 0.
        if (rowNumber > 0)
        {
            cluster = ccs.getClusterAtHeightIndex(rowNumber - 1);
            if (cluster != null)
            {
                cbs1 = (ClusterBlockScript)cluster.GetComponent("ClusterBlockScript");
                if (cbs1 != null)
                {
                    cbs1.buildIconEffect("blackHoleExplosionTopLeft");
                    cbs1.buildIconEffect("blackHoleExplosionTopRight");
                    cbs1.buildIconEffect("blackHoleExplosionBottomLeft");
                    cbs1.buildIconEffect("blackHoleExplosionBottomRight");

                    //if cluster not already in bombed state
                    if (cbs1.getCurrentState() == ClusterBlockScript.STATE_AVAILABLE)
                    {
                        clustersBlownUp++;
                        cbs1.setDeathByIconType(blackHoleCluster.getDeathByIconType());
                        cbs1.setCurrentState(ClusterBlockScript.STATE_SHOWING_EFFECT);
                        StartCoroutine(cbs1.waitWhileEffectRuns());
                    }
                }
            }
        }


        //right one column
        if (columnNum < 3)
        {
            // The column check above keeps this index at 3 or less.
            column = mClusterColumns[columnNum + 1];

            ccs = (ClusterColumnScript)column.GetComponent("ClusterColumnScript");
            cluster = ccs.getClusterAtHeightIndex(rowNumber);
            if (cluster != null)
            {
                cbs1 = (ClusterBlockScript)cluster.GetComponent("ClusterBlockScript");
                if (cbs1 != null)
                {
                    cbs1.buildIconEffect("blackHoleExplosionTopLeft");
                    cbs1.buildIconEffect("blackHoleExplosionTopRight");
                    cbs1.buildIconEffect("blackHoleExplosionBottomLeft");
                    cbs1.buildIconEffect("blackHoleExplosionBottomRight");

                    //if cluster not already in bombed state
                    if (cbs1.getCurrentState() == ClusterBlockScript.STATE_AVAILABLE)
                    {
                        clustersBlownUp++;
                        cbs1.setDeathByIconType(blackHoleCluster.getDeathByIconType());
                        cbs1.setCurrentState(ClusterBlockScript.STATE_SHOWING_EFFECT);
                        StartCoroutine(cbs1.waitWhileEffectRuns());
                    }
                }
            }
        }

        playBlackHoleExplosionSound();

        //calc score here
        var pointsPer = 4;
        // Each available cluster is worth 4 * 20 = 80 points. For example, three available
        // clusters give 240. If none were available, the value is 0 and "0" is still shown.
        var blackHoleExplosionPointValue = pointsPer * 20 * clustersBlownUp;
        mScore += blackHoleExplosionPointValue;


        // The score popup appears at the black hole's own column and row.
        showMovingScore(columnNum, rowNumber, blackHoleExplosionPointValue.ToString());

    }

    /// <summary>
    /// For each available cluster that contains the icon type, records which quadrants match and
    /// passes those flags to placeUniversalIconInCluster with column index o and row i. Cluster
    /// state, score and coroutines are left untouched here.
    /// </summary>
    public void createGalaxyExplosionTargetingClustersWithSpecificIconType(ClusterBlockScript galaxyCluster)
    {
        var iconType = galaxyCluster.getDeathByIconType();

        // The row count read from the first column bounds the outer loop for every column.
        var column = mClusterColumns[0];
        var ccs = (ClusterColumnScript)column.GetComponent("ClusterColumnScript");

        var isTopLeft = false;
        var isTopRight = false;
        var isBottomLeft = false;
        var isBottomRight = false;

        // The match sound plays once, before any cluster is examined.
        playGalaxyMatchSound();

        //for each cluster currently hanging in the structure
        for (var i = 0; i < ccs.getHowManyRowsColumnHas(); i++)
        {
            // Rows form the outer loop and columns the inner one, so clusters are visited row by
            // row, left to right.
            for (var o = 0; o < mClusterColumns.Length; o++)
            {
                column = mClusterColumns[o];
                ccs = (ClusterColumnScript)column.GetComponent("ClusterColumnScript");

                if (ccs != null)
                {
                    var cluster = ccs.getClusterAtHeightIndex(i);
                    if (cluster != null)
                    {
                        var cbs1 = (ClusterBlockScript)cluster.GetComponent("ClusterBlockScript");

                        if (cbs1 != null)
                        {
                            //the cluster is available (not showing an effect)
                            if (cbs1.getCurrentState() == ClusterBlockScript.STATE_AVAILABLE)
                            {
                                //if the cluster contains the specific icon type
                                if (cbs1.containsSpecificIconType(iconType))
                                {
                                    // The flags are reset for each matching cluster so that
                                    // quadrants from an earlier cluster do not carry over.
                                    isTopLeft = false;
                                    isTopRight = false;
                                    isBottomLeft = false;
                                    isBottomRight = false;

                                    //if top left is the icon type to destroy
                                    if (cbs1.getCurrentTopLeftIconString() == iconType)
                                    {
                                        isTopLeft = true;
                                    }

                                    //if top right is the icon type to destroy
                                    if (cbs1.getCurrentTopRightIconString() == iconType)
                                    {
                                        isTopRight = true;
                                    }

                                    //if bottom left is the icon type to destroy
                                    if (cbs1.getCurrentBottomLeftIconString() == iconType)
                                    {
                                        isBottomLeft = true;
                                    }

                                    //if bottom right is the icon type to destroy
                                    if (cbs1.getCurrentBottomRightIconString() == iconType)
                                    {
                                        isBottomRight = true;
                                    }

                                    // The four flags mark exactly the quadrants whose icon string
                                    // equals iconType. A cluster with the type in two corners gets
                                    // two flags set.
                                    placeUniversalIconInCluster(o, i, isTopLeft, isTopRight, isBottomLeft, isBottomRight);
                                }
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Destroys every available cluster holding the supernova's icon type and scores by both how
    /// many clusters were hit and how many matching icons they held. Clusters already showing an
    /// effect are neither counted nor hit again.
    /// </summary>
    public void createSupernovaExplosionTargetingClustersWithSpecificIconType(
        ClusterBlockScript supernovaCluster)
    {
        var iconType = supernovaCluster.getDeathByIconType();

        var column = mClusterColumns[0];
        var ccs = (ClusterColumnScript)column.GetComponent("ClusterColumnScript");
        // Counts the clusters hit by this supernova.
        var targetedClusterCount = 0;
        // Sums the matching quadrants across all hit clusters, from 1 to 4 per cluster.
        var clustersCollectiveTotalMatchIcons = 0;

        //for each cluster currently hanging in the structure
        for (var i = 0; i < ccs.getHowManyRowsColumnHas(); i++)
        {
            // The explosion sound plays once per row visited, not once per supernova.
            playSupernovaExplosionSound();

            for (var o = 0; o < mClusterColumns.Length; o++)
            {
                column = mClusterColumns[o];
                ccs = (ClusterColumnScript)column.GetComponent("ClusterColumnScript");
                if (ccs != null)
                {
                    var cluster = ccs.getClusterAtHeightIndex(i);
                    if (cluster != null)
                    {
                        var cbs1 = (ClusterBlockScript)cluster.GetComponent("ClusterBlockScript");
                        if (cbs1 != null)
                        {
                            //the cluster is available (not showing an effect)
                            if (cbs1.getCurrentState() == ClusterBlockScript.STATE_AVAILABLE)
                            {
                                //if the cluster contains the specific icon type
                                if (cbs1.containsSpecificIconType(iconType))
                                {
                                    //increase total cluster (super targeted) cluster count
                                    targetedClusterCount++;

                                    //increase total SPECIFIC icons found on cluster
                                    if (cbs1.getCurrentTopLeftIconString() == iconType)
                                    {
                                        // Each quadrant is compared on its own, so one cluster can
                                        // add up to 4 to the icon total.
                                        clustersCollectiveTotalMatchIcons++;
                                    }
                                    if (cbs1.getCurrentTopRightIconString() == iconType)
                                    {
                                        clustersCollectiveTotalMatchIcons++;
                                    }
                                    if (cbs1.getCurrentBottomLeftIconString() == iconType)
                                    {
                                        clustersCollectiveTotalMatchIcons++;
                                    }
                                    if (cbs1.getCurrentBottomRightIconString() == iconType)
                                    {
                                        clustersCollectiveTotalMatchIcons++;
                                    }

                                    //shows the effect on each cluster
                                    cbs1.buildIconEffect("supernovaExplosionTopLeft");
                                    cbs1.buildIconEffect("supernovaExplosionTopRight");
                                    cbs1.buildIconEffect("supernovaExplosionBottomLeft");
                                    cbs1.buildIconEffect("supernovaExplosionBottomRight");

                                    playSupernovaSound();

                                    // The hit cluster inherits the supernova's icon type, just as
                                    // clusters hit by a black hole do.
                                    cbs1.setDeathByIconType(supernovaCluster.getDeathByIconType());
                                    // Marking the cluster here stops it from being counted again
                                    // within this scan or by a later explosion.
                                    cbs1.setCurrentState(ClusterBlockScript.STATE_SHOWING_EFFECT);

                                    StartCoroutine(cbs1.waitWhileEffectRuns());
                                }
                            }
                        }
                    }
                }
            }
        }

        //points evaluated are found by taking outside color count * 20 * blocks removed total
        var pointsEarned = clustersCollectiveTotalMatchIcons * 20 * targetedClusterCount;
        // Because both factors grow with the number of hits, points rise roughly with the square
        // of the clusters removed. For example, two clusters with 3 and 1 matching icons give 4 *
        // 20 * 2 = 160, while a single cluster with one match gives 20.
        mScore += pointsEarned;

        // The popup appears at the supernova cluster's position, and "0" is shown when nothing
        // matched.
        showMovingScore(supernovaCluster.getClusterColumnScript().getColumnNumber(),
            supernovaCluster.getRowNumber(), pointsEarned.ToString());
    }

    /// <summary>
    /// Forwards directly to the static GUITouchScrollScript.getFriendsFromFacebook, so callers that
    /// only hold this script can start the friend request.
    /// </summary>
    public void callGetFriendsFromFacebook()
    {
        GUITouchScrollScript.getFriendsFromFacebook();
    }

    private void playSupernovaSound()
    {
    }

    /// <summary>
    /// Returns the field's array itself, so any element a caller replaces changes the grid these
    /// explosion methods read.
    /// </summary>
    public GameObject[] getClusterColumns()
    {
        return mClusterColumns;
    }
}
