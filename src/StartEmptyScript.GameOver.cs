/*
 * Runs the end of a round and the restart or exit after it, plus board scans that find runs of
 * equal icons. At game over the total score and the next level's point limit are drawn. The
 * round's score is merged into the in-memory highscore list, and then either the Facebook
 * leaderboard or the local top five is shown. A rise in level swaps the badge, plays the level-up
 * effect and rebuilds the background. The highscore list is filled from five pairs of PlayerPrefs
 * keys when game over is set up, must exist before the round's score is merged, and is written
 * back only when the local view is shown. The restart and quit handlers free the score texts made
 * at game over, so they must follow showGameOverGUI; restart then rebuilds the board in place,
 * while quit loads scene 1.
 */
using UnityEngine;
using System.Collections.Generic;

public partial class StartEmptyScript : MonoBehaviour {

  #region Facebook
  
  /// <summary>
  /// Compares the best leaderboard score held for the current player with this round's score and
  /// posts only a strictly higher one. For example, a leaderboard score of 1200 with mScore 1500
  /// posts 1500, while mScore 1200 posts nothing and only shows the board. The flag controls only
  /// whether a highscore view appears; posting happens either way.
  /// </summary>
  void sendScoreToFacebook(bool shouldShowFacebookHighScore) {
    
    // Stays 0 when no entry has the id "me", so any positive round score is then posted.
    int internetScoreForMe = 0;
    // The entries are read from what GUITouchScrollScript already holds; nothing is fetched here.
    List<Facebook.LeaderboardEntry> tempList = GUITouchScrollScript.getLeaderboardEntries ();
    Debug.Log ("tempList.Count: "+ tempList.Count);
    Debug.Log ("FB.UserId: " + FB.UserId);
    Debug.Log ("FacebookManager.Instance.UserID: " + FacebookManager.Instance.UserID);

    for (int i = 0; i < tempList.Count; i++)
    {
      Debug.Log ("tempList[i].Id: "+tempList[i].Id);
      // The current player's row is matched by the literal id "me", not by either user id logged
      // above; if several rows match, the last one wins.
      if (tempList[i].Id == "me")
      {
        Debug.Log ("id: "+tempList[i].Id);
        Debug.Log ("Olle hittad");
        Debug.Log ("internet score: "+tempList[i].Score);
        internetScoreForMe = tempList[i].Score;
      }
    }

    Debug.Log ("internetScoreForMe: "+internetScoreForMe);
    Debug.Log ("mScore: "+mScore);
    if (internetScoreForMe < mScore) {
      // The leaderboard is refreshed and shown only in the success callback. On failure the local
      // highscore is drawn and saved in its place.
      FacebookManager.Instance.PostScore(mScore, delegate() {
        callGetFriendsFromFacebook();
        if (shouldShowFacebookHighScore) {
          showFacebookHighscore();
        }
      }, delegate(string reason) {
        if (shouldShowFacebookHighScore) {
          ShowLocalHighscore();
        }
      });
    } else {
      // An equal or lower round score leaves the leaderboard unchanged and only shows it.
      if (shouldShowFacebookHighScore) {
        showFacebookHighscore();
      }
    }
  }
  
  /// <summary>
  /// Sets a static flag on GUITouchScrollScript; the restart handler clears it.
  /// </summary>
  private void showFacebookHighscore() {
    GUITouchScrollScript.showFacebookHighscore = true;
  }
  
  #endregion

  #region Calculate score

  /// <summary>
  /// Runs once per finished round. The total score is drawn, saved and flushed before any other
  /// step. The next level's point limit is then drawn below it, at y 5.33 under the total at y 8.0.
  /// </summary>
  public void showGameOverGUI() {
    mTotalScoreText = showStaticMovingScore(3.05f, 8.0f, getTotalScore().ToString());
    PlayerPrefs.SetInt ("totalScore", getTotalScore());
    PlayerPrefs.Save();

    // The level index is zero-based and the following entry of mLevelPointLimits is the limit
    // shown. The array must therefore hold an entry one past the highest index
    // calculateCurrentLevelBasedOnTotalPoints can return.
    int myNewLevel = calculateCurrentLevelBasedOnTotalPoints();
    int nextLevel = mLevelPointLimits[myNewLevel + 1];
    mNextLevelText = showStaticMovingScore(3.05f, 5.33f, nextLevel.ToString());

    // The round's score joins the list before either highscore view is drawn, so the local top
    // five already includes it; the returned list is the same field and is not needed here.
    createNewHighscoreListWithCurrentScore(mScore);
    
    // When logged in, the social leaderboard is shown, and the local top-five is saved and drawn
    // only if posting the score fails. Otherwise the new score stays in memory only.
    if (FacebookManager.Instance.LoggedIn) {
      // Passing true makes every outcome of the post end in some highscore view.
      sendScoreToFacebook(true);
    } else {
      ShowLocalHighscore();
    }
    
    // Marks the game-over state; replay and the quit handler clear it again.
    isGameOverMode = true;

    // move levelname down on game over screen
    moveDownLevelNameOnGameOverScreen(true);

    //calculate level up
    int levelNumber = calculateCurrentLevelBasedOnTotalPoints();
    // mOldLevelNumberIcon holds the one-based level last shown. Example: points put the player at
    // index 2 while 2 is stored, so 3 > 2 runs the level-up once and stores 3. A later round still
    // at index 2 gives 3 > 3 and skips it.
    if (levelNumber + 1 > mOldLevelNumberIcon) {
      // The zero-based index picks the badge sprite path.
      string iconName = getNameOfNewLevelIcon(levelNumber);
      changeLevelIcon(iconName);
      mOldLevelNumberIcon = levelNumber + 1;
      setCurrentLevel(mOldLevelNumberIcon);
      runLevelUpGraphicsAndSound();
      
      // The badge path and the one-based level go to PlayerPrefs and are flushed at once, next to
      // the total score saved earlier.
      PlayerPrefs.SetString("levelIconName", iconName);
      PlayerPrefs.SetInt("oldLevelNumberIcon", mOldLevelNumberIcon);
      PlayerPrefs.Save();
      
      // Read back after setCurrentLevel, so the background is built for the new level.
      int currentActualLevel = getCurrentLevel();
      buildBackground(currentActualLevel);
    }
  }

  /// <summary>
  /// Adds the end-of-round level bonus at most once per round; mAlreadyRunLevelBonus is cleared
  /// only by replay.
  /// </summary>
  private void runLevelBonus() {
    if (mAlreadyRunLevelBonus == false) {
      mAlreadyRunLevelBonus = true;

      // Spawns the bonus prefab from Resources at the same fixed spot the level-up image uses and
      // gives it a reference to this script.
      GameObject levelBonus = (GameObject) Object.Instantiate(Resources.Load("levelBonus"), new Vector3(3.028515f, 5.888249f, 0), Quaternion.identity);
      FadingImage fadingImageScript = (FadingImage) levelBonus.GetComponent("FadingImage");
      fadingImageScript.mStartEmptyScript = this;
      // endBonus and the 0.7 second wait are set only here, not for the level-up image.
      fadingImageScript.endBonus = true;
      fadingImageScript.waitForHowManySeconds = 0.7f;
      // The bonus scales with the level, so level 3 adds 3000. The score text and the total score
      // are both refreshed before the fade starts.
      mScore += 1000 * getCurrentLevel();
      drawGameScore();
      synchronizeTotalScore();
      // The coroutine runs on this component, so Unity stops it if this object is disabled or
      // destroyed.
      StartCoroutine(fadingImageScript.OnDelayFade());
    }
  }

  /// <summary>
  /// Shows the level-up image at the bonus image's spot and plays the level-up sound. The fade
  /// keeps the prefab's own endBonus and wait settings.
  /// </summary>
  private void runLevelUpGraphicsAndSound() {
    GameObject levelUp = (GameObject) Object.Instantiate(Resources.Load("LevelUp"), new Vector3(3.028515f, 5.888249f, 0), Quaternion.identity);
    FadingImage fadingImageScript = (FadingImage) levelUp.GetComponent("FadingImage");
    fadingImageScript.mStartEmptyScript = this;
    playLevelUpEffect();
    StartCoroutine(fadingImageScript.OnDelayFade());
  }

  /// <summary>
  /// Prepares the game-over flags and layout and fills the highscore list from PlayerPrefs. It has
  /// to run before showGameOverGUI, whose merge adds to that list.
  /// </summary>
  private void initiateGameOver() {
    
    // to get rid of border for button when marked as active
    emptyStyleToRemoveBorder = new GUIStyle();
    
    isRestartGamePressed = false;
    isQuitPressed = false;

    scaling = 0.7f;
    // Highscore rows start at y 4.2 and each next row sits 1.0 lower, so row five lands at 4.2 + 4
    // × -1.0 = 0.2.
    mHighscoreXPos = -0.3055f;              mHighscoreYPos = 4.2f;               differenceBetweenhighscore = -1.0f;

    // Button sizes are fractions of the current screen. On a 1080 by 1920 portrait screen they
    // come out 134.4 pixels high and 324 wide, placed 576 pixels from the top.
    buttonHeight = Screen.height * 0.07f;
    buttonWidth = Screen.width * 0.3f;
    distanceFromTopButton = Screen.height * 0.3f;

    // load highscores into list
    list = new List<Highscore>();
    // The list was just replaced, so its slots are read fresh from PlayerPrefs every time this
    // runs.
    loadHighscores();
    
    // initiate string to screen text objects
    mFirstScoreCharacters = new List<GameObject>();
    // These lists, the first row's included, start empty rather than null, so cleanupMemory has
    // real lists even when no row was drawn.
    mSecondScoreCharacters = new List<GameObject>();
    mThirdScoreCharacters = new List<GameObject>();
    mFourthScoreCharacters = new List<GameObject>();
    mFifthScoreCharacters = new List<GameObject>();
  }
  
  /// <summary>
  /// In a custom format "/" is the current culture's date separator, so the text follows the
  /// device's culture. It is stored and drawn only as text and never parsed here.
  /// </summary>
  private string getCurrentTime() {
    return string.Format("{0:dd/MM/yyyy}", System.DateTime.Now);
  }
  
  /// <summary>
  /// Appends the score with today's date and bubble-sorts the whole list into descending order.
  /// Passes repeat until one makes no swap.
  /// </summary>
  private List<Highscore> createNewHighscoreListWithCurrentScore(int currentScore) {

    // draw current score
    list.Add (new Highscore (currentScore, getCurrentTime()));

    // Starts true so at least one pass runs.
    bool lowerThanAnother = true;
    Highscore temph = null;
    
    while( lowerThanAnother ) {
      lowerThanAnother = false;
      
      for( int i = 0; i < list. Count ; i++)
      {
        if(i+1 < list.Count)
        {
          // The strict comparison leaves equal scores in place, so a new score that ties an old
          // one ends up below it. Example: [500, 300] plus 400 gives [500, 300, 400]; one swap
          // yields [500, 400, 300], and the next pass swaps nothing and ends the loop.
          if(list[i].getScore()  < list[i+1].getScore())
          {
          lowerThanAnother = true;


          // switch two
          temph = list[i+1];
          list[i+1] = list[i];
          list[i] = temph;
          }
        }
      }
    }
    
    // Returns the field itself, not a copy.
    return list;
  }

  /// <summary>
  /// Draws the rows first, then writes the list back; PlayerPrefs highscores are updated only on
  /// this path.
  /// </summary>
  private void ShowLocalHighscore() {
    drawHighScores();
    SaveHighscores();
  }
  
  /// <summary>
  /// Draws at most the first five entries, one row per entry in rank order, each as rank, score and
  /// date. An empty list draws nothing. Each row's text objects are kept in their own field so
  /// cleanupMemory can release them.
  /// </summary>
  private void drawHighScores(){
    if(list.Count > 0) {
      if(list.Count > 4) {
        mFirstScoreCharacters = showTextOnScreen(mHighscoreXPos, mHighscoreYPos, "1) " + list[0].getScore() + " - " + list[0].getDate(), "left", false, highScoreTextScale);
        mSecondScoreCharacters = showTextOnScreen(mHighscoreXPos, mHighscoreYPos + differenceBetweenhighscore, "2) " + list[1].getScore() + " - " + list[1].getDate(), "left", false, highScoreTextScale);
        mThirdScoreCharacters = showTextOnScreen(mHighscoreXPos, mHighscoreYPos + differenceBetweenhighscore*2, "3) " + list[2].getScore() + " - " + list[2].getDate(), "left", false, highScoreTextScale);
        mFourthScoreCharacters = showTextOnScreen(mHighscoreXPos, mHighscoreYPos + differenceBetweenhighscore*3, "4) " + list[3].getScore() + " - " + list[3].getDate(), "left", false, highScoreTextScale);
        mFifthScoreCharacters = showTextOnScreen(mHighscoreXPos, mHighscoreYPos + differenceBetweenhighscore*4, "5) " + list[4].getScore() + " - " + list[4].getDate(), "left", false, highScoreTextScale);
      } else if(list.Count > 3) {
        mFirstScoreCharacters = showTextOnScreen(mHighscoreXPos, mHighscoreYPos, "1) " + list[0].getScore() + " - " + list[0].getDate(), "left", false, highScoreTextScale);
        mSecondScoreCharacters = showTextOnScreen(mHighscoreXPos, mHighscoreYPos + differenceBetweenhighscore, "2) " + list[1].getScore() + " - " + list[1].getDate(), "left", false, highScoreTextScale);
        mThirdScoreCharacters = showTextOnScreen(mHighscoreXPos, mHighscoreYPos + differenceBetweenhighscore*2, "3) " + list[2].getScore() + " - " + list[2].getDate(), "left", false, highScoreTextScale);
        mFourthScoreCharacters = showTextOnScreen(mHighscoreXPos, mHighscoreYPos + differenceBetweenhighscore*3, "4) " + list[3].getScore() + " - " + list[3].getDate(), "left", false, highScoreTextScale);
      } else if(list.Count > 2) {
        mFirstScoreCharacters = showTextOnScreen(mHighscoreXPos, mHighscoreYPos, "1) " + list[0].getScore() + " - " + list[0].getDate(), "left", false, highScoreTextScale);
        mSecondScoreCharacters = showTextOnScreen(mHighscoreXPos, mHighscoreYPos + differenceBetweenhighscore, "2) " + list[1].getScore() + " - " + list[1].getDate(), "left", false, highScoreTextScale);
        mThirdScoreCharacters = showTextOnScreen(mHighscoreXPos, mHighscoreYPos + differenceBetweenhighscore*2, "3) " + list[2].getScore() + " - " + list[2].getDate(), "left", false, highScoreTextScale);
      } else if(list.Count > 1) {
        mFirstScoreCharacters = showTextOnScreen(mHighscoreXPos, mHighscoreYPos, "1) " + list[0].getScore() + " - " + list[0].getDate(), "left", false, highScoreTextScale);
        mSecondScoreCharacters = showTextOnScreen(mHighscoreXPos, mHighscoreYPos + differenceBetweenhighscore, "2) " + list[1].getScore() + " - " + list[1].getDate(), "left", false, highScoreTextScale);
      } else if(list.Count > 0) {
        mFirstScoreCharacters = showTextOnScreen(mHighscoreXPos, mHighscoreYPos, "1) " + list[0].getScore() + " - " + list[0].getDate(), "left", false, highScoreTextScale);
      }
    }
  }
  #endregion

  #region Game Over on GUI - button events

  /// <summary>
  /// Frees the total and next-level texts created by showGameOverGUI, so both button handlers are
  /// valid only after it has run. It then hides the Facebook buttons and clears the leaderboard
  /// flag before rebuilding the round.
  /// </summary>
  public void gameOverRestartButtonClicked() {
    playMenuClickEffect();
    mTotalScoreText.removeMovingScoreFromMemory();
    mNextLevelText.removeMovingScoreFromMemory();
    showFacebookButtons(false);
    GUITouchScrollScript.showFacebookHighscore = false;
    replay();
  }
  
  /// <summary>
  /// Unlike restart, this records the quit and leaves the scene through GotoMainMenu.
  /// </summary>
  public void gameOverQuitButtonClicked() {
    playMenuClickEffect();
    showFacebookButtons(false);
    mTotalScoreText.removeMovingScoreFromMemory();
    mNextLevelText.removeMovingScoreFromMemory();
    isQuitPressed = true;
    GotoMainMenu();
    isGameOverMode = false;
  }

  void OnGUI() {
  }
#endregion
  
  public int getHowManyDestroyedClusters() {
    return mHowManyDestroyedClusters;
  }
  
  /// <summary>
  /// Counts destroyed clusters for the current round; replay resets the count to 0.
  /// </summary>
  public void incrementDestroyedClusterCounter() {
    mHowManyDestroyedClusters++;
  }

  private void resetHowManyDestroyedClusters() {
    mHowManyDestroyedClusters = 0;
  }

  /// <summary>
  /// Resets per-round state and builds a fresh board in the same scene. The once-per-round flags
  /// for the level bonus and end handling are cleared here, so the next round can run them again.
  /// </summary>
  void replay() {
    showGameOverQuitAndRestartButtons(false);
    mScoreBackground.SetActive(false);
    mAlreadyRunLevelBonus = false;
    mHasRunOnlyOnceAtEnd = false;
    showPauseButton(true);
    mMovingFreeCredits = false;
    mMovingNoAvailableMoves = false;

    // swittch up levelname in game over screen
    moveDownLevelNameOnGameOverScreen(false);
    
    // Moves are restored to startWithHowManyMoves and mLastDragsLeft is set to match, so the
    // bonus-credit draw below uses the full move count.
    mNumberOfDrag = startWithHowManyMoves;
    mLastDragsLeft = mNumberOfDrag;
    drawHowManyAllowedMovesAreLeft();
    isRestartGamePressed = true;
    isQuitPressed = false;
    isRestartGamePressed = false;
    calledFirstTime = true;
    
    // clean up memory
    cleanupMemory();
    
    resetHowManyDestroyedClusters();
    // mLastUpdatedScore is set equal to the cleared score, so both score fields start the round at
    // 0.
    mScore = 0;
    mLastUpdatedScore = mScore;
    
    drawGameScore();
    resetHowManyDestroyedClusters();

    // create board
    buildClusterColumns();
    // Fills the columns built just above; powerups are registered only after the board holds
    // clusters.
    populateExistingClusterColumns();
    registerActivatedPowerups();
    mTimesGivenBonusCredits = 0;
    // Resets the credits given, then draws through getRandomNumber the move at which bonus credits
    // may begin, bounded by 1 and the round's starting move count.
    mWhenToStartGivingBonusCredits = getRandomNumber(1, mLastDragsLeft);
    
    // Input is enabled only once the board is complete.
    allowUserInteraction(true);
    isGameOverMode = false;
  }
  
  /// <summary>
  /// Frees the highscore row texts, then loads the scene at build index 1.
  /// </summary>
  void GotoMainMenu() {
    cleanupMemory();
    Application.LoadLevel(1);
  }
    
  /**
   * Should clean up memory at end of game
   */
  private void cleanupMemory() {
    // Each drawn row hands its text objects back through getBackMemoryFromScreenText; the null
    // checks skip rows whose lists were never created.
    if (mFirstScoreCharacters != null) {
      getBackMemoryFromScreenText(mFirstScoreCharacters);
    }

    if (mSecondScoreCharacters != null) {
      getBackMemoryFromScreenText(mSecondScoreCharacters);
    }

    if (mThirdScoreCharacters != null) {
      getBackMemoryFromScreenText(mThirdScoreCharacters);
    }

    if (mFourthScoreCharacters != null) {
      getBackMemoryFromScreenText(mFourthScoreCharacters);
    }

    if (mFifthScoreCharacters != null) {
      getBackMemoryFromScreenText(mFifthScoreCharacters);
    }
  }
  
  /// <summary>
  /// Reads up to five ranked slots. A slot counts only when both its score key and its date key
  /// exist. A missing slot is skipped while later ones still load, so the list may hold fewer than
  /// five entries.
  /// </summary>
  void loadHighscores() {
    Highscore tempHighscore = null;
    if (PlayerPrefs.HasKey("firstScore") && PlayerPrefs.HasKey("firstDate")) {
      tempHighscore = new Highscore(PlayerPrefs.GetInt("firstScore"), PlayerPrefs.GetString("firstDate"));
      list.Add(tempHighscore);
    }
    
    if (PlayerPrefs.HasKey("secondScore") && PlayerPrefs.HasKey("secondDate")) {
      tempHighscore = new Highscore(PlayerPrefs.GetInt("secondScore"), PlayerPrefs.GetString("secondDate"));
      list.Add(tempHighscore);
    }
    
    if (PlayerPrefs.HasKey("thirdScore") && PlayerPrefs.HasKey("thirdDate")) {
      tempHighscore = new Highscore(PlayerPrefs.GetInt("thirdScore"), PlayerPrefs.GetString("thirdDate"));
      list.Add(tempHighscore);
    }
    
    if (PlayerPrefs.HasKey("fourthScore") && PlayerPrefs.HasKey("fourthDate")) {
      tempHighscore = new Highscore(PlayerPrefs.GetInt("fourthScore"), PlayerPrefs.GetString("fourthDate"));
      list.Add(tempHighscore);
    }
    
    if (PlayerPrefs.HasKey("fifthScore") && PlayerPrefs.HasKey("fifthDate")) {
      tempHighscore = new Highscore(PlayerPrefs.GetInt("fifthScore"), PlayerPrefs.GetString("fifthDate"));
      list.Add(tempHighscore);
    }
  }
  
  /// <summary>
  /// Writes the first min(5, count) entries into the slots of the same rank, then flushes. Slots
  /// past the list's length are left untouched, and entries after the fifth are never stored; with
  /// seven entries, only ranks one to five are written.
  /// </summary>
  void SaveHighscores() {
    if(list.Count > 0) {
      if(list.Count > 4) {
        PlayerPrefs.SetInt("firstScore", list[0].getScore());
        PlayerPrefs.SetString("firstDate", list[0].getDate());
        PlayerPrefs.SetInt("secondScore", list[1].getScore());
        PlayerPrefs.SetString("secondDate", list[1].getDate());
        PlayerPrefs.SetInt("thirdScore", list[2].getScore());
        PlayerPrefs.SetString("thirdDate", list[2].getDate());
        PlayerPrefs.SetInt("fourthScore", list[3].getScore());
        PlayerPrefs.SetString("fourthDate", list[3].getDate());
        PlayerPrefs.SetInt("fifthScore", list[4].getScore());
        PlayerPrefs.SetString("fifthDate", list[4].getDate());
      } else if(list.Count > 3) {
        PlayerPrefs.SetInt("firstScore", list[0].getScore());
        PlayerPrefs.SetString("firstDate", list[0].getDate());
        PlayerPrefs.SetInt("secondScore", list[1].getScore());
        PlayerPrefs.SetString("secondDate", list[1].getDate());
        PlayerPrefs.SetInt("thirdScore", list[2].getScore());
        PlayerPrefs.SetString("thirdDate", list[2].getDate());
        PlayerPrefs.SetInt("fourthScore", list[3].getScore());
        PlayerPrefs.SetString("fourthDate", list[3].getDate());
      } else if(list.Count > 2) {
        PlayerPrefs.SetInt("firstScore", list[0].getScore());
        PlayerPrefs.SetString("firstDate", list[0].getDate());
        PlayerPrefs.SetInt("secondScore", list[1].getScore());
        PlayerPrefs.SetString("secondDate", list[1].getDate());
        PlayerPrefs.SetInt("thirdScore", list[2].getScore());
        PlayerPrefs.SetString("thirdDate", list[2].getDate());
      } else if(list.Count > 1) {
        PlayerPrefs.SetInt("firstScore", list[0].getScore());
        PlayerPrefs.SetString("firstDate", list[0].getDate());
        PlayerPrefs.SetInt("secondScore", list[1].getScore());
        PlayerPrefs.SetString("secondDate", list[1].getDate());
      } else if(list.Count > 0) {
        Debug.Log("at least here!!!");
        PlayerPrefs.SetInt("firstScore", list[0].getScore());
        PlayerPrefs.SetString("firstDate", list[0].getDate());
      }
    }
    PlayerPrefs.Save();
  }



  /*
   *
   *Getting around in clusters and creating more clusters
   *
   */

  void testBlackHoleExplosion() {
    // cluster pointing in the middle
    int colIndex = 1;
    // Fixed at column 1, row 1, so the board needs at least two columns. The explosion runs only
    // when the cluster there is available.
    int rowIndex = 1;
    GameObject column = mClusterColumns[colIndex];
    ClusterColumnScript clusterColumnScript = (ClusterColumnScript) column.GetComponent("ClusterColumnScript");
    GameObject cluster =  clusterColumnScript.getClusterAtHeightIndex(rowIndex);
    if (cluster != null) {
      ClusterBlockScript clusterBlockScript = (ClusterBlockScript) cluster.GetComponent("ClusterBlockScript");
      if (clusterBlockScript != null && clusterBlockScript.getCurrentState() == ClusterBlockScript.STATE_AVAILABLE) {
        createBlackHoleExplosion(clusterBlockScript);
      }
    }
  }
  
  /// <summary>
  /// Runs both lane scans for every row into one list. The row count comes from the first column
  /// and is used for every row index scanned.
  /// </summary>
  public List<IconMatch> findHorizontalIconMatches() {
    List<IconMatch> foundMatches = new List<IconMatch>();
    GameObject column = mClusterColumns[0];
    ClusterColumnScript clusterColumnScript = (ClusterColumnScript) column.GetComponent("ClusterColumnScript");
    for(int i = 0; i < clusterColumnScript.getHowManyRowsColumnHas(); i++) {
      investigateBottomSideOfSimClusterRow(i, foundMatches);
      investigateTopSideOfSimClusterRow(i, foundMatches);
    }
    return foundMatches;
  }

  /// <summary>
  /// Walks one row from left to right along its upper lane, reading each cluster's top-left icon
  /// and then its top-right one, and records every run of three or more matching icons. Icons for
  /// which isMultiMatchingIconType is true match anything. howManyIconsGotMatch counts icons, not
  /// clusters. firstMatchedCluster is the column where the run starts, and type says whether it
  /// starts on that column's left icon (0) or right icon (1).
  /// </summary>
  void investigateTopSideOfSimClusterRow(int rowNumber, List<IconMatch> foundMatches) {
    int howManyIconsGotMatch = 0;
    string currentIconName = string.Empty;
    int firstMatchedCluster = 0;
    int type = 0; // 0 = left, 1 = right
    GameObject column = null;
    ClusterColumnScript clusterColumnScript = null;
    ClusterBlockScript clusterBlockScript = null;
    // Holds the last icon read, so a restart can tell whether that icon, if multi-matching, also
    // belongs to the new run.
    string lastIconName = string.Empty;
    
    // go through all columns at given height
    for(int i = 0; i < mClusterColumns.Length; i++) {
      column = mClusterColumns[i];
      clusterColumnScript = (ClusterColumnScript) column.GetComponent("ClusterColumnScript");
      if (clusterColumnScript != null) {
        GameObject cluster =  clusterColumnScript.getClusterAtHeightIndex(rowNumber);
        if (cluster != null) {
          clusterBlockScript = (ClusterBlockScript) cluster.GetComponent("ClusterBlockScript");
          if (clusterBlockScript != null && clusterBlockScript.getCurrentState() == ClusterBlockScript.STATE_AVAILABLE) {
            // start with empty current icon name and investigate left top icon from current cluster
            if (currentIconName == string.Empty) {
              // try left icon first, otherwise try right icon
              currentIconName = clusterBlockScript.getCurrentTopLeftIconString();
              // Run start: the left icon is taken first, and then the right icon of the same
              // cluster is checked against it.
              firstMatchedCluster = i;
              howManyIconsGotMatch = 1;
              type = 0;
              if (isMultiMatchingIconType(currentIconName)) {
                  
                  // Left icon multi-matching: both icons count and the run takes the right icon's
                  // name.
                  howManyIconsGotMatch = 2;
                  currentIconName = clusterBlockScript.getCurrentTopRightIconString();
                  lastIconName = clusterBlockScript.getCurrentTopRightIconString();
              } else if (isMultiMatchingIconType(currentIconName) == false && isMultiMatchingIconType(clusterBlockScript.getCurrentTopRightIconString())) {
                // Right icon multi-matching: both icons count and the left icon's name is kept.
                howManyIconsGotMatch = 2;
                currentIconName = clusterBlockScript.getCurrentTopLeftIconString();
                lastIconName = clusterBlockScript.getCurrentTopRightIconString();
              } else if (currentIconName == clusterBlockScript.getCurrentTopRightIconString()) {
                howManyIconsGotMatch = 2;
                lastIconName = clusterBlockScript.getCurrentTopRightIconString();
                
              } else {
                // The two icons differ, so the run restarts at the right icon with type 1. Example
                // on a row of at least three columns: A,B then B,B then C. The run starts as B at
                // column 0 with type 1 and reaches 3 over column 1, and C records a 3-icon match
                // named B from column 0.
                firstMatchedCluster = i;
                howManyIconsGotMatch = 1;
                currentIconName = clusterBlockScript.getCurrentTopRightIconString();
                type = 1;
                lastIconName = clusterBlockScript.getCurrentTopRightIconString();
              }
            } else {
              // Continuing run: the left icon is checked first. If the run so far holds only
              // multi-matching icons, it takes this icon's name.
              if (isMultiMatchingIconType(currentIconName)) {
                howManyIconsGotMatch++;
                  currentIconName = clusterBlockScript.getCurrentTopLeftIconString();
                  lastIconName = clusterBlockScript.getCurrentTopLeftIconString();
              } else if (currentIconName == clusterBlockScript.getCurrentTopLeftIconString() || isMultiMatchingIconType(clusterBlockScript.getCurrentTopLeftIconString())) {
                howManyIconsGotMatch++;
                  lastIconName = clusterBlockScript.getCurrentTopLeftIconString();
              } else {
                // end matching, create IconMatch object
                if (howManyIconsGotMatch >= 3) {
                  // A run broken at a left icon is recorded only if it reached three icons.
                  IconMatch iconMatch = new IconMatch(IconMatch.HORIZONTAL_MATCH, firstMatchedCluster, rowNumber, howManyIconsGotMatch, type, IconMatch.UPPER_LANE, currentIconName);
                  foundMatches.Add(iconMatch);
                }
                // start new matching search
                if (isMultiMatchingIconType(lastIconName)) {
                  firstMatchedCluster = i-1;
                  type = 1;
                  howManyIconsGotMatch = 2;
                } else {
                  firstMatchedCluster = i;
                  type = 0;
                  howManyIconsGotMatch = 1;
                }
                currentIconName = clusterBlockScript.getCurrentTopLeftIconString();
                lastIconName = clusterBlockScript.getCurrentTopLeftIconString();
              }
              // The right icon of the same cluster is checked the same way. A match on the last
              // column records the run there, because no later column can close it.
              if (isMultiMatchingIconType(currentIconName)) {
                howManyIconsGotMatch++;
                  currentIconName = clusterBlockScript.getCurrentTopRightIconString();
                  lastIconName = clusterBlockScript.getCurrentTopRightIconString();
                // investigate if at the end
                if (i == mClusterColumns.Length-1) {
                  if (howManyIconsGotMatch >= 3) {
                    IconMatch iconMatch = new IconMatch(IconMatch.HORIZONTAL_MATCH, firstMatchedCluster, rowNumber, howManyIconsGotMatch, type, IconMatch.UPPER_LANE, currentIconName);
                    foundMatches.Add(iconMatch);
                  }
                }
              } else if (currentIconName == clusterBlockScript.getCurrentTopRightIconString() || isMultiMatchingIconType(clusterBlockScript.getCurrentTopRightIconString())) {
                howManyIconsGotMatch++;
                  lastIconName = clusterBlockScript.getCurrentTopRightIconString();
                // investigate if at the end
                if (i == mClusterColumns.Length-1) {
                  if (howManyIconsGotMatch >= 3) {
                    IconMatch iconMatch = new IconMatch(IconMatch.HORIZONTAL_MATCH, firstMatchedCluster, rowNumber, howManyIconsGotMatch, type, IconMatch.UPPER_LANE, currentIconName);
                    foundMatches.Add(iconMatch);
                  }
                }
              } else {
                // end matching, create IconMatch object
                if (howManyIconsGotMatch >= 3) {
                  IconMatch iconMatch = new IconMatch(IconMatch.HORIZONTAL_MATCH, firstMatchedCluster, rowNumber, howManyIconsGotMatch, type, IconMatch.UPPER_LANE, currentIconName);
                  foundMatches.Add(iconMatch);
                }
                // start new matching search
                if (isMultiMatchingIconType(lastIconName)) {
                  firstMatchedCluster = i;
                  type = 0;
                  howManyIconsGotMatch = 2;
                } else {
                  firstMatchedCluster = i;
                  type = 1;
                  howManyIconsGotMatch = 1;
                }
                currentIconName = clusterBlockScript.getCurrentTopRightIconString();
                lastIconName = clusterBlockScript.getCurrentTopRightIconString();
              }
            }
          } else {
            // An unavailable cluster here, or an empty slot below, clears the run, so the next
            // available cluster starts a new one and no match spans the gap.
            currentIconName = string.Empty;
            howManyIconsGotMatch = 0;
            type = 0;
          }
        } else {
          currentIconName = string.Empty;
          howManyIconsGotMatch = 0;
          type = 0;
        }
      }
    }
  }

  /*
   * *******************************************
   * Vertical matches
   * *******************************************
   */

  public List<IconMatch> findVerticalIconMatches() {
    // The left and right side scans of every column add to this one shared list.
    List<IconMatch> foundMatches = new List<IconMatch>();

    // go through each column
    GameObject column = mClusterColumns[0];
    ClusterColumnScript clusterColumnScript = (ClusterColumnScript) column.GetComponent("ClusterColumnScript");

    for(int col = 0; col < mClusterColumns.Length; col++) {
      investigateLeftSideOfSimClusterColumn(col, foundMatches);
      investigateRightSideOfSimClusterColumn(col, foundMatches);
    }
    return foundMatches;
  }

  /// <summary>
  /// Returns true only when the column array exists and every slot up to each column's row count
  /// holds a cluster that is in STATE_AVAILABLE or has no ClusterBlockScript. A null array gives
  /// false and an empty array gives true. The first empty slot or busy cluster ends both loops with
  /// false.
  /// </summary>
  bool areAllClustersFallenDownAvailable() {
    bool toReturn = false;
    
    if (mClusterColumns != null) {
      toReturn = true;
      for(int i = 0; i < mClusterColumns.Length; i++) {
        // null check for each column as well, and each cluster in each column
        GameObject column = mClusterColumns[i];
        ClusterColumnScript clusterColumnScript = (ClusterColumnScript) column.GetComponent("ClusterColumnScript");
        for(int j = 0; j < clusterColumnScript.getHowManyRowsColumnHas(); j++) {
          GameObject cluster =  clusterColumnScript.getClusterAtHeightIndex(j);
          if (cluster != null) {
            ClusterBlockScript clusterBlockScript = (ClusterBlockScript) cluster.GetComponent("ClusterBlockScript");
            if (clusterBlockScript != null && clusterBlockScript.getCurrentState() != ClusterBlockScript.STATE_AVAILABLE) {
              toReturn = false;
              break;
            }
          } else {
            toReturn = false;
            break;
          }
        }
        
        if (toReturn == false) {
          break;
        }
      }
    }
    
    return toReturn;
  }





  /*
   *
   * EXTRA METODS FOR NICER DESIGN. Change level icon etc.
   *
   */

  private void moveDownLevelNameOnGameOverScreen(bool moveDown) {
    // Looks the badge up by name on every call, and GameObject.Find sees only active objects, so
    // an active object named levelBadge must be in the scene. Moving down puts it at y 7.0 on the
    // text sorting layer; moving up restores y 9.84534 on the level layer.
    if (moveDown == true) {
      GameObject.Find("levelBadge").gameObject.renderer.sortingLayerName = "TextSortingLayer";
      GameObject.Find("levelBadge").gameObject.transform.position = new Vector3(3.082064f, 7.0f, 0);
    } else {
      GameObject.Find("levelBadge").gameObject.renderer.sortingLayerName = "LevelLayer";
      GameObject.Find("levelBadge").gameObject.transform.position = new Vector3(3.082064f, 9.84534f, 0);
    }
  }

  /// <summary>
  /// Maps a zero-based level index to a sprite path under Resources, for example 9 to
  /// "Levels/level10". Index 24 and anything outside 0 to 24, negatives included, give the last
  /// badge, level25.
  /// </summary>
  string getNameOfNewLevelIcon(int zeroBasedLevelNumber) {
    string toReturn = null;
    if (zeroBasedLevelNumber == 0) {
      toReturn = "Levels/level01";
    } else if (zeroBasedLevelNumber == 1) {
      toReturn = "Levels/level02";
    } else if (zeroBasedLevelNumber == 2) {
      toReturn = "Levels/level03";
    } else if (zeroBasedLevelNumber == 3) {
      toReturn = "Levels/level04";
    } else if (zeroBasedLevelNumber == 4) {
      toReturn = "Levels/level05";
    } else if (zeroBasedLevelNumber == 5) {
      toReturn = "Levels/level06";
    } else if (zeroBasedLevelNumber == 6) {
      toReturn = "Levels/level07";
    } else if (zeroBasedLevelNumber == 7) {
      toReturn = "Levels/level08";
    } else if (zeroBasedLevelNumber == 8) {
      toReturn = "Levels/level09";
    } else if (zeroBasedLevelNumber == 9) {
      toReturn = "Levels/level10";
    } else if (zeroBasedLevelNumber == 10) {
      toReturn = "Levels/level11";
    } else if (zeroBasedLevelNumber == 11) {
      toReturn = "Levels/level12";
    } else if (zeroBasedLevelNumber == 12) {
      toReturn = "Levels/level13";
    } else if (zeroBasedLevelNumber == 13) {
      toReturn = "Levels/level14";
    } else if (zeroBasedLevelNumber == 14) {
      toReturn = "Levels/level15";
    } else if (zeroBasedLevelNumber == 15) {
      toReturn = "Levels/level16";
    } else if (zeroBasedLevelNumber == 16) {
      toReturn = "Levels/level17";
    } else if (zeroBasedLevelNumber == 17) {
      toReturn = "Levels/level18";
    } else if (zeroBasedLevelNumber == 18) {
      toReturn = "Levels/level19";
    } else if (zeroBasedLevelNumber == 19) {
      toReturn = "Levels/level20";
    } else if (zeroBasedLevelNumber == 20) {
      toReturn = "Levels/level21";
    } else if (zeroBasedLevelNumber == 21) {
      toReturn = "Levels/level22";
    } else if (zeroBasedLevelNumber == 22) {
      toReturn = "Levels/level23";
    } else if (zeroBasedLevelNumber == 23) {
      toReturn = "Levels/level24";
    } else if (zeroBasedLevelNumber == 24) {
      toReturn = "Levels/level25";
    } else {
      toReturn = "Levels/level25";
    }
    return toReturn;
  }

  void changeLevelIcon(string iconName) {
    // Resources.Load returns null when no sprite exists at the path, and that null is assigned as
    // the sprite. mLevelBadge must carry a SpriteRenderer.
    mLevelBadge.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite >(iconName);
  }
}
