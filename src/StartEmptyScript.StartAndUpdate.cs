using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public partial class StartEmptyScript : MonoBehaviour {

	// Use this for initialization
	void Start () {
		// Sets private variables when the game starts again
		mAlreadyRunLevelBonus = false;
		mHasRunOnlyOnceAtEnd = false;
		mSwipeState = null;

		// The key is saved before the tutorial is shown, so quitting mid-tutorial still counts as
		// having seen it.
		if(!PlayerPrefs.HasKey("firstTimeShowingGame")) {
			mFirstTimeEverPlaying = true;
			PlayerPrefs.SetString("firstTimeShowingGame", "true");
			PlayerPrefs.Save();
			mSwipeState = "firstTimeGameInfo";
		}
		else {
			mFirstTimeEverPlaying = false;
			mSwipeState = "gameLevelStarts";	// This MUST stay after the check if playing first time. If not, the mSwipeState is overwritten and the key change and the screen comes up with backgrounds and other objects
		}

		mMovingFreeCredits = false;
		mMovingNoAvailableMoves = false;

		HSControllerScript = HSControllerScriptGameObject.GetComponent<HSController>();

		// Get sound setting and store it in case pause is pressed
		// First check if sound was stored on last use
		if(PlayerPrefs.GetString("soundIsOnOrOff") == "soundOn") {
			mSoundIsOn = true;
		}
		else if(PlayerPrefs.GetString("soundIsOnOrOff") == "soundOff") {
			mSoundIsOn = false;
		}
		else {
			mSoundIsOn = true;
			PlayerPrefs.SetString("soundIsOnOrOff","soundOn");
			PlayerPrefs.Save();
		}

		mLevelBadge = GameObject.Find("levelBadge").gameObject;

		mGameIsPaused = false;

		// GameObject.Find only returns active objects, so each object is looked up before it is
		// hidden and the reference is kept. A later Find would not locate it.
		mScoreBackground = GameObject.Find ("scoreBackground").gameObject;
		mScoreBackground.SetActive(false);

		mMatchMarker1 = GameObject.Find ("matchMarker1").gameObject;
		mMatchMarker1.SetActive(false);

		mMatchMarker2 = GameObject.Find ("matchMarker2").gameObject;
		mMatchMarker2.SetActive(false);

		mFreeCredits = GameObject.Find ("freeCredits").gameObject;
		mFreeCredits.SetActive(false);

		mNoAvailableMoves = GameObject.Find ("noAvailableMoves").gameObject;
		mNoAvailableMoves.SetActive(false);
		
		mHowToPlay1 = GameObject.Find ("howToPlay1").gameObject;
		FingerSwipe fingerSwipeScriptHowToPlay1 = (FingerSwipe)mHowToPlay1.GetComponent("FingerSwipe");
		fingerSwipeScriptHowToPlay1.connectStartEmptyScript(this);
		mHowToPlay1.SetActive(false);

		mHowToPlay2 = GameObject.Find ("howToPlay2").gameObject;
		FingerSwipe fingerSwipeScriptHowToPlay2 = (FingerSwipe)mHowToPlay2.GetComponent("FingerSwipe");
		fingerSwipeScriptHowToPlay2.connectStartEmptyScript(this);
		mHowToPlay2.SetActive(false);

		mHowToPlay3 = GameObject.Find ("howToPlay3").gameObject;
		FingerSwipe fingerSwipeScriptHowToPlay3 = (FingerSwipe)mHowToPlay3.GetComponent("FingerSwipe");
		fingerSwipeScriptHowToPlay3.connectStartEmptyScript(this);
		mHowToPlay3.SetActive(false);

		mHowToPlay4 = GameObject.Find ("howToPlay4").gameObject;
		FingerSwipe fingerSwipeScriptHowToPlay4 = (FingerSwipe)mHowToPlay4.GetComponent("FingerSwipe");
		fingerSwipeScriptHowToPlay4.connectStartEmptyScript(this);
		mHowToPlay4.SetActive(false);

		// Get game background which will be set in Update code later according to level
		mGameBackground = GameObject.Find("game_bg").gameObject;

		calculateLevelPointLimits();

		connectGameOverRestartAndQuitButtons();
		
		connectFacebookButtons();
		
		connectPauseButton();
		connectNoMoreMovesImage();
		connectContinueButton();
		mPauseContinueButton.SetActive(false);		// Hide continue button as pausing haven't happened yet
		
		connectPauseQuitButton();
		mPauseQuitButton.SetActive(false);		// Hide the quit button as pausing haven't happened

		connectHowToPlayButton();
		mPauseHowToPlayButton.SetActive(false);		// Hide the How-To-Play button as pausing haven't happened

		showGameOverQuitAndRestartButtons(false);

		allowUserInteraction(false);

		isGameOverMode = false;

		mScore = 0;		// This is for when entering the game (when mTotalScore var is killed)
		if(PlayerPrefs.HasKey("totalScore")) {
			mTotalScore = PlayerPrefs.GetInt("totalScore");
		}
		else {
			mTotalScore = 0;	// This is for when entering the game (when mTotalScore var is killed)
		}

		mGameBackgroundImage = (GameObject)Instantiate(Resources.Load ("tempBackground"), new Vector3(2.98f, 4.333804f, 0f), Quaternion.identity );
		mGameBackgroundImage.SetActive(false);	// Hide this image, it's just used to flexibly load images and change the position (.x)
		makeGameBeginWithCorrectBackground();

		mScoreCharacters = new List<GameObject>();
		mMovesLeftCharacters = new List<GameObject>();

		addAudios();
		setGUISettings();
		initiateGameOver();

		// Display stored credits
		mCreditsLeft = GameObject.Find("creditsLeft").gameObject;
		mCreditsLeft.renderer.sortingLayerName = "LevelLayer";
		// Check to see if there was any credits already, because on iPad, the game doesn't show at all, and then loads again, but shows mStoredCredits = 0. This is a workaround
		if(PlayerPrefs.HasKey("storedCredits")) {
			mStoredCredits = PlayerPrefs.GetInt("storedCredits");		// Takes from memory file
		}
		else {
			mStoredCredits = 0;
		}
		updateStoredCreditsOnScreen();

		resetHowManyDestroyedClusters();

		// Matching the cached score keeps Update from redrawing it; drawGameScore below does the
		// first draw.
		mLastUpdatedScore = mScore;

		// Create the number of drags now, when entering first time
		mNumberOfDrag = startWithHowManyMoves;
		
		connectPowerups();

		registerActivatedPowerups();

		mLastDragsLeft = mNumberOfDrag;
		mTimesGivenBonusCredits = 0;
		// cannot get credits on first button press => do not give random credits beofre 1, but first drag is mNumberOfDrag
		mWhenToStartGivingBonusCredits = getRandomNumber(1,mLastDragsLeft);

		mMovesLeftXCompensation = 0f;

		mShowGameOver = false;
		mShowInformation = false;

		calledFirstTime = true;

		arrayOfHighscores = new List<Highscore>();

		drawGameScore ();
		drawHowManyAllowedMovesAreLeft();
		StartCoroutine(changeFramerate());

		//********
		// GAME *
		//********
		
		Vector3 screen = new Vector3( (float)Screen.width, (float)Screen.height, 0 );	// Use this to find out the pixel whidth and height

		// Every grid loop follows mClusterColumns.Length, so this size sets the column count
		// everywhere.
		mClusterColumns = new GameObject[4];
		mIconSubset = new string[7];
		mIconSubset[0] = "H";		// Heart
		mIconSubset[1] = "B";		// Bee 
		mIconSubset[2] = "C";		// Top
		mIconSubset[3] = "D";		// Butterfly
		mIconSubset[4] = "I";		// Fish
		mIconSubset[5] = "F";		// Frog
		mIconSubset[6] = "G";		// Watermillon

		// Array Insertion Order
		//  0  1
		//  2  3
		//
		if (howManyIconTypesInLevel > mIconSubset.Length) {
			howManyIconTypesInLevel = mIconSubset.Length;
		}
		mGameIconSubset = new string[howManyIconTypesInLevel];
		for(int i=0;i<howManyIconTypesInLevel;i++) {
			mGameIconSubset[i] = mIconSubset[i];	//e.g. mGameIconSubset[0] = "A";
		}
	
		buildClusterColumns();
		populateExistingClusterColumns();
		
		float patternChangeInSeconds = 1.5f;
		if(galaxyIconTopLeft) {
			placeGalaxyInCluster(galaxyIconColumn,galaxyIconRow,"topLeft","3");
		}
		else if(galaxyIconTopRight) {
			placeGalaxyInCluster(galaxyIconColumn,galaxyIconRow,"topRight","3");
		}
		else if(galaxyIconBottomLeft) {
			placeGalaxyInCluster(galaxyIconColumn,galaxyIconRow,"bottomLeft","3");
		}
		else if(galaxyIconBottomRight) {
			placeGalaxyInCluster(galaxyIconColumn,galaxyIconRow,"bottomRight","3");
		}

		if(universalIconTopLeft)
		{
			placeUniversalIconInCluster(universalIconColumn,universalIconRow,true,false,false,false);
		}
		else if(universalIconTopRight)
		{
			placeUniversalIconInCluster(universalIconColumn,universalIconRow,false,true,false,false);
		}
		else if(universalIconBottomLeft)
		{
			placeUniversalIconInCluster(universalIconColumn,universalIconRow,false,false,true,false);
		}
		else if(universalIconBottomRight)
		{
			placeUniversalIconInCluster(universalIconColumn,universalIconRow,false,false,false,true);
		}

		// make the 3-2-1 screen appear before the level can be played
		mCountingDown = true;
		// The countdown number is set to 1, so the 3 and 2 branches in Update are not reached from
		// here. The number shrinks from countDownBeginHeight to countDownEndHeight once, then
		// grows again as 0.
		start321Go();
	}

	public void swipeWithTarget(string swipeTargetName) {
		if(swipeTargetName == "howToPlay1") {
			playMenuClickEffect();

			mHowToPlay1.SetActive(false);
			// Hidden pages are parked off screen to the right, and the shown page goes to the
			// on-screen position 3.02, 4.03.
			mHowToPlay1.transform.position = new Vector3(14.44f, 2.908355f, 0f );
			
			mHowToPlay2.SetActive(true);
			mHowToPlay2.transform.position = new Vector3(3.022839f, 4.030168f, 0f );
		}
		else if(swipeTargetName == "howToPlay2") {
			playMenuClickEffect();
			
			mHowToPlay2.SetActive(false);
			mHowToPlay2.transform.position = new Vector3(23.18445f, 2.908355f, 0f );

			// Only the pause-menu tutorial continues to page 3. Any other state, including the
			// first-run one, starts the level after page 2.
			if(mSwipeState == "howToPlayButtonClicked") {
				mHowToPlay3.transform.position = new Vector3(3.022839f, 4.030168f, 0f );
				mHowToPlay3.SetActive(true);
			}
			else {	// "gameLevelStarts state"
				mGameBackground.SetActive(true);
				mLevelBadge.SetActive(true);
				allowUserInteraction(true);
				// Start game from where it was about to begin before the first description screens
				continueStartOfGameAfterDescriptionScreens();
			}
		}
		else if(swipeTargetName == "howToPlay3" && mSwipeState == "firstTimeGameInfo") {
			mHowToPlay3.SetActive(false);
			mHowToPlay3.transform.position = new Vector3(23.18445f, 2.908355f, 0f );
		}
		else if(swipeTargetName == "howToPlay3" && mSwipeState == "howToPlayButtonClicked") {
			mHowToPlay3.SetActive(false);
			mHowToPlay3.transform.position = new Vector3(23.18445f, 2.908355f, 0f );

			mHowToPlay4.transform.position = new Vector3(3.022839f, 4.030168f, 0f );
			mHowToPlay4.SetActive(true);
		}
		else if(swipeTargetName == "howToPlay4" && mSwipeState == "firstTimeGameInfo") {
			mHowToPlay4.SetActive(false);
			mHowToPlay4.transform.position = new Vector3(23.18445f, 2.908355f, 0f );
			
			// On the first run, page 4 appears after the first level ends. This swipe shows the
			// game-over screen and clears mFirstTimeEverPlaying so later levels go straight to it.
			showGameOverAfterFirstTimeDescriptionImage();

			mFirstTimeEverPlaying = false;
		}
		else if(swipeTargetName == "howToPlay4" && mSwipeState == "howToPlayButtonClicked") {
			mHowToPlay4.SetActive(false);
			mHowToPlay4.transform.position = new Vector3(23.18445f, 2.908355f, 0f );
			
			mGameBackground.SetActive (true);
			mLevelBadge.SetActive(true);
			hidePauseScreenButtons(false);
			allowUserInteraction(true);
			// The round's own swipe state comes back, so the first game's page 4 still leads to
			// the game-over screen.
			mSwipeState = mFirstTimeEverPlaying ? "firstTimeGameInfo" : "gameLevelStarts";
		}
	
	}

	private void makeGameBeginWithCorrectBackground() {
		if(PlayerPrefs.HasKey("oldLevelNumberIcon") && PlayerPrefs.HasKey("levelIconName")) {
			mOldLevelNumberIcon = PlayerPrefs.GetInt("oldLevelNumberIcon");
			setCurrentLevel(mOldLevelNumberIcon);
			buildBackground(getCurrentLevel());
			changeLevelIcon(PlayerPrefs.GetString("levelIconName"));
		}
		else {	// This is just in case the saved stuff is removed. In that way, next time game starts, it will get the correct icons at least
			// Without both saved keys, the level is rebuilt from total points. The level set is
			// one above the calculated value, while the icon name uses the calculated value
			// itself, e.g. 2 gives level 3 and the icon for 2.
			int currentLevel = calculateCurrentLevelBasedOnTotalPoints();
			int newCurrentLevel = currentLevel+1;
			setCurrentLevel(newCurrentLevel);
			buildBackground(getCurrentLevel());
			mOldLevelNumberIcon = newCurrentLevel;
			string newLevelIconName = getNameOfNewLevelIcon(currentLevel);
			changeLevelIcon(newLevelIconName);
		}
	}

	private void updateStoredCreditsOnScreen() {
		TextMesh creditsLeftText=(TextMesh)mCreditsLeft.transform.GetComponent(typeof(TextMesh));
		creditsLeftText.text = mStoredCredits.ToString();
	}
	
	public void quitGame() {
	}

	private void buildClusterColumns() {
		ClusterColumnScript tempCCS = null;
		GameObject tempGO = null;

		for(int i=0;i<mClusterColumns.Length;i++) {
			tempGO = new GameObject();
			tempGO.AddComponent<ClusterColumnScript>();
			tempCCS = (ClusterColumnScript)tempGO.GetComponent("ClusterColumnScript");
			tempCCS.buildClusterColumn(i,this);
			mClusterColumns[i] = tempGO;
		}
	}

	private void populateExistingClusterColumns() {
		ClusterColumnScript tempCCS = null;
		GameObject tempGO = null;
		ClusterBlockScript tempCBS = null;

		ClusterColumnScript columnLeftCCS = null;
		ClusterBlockScript belowCBS;
		belowCBS = null;

		for(int i=0;i<mClusterColumns.Length;i++) {
			// Row 0 of each column has no previous-row neighbour, and column 0 has no left column.
			// Passing null skips those checks.
			belowCBS = null;
			tempGO = mClusterColumns[i];
			tempCCS = (ClusterColumnScript)tempGO.GetComponent("ClusterColumnScript");
			GameObject tempA = null;
			ClusterBlockScript tempACBS;

			string[] tempArray = null;
			for(int j=0;j<tempCCS.getHowManyRowsColumnHas();j++) {
				tempA = tempCCS.getClusterAtHeightIndex(j);
				tempACBS = (ClusterBlockScript)tempA.GetComponent("ClusterBlockScript");

				// get cluster from column on the left so iconBL of this column is iconTL on the left => no duplicate combinations on diagonal:
				ClusterBlockScript columnLeftCBS = null;
				if(columnLeftCCS != null) {
					GameObject tempAC = columnLeftCCS.getClusterAtHeightIndex(j);
					// The left column may have an empty slot at this row, which also skips the
					// left-side checks.
					if(tempAC != null) {
						columnLeftCBS = (ClusterBlockScript)tempAC.GetComponent("ClusterBlockScript");
					}
				}

				tempArray = generateFourNonMatchIcons(tempACBS,columnLeftCBS,belowCBS);

				if(tempArray != null) {
					// If the returned string array is null, don't build a building like icon
					tempACBS.buildClusterWithIcons(tempArray[1],tempArray[0],tempArray[2],tempArray[3]);
					tempACBS.setRowNumber(j);	// Set cluster row (height) number on ClusterBlock
					tempACBS.setClusterColumnScript(tempCCS);		// Add handle to this column to the block
				}
				
				// This block becomes the previous-row neighbour for the next row of the same
				// column.
				belowCBS = tempACBS;
			}

			columnLeftCCS = tempCCS;
		}
	}

	private void showAllClusters(bool showClusters) {
		GameObject tempGO;
		ClusterColumnScript tempCCS=null;
		GameObject tempA;
		ClusterBlockScript tempACBS;
		
		for(int i=0;i<mClusterColumns.Length;i++)		// Show all building like columns
		{
			tempGO = mClusterColumns[i];
			tempCCS = (ClusterColumnScript)tempGO.GetComponent("ClusterColumnScript");
			
			if(tempCCS != null)
			{
				for(int j=0;j<tempCCS.getHowManyRowsColumnHas();j++)
				{
					tempA = tempCCS.getClusterAtHeightIndex(j);
					
					if(tempA != null)
					{
						tempACBS = (ClusterBlockScript)tempA.GetComponent("ClusterBlockScript");
						tempA.SetActive(showClusters);
					}
				}
			}
		}
	}

	private void removeAllClustersFromColumns() {
		GameObject tempGO;
		ClusterColumnScript tempCCS=null;
		GameObject tempA;
		ClusterBlockScript tempACBS;
		
		for(int i=0;i<mClusterColumns.Length;i++)
		{
			tempGO = mClusterColumns[i];
			tempCCS = (ClusterColumnScript)tempGO.GetComponent("ClusterColumnScript");
			
			if(tempCCS != null)
			{
				for(int j=0;j<tempCCS.getHowManyRowsColumnHas();j++)
				{
					tempA = tempCCS.getClusterAtHeightIndex(j);
					
					if(tempA != null)
					{
						tempACBS = (ClusterBlockScript)tempA.GetComponent("ClusterBlockScript");
						tempCCS.removeClusterAtHeightIndex(j);
					}
				}
			}
		}
	}

	// Only run at start of game
	private void start321Go() {
		mCountScaleFactor = countDownBeginHeight;
		mCountDownNumber = 1;

		mCountGO = (GameObject)Instantiate(Resources.Load ("CountDownGO"), new Vector3(3f,4f,0f), Quaternion.identity );
		mCountGO.renderer.sortingLayerName = "CountDownLayer";
		mCountGO.transform.localScale = new Vector3(countDownEndHeight,countDownEndHeight,0f);
		mCountGO.SetActive(true);
	}

	// Update is called once per frame
	void Update () {
		// While paused none of this runs, so the countdown, rising images and end sequence all
		// freeze.
		if(!mGameIsPaused)
		{
			if(mMovingFreeCredits) {
				// Scaled by deltaTime, so the rise speed does not depend on frame rate.
				mFreeCredits.transform.position = new Vector3(mFreeCredits.transform.localPosition.x, mFreeCredits.transform.localPosition.y + freeCreditsRiseSpeed*Time.deltaTime, 0f);
			}
			if(mMovingNoAvailableMoves) {
				mNoAvailableMoves.transform.position = new Vector3(mNoAvailableMoves.transform.localPosition.x, mNoAvailableMoves.transform.localPosition.y + 4.6f*Time.deltaTime, 0f);
			}
			if(mLastUpdatedScore != mScore) {
				mLastUpdatedScore = mScore;
				drawGameScore();
			}

			if(mLastDragsLeft != getRemainingNumberOfDrags()) {
				mLastDragsLeft = getRemainingNumberOfDrags();
				drawHowManyAllowedMovesAreLeft();
			}

			if(getRemainingNumberOfDrags() > 0)
			{
				if(mCountingDown)
				{
					if(mCountDownNumber > 0)
					{
						// Scale changes by a fixed step per frame, not per second, so the
						// countdown takes longer at lower frame rates. With begin 3, end 1 and a
						// step of 0.1, the shrink takes about 20 frames and the regrowth to 4
						// about 30.
						mCountScaleFactor -= countDownFallSpeed;
						
						if(mCountScaleFactor <= countDownEndHeight)
						{
							if(mCountDownNumber == 3)
							{
								mCountScaleFactor = countDownBeginHeight;
								mCountDownNumber = 2;
							}
							else if(mCountDownNumber == 2)
							{
								mCountScaleFactor = countDownBeginHeight;
								mCountDownNumber = 1;
							}
							else if(mCountDownNumber == 1)
							{
								mCountScaleFactor = countDownEndHeight;
								mCountDownNumber = 0;
								
								mCountGO.SetActive(true);

								// start game music as we change to the coutdown to 0
								if(playBackgroundMusic && mSoundIsOn) {
									mBGMusic.Play();
									mBGMusic.loop = true;
								}
							}
						}
					}
					else if(mCountDownNumber == 0)
					{
						mCountScaleFactor += countDownFallSpeed;
						
						// Both calls run on every frame of the regrowth, before
						// allowGameplayToStart is reached.
						allowUserInteraction(true);
						
						findMatches();
						
						if(mCountScaleFactor >= countDownBeginHeight+1.0f)
						{
							allowGameplayToStart();
						}
					}

					// Scale is written only in the 0 phase. While shrinking, the object keeps the
					// countDownEndHeight scale set in start321Go.
					if (mCountDownNumber == 0) {
						mCountGO.transform.localScale = new Vector3(mCountScaleFactor, mCountScaleFactor, 0);
					}
				}
				
				// The possible-move search runs once each time the board has settled, and
				// setNotCheckedPossibleMoves rearms it. guaranteePossibleMove is the fallback when
				// no move exists.
				if(!mCheckedPossibleMoves) {
					if(areAllClustersFallenDownAvailable()) {
						mPossibleMatch = findPossibleMove();
						
						if(mPossibleMatch == null) {
							guaranteePossibleMove();
						}
						
						mCheckedPossibleMoves = true;
						
						// Starting the idle timer here makes the hint delay count from the moment
						// the board settles.
						registerLastClickAsNow();	// Register this time and when NOT touching the screen for for seconds, show the match positions
						
						searchForGhostClusters();
					}
				}
				else if(mGameHasStarted && !isShowingPositionMarkers() && !isUserInteracting()) {	// if isShowingPositions=false, isUserInteracting=false
					// DateTime.Now is wall time and keeps running while paused, so after a long
					// pause the hint can appear on the first frame back.
					DateTime dateNow = DateTime.Now;
					double timeDiff = (dateNow - mLastTimeClicked).TotalMilliseconds;
					
					if(timeDiff > visibleMarkersInMilliseconds) {
						// show match markers
						showPositionMarkers(mPossibleMatch.getCluster1Col(),mPossibleMatch.getCluster1Row(),
						                    mPossibleMatch.getCluster2Col(),mPossibleMatch.getCluster2Row() );
						mShowingPositionMarkers = true;		// hidePositionMarkers resets this flag when a drag starts
					}
				}
				
			}
			else	// No more move left for player
			{
				bool blowUpPerformed = false;		// If blowUpAllSpecialIcons = false, then nothing was blown up and blowUpAll will return false, otherwise it returns true

				// calledFirstTime is set true in Start, so this block runs on the first frame with
				// no moves left. It blocks input and starts the first blow-up.
				if(calledFirstTime) {
					playNoMoreMovesSound();
					showNoMoreMovesImage(true);
					calledFirstTime = false;
					allowUserInteraction(false);
					blowUpPerformed = blowUpAllSpecialIcons();	// ADD points for blowing up

				}

				// Blow-ups can cascade, so this repeats on each settled frame until
				// blowUpAllSpecialIcons reports nothing left. mHasRunOnlyOnceAtEnd then limits the
				// end bonus and runLevelBonus to a single run, even though Update keeps returning
				// here.
				if(areAllClustersFallenDownAvailable()) {
					blowUpPerformed = blowUpAllSpecialIcons();	// ADD points for blowing up
					if(blowUpPerformed == false && mHasRunOnlyOnceAtEnd == false) {	// Run only once after blowup finished (or no blowup performed)
						mHasRunOnlyOnceAtEnd = true;
						calledFirstTime = false;
						
						// Extra bonus for destroying clusters
						if(leftPowerupEndBonus || rightPowerupEndBonus) {
							// For example, 12 destroyed clusters with endBonusPerDestroyedCluster
							// at 50 add 600 points.
							mScore += (getHowManyDestroyedClusters() * endBonusPerDestroyedCluster);
							drawGameScore();
						}
						showNoMoreMovesImage(false);
						
						runLevelBonus();
					}
				}
				else
				{
					// Clusters still falling mean the end sequence is unfinished, so the game-over
					// flag is held off.
					mShowGameOver = false;
				}
			}
		}
	}

	public void runAfterLevelBonus() {
		removeAllClustersFromColumns();
		showPauseButton(false);
		showNoMoreMovesImage(false);
		// On the first run the game-over screen waits for page 4 to be swiped. Badge, score and
		// background are hidden so only that page shows.
		if(mFirstTimeEverPlaying) {
			// Show last welcome image and the Game Over button options after
			mHowToPlay4.transform.position = new Vector3(3.022839f, 4.030168f, 0f );
			mHowToPlay4.SetActive(true);
			mLevelBadge.SetActive(false);
			mScoreBackground.SetActive(false);
			mGameBackground.SetActive(false);
		}
		else {
			showGameOverAfterFirstTimeDescriptionImage();	// Start game normally (because it has been played before and no need for the 4 description images)
		}
	}

	private void searchForGhostClusters() {
		if(areAllClustersFallenDownAvailable()) {
			GameObject tempGO;
			ClusterColumnScript tempCCS=null;
			GameObject tempA;
			ClusterBlockScript tempACBS;
			
			for(int i=0;i<mClusterColumns.Length;i++)
			{
				tempGO = mClusterColumns[i];
				tempCCS = (ClusterColumnScript)tempGO.GetComponent("ClusterColumnScript");
				
				if(tempCCS != null)
				{
					tempCCS.findAndRemoveGhostCluster ();
				}
			}
		}
	}

	private void showGameOverAfterFirstTimeDescriptionImage() {
		mLevelBadge.SetActive(true);
		mScoreBackground.SetActive(true);
		mGameBackground.SetActive(true);
		mScoreBackground.SetActive(true);
		showGameOverGUI();
		mShowGameOver = true;
		
		showGameOverQuitAndRestartButtons(true);
		showFacebookButtons(true);
	}

	public void registerLastClickAsNow() {
		mLastTimeClicked = DateTime.Now;
	}

	public void setNotCheckedPossibleMoves() {
		mCheckedPossibleMoves = false;
	}

	public void stopMovingScoreAndRecycleMemory(MovingScore movingScore) {
		getBackMemoryFromScreenText(movingScore.mMovingScoreCharacters);
	}

	/// <summary>
	/// Same text layout as showMovingScore but at a given world position. This variant returns the
	/// script without starting OnDelayMove.
	/// </summary>
	private MovingScore showStaticMovingScore(float xPosIn, float yPosIn, string scoreText) {
		GameObject tempMovingScoreGO = new GameObject();
		tempMovingScoreGO.AddComponent<MovingScore>();
		MovingScore tempMovingScoreScript = (MovingScore)tempMovingScoreGO.GetComponent("MovingScore");
		tempMovingScoreScript.mStartEmptyScript = this;

		// Calculate where the score text starts.
		// The numbers are sometimes shifted +0.12 to the left
		// So we need to calculate the number of digits in score and deduct 3 digits
		// so all scores look as if they hame from the same point
		int lengthOfScoreText = scoreText.Length;
		int moveNumLeft = lengthOfScoreText - 3;
		float shiftPerDigit = 0.12f;
		float moveNum = moveNumLeft * shiftPerDigit;
		float compensationX = 0f;

		int groupDivider = 1;
		if(scoreText.Length > 3) {
			groupDivider = scoreText.Length / 3;
			compensationX = groupDivider * shiftPerDigit;
		}
		
		//world coordinates
		float squareSize = 2f;
		float newXPos = xPosIn+0.53f+moveNum+compensationX;
		float newYPos = yPosIn;
		
		tempMovingScoreScript.mMovingScoreCharacters = showTextOnScreen(newXPos,newYPos,scoreText,"right",true,1f);
		
		tempMovingScoreScript.connectCharactersToMovingScore();
		tempMovingScoreScript.mStartWorldY = newYPos;
		
		return tempMovingScoreScript;
	}

	// The principle here is that a MovingScore class is created with a few pointers to end position, how much time individual scores should rise etc.
	private void showMovingScore(int clusterX, int clusterY, string scoreText) {
		GameObject tempMovingScoreGO = new GameObject();
		tempMovingScoreGO.AddComponent<MovingScore>();
		MovingScore tempMovingScoreScript = (MovingScore)tempMovingScoreGO.GetComponent("MovingScore");
		tempMovingScoreScript.mStartEmptyScript = this;

		// Calculate where the score text starts.
		// The numbers are sometimes shifted +0.12 to the left
		// So we need to calculate the number of digits in score and deduct 3 digits
		// so all scores look as if they hame from the same point
		int lengthOfScoreText = scoreText.Length;
		// Shifts right-aligned score text so different lengths line up. For "1500", (4−3)·0.12 =
		// 0.12 plus (4/3 = 1)·0.12 adds 0.24 to clusterX·2 + 0.53. For "50" the shift is −0.12.
		int moveNumLeft = lengthOfScoreText - 3;
		float shiftPerDigit = 0.12f;
		float moveNum = moveNumLeft * shiftPerDigit;
		float compensationX = 0f;
		
		int groupDivider = 1;
		if(scoreText.Length > 3) {
			groupDivider = scoreText.Length / 3;
			compensationX = groupDivider * shiftPerDigit;
		}

		float squareSize = 2f;
		// Each cluster spans 2 world units, so cluster indices become world positions by doubling.
		float newXPos = (clusterX*squareSize)+0.53f+moveNum+compensationX;
		float newYPos = clusterY*squareSize;
		
		tempMovingScoreScript.mMovingScoreCharacters = showTextOnScreen(newXPos,newYPos,scoreText,"right",true,1f);
		
		tempMovingScoreScript.connectCharactersToMovingScore();
		tempMovingScoreScript.mStartWorldY = newYPos;
		
		StartCoroutine(tempMovingScoreScript.OnDelayMove());
	}

	public bool isUserAllowedToClickOnGameScreen() {
		return mAllowUserInteraction;
	}

	public void allowUserInteraction(bool allowUserToClickOnGameScreen) {
		if(allowUserToClickOnGameScreen) {
			mAllowUserInteraction = true;
		}
		else {
			mAllowUserInteraction = false;
		}
	}

	IEnumerator changeFramerate() {
		yield return new WaitForSeconds(0.1f);
		Application.targetFrameRate = frameRate;
	}

	// Method to get random value for probability set for how many icons are in a newly emerging cluster 
	Int32 getRandomNumber(Int32 minValue, Int32 maxValue)
	{
		// Random.Range with integers excludes its upper bound, hence the +1 that makes maxValue
		// reachable.
		Int32 randomNumber = UnityEngine.Random.Range(minValue, maxValue+1);
		return randomNumber;
	}

	public string getIconCombinationTypeOfCluster() {
		string returnValue = null;

		// getRandomNumber adds 1 to the exclusive upper bound, so this draws 0 to 100 inclusive,
		// 101 values. With diagonalTwoIconsPercentage 30 and threeIconsPercentage 20, 0–30 gives
		// TwoDiagonal, 31–50 SolidClusterThreeSameIcons and 51–100 the open type.
		int tempRandomNumber = getRandomNumber(0, 100);

		// Add the special probabilities to create a random nuber for where in the random number spectrum (0 -> 100) the icons will end up in
		int endProbabilitiesRandomNumber = 0;
		// solidClustersPercentage only widens the middle band while a solid-cluster powerup is
		// active. Otherwise those values fall to the open type.
		if(leftPowerupSolidClusters || rightPowerupSolidClusters) {
			endProbabilitiesRandomNumber = diagonalTwoIconsPercentage + 
				threeIconsPercentage + 
				solidClustersPercentage;
		}
		else {
			endProbabilitiesRandomNumber = diagonalTwoIconsPercentage + 
				threeIconsPercentage;
		}
		
		// Search where the random number ended up in the order of predefined intervals per icon combination probability
		if( tempRandomNumber >= 0 && tempRandomNumber <= diagonalTwoIconsPercentage)
		{
			returnValue = "TwoDiagonal";
		}
		else if( tempRandomNumber > diagonalTwoIconsPercentage && tempRandomNumber <= endProbabilitiesRandomNumber)
		{
			returnValue = "SolidClusterThreeSameIcons";
		}
		else if( tempRandomNumber > endProbabilitiesRandomNumber && tempRandomNumber <= 100) // "Open"
		{
			returnValue = "TwoNoDiagonalRandomHorizontalVertical";
		}

		return returnValue;
	}

	/// <summary>
	/// Rolls four icons for a new block and rerolls until no three equal icons line up across the
	/// seam with the block at the previous row of this column or the same row of the column on the
	/// left. Indices follow the insertion order: 0 top-left, 1 top-right, 2 bottom-left, 3
	/// bottom-right. Either neighbour may be null, which skips its checks.
	/// </summary>
	string[] generateFourNonMatchIcons(ClusterBlockScript cbs, ClusterBlockScript leftSideClusterBlockScript, ClusterBlockScript belowClusterBlockScript) {
		string[] tempArray = null;
		
		string iconCombinationTypeOfCluster = getIconCombinationTypeOfCluster();
		// The combination type is drawn once and kept for every reroll, so rerolls change the
		// icons but never the cluster type.
		tempArray = cbs.generateFourClusterIcons(getGameIconSubset(),iconCombinationTypeOfCluster);
		
		// Reset to true or false depending on result from first sequence.
		bool testAgain = true;
		
		
		// Every check below reruns after any reroll, because a fresh set of four icons can break a
		// check that an earlier pass accepted. The loop ends only once a full pass rerolls
		// nothing.
		while(testAgain)
		{
			testAgain = false;

			// Checking the two lines to the BELOW column
			if(!testAgain && belowClusterBlockScript != null) {
				//1) Topleft & bottomleft 
				string belowBLString = belowClusterBlockScript.getCurrentBottomLeftIconString();
				string belowTLString = belowClusterBlockScript.getCurrentTopLeftIconString();
				// Either the neighbour already holds an equal pair that our bottom-left would
				// extend, or our own top-left and bottom-left pair equals the neighbour's
				// top-left.
				if(belowBLString == belowTLString) {
					if(tempArray[2] == belowTLString) {
						testAgain = true;
						tempArray = cbs.generateFourClusterIcons(getGameIconSubset(),iconCombinationTypeOfCluster);
					}
				}
				else if(tempArray[0] == tempArray[2])// Check if distance to our bottomleft is cleared for iconTL in hte other order
				{
					if(tempArray[2] == belowTLString) {
						testAgain = true;
						tempArray = cbs.generateFourClusterIcons(getGameIconSubset(),iconCombinationTypeOfCluster);
					}
				}
				
				// 2) Bottomright & topright	
				if(!testAgain) {
					string belowBRString = belowClusterBlockScript.getCurrentBottomRightIconString();
					string belowTRString = belowClusterBlockScript.getCurrentTopRightIconString();
					if(belowBRString == belowTRString) {
						if(tempArray[3] == belowTRString) {
							testAgain = true;
							tempArray = cbs.generateFourClusterIcons(getGameIconSubset(),iconCombinationTypeOfCluster);
						}
					}
					else if(tempArray[1] == tempArray[3])// Check if distance to our bottomright is cleared for iconTL or iconTR in hte other order
					{
						if(tempArray[3] == belowTRString) {
							testAgain = true;
							tempArray = cbs.generateFourClusterIcons(getGameIconSubset(),iconCombinationTypeOfCluster);
						}
					}
				}				
				
				if(!testAgain) {
					// Checking Below Left and Right - we need toget topleft and topright TEST
					// This test only is about avoiding a square (4 possible squares, *4 matches)
					belowTLString = belowClusterBlockScript.getCurrentTopLeftIconString();
					string belowTRString = belowClusterBlockScript.getCurrentTopRightIconString();
					// This test only stops a two-by-two square of one icon spanning the seam.
					if(belowTLString == belowTRString) {
						if(tempArray[2] == tempArray[3]) {
							testAgain = true;
							tempArray = cbs.generateFourClusterIcons(getGameIconSubset(),iconCombinationTypeOfCluster);
						}
					}
				}	
			}
			
			// Checking the two lines to the LEFT of the column
			if(!testAgain && leftSideClusterBlockScript != null) {
				// 3) Bottomleft & Bottomright
				string leftBLString = leftSideClusterBlockScript.getCurrentBottomLeftIconString();
				string leftBRString = leftSideClusterBlockScript.getCurrentBottomRightIconString();
				if(leftBLString == leftBRString) {
					if(tempArray[2] == leftBRString) {
						testAgain = true;
						tempArray = cbs.generateFourClusterIcons(getGameIconSubset(),iconCombinationTypeOfCluster);
					}
				}
				else if(tempArray[2] == tempArray[3])// Check if distance to our bottomleft is cleared for iconTL in the other order
				{
					if(tempArray[3] == leftBRString) {
						testAgain = true;
						tempArray = cbs.generateFourClusterIcons(getGameIconSubset(),iconCombinationTypeOfCluster);
					}
				}
			}
			
			// Checking the two lines to the LEFT of the column
			if(!testAgain && leftSideClusterBlockScript != null) {
				//4) Topleft & topright 
				string leftTLString = leftSideClusterBlockScript.getCurrentTopLeftIconString();
				string leftTRString = leftSideClusterBlockScript.getCurrentTopRightIconString();
				if(leftTLString == leftTRString) {
					if(tempArray[0] == leftTRString) {
						testAgain = true;
						tempArray = cbs.generateFourClusterIcons(getGameIconSubset(),iconCombinationTypeOfCluster);
					}
				}
				else if(tempArray[0] == tempArray[1])// Check if distance to our topright is cleared for iconTL or iconTR in hte other order
				{
					if(tempArray[0] == leftTRString) {
						testAgain = true;
						tempArray = cbs.generateFourClusterIcons(getGameIconSubset(),iconCombinationTypeOfCluster);
					}
				}
			}
			
			// Last check - according to new structure checker
			if(!testAgain && leftSideClusterBlockScript != null) {
				string testTRString = leftSideClusterBlockScript.getCurrentTopRightIconString();
				string testBRString = leftSideClusterBlockScript.getCurrentBottomRightIconString();
				// Catches an X-shaped crossing of equal icons between the two blocks, which the
				// line checks above do not reject.
				if(testTRString == testBRString && tempArray[0] == tempArray[2]) // if we create X between 2 clusters (not vertical or horisontal), try again
				{
					testAgain = true;
					tempArray = cbs.generateFourClusterIcons(getGameIconSubset(),iconCombinationTypeOfCluster);
				}
			}
		}
		
		return tempArray;
	}

}
