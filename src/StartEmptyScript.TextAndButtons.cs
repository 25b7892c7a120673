/*
 * Supplies glyph lookup tables and redraws the score and moves-left text, then wires up and
 * toggles the scene's buttons, images and powerup slots. A one-character string maps to a Clear*
 * prefab name, whose width and vertical offset come from two parallel lookup chains. Score and
 * moves text is redrawn by destroying the previous glyph objects and storing the list that
 * showTextOnScreen or showMovesTextOnScreen returns. The connect methods locate scene objects by
 * name and hand this script to their button components, and some then hide them; the show and hide
 * methods toggle them during pause, game over and Facebook flows. Pause and continue share
 * mGameIsPaused, the static ClusterBlockScript.gameIsPaused and the remembered match-marker
 * states, and level thresholds grow by half each level.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public partial class StartEmptyScript : MonoBehaviour
{
    /// <summary>
    /// Returns the horizontal width, in world units, for a glyph prefab name. Two families are
    /// listed: Char* digits at 0.12 to 0.16 and Clear* glyphs at 0.80 to 0.95, so the two families
    /// differ in spacing by roughly six times. Any name not listed yields 0, including null from
    /// convertCharacterIntoPrefabName and the Char punctuation names.
    /// </summary>
    private float getPrefabWorldCoordinateWidth(string prefabName)
    {
        float width = 0.0f;

        if (prefabName == "Char0")
        {
            width = 0.12f;
        }
        else if (prefabName == "Char1")
        {
            width = 0.12f;
        }
        else if (prefabName == "Char2")
        {
            width = 0.14f;
        }
        else if (prefabName == "Char3")
        {
            width = 0.14f;
        }
        else if (prefabName == "Char4")
        {
            width = 0.16f;
        }
        else if (prefabName == "Char5")
        {
            width = 0.15f;
        }
        else if (prefabName == "Char6")
        {
            width = 0.15f;
        }
        else if (prefabName == "Char7")
        {
            width = 0.14f;
        }
        else if (prefabName == "Char8")
        {
            width = 0.15f;
        }
        else if (prefabName == "Char9")
        {
            width = 0.15f;
        }


        else if (prefabName == "Clear0")
        {
            width = 0.86f;
        }
        else if (prefabName == "Clear1")
        {
            width = 0.80f;
        }
        else if (prefabName == "Clear2")
        {
            width = 0.86f;
        }
        else if (prefabName == "Clear3")
        {
            width = 0.86f;
        }
        else if (prefabName == "Clear4")
        {
            width = 0.95f;
        }
        else if (prefabName == "Clear5")
        {
            width = 0.84f;
        }
        else if (prefabName == "Clear6")
        {
            width = 0.86f;
        }
        else if (prefabName == "Clear7")
        {
            width = 0.82f;
        }
        else if (prefabName == "Clear8")
        {
            width = 0.86f;
        }
        else if (prefabName == "Clear9")
        {
            width = 0.86f;
        }
        else if (prefabName == "ClearComma")
        {
            width = 0.86f;
        }
        else if (prefabName == "ClearSlash")
        {
            width = 0.86f;
        }
        else if (prefabName == "ClearLine")
        {
            width = 0.86f;
        }
        else if (prefabName == "ClearColon")
        {
            width = 0.86f;
        }
        else if (prefabName == "ClearOpeningPar")
        {
            width = 0.86f;
        }
        else if (prefabName == "ClearClosingPar")
        {
            width = 0.86f;
        }
        return width;
    }

    //Sometimes we need to compensate the fact that some characters are placed visually below the middle line of a character cell.
    //For example comma (,) should be placed one some pixel upwards compared to the number that has different height (for example "9")
    //In normal dot matrix character set height compensation is not needed but for our clear background matrix it is needed
    private float getHeightCompensation(string prefabName)
    {
        // Starts at 0, which is what any unlisted or null name returns. Among the Clear* names
        // only ClearComma has an entry (-0.49). In the Char* family only 0, 4, 8 and the comma are
        // non-zero.
        float heightCompensation = 0.0f;

        if (prefabName == "Char0")
        {
            heightCompensation = -0.0005f;
        }
        else if (prefabName == "Char1")
        {
            heightCompensation = 0.0f;
        }
        else if (prefabName == "Char2")
        {
            heightCompensation = 0.0f;
        }
        else if (prefabName == "Char3")
        {
            heightCompensation = 0.0f;
        }
        else if (prefabName == "Char4")
        {
            heightCompensation = -0.002f;
        }
        else if (prefabName == "Char5")
        {
            heightCompensation = 0.0f;
        }
        else if (prefabName == "Char6")
        {
            heightCompensation = 0.0f;
        }
        else if (prefabName == "Char7")
        {
            heightCompensation = 0.0f;
        }
        else if (prefabName == "Char8")
        {
            heightCompensation = -0.002f;
        }
        else if (prefabName == "Char9")
        {
            heightCompensation = 0.0f;
        }
        else if (prefabName == "CharComma")
        {
            heightCompensation = -0.09f;
        }
        else if (prefabName == "ClearComma")
        {
            heightCompensation = -0.49f;
        }
        else if (prefabName == "CharSlash")
        {
            heightCompensation = 0.0f;
        }
        else if (prefabName == "CharLine")
        {
            heightCompensation = 0.0f;
        }
        else if (prefabName == "CharColon")
        {
            heightCompensation = 0.0f;
        }
        else if (prefabName == "CharOpeningPar")
        {
            heightCompensation = 0.0f;
        }
        else if (prefabName == "CharClosingPar")
        {
            heightCompensation = 0.0f;
        }
        return heightCompensation;

    }

    /// <summary>
    /// Maps a one-character string to its Clear* prefab name for the digits 0 to 9 and the
    /// characters , - / : ( ). Any other input returns null, and the two lookups above answer null
    /// with 0. That covers letters, space, multi-character strings and null. Example: "-" gives
    /// "ClearLine", which is 0.86 wide with no height offset.
    /// </summary>
    private string convertCharacterIntoPrefabName(string prefabChar)
    {
        string prefab = null;

        if (prefabChar == "0")
        {
            prefab = "Clear0";

        }
        else if (prefabChar == "1")
        {
            prefab = "Clear1";
        }
        else if (prefabChar == "2")
        {
            prefab = "Clear2";
        }
        else if (prefabChar == "3")
        {
            prefab = "Clear3";
        }
        else if (prefabChar == "4")
        {
            prefab = "Clear4";
        }
        else if (prefabChar == "5")
        {
            prefab = "Clear5";
        }
        else if (prefabChar == "6")
        {
            prefab = "Clear6";
        }
        else if (prefabChar == "7")
        {
            prefab = "Clear7";
        }
        else if (prefabChar == "8")
        {
            prefab = "Clear8";
        }
        else if (prefabChar == "9")
        {
            prefab = "Clear9";
        }
        else if (prefabChar == ",")
        {
            prefab = "ClearComma";
        }
        else if (prefabChar == "-")
        {
            prefab = "ClearLine";
        }
        else if (prefabChar == "/")
        {
            prefab = "ClearSlash";
        }
        else if (prefabChar == ":")
        {
            prefab = "ClearColon";
        }
        else if (prefabChar == "(")
        {
            prefab = "ClearOpeningPar";
        }
        else if (prefabChar == ")")
        {
            prefab = "ClearClosingPar";
        }
        return prefab;

    }

    /// <summary>
    /// Destroys every glyph GameObject in the list and then empties it so the caller's list can be
    /// refilled. Unity defers the actual destruction until after the current Update loop, but
    /// clearing the list drops the references at once. The list must not be null, and both callers
    /// check that first.
    /// </summary>
    public void getBackMemoryFromScreenText(List<GameObject> listOfScreenCharactersToGetBackMemoryFrom)
    {
        for (int i = 0; i < listOfScreenCharactersToGetBackMemoryFrom.Count; i++)
        {
            Destroy(listOfScreenCharactersToGetBackMemoryFrom[i]);
        }
        listOfScreenCharactersToGetBackMemoryFrom.Clear();
    }

    /// <summary>
    /// Rebuilds the score text from scratch on each call. The old glyph objects are destroyed first
    /// so repeated redraws do not stack copies on screen. The list returned by showTextOnScreen
    /// then becomes the set to destroy next time.
    /// </summary>
    private void drawGameScore()
    {
        if (mScoreCharacters != null && mScoreCharacters.Count > 0)
        {
            getBackMemoryFromScreenText(mScoreCharacters);
        }
        mScoreCharacters = showTextOnScreen(scorePosX, scorePosY, mScore.ToString(), "right", true, scoreTextScale);
    }

    private void drawHowManyAllowedMovesAreLeft()
    {
        if (mMovesLeftCharacters != null && mMovesLeftCharacters.Count > 0)
        {
            getBackMemoryFromScreenText(mMovesLeftCharacters);
        }

        // Picks a horizontal nudge from the size of the remaining-moves count. Example: 150 gives
        // 0, 45 gives movesLeft2DigitCompensation, 15 gives movesLeft1DigitCompensation + 0.17,
        // and 7 gives movesLeft1DigitCompensation. Zero and negatives fall into the last branch,
        // so every integer gets one of the four values.
        if (getRemainingNumberOfDrags() >= 100)
        {
            mMovesLeftXCompensation = 0.0f;

        }
        else if (getRemainingNumberOfDrags() <= 99 && getRemainingNumberOfDrags() >= 20)
        {
            mMovesLeftXCompensation = movesLeft2DigitCompensation;
        }
        else if (getRemainingNumberOfDrags() <= 19 && getRemainingNumberOfDrags() >= 10)
        {
            mMovesLeftXCompensation = movesLeft1DigitCompensation + 0.17f;
        }
        else if (getRemainingNumberOfDrags() <= 9)
        {
            mMovesLeftXCompensation = movesLeft1DigitCompensation;
        }



        // The count is turned into a string by concatenating it with "". It is drawn at movesPosX
        // shifted by the chosen compensation.
        mMovesLeftCharacters = showMovesTextOnScreen(movesPosX + mMovesLeftXCompensation, movesPosY, getRemainingNumberOfDrags() + "", "right", true, movesLeftScale);
    }

    /// <summary>
    /// Loads the texture backgroundN, for N from 1 to 25, from the Resources folder and shows it on
    /// mGameBackgroundImage. Any number outside 1 to 25 leaves the current background unchanged.
    /// </summary>
    private void buildBackground(int backgroundNumber)
    {

        if (backgroundNumber >= 1 && backgroundNumber <= 25)
        { //in free game there is total 25 levels
            string backgroundName = null;

            backgroundName = "backgroundImages/background" + backgroundNumber;

            Texture2D backgroundTexture = Resources.Load(backgroundName) as Texture2D;
            Sprite newSprite = new Sprite();
            // The sprite uses a 1024 by 800 pixel rectangle starting at the texture's origin, a
            // (0,0) pivot and 100 pixels per unit. That makes it 10.24 by 8 world units, with its
            // bottom-left corner at the transform position. Sprite.Create needs the texture to be
            // at least that large.
            newSprite = Sprite.Create(backgroundTexture, new Rect(0, 0, 1024, 800), new Vector2(0, 0), 100);

            GameObject emptyObjectToHoldSpriteRenderer = new GameObject();

            SpriteRenderer newSpriteRenderer = mGameBackgroundImage.GetComponent<SpriteRenderer>();
            newSpriteRenderer.sprite = newSprite;

            // With the 2.12 scale the image covers about 21.71 by 16.96 units, from (-7.9, -4) to
            // about (13.81, 12.96).
            mGameBackgroundImage.transform.position = new Vector3(-7.9f, -4f, 0f);
            float scaleSize = 2.12f;
            mGameBackgroundImage.transform.localScale = new Vector3(scaleSize, scaleSize, 0.0f);
            mGameBackgroundImage.SetActive(true);
        }


    }

    /// <summary>
    /// Raises mNumberOfDrag by the given amount with no upper bound, and a negative argument lowers
    /// it.
    /// </summary>
    public void addExtraMoves(int howManyExtraMovesToAdd)
    {
        mNumberOfDrag += howManyExtraMovesToAdd;
    }

    /// <summary>
    /// Reads which powerup the player placed in each of two slots from PlayerPrefs and turns on the
    /// matching button sprite and flag. Both buttons and all sixteen flags are reset first, so only
    /// the stored choices end up active. A missing key returns an empty string, which matches no
    /// branch and leaves that slot hidden. The slots are independent, so extra moves in both slots
    /// adds 10 moves, and each call adds them again. Requires connectPowerups to have run.
    /// </summary>
    private void registerActivatedPowerups()
    {
        mLeftPowerup.SetActive(false);
        mRightPowerup.SetActive(false);

        leftPowerupExtraMoves = false;
        leftPowerupHighlighter = false;
        leftPowerupSolidClusters = false;
        leftPowerupDoubleSmall = false;
        leftPowerupDiversity = false;
        leftPowerupDoubleBig = false;
        leftPowerupSpecialScore = false;
        leftPowerupEndBonus = false;

        rightPowerupExtraMoves = false;
        rightPowerupHighlighter = false;
        rightPowerupSolidClusters = false;
        rightPowerupDoubleSmall = false;
        rightPowerupDiversity = false;
        rightPowerupDoubleBig = false;
        rightPowerupSpecialScore = false;
        rightPowerupEndBonus = false;

        String leftPowerupZone = PlayerPrefs.GetString("leftPowerupZone");
        String leftPowerupName = null;

        // Zone strings are compared exactly, and the highlighter is spelled "powerupHighligher",
        // so the stored value must use that same spelling.
        if (leftPowerupZone == "powerupExtraMoves")
        {

            mLeftPowerup.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("powerup/powerupbuttonextramove");
            mLeftPowerup.SetActive(true);
            leftPowerupName = "extraMoves";
            // Extra moves is the only powerup that changes game state in this method. The other
            // powerups only set their flag here.
            addExtraMoves(5);
            leftPowerupExtraMoves = true;
        }
        else if (leftPowerupZone == "powerupHighligher")
        {
            mLeftPowerup.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("powerup/powerupbuttonhighlighter");
            mLeftPowerup.SetActive(true);
            leftPowerupName = "highlighter";
            leftPowerupHighlighter = true;
        }
        else if (leftPowerupZone == "powerupSolidClusters")
        {
            mLeftPowerup.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("powerup/powerupbuttonsolidcluster");
            mLeftPowerup.SetActive(true);
            leftPowerupName = "solidClusters";
            leftPowerupSolidClusters = true;
        }
        else if (leftPowerupZone == "powerupDoubleSmall")
        {
            mLeftPowerup.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("powerup/powerupbuttondoublesmal");
            mLeftPowerup.SetActive(true);
            leftPowerupName = "doubleSmall";
            leftPowerupDoubleSmall = true;
        }
        else if (leftPowerupZone == "powerupDiversity")
        {
            mLeftPowerup.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("powerup/powerupbuttondiversity");
            mLeftPowerup.SetActive(true);
            leftPowerupName = "diversity";
            leftPowerupDiversity = true;
        }
        else if (leftPowerupZone == "powerupDoubleBig")
        {
            mLeftPowerup.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("powerup/powerupbuttondoublebig");
            mLeftPowerup.SetActive(true);
            leftPowerupName = "doubleBig";
            leftPowerupDoubleBig = true;
        }
        else if (leftPowerupZone == "powerupSpecialScore")
        {
            mLeftPowerup.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("powerup/powerupbuttonspecial");
            mLeftPowerup.SetActive(true);
            leftPowerupName = "specialScore";
            leftPowerupSpecialScore = true;
        }
        else if (leftPowerupZone == "powerupEndBonus")
        {
            mLeftPowerup.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("powerup/powerupbuttonendbonus");
            mLeftPowerup.SetActive(true);
            leftPowerupName = "endBonus";
            leftPowerupEndBonus = true;
        }
            

        // The right slot repeats the left slot's mapping with its own PlayerPrefs key, button and
        // flags.
        String rightPowerupZone = PlayerPrefs.GetString("rightPowerupZone");
        String rightPowerupName = null;

        if (rightPowerupZone == "powerupExtraMoves")
        {
            mRightPowerup.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("powerup/powerupbuttonextramove");
            mRightPowerup.SetActive(true);
            rightPowerupName = "extraMoves";
            addExtraMoves(5);
            rightPowerupExtraMoves = true;

        }
        else if (rightPowerupZone == "powerupHighligher")
        {
            mRightPowerup.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("powerup/powerupbuttonhighlighter");
            mRightPowerup.SetActive(true);
            rightPowerupName = "highlighter";
            rightPowerupHighlighter = true;
        }
        else if (rightPowerupZone == "powerupSolidClusters")
        {
            mRightPowerup.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("powerup/powerupbuttonsolidcluster");
            mRightPowerup.SetActive(true);
            rightPowerupName = "solidClusters";
            rightPowerupSolidClusters = true;
        }
        else if (rightPowerupZone == "powerupDoubleSmall")
        {
            mRightPowerup.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("powerup/powerupbuttondoublesmal");
            mRightPowerup.SetActive(true);
            rightPowerupName = "doubleSmall";
            rightPowerupDoubleSmall = true;
        }
        else if (rightPowerupZone == "powerupDiversity")
        {
            mRightPowerup.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("powerup/powerupbuttondiversity");
            mRightPowerup.SetActive(true);
            rightPowerupName = "diversity";
            rightPowerupDiversity = true;
        }
        else if (rightPowerupZone == "powerupDoubleBig")
        {
            mRightPowerup.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("powerup/powerupbuttondoublebig");
            mRightPowerup.SetActive(true);
            rightPowerupName = "doubleBig";
            rightPowerupDoubleBig = true;
        }
        else if (rightPowerupZone == "powerupSpecialScore")
        {
            mRightPowerup.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("powerup/powerupbuttonspecial");
            mRightPowerup.SetActive(true);
            rightPowerupName = "specialScore";
            rightPowerupSpecialScore = true;
        }
        else if (rightPowerupZone == "powerupEndBonus")
        {
            mRightPowerup.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("powerup/powerupbuttonendbonus");
            mRightPowerup.SetActive(true);
            rightPowerupName = "endBonus";
            rightPowerupEndBonus = true;
        }

    }

    /// <summary>
    /// Must run before registerActivatedPowerups, which dereferences both fields. GameObject.Find
    /// returns only active objects, so both powerup objects must be active when this runs. A
    /// missing one makes the .gameObject access throw.
    /// </summary>
    private void connectPowerups()
    {
        mLeftPowerup = GameObject.Find("leftPowerup").gameObject;
        mRightPowerup = GameObject.Find("rightPowerup").gameObject;
    }

    /// <summary>
    /// Moves to the first how-to-play page. It records the new swipe state and hides the pause
    /// menu, background and level badge so that only mHowToPlay1 is shown, at a fixed position.
    /// </summary>
    public void howToPlayButtonClicked()
    {
        mSwipeState = "howToPlayButtonClicked";
        playMenuClickEffect();
        hidePauseScreenButtons(true);
        mGameBackground.SetActive(false);
        mLevelBadge.SetActive(false);

        mHowToPlay1.SetActive(true);
        mHowToPlay1.transform.position = new Vector3(3.022839f, 4.030168f, 0f);
    }

    /// <summary>
    /// Both sound helpers play only while mSoundIsOn is true.
    /// </summary>
    public void playMenuClickEffect()
    {
        if (mSoundIsOn)
        {
            mMenuClick.Play();
        }
    }

    public void playLevelUpEffect()
    {
        if (mSoundIsOn)
        {
            mLevelUpSound.Play();
        }
    }

    //Invites all friends
    public void facebookInviteButtonClicked()
    {
        Debug.Log("Facebook invite button clicked!!!!!");

        playMenuClickEffect();

        // When already logged in, the invitations go out at once. Otherwise Login is asked for
        // three permissions, and the success callback checks LoggedIn again before acting. The
        // failure callback does nothing, so a declined login ends the action silently.
        if (FacebookManager.Instance.LoggedIn)
        {
            FacebookManager.Instance.SendInvitations("message", "title");
        }
        else
        {
            FacebookManager.Instance.Login("public_profile,user_friends,publish_actions", () =>
            {
                if (FacebookManager.Instance.LoggedIn)
                {
                    GameObject[] gobjects = GameObject.FindObjectsOfType<GameObject>();

                    foreach (GameObject go in gobjects)
                    {
                        // OnFacebookLogin is broadcast to every active GameObject and its
                        // children. DontRequireReceiver keeps objects without a handler from
                        // logging errors. Because children are also visited on their own, a child
                        // with a handler receives the message once for itself and once for each
                        // active ancestor.
                        go.BroadcastMessage("OnFacebookLogin", SendMessageOptions.DontRequireReceiver);
                    }

                    // After login the score is sent with false before the invitations go out, and
                    // the score button below uses the same sequence.
                    sendScoreToFacebook(false);

                    FacebookManager.Instance.SendInvitations("message", "title");
                }
            }, (string reason) =>
            {
                // login action not completed
            }
            );

        }
    }


    public void facebookScoreButtonClicked()
    {
        Debug.Log("Facebook score button clicked!!!!!");

        playMenuClickEffect();

        // Mirrors the invite flow but posts mScore instead of sending invitations. The post inside
        // the login callback reads mScore when the callback runs, not when the button was clicked.
        if (FacebookManager.Instance.LoggedIn)
        {
            FacebookManager.Instance.PostToWall(mScore);
        }
        else
        {

            FacebookManager.Instance.Login("public_profile,user_friends,publish_actions", () =>
            {
                if (FacebookManager.Instance.LoggedIn)
                {
                    GameObject[] gobjects = GameObject.FindObjectsOfType<GameObject>();

                    foreach (GameObject go in gobjects)
                    {
                        go.BroadcastMessage("OnFacebookLogin", SendMessageOptions.DontRequireReceiver);
                    }

                    sendScoreToFacebook(false);

                    FacebookManager.Instance.PostToWall(mScore);
                }
            }, (string reason) =>
            {
                // login action not completed
            }
            );


        }
    }


    /// <summary>
    /// The static ClusterBlockScript.gameIsPaused is cleared and isQuitPressed is set before
    /// GotoMainMenu runs. isGameOverMode is cleared only after GotoMainMenu returns.
    /// </summary>
    public void pauseQuitButtonClicked()
    {
        playMenuClickEffect();

        hidePauseScreenButtons(true);
        ClusterBlockScript.gameIsPaused = false;
        isQuitPressed = true;
        GotoMainMenu();

        isGameOverMode = false;
    }

    /// <summary>
    /// true hides and false shows the three pause-menu buttons (continue, quit and how to play).
    /// pauseButtonClicked sets the same three active directly.
    /// </summary>
    private void hidePauseScreenButtons(bool hideButtons)
    {
        if (hideButtons)
        {
            mPauseContinueButton.SetActive(false);
            mPauseQuitButton.SetActive(false);
            mPauseHowToPlayButton.SetActive(false);

        }
        else
        {
            mPauseContinueButton.SetActive(true);
            mPauseQuitButton.SetActive(true);
            mPauseHowToPlayButton.SetActive(true);
        }
    }

    /// <summary>
    /// Restores only the markers that hideAndRememberMatchMarkerStates recorded as visible, and
    /// markers that were hidden stay as they are. The two methods work as a pair, with the hide
    /// call first.
    /// </summary>
    private void showThoseMatchMarkersThatWereVisibleBeforePause()
    {
        if (mMatchMarker1VisibleBeforePause == true)
        {
            mMatchMarker1.SetActive(true);
        }
        if (mMatchMarker2VisibleBeforePause == true)
        {
            mMatchMarker2.SetActive(true);
        }
    }

    /// <summary>
    /// Undoes pauseButtonClicked. It hides the pause menu and shows the remembered markers and the
    /// clusters. It then clears both the instance flag and the static
    /// ClusterBlockScript.gameIsPaused and shows the pause button again.
    /// </summary>
    public void continueButtonClicked()
    {
        playMenuClickEffect();
        hidePauseScreenButtons(true);
        showThoseMatchMarkersThatWereVisibleBeforePause();
        showAllClusters(true);
        mGameIsPaused = false;
        ClusterBlockScript.gameIsPaused = false;
        showPauseButton(true);
    }

    /// <summary>
    /// Records each marker's activeSelf before hiding it. activeSelf is the object's own flag, so a
    /// marker that is active under an inactive parent still counts as visible and will be
    /// re-enabled.
    /// </summary>
    private void hideAndRememberMatchMarkerStates()
    {
        if (mMatchMarker1.activeSelf)
        {
            mMatchMarker1VisibleBeforePause = true;
            mMatchMarker1.SetActive(false);
        }
        else
        {
            mMatchMarker1VisibleBeforePause = false;
        }

        if (mMatchMarker2.activeSelf)
        {
            mMatchMarker2VisibleBeforePause = true;
            mMatchMarker2.SetActive(false);
        }
        else
        {
            mMatchMarker2VisibleBeforePause = false;
        }
    }

    /// <summary>
    /// The guard keeps a second click from repeating the pause steps. On a repeat, the markers
    /// would already be hidden and would be recorded as not visible, so continue would not bring
    /// them back.
    /// </summary>
    public void pauseButtonClicked()
    {
        if (!mGameIsPaused)
        {
            playMenuClickEffect();
            mGameIsPaused = true;
            ClusterBlockScript.gameIsPaused = true;
            showAllClusters(false);
            hideAndRememberMatchMarkerStates();

            mPauseContinueButton.SetActive(true);
            mPauseQuitButton.SetActive(true);
            mPauseHowToPlayButton.SetActive(true);

            showPauseButton(false);
        }
    }

    private void showPauseButton(bool showPause)
    {
        if (showPause)
        {
            mPauseButton.SetActive(true);
        } else
        {
            mPauseButton.SetActive(false);
        }
    }

    /// <summary>
    /// Each connect method finds its object by name and gives that object's script this instance
    /// through connectStartEmptyScript. Find sees only active objects, and a missing object or
    /// component makes the call throw, so these must run while the buttons are active in the scene.
    /// </summary>
    private void connectHowToPlayButton()
    {
        mPauseHowToPlayButton = GameObject.Find("pauseHowToPlayButton").gameObject;
        HowToPlayScript newObjectScript = (HowToPlayScript)mPauseHowToPlayButton.GetComponent(typeof(HowToPlayScript));
        newObjectScript.connectStartEmptyScript(this);
    }

    private void connectPauseQuitButton()
    {
        mPauseQuitButton = GameObject.Find("pauseQuitButton").gameObject;
        PauseQuitScript newObjectScript = (PauseQuitScript)mPauseQuitButton.GetComponent(typeof(PauseQuitScript));
        newObjectScript.connectStartEmptyScript(this);
    }

    private void connectContinueButton()
    {
        mPauseContinueButton = GameObject.Find("pauseContinueButton").gameObject;
        ContinueScript newObjectScript = (ContinueScript)mPauseContinueButton.GetComponent(typeof(ContinueScript));
        newObjectScript.connectStartEmptyScript(this);
    }

    private void connectPauseButton()
    {
        mPauseButton = GameObject.Find("pauseButton").gameObject;
        PauseScript newObjectScript = (PauseScript)mPauseButton.GetComponent(typeof(PauseScript));
        newObjectScript.connectStartEmptyScript(this);

        // The pause button is hidden right after wiring. It stays hidden until something calls
        // showPauseButton(true), such as continueButtonClicked.
        showPauseButton(false);
    }

    /// <summary>
    /// Places the no-more-moves image at a fixed position and hides it. It appears only after
    /// showNoMoreMovesImage(true).
    /// </summary>
    private void connectNoMoreMovesImage()
    {
        mNoMoreMovesImage = GameObject.Find("noMoreMoves").gameObject;

        mNoMoreMovesImage.transform.position = new Vector3(2.97f, 5.94f, 0f);
        showNoMoreMovesImage(false);
    }

    private void showNoMoreMovesImage(bool showImage)
    {
        if (showImage)
        {
            mNoMoreMovesImage.SetActive(true);

        } else
        {
            mNoMoreMovesImage.SetActive(false);
        }
    }

    private void connectFacebookButtons()
    {
        mFacebookInviteButton = GameObject.Find("buttonFacebookInvite").gameObject;
        FacebookButtonScript newObjectScript = (FacebookButtonScript)mFacebookInviteButton.GetComponent(typeof(FacebookButtonScript));
        newObjectScript.connectStartEmptyScript(this);

        mFacebookScoreButton = GameObject.Find("buttonFacebookScore").gameObject;
        FacebookButtonScript newObjectScript2 = (FacebookButtonScript)mFacebookScoreButton.GetComponent(typeof(FacebookButtonScript));
        newObjectScript2.connectStartEmptyScript(this);

        mFacebookLoginButton = GameObject.Find("buttonFacebookLogin").gameObject;
        FacebookButtonScript newObjectScript3 = (FacebookButtonScript)mFacebookLoginButton.GetComponent(typeof(FacebookButtonScript));
        newObjectScript3.connectStartEmptyScript(this);

        // All three Facebook buttons are wired while still active and then hidden together.
        showFacebookButtons(false);

    }

    /// <summary>
    /// Showing always reveals the invite and score buttons, and the login button only when not
    /// logged in. This branch never hides the login button, so a login button that was already
    /// visible stays visible after login. Hiding turns off all three regardless of login state.
    /// </summary>
    private void showFacebookButtons(bool showButtons)
    {
        if (showButtons)
        {
            mFacebookInviteButton.SetActive(true);
            mFacebookScoreButton.SetActive(true);

            if (!FacebookManager.Instance.LoggedIn)
            {
                mFacebookLoginButton.SetActive(true);
            }
        }
        else
        {
            mFacebookInviteButton.SetActive(false);
            mFacebookScoreButton.SetActive(false);
            mFacebookLoginButton.SetActive(false);
        }
    }

    /// <summary>
    /// Also finds the total-score and next-level labels so they can be toggled with the two
    /// buttons. This method leaves all four objects in their current active state.
    /// </summary>
    private void connectGameOverRestartAndQuitButtons()
    {
        mRestartButton = GameObject.Find("gameOverRestartButton").gameObject;
        mQuitButton = GameObject.Find("gameOverQuitButton").gameObject;
        mTotalScoreLabel = GameObject.Find("totalScore").gameObject;
        mNextLevelLabel = GameObject.Find("nextLevel").gameObject;

        GameOverRestartButtonScript newObjectScript = (GameOverRestartButtonScript)mRestartButton.GetComponent(typeof(GameOverRestartButtonScript));
        newObjectScript.connectStartEmptyScript(this);

        GameOverQuitButtonScript newObjectScript2 = (GameOverQuitButtonScript)mQuitButton.GetComponent(typeof(GameOverQuitButtonScript));
        newObjectScript2.connectStartEmptyScript(this);
    }

    /// <summary>
    /// The two buttons and the two labels are always switched together.
    /// </summary>
    private void showGameOverQuitAndRestartButtons(bool showGameOverButtons)
    {
        if (showGameOverButtons)
        {
            mRestartButton.SetActive(true);
            mQuitButton.SetActive(true);
            mTotalScoreLabel.SetActive(true);
            mNextLevelLabel.SetActive(true);
        }
        else
        {
            mRestartButton.SetActive(false);
            mQuitButton.SetActive(false);
            mTotalScoreLabel.SetActive(false);
            mNextLevelLabel.SetActive(false);
        }
    }


    /// <summary>
    /// Fills 25 score thresholds, one per level. Index 0 is 0, index 1 is pointDoublingBeginsAt,
    /// and each later entry is the previous one times 1.5, truncated to int. Example with a start
    /// of 1000: 0, 1000, 1500, 2250, 3375, 5062 (from 5062.5), 7593 and so on. Must run before
    /// calculateCurrentLevelBasedOnTotalPoints.
    /// </summary>
    private void calculateLevelPointLimits()
    {
        mLevelPointLimits = new int[25];

        int pointDoublingStage = pointDoublingBeginsAt;

        for (int i = 0; i < mLevelPointLimits.Length; i++)
        {
            if (i == 0)
            {
                mLevelPointLimits[i] = 0;
            }
            else
            {
                mLevelPointLimits[i] = pointDoublingStage;
                pointDoublingStage = (int)(pointDoublingStage * 1.5f);
            }
        }
    }

    /// <summary>
    /// Counts the thresholds from index 1 upward that the total score reaches, stopping at the
    /// first one it misses, so the result is 0 to 24. Example with the thresholds above and a total
    /// of 2000: 1000 and 1500 are met but 2250 is not, so the level is 2. mLevelPointLimits must
    /// already be filled, or reading its Length throws.
    /// </summary>
    private int calculateCurrentLevelBasedOnTotalPoints()
    {
        int currentLevel = 0;
        int totalScore = getTotalScore();
        bool keepOnCalculating = true;

        for (int i = 0; i < mLevelPointLimits.Length && keepOnCalculating == true; i++)
        {
            if (i == 0)
            {
                //DO NOTHING
            }
            else if (totalScore >= mLevelPointLimits[i])
            {
                currentLevel++;
            }
            else
            {
                keepOnCalculating = false;
            }
        }
        return currentLevel;
    }

}
