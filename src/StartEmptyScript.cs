/*
 * Runs one partial slice of the puzzle board controller, a MonoBehaviour whose board is an array
 * of cluster columns; each cluster holds four icons (top-left, top-right, bottom-left,
 * bottom-right). Once the 3-2-1 countdown ends, allowGameplayToStart either shows the first
 * how-to-play panel or goes straight to continueStartOfGameAfterDescriptionScreens. That method
 * looks for a playable move with findPossibleMove and, if there is none, guaranteePossibleMove
 * rebuilds the board until one exists. The other methods show timed pop-up images through
 * coroutines, place the two hint markers on the 2-unit grid, and build score and move counters out
 * of character prefabs loaded from Resources. The methods talk to each other only through shared
 * fields such as mGameHasStarted, mCheckedPossibleMoves, mPossibleMatch, mUserInteracting and
 * mShowingPositionMarkers.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using Facebook;

public partial class StartEmptyScript : MonoBehaviour
{
    public bool onlyGalaxyCreation;
    /// <summary>
    /// Board columns in left-to-right order, index 0 being the leftmost. findPossibleMove reads the
    /// row count from element 0 and uses it for every column, so the array must be non-empty and
    /// all columns are treated as equally tall.
    /// </summary>
    private GameObject[] mClusterColumns;
    /// <summary>
    /// Cleared by allowGameplayToStart when the countdown is hidden.
    /// </summary>
    private bool mCountingDown;
    private float mCountScaleFactor;
    private int mCountDownNumber;
    private string[] mIconSubset;
    private int mNumberOfDrag;
    private int mLastDragsLeft;
    private string[] mGameIconSubset;
    private int mHowManyDestroyedClusters;
    private ParticleSystem mParticleSystem;
    private bool mShowGameOver;
    private bool mShowInformation;
    private bool isGameOverMode;
    private int mTimesGivenBonusCredits;
    private int mWhenToStartGivingBonusCredits;
    private string mSwipeState; // [STARTING CLUSTER SPIN OPTIONS]
    private bool mGameIsPaused;
    public Int32 startWithHowManyMoves = 50;
    public Int32 pointDoublingBeginsAt = 20000;
    bool leftPowerupExtraMoves;
    bool leftPowerupHighlighter;
    bool leftPowerupSolidClusters;
    bool leftPowerupDoubleSmall;
    bool leftPowerupDiversity;
    bool leftPowerupDoubleBig;
    bool leftPowerupSpecialScore;
    bool leftPowerupEndBonus;
    bool rightPowerupExtraMoves;
    bool rightPowerupHighlighter;
    bool rightPowerupSolidClusters;
    bool rightPowerupDoubleSmall;
    bool rightPowerupDiversity;
    bool rightPowerupDoubleBig;
    bool rightPowerupSpecialScore;
    bool rightPowerupEndBonus;
    bool mSoundIsOn;
    bool mFirstTimeEverPlaying;
    bool mAlreadyRunLevelBonus;
    bool mHasRunOnlyOnceAtEnd;
    GameObject mPauseButton;
    GameObject mPauseContinueButton;
    GameObject mPauseQuitButton;
    GameObject mPauseHowToPlayButton;
    GameObject mLeftPowerup;
    GameObject mRightPowerup;
    GameObject mFacebookInviteButton;
    GameObject mFacebookScoreButton;
    GameObject mFacebookLoginButton;
    GameObject mNoMoreMovesImage;
    GameObject mHowToPlay1;
    GameObject mHowToPlay2;
    GameObject mHowToPlay3;
    GameObject mHowToPlay4;
    GameObject mRestartButton;
    GameObject mQuitButton;
    GameObject mNextLevelLabel;
    GameObject mTotalScoreLabel;
    GameObject mGameBackground;
    GameObject mLevelBadge;
    GameObject mMatchMarker1;
    GameObject mMatchMarker2;
    GameObject mFreeCredits;
    GameObject mNoAvailableMoves;
    GameObject mScoreBackground;
    bool mMatchMarker1VisibleBeforePause;
    bool mMatchMarker2VisibleBeforePause;
    int[] mLevelPointLimits;
    int mOldLevelNumberIcon;
    MovingScore mTotalScoreText;
    MovingScore mNextLevelText;
    GameObject mGameBackgroundImage;
	AudioSource mThreeIconSound;
	AudioSource mFourIconSound;
	AudioSource mMultiIconSound;
	AudioSource mClusterPickedUp;
	AudioSource mClusterDropped;
	AudioSource mSupernovaCreation;
	AudioSource mSupernovaExplosion;
	AudioSource mBlackholeCreation;
	AudioSource mBlackholeExplosion;
	AudioSource mGalaxyCreation;
	AudioSource mGalaxyMatch;
	AudioSource m321GoSound;
	AudioSource mBGMusic;
	AudioSource mCreditsSound;
	AudioSource mNoMoreMovesSound;
	AudioSource mNoAvailableMovesSound;
	AudioSource mMenuClick;
	AudioSource mLevelUpSound;
    /// <summary>
    /// Static, so the value is shared by every instance of this script and survives scene loads in
    /// the same session, unlike the instance fields.
    /// </summary>
    static public Int32 mScore = 0;
    /// <summary>
    /// Running total built by addToTotalScore; because it is static it keeps growing across levels
    /// until something resets it.
    /// </summary>
    static public Int32 mTotalScore = 0;
    static public Int32 mLastUpdatedScore = 0;
    List<GameObject> mScoreCharacters;
    List<GameObject> mMovesLeftCharacters;
    public float movesLeft2DigitCompensation;
    public float movesLeft1DigitCompensation;
    float mMovesLeftXCompensation;
    public bool galaxyIconTopLeft;
    public bool galaxyIconTopRight;
    public bool galaxyIconBottomLeft;
    public bool galaxyIconBottomRight;
    public bool universalIconTopLeft;
    public bool universalIconTopRight;
    public bool universalIconBottomLeft;
    public bool universalIconBottomRight;
    public int galaxyIconColumn;
    public int galaxyIconRow;
    public int universalIconColumn;
    public int universalIconRow;
    bool mAllowUserInteraction;
    GameObject mCount1;
    GameObject mCount2;
    GameObject mCount3;
    GameObject mCountGO;
    /// <summary>
    /// Seconds returned by getTimeToWaitForMatchingEffect; 0.04 s is about 2.4 frames at the
    /// default frameRate of 60.
    /// </summary>
    private float mTimeToWaitForMatchingEffect = 0.04f;
    public Int32 frameRate = 60;
    public float countDownFallSpeed = 0.11f;
    public float countDownBeginHeight = 4.6f;
    public float countDownEndHeight = 0.5f;
    public int howManyClustersForSupernova = 5;
    GUIText pointTextTitle;
    public GUIText points;
    public GUISkin mainSkin;
    public GUIStyle newStyle;
    public float scoreTextScale = 1.3f;
    public float highScoreTextScale = 1.0f;
    public float scorePosX = 1.99f;
    public float scorePosY = 11.13f;
    /// <summary>
    /// Gap added after each glyph, multiplied by the glyph's scale; at the forced digit scale of
    /// 0.3 the gap is 0.03 × 0.3 = 0.009 world units.
    /// </summary>
    public float distanceBetweenNumbers = 0.03f;
    public float movesLeftScale = 3.0f;
    public float movesPosX = 3.99f;
    public float movesPosY = 11.13f;
    public int specialIconCreationBonus = 200;
    public bool playBackgroundMusic = true;
    public int howManyIconTypesInLevel = 7;
    public int diversityBonusPerIcon = 100;
    public int endBonusPerDestroyedCluster = 30;
    public int visibleMarkersInMilliseconds = 3000;
    float containerWidth;
    float containerHeight;
    float distanceFromTopContainer;
    float highscoreWidth;
    float distanceBetweenHighscores;
    float heightFromTop;
    /// <summary>
    /// When this is exactly 100, continueStartOfGameAfterDescriptionScreens sets it to 0 before
    /// rebuilding a board that has no move; other values are left as they are.
    /// </summary>
    public int diagonalTwoIconsPercentage;
    public int threeIconsPercentage;
    public int solidClustersPercentage;
    bool calledFirstTime;
    string firstChosenPowerup;
    string secondChosenPowerup;
    List<Highscore> arrayOfHighscores;
    int mStoredCredits;
    int mCurrentLevel;
    GameObject mCreditsLeft;
    float buttonWidth;
    float buttonHeight;
    float distanceFromTopButton;
    float distanceBetweenButtons;
    List<Highscore> list;
    List<GameObject> mFirstScoreCharacters;
    List<GameObject> mSecondScoreCharacters;
    List<GameObject> mThirdScoreCharacters;
    List<GameObject> mFourthScoreCharacters;
    List<GameObject> mFifthScoreCharacters;
    float mHighscoreXPos;
    float mHighscoreYPos;
    float differenceBetweenhighscore;
    bool isRestartGamePressed;
    bool isQuitPressed;
    GUIStyle emptyStyleToRemoveBorder;
    Texture restartButtonContainer;
    Texture quitButtonContainer;
    float scaling;
    public GameObject HSControllerScriptGameObject;
    HSController HSControllerScript;
    /// <summary>
    /// Set to the current time when the game starts, so it marks the moment play became possible.
    /// </summary>
    DateTime mLastTimeClicked;
    bool mCheckedPossibleMoves;
    bool mShowingPositionMarkers;
    bool mGameHasStarted;
    /// <summary>
    /// Holds the match that guaranteePossibleMove found after its final rebuild; it is not written
    /// when the first search in continueStartOfGameAfterDescriptionScreens already succeeds.
    /// </summary>
    PossibleMatch mPossibleMatch;
    bool mUserInteracting;
    /// <summary>
    /// Request path with a field selection: the player's id and first name, plus up to ten friends
    /// and ten invitable friends, each with an id, first name and a 128 by 128 picture.
    /// </summary>
    string meQueryString = "/v2.2/me?fields=id,first_name,friends.limit(10).fields(first_name,id,picture.width(128).height(128)),invitable_friends.limit(10).fields(first_name,id,picture.width(128).height(128))";
    /// <summary>
    /// Static, so one copy is shared by all instances and kept across scene loads.
    /// </summary>
    static List<object> friends = null;
    static Dictionary<string, string> profile = null;
    static List<object> scores = null;
    LoadingState loadingState;
    /// <summary>
    /// Seconds the free-credits image stays visible in showFreeCreditsImageForAWhile.
    /// </summary>
    public float howLongToShowFreeCreditsImage = 3.7f;
    /// <summary>
    /// Seconds the no-available-moves image stays visible in showNoMovesLeftImageForAWhile.
    /// </summary>
    public float howLongToShowNoAvailableMovesImage = 0.7f;
    /// <summary>
    /// True only while showFreeCreditsImageForAWhile is between activating and hiding its image.
    /// </summary>
    bool mMovingFreeCredits;
    /// <summary>
    /// True only while showNoMovesLeftImageForAWhile is between activating and hiding its image.
    /// </summary>
    bool mMovingNoAvailableMoves;
    public float freeCreditsRiseSpeed = 2.5f;
    public GUITouchScroll GUITouchScrollScript;

    /************************************************************************/
    /*  Set the game to be ready for playing. This happens after Start() is called,
    // but AND after the 3,2,1 count down completes, AND after the level up box
    ise hidden (if there was a level up).
    /************************************************************************/
    private void allowGameplayToStart()
    {
        // 1) hide 3,2,1
        mCountingDown = false;
        mCountGO.SetActive(false);
        // 2) begin how-to-play description if it's the first time ever playing
        if (mFirstTimeEverPlaying)
        {
            // On a first-ever play, the board is locked while the first description panel is
            // shown. continueStartOfGameAfterDescriptionScreens is not called on this path, so
            // mGameHasStarted stays false until that method runs after the panels.
            allowUserInteraction(false);
            mHowToPlay1.transform.position = new Vector3(3.022839f, 4.030168f, 0f);
            mHowToPlay1.SetActive(true);
        }
        else
        {
            // Without description screens the start finishes immediately in the same frame as the
            // countdown ending.
            continueStartOfGameAfterDescriptionScreens();
        }
        
    }

    /// <summary>
    /// Completes the start: shows the pause button, makes sure the board has at least one move,
    /// records the start time, clears the marker and interaction flags, and only then sets
    /// mGameHasStarted, so anything that checks that flag finds a playable board with the flags
    /// already reset.
    /// </summary>
    private void continueStartOfGameAfterDescriptionScreens()
    {
        showPauseButton(true);
        // A null result means no available cluster has a pair with a neighbour containing the same
        // icon, which is the only case that triggers a rebuild.
        PossibleMatch lPossibleMatch = findPossibleMove();
        if (lPossibleMatch == null)
        { // possible move not found, so guarantee one
            // A value of exactly 100 is changed to 0 before the rebuild below; any other
            // percentage is kept for it.
            if (diagonalTwoIconsPercentage == 100)
            {
                // it was originally 100% so return to normal.
                diagonalTwoIconsPercentage = 0;
            }
            guaranteePossibleMove();
        }
        // Records that the current board has been checked and is known to hold a move.
        mCheckedPossibleMoves = true;
        mLastTimeClicked = DateTime.Now;
        mShowingPositionMarkers = false;
        setUserInteracting(false);
        mGameHasStarted = true;
    }

	/// <summary>
	/// Coroutine that must be started with StartCoroutine; calling it directly only creates the
	/// enumerator and shows nothing. It places the image over the cluster's cell at two world units
	/// per cell, for example column 3, row 1 gives (6, 2). It keeps the image visible for
	/// howLongToShowFreeCreditsImage seconds (3.7 by default) and keeps mMovingFreeCredits true for
	/// exactly that time.
	/// </summary>
	public IEnumerator showFreeCreditsImageForAWhile(ClusterBlockScript clusterBlock)
	{
		float xPos = clusterBlock.getColumnNumber ()*2.0f;
        float yPos = clusterBlock.getRowNumber ()*2.0f;

		mFreeCredits.transform.position = new Vector3(xPos, yPos, 0f);
        mMovingFreeCredits = true;
		mFreeCredits.SetActive(true);
		yield return new WaitForSeconds(howLongToShowFreeCreditsImage);
		mFreeCredits.SetActive(false);
        mMovingFreeCredits = false;
	}

    /// <summary>
    /// Coroutine that shows the no-available-moves image at the fixed point (3, 5) for
    /// howLongToShowNoAvailableMovesImage seconds (0.7 by default), with mMovingNoAvailableMoves
    /// true for that time; guaranteePossibleMove starts it just before rebuilding the board.
    /// </summary>
    public IEnumerator showNoMovesLeftImageForAWhile()
    {
        float xPos = 3f;
        float yPos = 5f;
        mNoAvailableMoves.transform.position = new Vector3(xPos, yPos, 0f);
        mMovingNoAvailableMoves = true;
        mNoAvailableMoves.SetActive(true);
        yield return new WaitForSeconds(howLongToShowNoAvailableMovesImage);
        mNoAvailableMoves.SetActive(false);
        mMovingNoAvailableMoves = false;
    }

    public bool isUserInteracting()
    {
        return mUserInteracting;
    }

    public void setUserInteracting(bool userSpinningCluster)
    {
        if (userSpinningCluster)
        {
            mUserInteracting = true;
        }
        else
        {
            mUserInteracting = false;
        }
    }

    private bool isShowingPositionMarkers()
    {
        return mShowingPositionMarkers;
    }



    /// <summary>
    /// Moves both hint markers to their cells first and activates them after, so they appear
    /// directly at the new cells.
    /// </summary>
    private void showPositionMarkers(int col1, int row1, int col2, int row2)
    {
        positionMatchMarker(1, col1, row1);
        positionMatchMarker(2, col2, row2);

        mMatchMarker1.SetActive(true);
        mMatchMarker2.SetActive(true);

    }

    /// <summary>
    /// Hides both markers and clears mShowingPositionMarkers, which isShowingPositionMarkers
    /// reports.
    /// </summary>
    public void hidePositionMarkers()
    {
        mMatchMarker1.SetActive(false);
        mMatchMarker2.SetActive(false);
        mShowingPositionMarkers = false;
    }

    /// <summary>
    /// Converts a grid cell to world space at two units per cell with a small left shift: column 2,
    /// row 3 gives (3.98, 6). A markerNum other than 1 or 2 moves neither marker.
    /// </summary>
    private void positionMatchMarker(int markerNum, int colNum, int rowNum)
    {
        float xPos = -0.02f + (colNum) * 2.0f;
        float yPos = 0.0f + (rowNum) * 2.0f;
        if (markerNum == 1)
        {
            mMatchMarker1.transform.position = new Vector3(xPos, yPos, 0);
        }
        else if (markerNum == 2)
        {
            mMatchMarker2.transform.position = new Vector3(xPos, yPos, 0);
        }
    }

    /// <summary>
    /// Plays the explosion effect on every cluster on the board. It walks every column and every
    /// row index of that column, reading each column's own row count, and skips empty cells and
    /// columns without a ClusterColumnScript.
    /// </summary>
    private void showExplosionEffectOnAllClusterIcons()
    {
        // 1) get column
        GameObject lClusterColumn;
        ClusterColumnScript lClusterColumnScript;
        GameObject lClusterBlock;
        ClusterBlockScript lClusterBlockScript;
        for (int j = 0; j < mClusterColumns.Length; j++)
        {
            lClusterColumn = mClusterColumns[j];
            // GetComponent by name returns a Component or null, so the cast is followed by a null
            // check before the column is used.
            lClusterColumnScript = (ClusterColumnScript)lClusterColumn.GetComponent("ClusterColumnScript");
            if (lClusterColumnScript != null)
            {
                // 2) get clusters in each column
                for (int i = 0; i < lClusterColumnScript.getHowManyRowsColumnHas(); i++)
                {
                    lClusterBlock = lClusterColumnScript.getClusterAtHeightIndex(i);
                    if (lClusterBlock != null)
                    {
                        // The block's ClusterBlockScript is used without a null check here, unlike
                        // the column script above.
                        lClusterBlockScript = (ClusterBlockScript)lClusterBlock.GetComponent("ClusterBlockScript");
                        lClusterBlockScript.showExplosionEffectOnAllClusterIcons();
                    }
                    else
                    { // there is no block, it's null
                    }
                }
            }
        }
    }

    /************************************************************************/
    /*   When there are no available moves, rebuild the clusters
    //  until a possible move exists.
    /************************************************************************/
    private void guaranteePossibleMove()
    {
        // 1) show all clusters exploding
        showExplosionEffectOnAllClusterIcons();
        // The explosion effect, sound and image run once before the loop, so they play a single
        // time however many rebuilds follow.
        playNoAvailableMovesSound(); // [AUDIO]
        // The image coroutine runs over the next frames while the rebuild below finishes within
        // this frame.
        StartCoroutine(showNoMovesLeftImageForAWhile());
        bool lFoundPossibleMove = false;
        PossibleMatch lDefinitelyPossibleMatch = null;
        // Each pass clears every column, rebuilds it, fills it and searches again. The loop runs
        // synchronously on the main thread and repeats until a search returns a match.
        while (!lFoundPossibleMove)
        {
            // 2) re-create
            removeAllClustersFromColumns();
            buildClusterColumns();
            populateExistingClusterColumns();
            lDefinitelyPossibleMatch = findPossibleMove();
            if (lDefinitelyPossibleMatch != null)
            {
                lFoundPossibleMove = true;
                // Only the match from the final, successful board is kept.
                mPossibleMatch = lDefinitelyPossibleMatch;
            }
        }
    }

    /************************************************************************/
    /* find first possible move. If there are no possible moves,
    // return null.
    /************************************************************************/
    private PossibleMatch findPossibleMove()
    {
        // A possible move is a cluster with two equal icons along one of its sides, plus an
        // adjacent available cluster that holds that icon anywhere. A horizontal pair (top row or
        // bottom row) checks the left and right neighbours in the same row; a vertical pair (left
        // side or right side) checks the clusters directly above and below. Both clusters must be
        // in STATE_AVAILABLE.
        PossibleMatch lMatch = null;
        // move left to right (order of columns list)
        // find first "full" (which means not destroyed, and not in the middle of animating in) top cluster
        // check if its top-left matches anything else:
        //      to the left
        //      to the right
        //      below (left)
        // check if its top-right matches anything else:
        //      to the left
        //      to the right
        //      below (right)
        GameObject lClusterColumn = mClusterColumns[0];
        // The row count of the leftmost column bounds the row loop and the above-checks for every
        // column.
        ClusterColumnScript lClusterColumnScript = (ClusterColumnScript)lClusterColumn.GetComponent("ClusterColumnScript");

        // starts on [0], which is the bottom row.
        bool lFound = false;
        // Scans row by row across all columns, so the first hit is the lowest row with a usable
        // pair, leftmost column first; every later check is guarded by lFound, so only the first
        // match found is returned.
        for (int i = 0; !lFound && i < lClusterColumnScript.getHowManyRowsColumnHas(); i++)
        { // move bottom to top
            GameObject lColumn;
            ClusterColumnScript lClusterColumn2;
            ClusterBlockScript lClusterBlock1;
            String lMatchThisIcon;
            GameObject lColumn2;
            ClusterColumnScript lClusterColumn3;
            ClusterBlockScript lClusterBlock2;
            int lColToCheck;
            for (int c = 0; !lFound && c < mClusterColumns.Length; c++)
            { // move left to right
                lColumn = mClusterColumns[c];
                lClusterColumn2 = (ClusterColumnScript)lColumn.GetComponent("ClusterColumnScript");
                if (lClusterColumn2 != null)
                {
                    GameObject lClusterBlock = lClusterColumn2.getClusterAtHeightIndex(i);
                    if (lClusterBlock != null)
                    {
                        lClusterBlock1 = (ClusterBlockScript)lClusterBlock.GetComponent("ClusterBlockScript");
                        // Clusters that are destroyed or still animating are not in
                        // STATE_AVAILABLE and are ignored as the starting cluster.
                        if (lClusterBlock1 != null && lClusterBlock1.getCurrentState() == ClusterBlockScript.STATE_AVAILABLE)
                        {
                            // Example: if the top-left and top-right icons are both "A" and the
                            // left neighbour in the same row holds "A" in any corner, the result
                            // is PossibleMatch(this cluster, left neighbour, "A").
                            if (!lFound && lClusterBlock1.getCurrentTopLeftIconString() == lClusterBlock1.getCurrentTopRightIconString())

                            {
                                // 1)
                                // top left (cluster) -> matches
                                // top right
                                lMatchThisIcon = lClusterBlock1.getCurrentTopLeftIconString();
                                // LOOK FOR ANOTHER !!
                                // A) to the left
                                if (!lFound && c > 0)
                                {
                                    // The c > 0 guard keeps the left lookup from reading column
                                    // index -1 for the leftmost column.
                                    lColToCheck = c - 1;
                                    lColumn2 = mClusterColumns[lColToCheck];
                                    lClusterColumn3 = (ClusterColumnScript)lColumn2.GetComponent("ClusterColumnScript");
                                    if (lClusterColumn2 != null)
                                    {
                                        GameObject lClusterBlockFromNextClusterColumn = lClusterColumn3.getClusterAtHeightIndex(i);
                                        if (lClusterBlockFromNextClusterColumn != null)
                                        {
                                            lClusterBlock2 = (ClusterBlockScript)lClusterBlockFromNextClusterColumn.GetComponent("ClusterBlockScript");
                                            if (lClusterBlock2 != null && lClusterBlock2.getCurrentState() == ClusterBlockScript.STATE_AVAILABLE)
                                            {
                                                if (lClusterBlock2.containsSpecificIconType(lMatchThisIcon))
                                                {
                                                    // found a possible match!
                                                    lFound = true;
                                                    // The arguments are the cluster owning the pair, the
                                                    // neighbouring cluster, then the icon string they
                                                    // share.
                                                    lMatch = new PossibleMatch(lClusterBlock1, lClusterBlock2, lMatchThisIcon);
                                                }
                                            }
                                        }
                                    }
                                }
                                // B) to the right
                                if (!lFound && c < mClusterColumns.Length - 1)
                                { // not last cluster
                                    // The guard on mClusterColumns.Length - 1 stops the right
                                    // lookup from running past the last column.
                                    lColToCheck = c + 1;
                                    lColumn2 = mClusterColumns[lColToCheck];
                                    lClusterColumn3 = (ClusterColumnScript)lColumn2.GetComponent("ClusterColumnScript");
                                    if (lClusterColumn2 != null)
                                    {
                                        GameObject lClusterBlockFromNextClusterColumn = lClusterColumn3.getClusterAtHeightIndex(i);
                                        if (lClusterBlockFromNextClusterColumn != null)
                                        {
                                            lClusterBlock2 = (ClusterBlockScript)lClusterBlockFromNextClusterColumn.GetComponent("ClusterBlockScript");
                                            if (lClusterBlock2 != null && lClusterBlock2.getCurrentState() == ClusterBlockScript.STATE_AVAILABLE)
                                            {
                                                if (lClusterBlock2.containsSpecificIconType(lMatchThisIcon))
                                                {
                                                    // found a possible match!
                                                    lFound = true;
                                                    lMatch = new PossibleMatch(lClusterBlock1, lClusterBlock2, lMatchThisIcon);
                                                }
                                            }
                                        }
                                    }
                                }

                            }
                            // 2)	Next, do same thing for bottom-left with bottom-right.
                            if (lClusterBlock1.getCurrentBottomLeftIconString() == lClusterBlock1.getCurrentBottomRightIconString())
                            {
                                // 2)

                                // bottom left (cluster) -> to match
                                // bottom right
                                lMatchThisIcon = lClusterBlock1.getCurrentBottomLeftIconString();
                                // LOOK FOR ANOTHER !!
                                // A) to the left
                                if (!lFound && c > 0)
                                {
                                    // Checks 2 to 4 test their pair even after a match has been
                                    // found, but every neighbour lookup is guarded by !lFound, so
                                    // lMatch is never overwritten; only lMatchThisIcon is
                                    // reassigned.
                                    lColToCheck = c - 1;
                                    lColumn2 = mClusterColumns[lColToCheck];
                                    lClusterColumn3 = (ClusterColumnScript)lColumn2.GetComponent("ClusterColumnScript");
                                    if (lClusterColumn2 != null)
                                    {
                                        GameObject lClusterBlockFromNextClusterColumn = lClusterColumn3.getClusterAtHeightIndex(i);
                                        if (lClusterBlockFromNextClusterColumn != null)
                                        {
                                            lClusterBlock2 = (ClusterBlockScript)lClusterBlockFromNextClusterColumn.GetComponent("ClusterBlockScript");
                                            if (lClusterBlock2 != null && lClusterBlock2.getCurrentState() == ClusterBlockScript.STATE_AVAILABLE)
                                            {
                                                if (lClusterBlock2.containsSpecificIconType(lMatchThisIcon))
                                                {
                                                    // found a possible match!
                                                    lFound = true;
                                                    lMatch = new PossibleMatch(lClusterBlock1, lClusterBlock2, lMatchThisIcon);
                                                }
                                            }
                                        }
                                    }
                                }
                                // B) to the right
                                if (!lFound && c < mClusterColumns.Length - 1)
                                { // not last cluster
                                    lColToCheck = c + 1;
                                    lColumn2 = mClusterColumns[lColToCheck];
                                    lClusterColumn3 = (ClusterColumnScript)lColumn2.GetComponent("ClusterColumnScript");
                                    if (lClusterColumn2 != null)
                                    {
                                        GameObject lClusterBlockFromNextClusterColumn = lClusterColumn3.getClusterAtHeightIndex(i);
                                        if (lClusterBlockFromNextClusterColumn != null)
                                        {
                                            lClusterBlock2 = (ClusterBlockScript)lClusterBlockFromNextClusterColumn.GetComponent("ClusterBlockScript");
                                            if (lClusterBlock2 != null && lClusterBlock2.getCurrentState() == ClusterBlockScript.STATE_AVAILABLE)
                                            {
                                                if (lClusterBlock2.containsSpecificIconType(lMatchThisIcon))
                                                {
                                                    // found a possible match!
                                                    lFound = true;
                                                    lMatch = new PossibleMatch(lClusterBlock1, lClusterBlock2, lMatchThisIcon);
                                                }
                                            }
                                        }
                                    }
                                }
                            }

                            // 3)	Next (and possibly for first time) check top-left with bottom-left
                            if (lClusterBlock1.getCurrentTopLeftIconString() == lClusterBlock1.getCurrentBottomLeftIconString())
                            {
                                // top-left (cluster) -> to match
                                // bottom-left -> to match
                                lMatchThisIcon = lClusterBlock1.getCurrentTopLeftIconString();
                                // LOOK FOR ANOTHER !!
                                // A) above (on top-left)
                                if (!lFound && i < lClusterColumnScript.getHowManyRowsColumnHas() - 1)
                                { // not last cluster
                                    // For a vertical pair, "above" is the same column one row up
                                    // (row index grows upward from 0 at the bottom); the guard
                                    // skips the top row.
                                    lColToCheck = c;
                                    int lRowToCheck = i + 1;
                                    lColumn2 = mClusterColumns[lColToCheck];
                                    lClusterColumn3 = (ClusterColumnScript)lColumn2.GetComponent("ClusterColumnScript");
                                    if (lClusterColumn2 != null)
                                    {
                                        GameObject lClusterBlockFromNextClusterColumn = lClusterColumn3.getClusterAtHeightIndex(lRowToCheck);
                                        if (lClusterBlockFromNextClusterColumn != null)
                                        {
                                            lClusterBlock2 = (ClusterBlockScript)lClusterBlockFromNextClusterColumn.GetComponent("ClusterBlockScript");
                                            if (lClusterBlock2 != null && lClusterBlock2.getCurrentState() == ClusterBlockScript.STATE_AVAILABLE)
                                            {
                                                if (lClusterBlock2.containsSpecificIconType(lMatchThisIcon))
                                                {
                                                    // found a possible match!
                                                    lFound = true;
                                                    lMatch = new PossibleMatch(lClusterBlock1, lClusterBlock2, lMatchThisIcon);
                                                }
                                            }
                                        }
                                    }
                                }
                                // B) below (on bottom-left)
                                if (!lFound && i > 0)
                                { // not first = bottom row
                                    // "Below" is the same column one row down; i > 0 keeps the
                                    // bottom row from reading index -1.
                                    lColToCheck = c;
                                    int lRowToCheck = i - 1;
                                    lColumn2 = mClusterColumns[lColToCheck];
                                    lClusterColumn3 = (ClusterColumnScript)lColumn2.GetComponent("ClusterColumnScript");
                                    if (lClusterColumn2 != null)
                                    {
                                        GameObject lClusterBlockFromNextClusterColumn = lClusterColumn3.getClusterAtHeightIndex(lRowToCheck);
                                        if (lClusterBlockFromNextClusterColumn != null)
                                        {
                                            lClusterBlock2 = (ClusterBlockScript)lClusterBlockFromNextClusterColumn.GetComponent("ClusterBlockScript");
                                            if (lClusterBlock2 != null && lClusterBlock2.getCurrentState() == ClusterBlockScript.STATE_AVAILABLE)
                                            {
                                                if (lClusterBlock2.containsSpecificIconType(lMatchThisIcon))
                                                {
                                                    // found a possible match!
                                                    lFound = true;
                                                    lMatch = new PossibleMatch(lClusterBlock1, lClusterBlock2, lMatchThisIcon);
                                                }
                                            }
                                        }
                                    }
                                }
                            }

                            // 4)	And, top-right with bottom-right
                            if (lClusterBlock1.getCurrentTopRightIconString() == lClusterBlock1.getCurrentBottomRightIconString())
                            {


                                // top-right (cluster) -> to match
                                // bottom-right
                                lMatchThisIcon = lClusterBlock1.getCurrentTopRightIconString();
                                // LOOK FOR ANOTHER !!
                                // A) above (on top-right)
                                if (!lFound && i < lClusterColumnScript.getHowManyRowsColumnHas() - 1)
                                { // not last cluster
                                    lColToCheck = c;
                                    int lRowToCheck = i + 1;
                                    lColumn2 = mClusterColumns[lColToCheck];
                                    lClusterColumn3 = (ClusterColumnScript)lColumn2.GetComponent("ClusterColumnScript");
                                    if (lClusterColumn2 != null)
                                    {
                                        GameObject lClusterBlockFromNextClusterColumn = lClusterColumn3.getClusterAtHeightIndex(lRowToCheck);
                                        if (lClusterBlockFromNextClusterColumn != null)
                                        {
                                            lClusterBlock2 = (ClusterBlockScript)lClusterBlockFromNextClusterColumn.GetComponent("ClusterBlockScript");
                                            if (lClusterBlock2 != null && lClusterBlock2.getCurrentState() == ClusterBlockScript.STATE_AVAILABLE)
                                            {
                                                if (lClusterBlock2.containsSpecificIconType(lMatchThisIcon))
                                                {
                                                    // found a possible match!
                                                    lFound = true;
                                                    lMatch = new PossibleMatch(lClusterBlock1, lClusterBlock2, lMatchThisIcon);
                                                }
                                            }
                                        }
                                    }
                                }
                                // B) below (on bottom-right)
                                if (!lFound && i > 0)
                                { // not first = bottom row
                                    lColToCheck = c;
                                    int lRowToCheck = i - 1;
                                    lColumn2 = mClusterColumns[lColToCheck];
                                    lClusterColumn3 = (ClusterColumnScript)lColumn2.GetComponent("ClusterColumnScript");
                                    if (lClusterColumn2 != null)
                                    {
                                        GameObject lClusterBlockFromNextClusterColumn = lClusterColumn3.getClusterAtHeightIndex(lRowToCheck);
                                        if (lClusterBlockFromNextClusterColumn != null)
                                        {
                                            lClusterBlock2 = (ClusterBlockScript)lClusterBlockFromNextClusterColumn.GetComponent("ClusterBlockScript");
                                            if (lClusterBlock2 != null && lClusterBlock2.getCurrentState() == ClusterBlockScript.STATE_AVAILABLE)
                                            {
                                                if (lClusterBlock2.containsSpecificIconType(lMatchThisIcon))
                                                {
                                                    // found a possible match!
                                                    lFound = true;
                                                    lMatch = new PossibleMatch(lClusterBlock1, lClusterBlock2, lMatchThisIcon);
                                                }
                                            }
                                        }
                                    }
                                }
                            }

                        } // end checking cur_state = AVAILABLE
                    }

                }
            }
        }

        // Stays null when no available cluster has a pair with a matching available neighbour,
        // which includes a board of only empty or animating cells.
        return lMatch;
    }

    private void readInChosenPowerups()
    {
        // Copies the static selections from PowerupsScript as they are at the moment of the call;
        // later changes there are not seen until this runs again.
        firstChosenPowerup = PowerupsScript.firstChosenPowerup;
        secondChosenPowerup = PowerupsScript.secondChosenPowerup;
    }

    public int getHowManyIconTypesInLevel()
    {
        return howManyIconTypesInLevel;
    }

    /************************************************************************/
    /* get time to wait when a match has been made before
// removing clusters and refreshing the columns.
    /************************************************************************/
    public float getTimeToWaitForMatchingEffect()
    {
        return mTimeToWaitForMatchingEffect;
    }

    private void setGUISettings()
    {
        // GameObject.Find finds only active objects and returns null on a miss, so this line
        // throws if the object is missing. The line below deactivates that object, so a second
        // call of this method would not find it.
        GameObject.Find("PointsTitleText").gameObject.renderer.sortingLayerName = "TextSortingLayer";
        GameObject.Find("PointsTitleText").gameObject.SetActive(false);
        // All sizes are fractions of the screen in pixels: on a 1080 by 1920 screen the container
        // is 540 by 960, highscoreWidth is 134.4, heightFromTop is 576 and the gap between
        // highscores is 192.
        containerWidth = Screen.width * 0.5f;
        containerHeight = Screen.height * 0.5f;
        highscoreWidth = Screen.height * 0.07f;
        heightFromTop = Screen.height * 0.30f;
        distanceBetweenHighscores = Screen.height * 0.10f;
    }

    private int getCurrentLevel()
    {
        return mCurrentLevel;
    }

    private void setCurrentLevel(int currentLevel)
    {
        mCurrentLevel = currentLevel;
    }

    private void synchronizeTotalScore() {
        // Adds the whole current mScore to the static total, so calling it twice without resetting
        // mScore counts the same points twice.
        addToTotalScore(mScore);
    }

    private void addToTotalScore(int howManyPointsToAddToTotalScore)
    {
        // Plain int addition in the default unchecked context, so a total above Int32.MaxValue
        // wraps to a negative value.
        mTotalScore = mTotalScore + howManyPointsToAddToTotalScore;
    }

    private int getTotalScore()
    {
        return mTotalScore;
    }

    /************************************************************************/
    /*  find character objects (sprites) for given string, AND
    // output them at given location in world space.
    // Also, scale as necessary.
    /************************************************************************/
    public List<GameObject> showTextOnScreen(float xPos, float yPos, string textToWrite, string alignmentType, bool useCommaAfterThreeDigits, float scaleAmount)
    {
        // Holds every glyph object made here and is returned to the caller, which owns those
        // objects; nothing in this method destroys them.
        List<GameObject> lList = new List<GameObject>();
        String lPrefab;
        float lCurrentOutputXPosition = xPos; // [WRITE TEXT] - This (xPos) is now treated as the starting XPosition of the text to be displayed. This is necessary when using commas (TotalScore). The x-values of the characters are then decreased to account for this. PLEASE UPDATE ANYWHERE THAT CALLS THIS FUNCTION SO THAT THE LAST CHARACTER IS PLACED FURTHER LEFT FROM THAT X-COORDINATE
        int lCurrentLocation = 0;
        string lCharacterToRender = null;
        GameObject lCharacter;
        // Right alignment treats xPos as the right edge. It walks the string from its last
        // character, moves left by each glyph's scaled width before placing it, and then moves a
        // further gap left.
        if (alignmentType == "right")
        {
            for (int i = textToWrite.Length - 1; i >= 0; i--) // [WRITE TEXT] - This now writes each character in the text from the rightmost character first (hence the "- 1" below).
            {
                // Inserts a comma before every third character counted from the right, once at
                // least three are placed. With "1234", the glyphs 4, 3 and 2 go first, and at
                // position 3 a comma is placed before 1, giving "1,234".
                if ((useCommaAfterThreeDigits) && (lCurrentLocation % 3 == 0) && (lCurrentLocation != 0))
                {
                    lCharacterToRender = ",";
                    // Resources.Load returns null for an unknown prefab name, and instantiating
                    // null throws, so every character passed in needs a matching prefab.
                    lPrefab = convertCharacterIntoPrefabName(lCharacterToRender);
                    lCurrentOutputXPosition = lCurrentOutputXPosition - getPrefabWorldCoordinateWidth(lPrefab) * scaleAmount;
                    // render at given position
                    lCharacter = (GameObject)Instantiate(Resources.Load(lPrefab), new Vector3(lCurrentOutputXPosition, yPos + getHeightCompensation(lPrefab) * scaleAmount, 0.0f), Quaternion.identity);

                    lCharacter.transform.localScale = new Vector3(scaleAmount, scaleAmount, 0.0f);
                    lCharacter.renderer.sortingLayerName = "TextSortingLayer";
                    lList.Add(lCharacter);
                    // After the comma the cursor moves back right by 0.03 × scale, so the next
                    // digit sits slightly closer to the comma than the comma's full width would
                    // allow.
                    lCurrentOutputXPosition = lCurrentOutputXPosition + 0.03f * scaleAmount;
                }

                // Turns the char into a one-character string for the comparisons and the prefab
                // lookup.
                lCharacterToRender = textToWrite[i] + string.Empty;
                // A space creates no glyph; it only moves the cursor.
                if (lCharacterToRender != " ")
                { 
                    lPrefab = convertCharacterIntoPrefabName(lCharacterToRender);
                    // The parameter itself is overwritten, so once a digit is met the scale is 0.3
                    // for that digit and for every later glyph, comma and space in this call. For
                    // example, "12" with scaleAmount 1.3 is drawn entirely at 0.3, while letters
                    // before the first digit keep 1.3.
                    if (lCharacterToRender == "0" || lCharacterToRender == "1" || lCharacterToRender == "2" || lCharacterToRender == "3" || lCharacterToRender == "4" || lCharacterToRender == "5" || lCharacterToRender == "6" || lCharacterToRender == "7" || lCharacterToRender == "8" || lCharacterToRender == "9")
                    {
                        scaleAmount = 0.3f; // [SCORE DIGIT SIZE] - This fixes the scale of a digit to .3f, so that it appears perfectly when putting 7 6 5 4 3 2 1 into the text to be printed out
                    }
                    lCurrentOutputXPosition = lCurrentOutputXPosition - getPrefabWorldCoordinateWidth(lPrefab) * scaleAmount;
                    // render at given position
                    lCharacter = (GameObject)Instantiate(Resources.Load(lPrefab), new Vector3(lCurrentOutputXPosition, yPos + getHeightCompensation(lPrefab) * scaleAmount, 0.0f), Quaternion.identity);
                    // The z scale is 0, which flattens the sprite along depth without affecting
                    // its 2D appearance.
                    lCharacter.transform.localScale = new Vector3(scaleAmount, scaleAmount, 0.0f);
                    // Right-aligned text goes on TextSortingLayer, while left-aligned text below
                    // goes on LevelLayer.
                    lCharacter.renderer.sortingLayerName = "TextSortingLayer";
                    lList.Add(lCharacter);
                    lCurrentOutputXPosition -= distanceBetweenNumbers * scaleAmount;
                }
                else
                {
                    // In this branch a space moves the cursor left by 0.16 × scoreTextScale (0.208
                    // at the default 1.3), whatever scaleAmount is.
                    lCurrentOutputXPosition = lCurrentOutputXPosition - 0.16f * scoreTextScale;
                }

                lCurrentLocation++;
            }
        }
        else if (alignmentType == "left")
        {
            // Left alignment treats xPos as the start and walks forward; the width is added before
            // placing, so the first glyph sits one scaled width to the right of xPos. Commas are
            // never inserted in this branch.
            for (int i = 0; i < textToWrite.Length; i++)
            {
                lCharacterToRender = textToWrite[i] + string.Empty;
                if (lCharacterToRender != " ")
                {
                    lPrefab = convertCharacterIntoPrefabName(lCharacterToRender);
                    if (lCharacterToRender == "0" || lCharacterToRender == "1" || lCharacterToRender == "2" || lCharacterToRender == "3" || lCharacterToRender == "4" || lCharacterToRender == "5" || lCharacterToRender == "6" || lCharacterToRender == "7" || lCharacterToRender == "8" || lCharacterToRender == "9")
                    {
                        // As in the right-aligned branch, the first digit fixes the scale at 0.3
                        // for the rest of the string.
                        scaleAmount = 0.3f; // [SCORE DIGIT SIZE] - This fixes the scale of a digit to .3f, so that it appears perfectly when putting 7 6 5 4 3 2 1 into the text to be printed out
                    }
                    lCurrentOutputXPosition = lCurrentOutputXPosition + getPrefabWorldCoordinateWidth(lPrefab) * scaleAmount;
                    // render at given position
                    lCharacter = (GameObject)Instantiate(Resources.Load(lPrefab), new Vector3(lCurrentOutputXPosition, yPos + getHeightCompensation(lPrefab) * scaleAmount, 0.0f), Quaternion.identity);
                    lCharacter.transform.localScale = new Vector3(scaleAmount, scaleAmount, 0.0f);
                    lCharacter.renderer.sortingLayerName = "LevelLayer";
                    lList.Add(lCharacter);
                    lCurrentOutputXPosition = lCurrentOutputXPosition + distanceBetweenNumbers * scaleAmount;
                }
                else
                {
                    // In this branch a space advances by 0.16 × scaleAmount, which is the current,
                    // possibly forced, scale.
                    lCurrentOutputXPosition = lCurrentOutputXPosition + 0.16f * scaleAmount;
                }

                lCurrentLocation++;
            }
        }
        return lList;
    }
    
    /// <summary>
    /// Lays out text the same way as showTextOnScreen with two differences: every glyph goes on
    /// LevelLayer, and the right-aligned branch never forces digits to 0.3. So "50" right-aligned
    /// with movesLeftScale 3.0 is drawn at 3.0. The left-aligned branch still forces digits to 0.3,
    /// and the caller again owns the returned objects.
    /// </summary>
    public List<GameObject> showMovesTextOnScreen(float xPos, float yPos, string textToWrite, string alignmentType, bool useCommaAfterThreeDigits, float scaleAmount)
    {
        List<GameObject> lList = new List<GameObject>();
        String lPrefab;
        float lCurrentOutputXPosition = xPos; // [WRITE TEXT] - This (xPos) is now treated as the starting XPosition of the text to be displayed. This is necessary when using commas (TotalScore). The x-values of the characters are then decreased to account for this. PLEASE UPDATE ANYWHERE THAT CALLS THIS FUNCTION SO THAT THE LAST CHARACTER IS PLACED FURTHER LEFT FROM THAT X-COORDINATE
        int lCurrentLocation = 0;
        string lCharacterToRender = null;
        GameObject lCharacter;
        if (alignmentType == "right")
        {
            for (int i = textToWrite.Length - 1; i >= 0; i--) // [WRITE TEXT] - This now writes each character in the text from the rightmost character first (hence the "- 1" below).
            {
                // Same every-third-character comma rule as in showTextOnScreen, counted from the
                // rightmost character.
                if ((useCommaAfterThreeDigits) && (lCurrentLocation % 3 == 0) && (lCurrentLocation != 0))
                {
                    lCharacterToRender = ",";
                    lPrefab = convertCharacterIntoPrefabName(lCharacterToRender);
                    lCurrentOutputXPosition = lCurrentOutputXPosition - getPrefabWorldCoordinateWidth(lPrefab) * scaleAmount;
                    // render at given position
                    lCharacter = (GameObject)Instantiate(Resources.Load(lPrefab), new Vector3(lCurrentOutputXPosition, yPos + getHeightCompensation(lPrefab) * scaleAmount, 0.0f), Quaternion.identity);

                    lCharacter.transform.localScale = new Vector3(scaleAmount, scaleAmount, 0.0f);
                    lCharacter.renderer.sortingLayerName = "LevelLayer";
                    lList.Add(lCharacter);
                    lCurrentOutputXPosition = lCurrentOutputXPosition + 0.03f * scaleAmount;
                }
                lCharacterToRender = textToWrite[i] + string.Empty;
                if (lCharacterToRender != " ")
                { 
                    lPrefab = convertCharacterIntoPrefabName(lCharacterToRender);
                    // The scale used here is always the scaleAmount passed in, because nothing in
                    // this branch changes it.
                    lCurrentOutputXPosition = lCurrentOutputXPosition - getPrefabWorldCoordinateWidth(lPrefab) * scaleAmount;
                    // render at given position
                    lCharacter = (GameObject)Instantiate(Resources.Load(lPrefab), new Vector3(lCurrentOutputXPosition, yPos + getHeightCompensation(lPrefab) * scaleAmount, 0.0f), Quaternion.identity);
                    // The sorting layer is set before the scale here; the two settings are
                    // independent, so the order has no effect.
                    lCharacter.renderer.sortingLayerName = "LevelLayer";
                    lCharacter.transform.localScale = new Vector3(scaleAmount, scaleAmount, 0.0f);
                    lList.Add(lCharacter);
                    lCurrentOutputXPosition -= distanceBetweenNumbers * scaleAmount;
                }
                else
                {
                    // A space moves left by 0.16 × scoreTextScale, not by the moves scale passed
                    // in.
                    lCurrentOutputXPosition = lCurrentOutputXPosition - 0.16f * scoreTextScale;
                }

                lCurrentLocation++;
            }
        }
        else if (alignmentType == "left")
        {
            for (int i = 0; i < textToWrite.Length; i++)
            {
                lCharacterToRender = textToWrite[i] + string.Empty;
                if (lCharacterToRender != " ")
                {
                    lPrefab = convertCharacterIntoPrefabName(lCharacterToRender);
                    if (lCharacterToRender == "0" || lCharacterToRender == "1" || lCharacterToRender == "2" || lCharacterToRender == "3" || lCharacterToRender == "4" || lCharacterToRender == "5" || lCharacterToRender == "6" || lCharacterToRender == "7" || lCharacterToRender == "8" || lCharacterToRender == "9")
                    {
                        // A digit fixes the scale at 0.3 for it and for everything after it in
                        // this left-aligned call.
                        scaleAmount = 0.3f; // [SCORE DIGIT SIZE] - This fixes the scale of a digit to .3f, so that it appears perfectly when putting 7 6 5 4 3 2 1 into the text to be printed out
                    }
                    lCurrentOutputXPosition = lCurrentOutputXPosition + getPrefabWorldCoordinateWidth(lPrefab) * scaleAmount;
                    // render at given position
                    lCharacter = (GameObject)Instantiate(Resources.Load(lPrefab), new Vector3(lCurrentOutputXPosition, yPos + getHeightCompensation(lPrefab) * scaleAmount, 0.0f), Quaternion.identity);
                    lCharacter.transform.localScale = new Vector3(scaleAmount, scaleAmount, 0.0f);
                    lCharacter.renderer.sortingLayerName = "LevelLayer";
                    lList.Add(lCharacter);
                    lCurrentOutputXPosition = lCurrentOutputXPosition + distanceBetweenNumbers * scaleAmount;
                }
                else
                {
                    // A space advances by 0.16 × the current scale, which is 0.048 once a digit
                    // has forced 0.3.
                    lCurrentOutputXPosition = lCurrentOutputXPosition + 0.16f * scaleAmount;
                }

                lCurrentLocation++;
            }
        }
        return lList;
    }
}
