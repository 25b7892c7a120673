/*
 * Drives the title scene of a game: menu, settings, info and how-to-play pages, a powerup
 * selection screen with two drop zones, and an in-app credits shop. Start looks up every scene
 * object by name, hands this instance to each button's script, hides most of them, restores saved
 * preferences, and sets up audio, the social login and the store. After that, the button and drag
 * scripts call back into public methods here, which switch groups of objects on and off and move
 * them between a shown and a parked position. The credit balance, the drop-zone contents,
 * mSwipeState and the two screen flags are the shared state. The last press of the start button
 * saves this state to PlayerPrefs and loads the scene named by the scene field.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class GUISceneScript : MonoBehaviour {
	
	public GUISkin mainSkin;
	public GUIStyle newStyle;
	/// <summary>
	/// Name of the scene that startGameSite loads when the start button is pressed while the
	/// powerup screen is showing.
	/// </summary>
	public string scene;
	
	public Texture startGameTexture;
	public Texture startGamePressedTexture;
	public Texture settingsButtonTexture;
	public Texture settingsButtonPressedTexture;
	public Texture howToPlayTexture;
	public Texture howToPlayPressedTexture;
	public Texture inforTexture;
	public Texture inforPressedTexture;
	
	private Texture startButtonContainer;
	private Texture settingsButtonContainer;
	
	private int cosmicQuestWidth = 100;
	private int strikeWidth = 50;
	private int distanceFromTopCosmicQuest = 50;
	
	/// <summary>
	/// Tells swipeWithTarget which page sequence is in progress: null, "howToPlayIntroScreen" (set
	/// by howToPlayButtonClicked) or "powerupScreen" (set by the first start press). The same
	/// how-to-play page can lead to different next screens depending on this value.
	/// </summary>
	private string mSwipeState;
	
	/// <summary>
	/// Live credit balance, loaded from the "storedCredits" pref in Start. Drops into a zone lower
	/// it, purchases and giveBackPowerupCredits raise it. It is written back to prefs only in
	/// creditsButtonClicked and on the second start press.
	/// </summary>
	private int mStoredCredits;
	
	private float distanceBetweenButtons;
	private GUIStyle emptyStyleToRemoveBorder;
	
	private bool isStartGamePressed;
	private bool isSettingsPressed;
	private bool isHowToPlayPressed;
	private bool isInfoPressed;
	/// <summary>
	/// True while the shop overlay is open. plusCreditsButtonClicked checks it so that a second tap
	/// does not rebuild the overlay.
	/// </summary>
	private bool mShowingCreditsScreen;
	/// <summary>
	/// Separates the first start press, which opens the powerup screen, from the second, which
	/// saves state and leaves the scene. showPowerupScreen sets it and hidePowerupScreen clears it.
	/// </summary>
	private bool mShowingPowerupScreen;
	private bool mSoundIsOn;
	/// <summary>
	/// True when the "firstTimeShowingIntro" pref was missing at Start, or after
	/// resetGameButtonClicked. The first start press then shows howToPlay3 before the powerup
	/// screen.
	/// </summary>
	private bool mFirstTimeEverPlaying;
	
	private GameObject mBackButton;
	private GameObject mButtonStartGame;
	private GameObject mButtonSettings;
	private GameObject mButtonHowToPlay;
	private GameObject mButtonInfo;
	private GameObject mButtonResetGame;
	private GameObject mButtonSettingsToMainMenu;
	private GameObject mButtonSoundOn;
	private GameObject mButtonSoundOff;
	private GameObject mButtonFacebookLogin;
	private GameObject mButtonFacebookLogout;
	private GameObject mScreenBackgroundImage;
	
	private GameObject mSelectPowerups;
	private GameObject mCostExtraMoves;
	private GameObject mCostSolidClusters;
	private GameObject mCostDoubleSmall;
	private GameObject mCostDiversity;
	private GameObject mCostDoubleBig;
	private GameObject mCostSpecialScore;
	private GameObject mCostEndBonus;
	private GameObject mCreditsLeft;
	
	private GameObject mHowToPlay1;
	private GameObject mHowToPlay2;
	private GameObject mHowToPlay3;
	private GameObject mHowToPlay4;
	
	private GameObject mInfoScreen;
	private GameObject mSettingsScreen;
	private GameObject mPowerupExtraMoves;
	private GameObject mPowerupSolidClusters;
	private GameObject mPowerupDoubleSmall;
	private GameObject mPowerupDiversity;
	private GameObject mPowerupDoubleBig;
	private GameObject mPowerupSpecialScore;
	private GameObject mPowerupEndBonus;
	
	private GameObject mExplainBackground;
	private GameObject mPowerupText;
	private GameObject mCircleLeft;
	private GameObject mCircleRight;
	private GameObject mPlusButtonArea;
	private GameObject mButtonCredits;
	private GameObject mIapMenu;
	private GameObject mButtonContinue;
	private GameObject mCredButton1;
	private GameObject mCredButton2;
	private GameObject mCredButton3;
	private GameObject mCredButton4;
	
	private GameObject mEmptyPowerup1;
	private GameObject mEmptyPowerup2;
	private GameObject mEmptyPowerup3;
	private GameObject mEmptyPowerup4;
	private GameObject mEmptyPowerup5;
	private GameObject mEmptyPowerup6;
	private GameObject mTransactionCancelledImage;
	private GameObject mTransactionFailedImage;
	private GameObject mTransactionSuccessfulImage;
	private GameObject mEmptyPowerup7;
	
	/// <summary>
	/// The powerup currently in each drop zone, or null. leftPowerupDrop and rightPowerupDrop
	/// replace it, and forgetPowerup and the empty methods clear it. On the second start press,
	/// each zone's powerup type is saved so Start can place it again next time.
	/// </summary>
	private PowerupDragScript mPowerupInLeftDropZone;
	private PowerupDragScript mPowerupInRightDropZone;
	
	private AudioSource mClusterPickedUp;
	private AudioSource mClusterDropped;
	private AudioSource mMusicMainTheme;
	private AudioSource mMenuClick;
	private AudioSource mNotEnoughCreditsSound;
	private AudioSource mTransactionSuccessfulSound;
	
	/// <summary>
	/// Product identifiers in ascending credit order. TransactionPurchased maps index 0 to 3 onto
	/// 40000, 240000, 560000 and 2000000 credits. creditsButtonClicked maps the buttons from top to
	/// bottom in reverse order, so button 1 buys index 3.
	/// </summary>
	private string[] productIds;
	
	private static Dictionary<string, string> profile = null;
	private static List<object> scores = null;
	private static List<object> friends = null;
	private string meQueryString = "/v2.2/me?fields=id,first_name,friends.limit(10).fields(first_name,id,picture.width(128).height(128)),invitable_friends.limit(10).fields(first_name,id,picture.width(128).height(128))";

	
	/// <summary>
	/// The order matters: identifiers are registered first, then the event handlers are attached,
	/// and only then are products requested. This way ProductsLoaded is already subscribed when the
	/// load is requested.
	/// </summary>
	public void initializeProducts () {
		productIds = new string[]{"credits_40000", "credits_240000", "credits_560000", "credits_2000000"};
		
		//tell EasyStoreKit about our list of identifiers
		//this is used internally to provide a higher level interface to StoreKit
		EasyStoreKit.AssignIdentifiers(productIds);
		
		//initialize event subscriptions
		ConfigureStoreKitEvents();
		
		//request our products by their identifiers
		EasyStoreKit.LoadProducts();
	}

	
	/// <summary>
	/// Initializes the login manager only once per process: InitCalled guards the call, and the
	/// completion delegate is empty.
	/// </summary>
	public void initializeFacebook () {
		
		FacebookManager facebookManager = FacebookManager.Instance;
		
		if (!facebookManager.InitCalled) {
        	facebookManager.Initialize (delegate {
        	});
    	}		
	}
	
	// Use this for initialization
	void Start () {
		
		// Everything below runs once when the scene starts. Objects are found by name with
		// GameObject.Find, which only returns active objects, so each one is located before it is
		// switched off. Later methods only toggle the references stored here.
		initializeFacebook ();

		mShowingCreditsScreen = false;
		
		// PlayerPrefs.GetString returns an empty string for a missing key. On a first run both
		// comparisons therefore fail, and the else branch defaults sound to on and saves that
		// choice.
		if (PlayerPrefs.GetString ("soundIsOnOrOff") == "soundOn") {
			mSoundIsOn = true;
		}
		else if (PlayerPrefs.GetString ("soundIsOnOrOff") == "soundOff") {
			mSoundIsOn = false;
		}
		else {
			mSoundIsOn = true;
			PlayerPrefs.SetString ("soundIsOnOrOff", "soundOn");
			PlayerPrefs.Save ();
		}
		
		mPowerupInLeftDropZone = null;
		mPowerupInRightDropZone = null;
		
		mShowingPowerupScreen = false;
		
		// The shop menu is found and hidden early. Its transaction message children are fetched
		// later through transform.FindChild, which still works on inactive children.
		mIapMenu = GameObject.Find ("iapMenu").gameObject;
		mIapMenu.SetActive (false);
		
		mSwipeState = null;
	
		// The intro flag is only ever checked for presence. Its stored value is never read, so
		// setting it once marks every later start as not-first until resetGameButtonClicked
		// deletes it.
		if (!PlayerPrefs.HasKey ("firstTimeShowingIntro")) {
			mFirstTimeEverPlaying = true;
			PlayerPrefs.SetString ("firstTimeShowingIntro", "true");
			PlayerPrefs.Save ();
		}
		else {
			mFirstTimeEverPlaying = false;	
		}
		
		
		// Each cost label is moved to "TextSortingLayer" and hidden until showPowerupScreen or
		// continueButtonClicked turns it on.
		mCostExtraMoves = GameObject.Find ("costExtraMoves").gameObject;
		mCostExtraMoves.renderer.sortingLayerName = "TextSortingLayer";
		mCostExtraMoves.SetActive (false);
		
		mCostSolidClusters = GameObject.Find ("costSolidClusters").gameObject;
		mCostSolidClusters.renderer.sortingLayerName = "TextSortingLayer";
		mCostSolidClusters.SetActive (false);
		
		mCostDoubleSmall = GameObject.Find ("costDoubleSmall").gameObject;
		mCostDoubleSmall.renderer.sortingLayerName = "TextSortingLayer";
		mCostDoubleSmall.SetActive (false);
		
		mCostDiversity = GameObject.Find ("costDiversity").gameObject;
		mCostDiversity.renderer.sortingLayerName = "TextSortingLayer";
		mCostDiversity.SetActive (false);
		
		mCostDoubleBig = GameObject.Find ("costDoubleBig").gameObject;
		mCostDoubleBig.renderer.sortingLayerName = "TextSortingLayer";
		mCostDoubleBig.SetActive (false);
		
		mCostSpecialScore = GameObject.Find ("costSpecialScore").gameObject;
		mCostSpecialScore.renderer.sortingLayerName = "TextSortingLayer";
		mCostSpecialScore.SetActive (false);
		
		mCostEndBonus = GameObject.Find ("costEndBonus").gameObject;
		mCostEndBonus.renderer.sortingLayerName = "TextSortingLayer";
		mCostEndBonus.SetActive (false);
		
		mCreditsLeft = GameObject.Find ("creditsLeft").gameObject;
		mCreditsLeft.renderer.sortingLayerName = "TextSortingLayer";
		mCreditsLeft.SetActive (false);
	
		
		// A missing balance is created as 0 and saved. The balance has to be loaded before the
		// credits label is updated just below, and before the powerup affordability checks further
		// down.
		if (PlayerPrefs.HasKey ("storedCredits")) {
			mStoredCredits = PlayerPrefs.GetInt ("storedCredits");
		}
		else {
			mStoredCredits = 0;
			PlayerPrefs.SetInt ("storedCredits", mStoredCredits);
			PlayerPrefs.Save ();
		}
		
		// mCreditsLeft was found above, so its TextMesh can be filled in now even though the
		// object is inactive.
		updateStoredCreditsOnScreen ();
		
		mSelectPowerups = GameObject.Find ("selectPowerups").gameObject;
		mSelectPowerups.renderer.sortingLayerName = "TextSortingLayer";
		mSelectPowerups.SetActive (false);
		// The "select powerups" title is placed at a fixed world position, and showPowerupScreen
		// later switches it on there.
		mSelectPowerups.transform.position = new Vector3 (0.7358165f, 10.46032f, -0.1f);
		
		mHowToPlay1 = GameObject.Find ("howToPlay1").gameObject;
		// Each how-to-play page and the info page carry a FingerSwipe component. The component is
		// given this instance, so swipes on that page can report back through swipeWithTarget.
		FingerSwipe howToPlay1Script = (FingerSwipe)mHowToPlay1.GetComponent ("FingerSwipe");
		howToPlay1Script.connectGUISceneScript (this);
		mHowToPlay1.SetActive (false);
		
		mHowToPlay2 = GameObject.Find ("howToPlay2").gameObject;
		FingerSwipe howToPlay2Script = (FingerSwipe)mHowToPlay2.GetComponent ("FingerSwipe");
		howToPlay2Script.connectGUISceneScript (this);
		mHowToPlay2.SetActive (false);
		
		mHowToPlay3 = GameObject.Find ("howToPlay3").gameObject;
		FingerSwipe howToPlay3Script = (FingerSwipe)mHowToPlay3.GetComponent ("FingerSwipe");
		howToPlay3Script.connectGUISceneScript (this);
		mHowToPlay3.SetActive (false);
		
		mHowToPlay4 = GameObject.Find ("howToPlay4").gameObject;
		FingerSwipe howToPlay4Script = (FingerSwipe)mHowToPlay4.GetComponent ("FingerSwipe");
		howToPlay4Script.connectGUISceneScript (this);
		mHowToPlay4.SetActive (false);
		
		mSettingsScreen = GameObject.Find ("settingsScreen").gameObject;
		mSettingsScreen.SetActive (false);
		
		mScreenBackgroundImage = GameObject.Find ("screenBackgroundImage").gameObject;
		
		mButtonStartGame = GameObject.Find ("buttonStartGame").gameObject;
		mButtonSettings = GameObject.Find ("buttonSettings").gameObject;
		mButtonHowToPlay = GameObject.Find ("buttonHowToPlay").gameObject;
		mButtonInfo = GameObject.Find ("buttonInfo").gameObject;
		
		mBackButton = GameObject.Find ("backButton").gameObject;
		mBackButton.SetActive (false);
		
		mButtonResetGame = GameObject.Find ("buttonResetGame").gameObject;
		mButtonResetGame.SetActive (false);
		
		mButtonSettingsToMainMenu = GameObject.Find ("settingsToMainMenu").gameObject;
		mButtonSettingsToMainMenu.SetActive (false);
		
		mButtonSoundOn = GameObject.Find ("buttonSoundOn").gameObject;
		mButtonSoundOn.SetActive (false);
		
		mButtonSoundOff = GameObject.Find ("buttonSoundOff").gameObject;
		mButtonSoundOff.SetActive (false);
		
		mButtonFacebookLogin = GameObject.Find ("buttonFacebookLogin").gameObject;
		mButtonFacebookLogin.SetActive (false);
		
		mButtonFacebookLogout = GameObject.Find ("buttonFacebookLogout").gameObject;
		mButtonFacebookLogout.SetActive (false);
		
		mInfoScreen = GameObject.Find ("infoScreen").gameObject;
		FingerSwipe infoScreenScript = (FingerSwipe)mInfoScreen.GetComponent ("FingerSwipe");
		infoScreenScript.connectGUISceneScript (this);
		mInfoScreen.SetActive (false);
		
		
		
		
		
		// Each menu button's click script receives this instance so it can call the matching
		// public handler. Several different buttons share the MainMenuSettingsScript type.
		MainMenuStartGameScript clickStartGameScript = (MainMenuStartGameScript)mButtonStartGame.GetComponent ("MainMenuStartGameScript");
		clickStartGameScript.connectGUISceneScript (this);
		
		MainMenuSettingsScript clickBackButtonScript = (MainMenuSettingsScript)mBackButton.GetComponent ("MainMenuSettingsScript");
		clickBackButtonScript.connectGUISceneScript (this);
		
		MainMenuSettingsScript clickSettingsScript = (MainMenuSettingsScript)mButtonSettings.GetComponent ("MainMenuSettingsScript");
		clickSettingsScript.connectGUISceneScript (this);
		
		MainMenuSettingsScript clickResetGameScript = (MainMenuSettingsScript)mButtonResetGame.GetComponent ("MainMenuSettingsScript");
		clickResetGameScript.connectGUISceneScript (this);
		
		BackToMainMenuScript backFromSettingsToMainMenuScript = (BackToMainMenuScript)mButtonSettingsToMainMenu.GetComponent ("BackToMainMenuScript");
		backFromSettingsToMainMenuScript.connectGUISceneScript (this);
		
		MainMenuSettingsScript clickSoundOnScript = (MainMenuSettingsScript)mButtonSoundOn.GetComponent ("MainMenuSettingsScript");
		clickSoundOnScript.connectGUISceneScript (this);
		
		MainMenuSettingsScript clickSoundOffScript = (MainMenuSettingsScript)mButtonSoundOff.GetComponent ("MainMenuSettingsScript");
		clickSoundOffScript.connectGUISceneScript (this);
		
		MainMenuSettingsScript clickFacebookLoginScript = (MainMenuSettingsScript)mButtonFacebookLogin.GetComponent ("MainMenuSettingsScript");
		clickFacebookLoginScript.connectGUISceneScript (this);
		
		MainMenuSettingsScript clickFacebookLogoutScript = (MainMenuSettingsScript)mButtonFacebookLogout.GetComponent ("MainMenuSettingsScript");
		clickFacebookLogoutScript.connectGUISceneScript (this);
		
		// The plus area, the credits button, the continue button and the four purchase buttons
		// start hidden. showPowerupScreen and plusCreditsButtonClicked reveal them.
		mPlusButtonArea = GameObject.Find ("plusButtonArea").gameObject;
		mPlusButtonArea.SetActive (false);
		
		mButtonCredits = GameObject.Find ("buttonCredits").gameObject;
		MainMenuSettingsScript clickCreditsScript = (MainMenuSettingsScript)mButtonCredits.GetComponent ("MainMenuSettingsScript");
		clickCreditsScript.connectGUISceneScript (this);
		mButtonCredits.SetActive (false);
		
		mButtonContinue = GameObject.Find ("buttonContinue").gameObject;
		MainMenuSettingsScript clickContinueScript = (MainMenuSettingsScript)mButtonContinue.GetComponent ("MainMenuSettingsScript");
		clickContinueScript.connectGUISceneScript (this);
		mButtonContinue.SetActive (false);
		
		mCredButton1 = GameObject.Find ("credButton1").gameObject;
		MainMenuSettingsScript clickCredButton1Script = (MainMenuSettingsScript)mCredButton1.GetComponent ("MainMenuSettingsScript");
		clickCredButton1Script.connectGUISceneScript (this);
		mCredButton1.SetActive (false);
		
		mCredButton2 = GameObject.Find ("credButton2").gameObject;
		MainMenuSettingsScript clickCredButton2Script = (MainMenuSettingsScript)mCredButton2.GetComponent ("MainMenuSettingsScript");
		clickCredButton2Script.connectGUISceneScript (this);
		mCredButton2.SetActive (false);
		
		mCredButton3 = GameObject.Find ("credButton3").gameObject;
		MainMenuSettingsScript clickCredButton3Script = (MainMenuSettingsScript)mCredButton3.GetComponent ("MainMenuSettingsScript");
		clickCredButton3Script.connectGUISceneScript (this);
		mCredButton3.SetActive (false);
		
		mCredButton4 = GameObject.Find ("credButton4").gameObject;
		MainMenuSettingsScript clickCredButton4Script = (MainMenuSettingsScript)mCredButton4.GetComponent ("MainMenuSettingsScript");
		clickCredButton4Script.connectGUISceneScript (this);
		mCredButton4.SetActive (false);

		MainMenuHowToPlayScript clickHowToPlayScript = (MainMenuHowToPlayScript)mButtonHowToPlay.GetComponent ("MainMenuHowToPlayScript");
		clickHowToPlayScript.connectGUISceneScript (this);
		
		MainMenuInfoScript clickInfoScript = (MainMenuInfoScript)mButtonInfo.GetComponent ("MainMenuInfoScript");
		clickInfoScript.connectGUISceneScript (this);
		
		
		// The explanation objects and the seven empty circles must exist before the powerups are
		// set up, and before any handler toggles mExplainBackground or mPowerupText.
		connectPowerupExplanationText();
		
		// A single local is reused for all seven powerups. Each powerup gets this instance, its
		// type string and its home position. It is then placed again in the zone saved last time,
		// but only if it is affordable and its type matches the saved left or right zone string.
		// Left is checked first, so a type saved in both zones is placed on the left only.
		PowerupDragScript powerupScriptPointer = null;
		mPowerupExtraMoves = GameObject.Find ("powerupExtraMoves").gameObject;
		
		// Code for placing powerups if used last time
		powerupScriptPointer = (PowerupDragScript)mPowerupExtraMoves.GetComponent ("PowerupDragScript");
		powerupScriptPointer.connectGUISceneScript (this);
		powerupScriptPointer.setPowerupType ("powerupExtraMoves");
		powerupScriptPointer.registerHomeScreen ();
		
		// The empty else branch leaves an unaffordable powerup at home, even if it was in a zone
		// last time.
		if (powerupScriptPointer.isAutomaticPowerupScreenDragAffordable ()) {
			if (PlayerPrefs.GetString ("leftPowerupZone") == "powerupExtraMoves") {
				powerupScriptPointer.placePowerupByAutomaticInDropZone ("left");
			}
			else if (PlayerPrefs.GetString ("rightPowerupZone") == "powerupExtraMoves") {
				powerupScriptPointer.placePowerupByAutomaticInDropZone ("right");
			}
		}
		else {
		}
		// Each powerup is hidden only after its placement step, so the placement runs on an active
		// object. showPowerupScreen reveals it again.
		mPowerupExtraMoves.SetActive (false);
		
		
		
		mPowerupSolidClusters = GameObject.Find ("powerupSolidClusters").gameObject;
		
		// Code for placing powerups if used last time
		powerupScriptPointer = (PowerupDragScript)mPowerupSolidClusters.GetComponent ("PowerupDragScript");
		powerupScriptPointer.connectGUISceneScript (this);
		powerupScriptPointer.setPowerupType ("powerupSolidClusters");
		powerupScriptPointer.registerHomeScreen ();
		
		if (powerupScriptPointer.isAutomaticPowerupScreenDragAffordable ()) {
			
			if (PlayerPrefs.GetString ("leftPowerupZone") == "powerupSolidClusters") {
				powerupScriptPointer.placePowerupByAutomaticInDropZone ("left");
			}
			else if (PlayerPrefs.GetString ("rightPowerupZone") == "powerupSolidClusters") {
				powerupScriptPointer.placePowerupByAutomaticInDropZone ("right");
			}
		}
		else {
		}
		mPowerupSolidClusters.SetActive (false);
		
		
		
		mPowerupDoubleSmall = GameObject.Find ("powerupDoubleSmall").gameObject;
		
		// Code for placing powerups if used last time
		powerupScriptPointer = (PowerupDragScript)mPowerupDoubleSmall.GetComponent ("PowerupDragScript");
		powerupScriptPointer.connectGUISceneScript (this);
		powerupScriptPointer.setPowerupType ("powerupDoubleSmall");
		powerupScriptPointer.registerHomeScreen ();
		
		if (powerupScriptPointer.isAutomaticPowerupScreenDragAffordable ()) {
			
			if (PlayerPrefs.GetString ("leftPowerupZone") == "powerupDoubleSmall") {
				powerupScriptPointer.placePowerupByAutomaticInDropZone ("left");
			}
			else if (PlayerPrefs.GetString ("rightPowerupZone") == "powerupDoubleSmall") {
				powerupScriptPointer.placePowerupByAutomaticInDropZone ("right");
			}
		}
		else {
		}
		mPowerupDoubleSmall.SetActive (false);
		
		
		
		mPowerupDiversity = GameObject.Find ("powerupDiversity").gameObject;
		
		// Code for placing powerups if used last time
		powerupScriptPointer = (PowerupDragScript)mPowerupDiversity.GetComponent ("PowerupDragScript");
		powerupScriptPointer.connectGUISceneScript (this);
		powerupScriptPointer.setPowerupType ("powerupDiversity");
		powerupScriptPointer.registerHomeScreen ();
		
		if (powerupScriptPointer.isAutomaticPowerupScreenDragAffordable ()) {
			
			if (PlayerPrefs.GetString ("leftPowerupZone") == "powerupDiversity") {
				powerupScriptPointer.placePowerupByAutomaticInDropZone ("left");
			}
			else if (PlayerPrefs.GetString ("rightPowerupZone") == "powerupDiversity") {
				powerupScriptPointer.placePowerupByAutomaticInDropZone ("right");
			}
		}
		else {
		}
		mPowerupDiversity.SetActive (false);
		
		
		
		mPowerupDoubleBig = GameObject.Find ("powerupDoubleBig").gameObject;
		
		// Code for placing powerups if used last time
		powerupScriptPointer = (PowerupDragScript)mPowerupDoubleBig.GetComponent ("PowerupDragScript");
		powerupScriptPointer.connectGUISceneScript (this);
		powerupScriptPointer.setPowerupType ("powerupDoubleBig");
		powerupScriptPointer.registerHomeScreen ();
		
		if (powerupScriptPointer.isAutomaticPowerupScreenDragAffordable ()) {
			
			if (PlayerPrefs.GetString ("leftPowerupZone") == "powerupDoubleBig") {
				powerupScriptPointer.placePowerupByAutomaticInDropZone ("left");
			}
			else if (PlayerPrefs.GetString ("rightPowerupZone") == "powerupDoubleBig") {
				powerupScriptPointer.placePowerupByAutomaticInDropZone ("right");
			}
		}
		else {
		}
		mPowerupDoubleBig.SetActive (false);
		
		
		
		mPowerupSpecialScore = GameObject.Find ("powerupSpecialScore").gameObject;
		
		// Code for placing powerups if used last time
		powerupScriptPointer = (PowerupDragScript)mPowerupSpecialScore.GetComponent ("PowerupDragScript");
		powerupScriptPointer.connectGUISceneScript (this);
		powerupScriptPointer.setPowerupType ("powerupSpecialScore");
		powerupScriptPointer.registerHomeScreen ();
		
		if (powerupScriptPointer.isAutomaticPowerupScreenDragAffordable ()) {
			
			if (PlayerPrefs.GetString ("leftPowerupZone") == "powerupSpecialScore") {
				powerupScriptPointer.placePowerupByAutomaticInDropZone ("left");
			}
			else if (PlayerPrefs.GetString ("rightPowerupZone") == "powerupSpecialScore") {
				powerupScriptPointer.placePowerupByAutomaticInDropZone ("right");
			}
		}
		else {
		}
		mPowerupSpecialScore.SetActive (false);
		
		
		
		mPowerupEndBonus = GameObject.Find ("powerupEndBonus").gameObject;
		
		// Code for placing powerups if used last time
		powerupScriptPointer = (PowerupDragScript)mPowerupEndBonus.GetComponent ("PowerupDragScript");
		powerupScriptPointer.connectGUISceneScript (this);
		powerupScriptPointer.setPowerupType ("powerupEndBonus");
		powerupScriptPointer.registerHomeScreen ();
		
		if (powerupScriptPointer.isAutomaticPowerupScreenDragAffordable ()) {
			
			if (PlayerPrefs.GetString ("leftPowerupZone") == "powerupEndBonus") {
				powerupScriptPointer.placePowerupByAutomaticInDropZone ("left");
			}
			else if (PlayerPrefs.GetString ("rightPowerupZone") == "powerupEndBonus") {
				powerupScriptPointer.placePowerupByAutomaticInDropZone ("right");
			}
		}
		else {
		}
		mPowerupEndBonus.SetActive (false);
		
		// These three children of the shop menu are found by name under mIapMenu. The third name
		// is spelled "transactionSuccesful", and the lookup only works if it matches the child
		// exactly.
		mTransactionCancelledImage = mIapMenu.transform.FindChild ("transactionCancelled").gameObject;
		mTransactionFailedImage = mIapMenu.transform.FindChild ("transactionFailed").gameObject;
		mTransactionSuccessfulImage = mIapMenu.transform.FindChild ("transactionSuccesful").gameObject;
		hideAllPowerupTransactionMessages ();
		
		// All audio sources are added as components on this object. The theme starts looping only
		// when sound is on, and soundOffButtonClicked starts it later otherwise.
		mMusicMainTheme = gameObject.AddComponent<AudioSource>();
		mMusicMainTheme.clip =  Resources.Load("audios/music_main_theme") as AudioClip;;
		mMusicMainTheme.volume = 1;
		
		if (mSoundIsOn) {
			mMusicMainTheme.Play();
			mMusicMainTheme.loop = true;
		}
		
		mClusterPickedUp = gameObject.AddComponent<AudioSource>();
		mClusterPickedUp.clip =  Resources.Load("audios/cluster_pickup") as AudioClip;
		
		mClusterDropped = gameObject.AddComponent<AudioSource>();
		mClusterDropped.clip =  Resources.Load("audios/cluster_drop") as AudioClip;
		
		mMenuClick = gameObject.AddComponent<AudioSource>();
		mMenuClick.clip =  Resources.Load("audios/menu_click") as AudioClip;
		
		mNotEnoughCreditsSound = gameObject.AddComponent<AudioSource>();
		mNotEnoughCreditsSound.clip = Resources.Load ("audios/not_enough_credits") as AudioClip;
		
		mTransactionSuccessfulSound = gameObject.AddComponent<AudioSource>();
		mTransactionSuccessfulSound.clip = Resources.Load ("audios/transaction_successful") as AudioClip;
		
		// The store is set up last, after mTransactionCancelledImage and the other message images
		// exist. This matters because the transaction handlers switch those images on.
		initializeProducts ();
	}

	/// <summary>
	/// Returns from the powerup screen or the first-time howToPlay3 page to the main menu. The
	/// start button moves back to its menu position and the logo background is restored.
	/// mSwipeState and mShowingPowerupScreen are cleared, so the next start press is treated as a
	/// first press again. The drop-zone contents are left unchanged.
	/// </summary>
	public void backButtonClicked () {
		
		playMenuClickEffect ();
		
		mButtonStartGame.transform.position = new Vector3 (4.0f, 0.4f, 0f);
		
		mBackButton.SetActive (false);
		mHowToPlay3.SetActive (false);
		
		mExplainBackground.SetActive (false);
		mPowerupText.SetActive (false);
		
		mScreenBackgroundImage.GetComponent<SpriteRenderer> ().sprite = Resources.Load<Sprite>("logo");
		
		mSwipeState = null;
		mShowingPowerupScreen = false;
		
		hidePowerupScreen ();
		
		showIntroScreenButtons ();
	}
	
	/// <summary>
	/// Settings close through closeSettingsScreen, which also brings back the four main menu
	/// buttons.
	/// </summary>
	public void backFromSettingsToMainMenuButtonClicked () {
		closeSettingsScreen ();
	}
	
	/// <summary>
	/// Hides the cancelled, failed and successful purchase messages, so the shop opens with none of
	/// them showing.
	/// </summary>
	void hideAllPowerupTransactionMessages () {
		mTransactionCancelledImage.SetActive (false);
		mTransactionFailedImage.SetActive (false);
		mTransactionSuccessfulImage.SetActive (false);
	}
	
	/// <summary>
	/// Looks up the explanation panel, the powerup text, the two zone circles and the seven empty
	/// circles, and hides them all. showEmptyPowerupCircles needs all seven references set before
	/// it is called.
	/// </summary>
	void connectPowerupExplanationText () {
		
		mExplainBackground = GameObject.Find ("explainBackground").gameObject;
		mExplainBackground.SetActive (false);
		
		mPowerupText = GameObject.Find ("powerupText").gameObject;
		mPowerupText.SetActive (false);
		
		mCircleLeft = GameObject.Find ("circleLeft").gameObject;
		mCircleLeft.SetActive (false);
		
		mCircleRight = GameObject.Find ("circleRight").gameObject;
		mCircleRight.SetActive (false);
		
		mEmptyPowerup1 = GameObject.Find ("emptyPowerup1").gameObject;
		mEmptyPowerup2 = GameObject.Find ("emptyPowerup2").gameObject;
		mEmptyPowerup3 = GameObject.Find ("emptyPowerup3").gameObject;
		mEmptyPowerup4 = GameObject.Find ("emptyPowerup4").gameObject;
		mEmptyPowerup5 = GameObject.Find ("emptyPowerup5").gameObject;
		mEmptyPowerup6 = GameObject.Find ("emptyPowerup6").gameObject;
		mEmptyPowerup7 = GameObject.Find ("emptyPowerup7").gameObject;
		
		showEmptyPowerupCircles (false);
	}
	
	/// <summary>
	/// Maps a shop button to a product in reverse order: 1 buys productIds[3] (2000000 credits), 2
	/// buys index 2, 3 buys index 1 and 4 buys index 0 (40000 credits). Credits are only added when
	/// the store raises transactionPurchasedEvent and TransactionPurchased runs. Any other button
	/// number buys nothing.
	/// </summary>
	public void creditsButtonClicked (int buttonNumberFromTop) {
		
		if (EasyStoreKit.CanMakePayments ()) {
			
			if (buttonNumberFromTop == 1) {
				if (EasyStoreKit.BuyProductWithIdentifier (productIds[3], 1)) {
				}
				else {
					Debug.Log ("Purchase went wrong somehow.");
				}
			}
			else if (buttonNumberFromTop == 2) {
				if (EasyStoreKit.BuyProductWithIdentifier (productIds[2], 1)) {	
				}
				else {
					Debug.Log ("Purchase went wrong somehow.");
				}
			}
			else if (buttonNumberFromTop == 3) {
				if (EasyStoreKit.BuyProductWithIdentifier (productIds[1], 1)) {	
				}
				else {
					Debug.Log ("Purchase went wrong somehow.");
				}
			}
			else if (buttonNumberFromTop == 4) {
				if (EasyStoreKit.BuyProductWithIdentifier (productIds[0], 1)) {
				}
				else {
					Debug.Log ("Purchase went wrong somehow.");
				}
			}
		}
		else {
			Debug.Log ("You are not using an iOS-application");
		}
		
		// The label refresh and save here use the balance as it is at the time of the click.
		// Credits added by a later TransactionPurchased stay in memory until the next save.
		updateStoredCreditsOnScreen ();
		
		PlayerPrefs.SetInt ("storedCredits", mStoredCredits);
		PlayerPrefs.Save ();
		
		playMenuClickEffect ();
	}
	
	/// <summary>
	/// Closes the shop overlay and brings back the powerup screen parts that
	/// plusCreditsButtonClicked hid. The powerup text is not switched back on here. The shop menu
	/// and continue button are moved back to their parked positions.
	/// </summary>
	public void continueButtonClicked () {
		
		mShowingCreditsScreen = false;
		
		mPowerupExtraMoves.SetActive (true);
		mPowerupSolidClusters.SetActive (true);
		mPowerupDoubleSmall.SetActive (true);
		mPowerupDiversity.SetActive (true);
		mPowerupDoubleBig.SetActive (true);
		mPowerupSpecialScore.SetActive (true);
		mPowerupEndBonus.SetActive (true);
		
		mBackButton.SetActive (true);
		
		showEmptyPowerupCircles (true);
		
		mCostExtraMoves.SetActive (true);
		mCostSolidClusters.SetActive (true);
		mCostDoubleSmall.SetActive (true);
		mCostDiversity.SetActive (true);
		mCostDoubleBig.SetActive (true);
		mCostSpecialScore.SetActive (true);
		mCostEndBonus.SetActive (true);
		
		mCircleLeft.SetActive (true);
		mCircleRight.SetActive (true);
		mExplainBackground.SetActive (true);
		
		mButtonStartGame.SetActive (true);
		
		mIapMenu.SetActive (false);
		mIapMenu.transform.position = new Vector3 (19.97f, 2.29f, 0f);
		mButtonContinue.SetActive (false);
		mButtonContinue.transform.position = new Vector3 (-9.941627f, -4.470872f, 0f);
		
		mCredButton1.SetActive (false);
		mCredButton2.SetActive (false);
		mCredButton3.SetActive (false);
		mCredButton4.SetActive (false);
		
		playMenuClickEffect ();
	}
	
	/// <summary>
	/// Turns all seven empty powerup circles on or off together.
	/// </summary>
	void showEmptyPowerupCircles (bool showCircles) {
		if (showCircles) {
			mEmptyPowerup1.SetActive (true);
			mEmptyPowerup2.SetActive (true);
			mEmptyPowerup3.SetActive (true);
			mEmptyPowerup4.SetActive (true);
			mEmptyPowerup5.SetActive (true);
			mEmptyPowerup6.SetActive (true);
			mEmptyPowerup7.SetActive (true);
		}
		else {
			mEmptyPowerup1.SetActive (false);
			mEmptyPowerup2.SetActive (false);
			mEmptyPowerup3.SetActive (false);
			mEmptyPowerup4.SetActive (false);
			mEmptyPowerup5.SetActive (false);
			mEmptyPowerup6.SetActive (false);
			mEmptyPowerup7.SetActive (false);
		}
	}
	
	/// <summary>
	/// Opens the shop over the powerup screen. It clears old purchase messages, hides the powerups,
	/// costs, circles, back and start buttons, and moves the shop menu and continue button into
	/// view. If the shop is already open, it does nothing, and no click sound plays.
	/// </summary>
	public void plusCreditsButtonClicked () {
		
		if (!mShowingCreditsScreen) {
			
			hideAllPowerupTransactionMessages ();
			
			mShowingCreditsScreen = true;
			
			mPowerupExtraMoves.SetActive (false);
			mPowerupSolidClusters.SetActive (false);
			mPowerupDoubleSmall.SetActive (false);
			mPowerupDiversity.SetActive (false);
			mPowerupDoubleBig.SetActive (false);
			mPowerupSpecialScore.SetActive (false);
			mPowerupEndBonus.SetActive (false);
			
			mBackButton.SetActive (false);
			
			showEmptyPowerupCircles (false);
			
			mPowerupText.SetActive (false);
			
			mCostExtraMoves.SetActive (false);
			mCostSolidClusters.SetActive (false);
			mCostDoubleSmall.SetActive (false);
			mCostDiversity.SetActive (false);
			mCostDoubleBig.SetActive (false);
			mCostSpecialScore.SetActive (false);
			mCostEndBonus.SetActive (false);
			
			mCircleLeft.SetActive (false);
			mCircleRight.SetActive (false);
			mExplainBackground.SetActive (false);
			
			mButtonStartGame.SetActive (false);
			
			mIapMenu.transform.position = new Vector3 (4.1f, 2.29f, 0f);
			mIapMenu.SetActive (true);
			mButtonContinue.transform.position = new Vector3 (4.0f, -3.8f, 0f);
			mButtonContinue.SetActive (true);
			
			mCredButton1.SetActive (true);
			mCredButton2.SetActive (true);
			mCredButton3.SetActive (true);
			mCredButton4.SetActive (true);
			
			playMenuClickEffect ();
		}
	}
	
	/// <summary>
	/// Returns the in-memory balance, which may differ from the saved pref until the next save.
	/// </summary>
	public int getStoredCredits () {
		return mStoredCredits;
	}
	
	/// <summary>
	/// Writes the balance as plain digits into the creditsLeft TextMesh. For example, 240000 is
	/// shown as "240000".
	/// </summary>
	void updateStoredCreditsOnScreen () {		
		TextMesh creditsToTextMesh = (TextMesh) mCreditsLeft.transform.GetComponent(typeof(TextMesh));
		creditsToTextMesh.text = mStoredCredits.ToString ();
	}
	
	/// <summary>
	/// Deleting and then setting the key always ends with "totalScore" = 0. The five stored
	/// highscore slots are then cleared as well.
	/// </summary>
	public void resetGame () {
		
		if (PlayerPrefs.HasKey ("totalScore")) {
			PlayerPrefs.DeleteKey ("totalScore");
			PlayerPrefs.Save ();
		}
		
		PlayerPrefs.SetInt ("totalScore", 0);
		PlayerPrefs.Save ();
		
		resetHighscore ();	
	}
	
	/// <summary>
	/// Each of the five score/date pairs is deleted only when both of its keys exist. If only one
	/// key of a pair exists, that key is kept.
	/// </summary>
	void resetHighscore () {
		
		if (PlayerPrefs.HasKey ("firstScore") && PlayerPrefs.HasKey ("firstDate")) {
			PlayerPrefs.DeleteKey ("firstScore");
			PlayerPrefs.DeleteKey ("firstDate");
		}
		
		if (PlayerPrefs.HasKey ("secondScore") && PlayerPrefs.HasKey ("secondDate")) {
			PlayerPrefs.DeleteKey ("secondScore");
			PlayerPrefs.DeleteKey ("secondDate");
		}
		
		if (PlayerPrefs.HasKey ("thirdScore") && PlayerPrefs.HasKey ("thirdDate")) {
			PlayerPrefs.DeleteKey ("thirdScore");
			PlayerPrefs.DeleteKey ("thirdDate");
		}
		
		if (PlayerPrefs.HasKey ("fourthScore") && PlayerPrefs.HasKey ("fourthDate")) {
			PlayerPrefs.DeleteKey ("fourthScore");
			PlayerPrefs.DeleteKey ("fourthDate");
		}
		
		if (PlayerPrefs.HasKey ("fifthScore") && PlayerPrefs.HasKey ("fifthDate")) {
			PlayerPrefs.DeleteKey ("fifthScore");
			PlayerPrefs.DeleteKey ("fifthDate");
		}
		
		PlayerPrefs.Save ();
	}
	
	/// <summary>
	/// Every effect method plays only while sound is on. The dropped effect also checks for null,
	/// since destroySound removes that source before the scene changes.
	/// </summary>
	public void playClusterPickedupEffect () {
		if (mSoundIsOn) {
			mClusterPickedUp.Play ();
		}
	}
	
	public void playClusterDroppedEffect () {
		if (mSoundIsOn && mClusterDropped != null) {
			mClusterDropped.Play ();
		}
	}
	
	public void playMenuClickEffect () {
		if (mSoundIsOn) {
			mMenuClick.Play ();
		}
	}
	
	public void playNotEnoughCreditsEffect () {
		if (mSoundIsOn) {
			mNotEnoughCreditsSound.Play ();
		}
	}
	
	public void playTransactionSuccessfulEffect () {
		if (mSoundIsOn) {
			mTransactionSuccessfulSound.Play ();
		}
	}
	
	/// <summary>
	/// Adds the powerup's cost back to the balance and refreshes the label, without saving. For
	/// example, a balance of 700 and a cost of 300 gives 1000.
	/// </summary>
	public void giveBackPowerupCredits (PowerupDragScript droppedPowerup) {
		int powerupCost = droppedPowerup.getPowerupCost ();
		Debug.Log ("powerupCost to give back = " + powerupCost);
		mStoredCredits += powerupCost;
		updateStoredCreditsOnScreen ();
	}
	
	/// <summary>
	/// The drag scripts use these getters to see which powerup, if any, currently holds each zone.
	/// </summary>
	public PowerupDragScript getPowerupInLeftDropZone () {
		return mPowerupInLeftDropZone;
	}
	
	public PowerupDragScript getPowerupInRightDropZone () {
		return mPowerupInRightDropZone;
	}
	
	/// <summary>
	/// Hides the explanation sprite set by pickedUpPowerup or showNotEnoughCreditsInformation.
	/// </summary>
	public void stopShowingPowerupText () {
		mPowerupText.SetActive (false);
	}
	
	/// <summary>
	/// Swaps the explanation sprite for the "notEnough" image. It does not switch the object on, so
	/// the message only shows if the text object is already active, for example after
	/// pickedUpPowerup.
	/// </summary>
	public void showNotEnoughCreditsInformation () {
		mPowerupText.GetComponent<SpriteRenderer> ().sprite = Resources.Load<Sprite>("notEnough");
		playNotEnoughCreditsEffect ();
	}
	
	/// <summary>
	/// Chooses the explanation sprite from the powerup's type string and then shows it. An unknown
	/// type keeps the previous sprite but still makes the text visible.
	/// </summary>
	public void pickedUpPowerup (PowerupDragScript pickedPowerup) {
		
		if (pickedPowerup.getPowerupType () == "powerupExtraMoves") {
			mPowerupText.GetComponent<SpriteRenderer> ().sprite = Resources.Load<Sprite>("extraMoves");
		}
		else if (pickedPowerup.getPowerupType() == "powerupSolidClusters") {
			mPowerupText.GetComponent<SpriteRenderer> ().sprite = Resources.Load<Sprite>("solidClusters");
		}
		else if (pickedPowerup.getPowerupType() == "powerupDoubleSmall") {
			mPowerupText.GetComponent<SpriteRenderer> ().sprite = Resources.Load<Sprite>("doubleSmall");
		}
		else if (pickedPowerup.getPowerupType() == "powerupDiversity") {
			mPowerupText.GetComponent<SpriteRenderer> ().sprite = Resources.Load<Sprite>("diversity");
		}
		else if (pickedPowerup.getPowerupType() == "powerupDoubleBig") {
			mPowerupText.GetComponent<SpriteRenderer> ().sprite = Resources.Load<Sprite>("doubleBig");
		}
		else if (pickedPowerup.getPowerupType() == "powerupSpecialScore") {
			mPowerupText.GetComponent<SpriteRenderer> ().sprite = Resources.Load<Sprite>("specialScore");
		}
		else if (pickedPowerup.getPowerupType() == "powerupEndBonus") {
			mPowerupText.GetComponent<SpriteRenderer> ().sprite = Resources.Load<Sprite>("endBonus");
		}
		mPowerupText.SetActive (true);
	}
	
	/// <summary>
	/// Clears any zone that holds this powerup. The two checks are independent, so both zones are
	/// cleared if somehow both hold the same one.
	/// </summary>
	public void forgetPowerup (PowerupDragScript droppedPowerup) {
		if (mPowerupInLeftDropZone == droppedPowerup) {
			mPowerupInLeftDropZone = null;
		}
		if (mPowerupInRightDropZone == droppedPowerup) {
			mPowerupInRightDropZone = null;
		}
	}
	
	/// <summary>
	/// Moves the powerup's renderer to "TextSortingLayer", the same layer used by the cost labels.
	/// </summary>
	public void pullDownPowerupOneLayer (PowerupDragScript droppedPowerup) {
		droppedPowerup.renderer.sortingLayerName = "TextSortingLayer";
	}
	
	/// <summary>
	/// Charges for a drop into the left zone. The cost is subtracted first, so a balance of 1000
	/// and a cost of 300 leaves 700. Any powerup already in the zone is sent home before the new
	/// one takes its place. No credits are returned here. Refunds only happen through
	/// giveBackPowerupCredits.
	/// </summary>
	public void leftPowerupDrop (PowerupDragScript droppedPowerup) {
		mStoredCredits -= droppedPowerup.getPowerupCost ();
		updateStoredCreditsOnScreen ();
		if (mPowerupInLeftDropZone != null) {
			mPowerupInLeftDropZone.goBackHome ();
		}
		mPowerupInLeftDropZone = droppedPowerup;
		droppedPowerup.setDroppedInZone (true);
	}
	
	/// <summary>
	/// Works the same as leftPowerupDrop, but for the right zone.
	/// </summary>
	public void rightPowerupDrop (PowerupDragScript droppedPowerup) {
		mStoredCredits -= droppedPowerup.getPowerupCost ();
		updateStoredCreditsOnScreen ();
		if (mPowerupInRightDropZone != null) {
			mPowerupInRightDropZone.goBackHome ();
		}
		mPowerupInRightDropZone = droppedPowerup;
		droppedPowerup.setDroppedInZone (true);
	}
	
	/// <summary>
	/// Clears the zone reference without changing the balance or moving any powerup.
	/// </summary>
	public void emptyLeftPowerupDropZone () {
		mPowerupInLeftDropZone = null;
	}
	
	public void emptyRightPowerupDropZone () {
		mPowerupInRightDropZone = null;
	}
	
	/// <summary>
	/// Hides the settings page and all five settings buttons, and moves them back to their parked
	/// positions. It then shows the main menu buttons again. prepareBeforeSettingsButtonDoesTasks
	/// does the same except for showing the menu.
	/// </summary>
	public void closeSettingsScreen () {
		
		showIntroScreenButtons ();
		
		mSettingsScreen.SetActive (false);
		// These coordinates are the parked positions used whenever a page or settings button is
		// hidden. The shown positions are set in settingsButtonClicked, and pages are shown at
		// 4.140911 on the x axis.
		mSettingsScreen.transform.position = new Vector3 (-6.558138f, 2.908355f, 0f);
		
		mButtonResetGame.transform.position = new Vector3 (-5.772965f, -4.511815f, 0f);
		mButtonResetGame.SetActive (false);
		
		mButtonSettingsToMainMenu.transform.position = new Vector3 (-5.772965f, -4.511815f, 0f);
		mButtonSettingsToMainMenu.SetActive (false);
		
		mButtonSoundOn.transform.position = new Vector3 (-5.772965f, -4.511815f, 0f);
		mButtonSoundOn.SetActive (false);
		
		mButtonSoundOff.transform.position = new Vector3 (-5.772965f, -4.511815f, 0f);
		mButtonSoundOff.SetActive (false);
		
		mButtonFacebookLogin.transform.position = new Vector3 (-5.772965f, -4.511815f, 0f);
		mButtonFacebookLogin.SetActive (false);
		
		mButtonFacebookLogout.transform.position = new Vector3 (-5.772965f, -4.511815f, 0f);
		mButtonFacebookLogout.SetActive (false);
	}
	
	/// <summary>
	/// Moves to the next screen after a page reports a swipe. The result depends on the page name
	/// and on mSwipeState. The intro sequence runs 1, 2, 3, 4, then back to the menu. In the
	/// "powerupScreen" state, howToPlay3 leads into the powerup screen, and howToPlay2 (like any
	/// state other than the intro) returns to the menu. A swipe on settingsScreen, or a name/state
	/// pair that matches no branch, changes nothing.
	/// </summary>
	public void swipeWithTarget (string swipeTargetName) {
		
		if (swipeTargetName == "infoScreen") {
			showIntroScreenButtons ();
			
			mInfoScreen.SetActive (false);
			mInfoScreen.transform.position = new Vector3 (-6.558138f, 2.908355f, 0f);
		}
		else if (swipeTargetName == "settingsScreen") {
			// DOES NOTHING
		}
		else if (swipeTargetName == "howToPlay1") {
			mHowToPlay1.SetActive (false);
			mHowToPlay1.transform.position = new Vector3 (-6.558138f, 2.908355f, 0f);
			
			mHowToPlay2.SetActive (true);
			mHowToPlay2.transform.position = new Vector3 (4.140911f, 2.908355f, 0f);
		}
		else if (swipeTargetName == "howToPlay2") {
			mHowToPlay2.SetActive (false);
			mHowToPlay2.transform.position = new Vector3 (-6.558138f, 2.908355f, 0f);
			
			// Only the how-to-play sequence goes on from page 2 to page 3. With any other
			// mSwipeState, including null, the swipe returns to the menu buttons instead.
			if (mSwipeState == "howToPlayIntroScreen") {
				mHowToPlay3.SetActive (true);
				mHowToPlay3.transform.position = new Vector3 (4.140911f, 2.908355f, 0f);
			}
			else {
				showIntroScreenButtons ();
			}
		}
		else if (swipeTargetName == "howToPlay3" && mSwipeState == "howToPlayIntroScreen") { // HOW TO PLAY SCREEN
			
			// The last-but-one page of the how-to-play sequence gives way to page 4.
			mHowToPlay3.SetActive (false);
			mHowToPlay3.transform.position = new Vector3 (-6.558138f, 2.908355f, 0f);

			mHowToPlay4.SetActive (true);
			mHowToPlay4.transform.position = new Vector3 (4.140911f, 2.908355f, 0f);
		}
		else if (swipeTargetName == "howToPlay3" && mSwipeState == "powerupScreen") { // POWERUP SCREEN
			
			// First-time path from startGameButtonClicked: after the explanatory page, the start
			// and back buttons are shown and the powerup screen opens. The same steps run on the
			// non-first-time branch there.
			mHowToPlay3.SetActive (false);
			mHowToPlay3.transform.position = new Vector3 (-6.558138f, 2.908355f, 0f);
			
			mButtonStartGame.SetActive (true);
			mBackButton.SetActive (true);
			
			showPowerupScreen ();

			doCrazyStuffToMakePowerupDragWork ();
		}

		else if (swipeTargetName == "howToPlay4" && mSwipeState == "howToPlayIntroScreen") {
			// The end of the how-to-play sequence returns to the main menu. mSwipeState is left as
			// it is until another screen sets it.
			mHowToPlay4.SetActive (false);
			mHowToPlay4.transform.position = new Vector3 (-6.558138f, 2.908355f, 0f);
			showIntroScreenButtons ();
		}
	}
	
	/// <summary>
	/// Hides every object that showPowerupScreen reveals and clears mShowingPowerupScreen. The
	/// explanation text and the shop overlay are not touched here.
	/// </summary>
	void hidePowerupScreen () {
		showEmptyPowerupCircles (false);
		
		mPowerupExtraMoves.SetActive (false);
		mPowerupSolidClusters.SetActive (false);
		mPowerupDoubleSmall.SetActive (false);
		mPowerupDiversity.SetActive (false);
		mPowerupDoubleBig.SetActive (false);
		mPowerupSpecialScore.SetActive (false);
		mPowerupEndBonus.SetActive (false);
		
		mCircleLeft.SetActive (false);
		mCircleRight.SetActive (false);
		
		mSelectPowerups.SetActive (false);
		
		mCostExtraMoves.SetActive (false);
		mCostSolidClusters.SetActive (false);
		mCostDoubleSmall.SetActive (false);
		mCostDiversity.SetActive (false);
		mCostDoubleBig.SetActive (false);
		mCostSpecialScore.SetActive (false);
		mCostEndBonus.SetActive (false);
		
		mCreditsLeft.SetActive (false);
		
		mPlusButtonArea.SetActive (false);
		mButtonCredits.SetActive (false);
		
		mShowingPowerupScreen = false;
		
		mExplainBackground.SetActive (false);
	}
	
	/// <summary>
	/// Reveals the seven powerups and their cost labels, the empty circles, both zone circles, the
	/// title, the balance label, the shop entry buttons and the explanation panel. It then sets
	/// mShowingPowerupScreen, so the next start press saves state and leaves the scene.
	/// </summary>
	void showPowerupScreen () {
		showEmptyPowerupCircles (true);
		
		mPowerupExtraMoves.SetActive (true);
		mPowerupSolidClusters.SetActive (true);
		mPowerupDoubleSmall.SetActive (true);
		mPowerupDiversity.SetActive (true);
		mPowerupDoubleBig.SetActive (true);
		mPowerupSpecialScore.SetActive (true);
		mPowerupEndBonus.SetActive (true);
		
		mCircleLeft.SetActive (true);
		mCircleRight.SetActive (true);
		
		mSelectPowerups.SetActive (true);
		
		mCostExtraMoves.SetActive (true);
		mCostSolidClusters.SetActive (true);
		mCostDoubleSmall.SetActive (true);
		mCostDiversity.SetActive (true);
		mCostDoubleBig.SetActive (true);
		mCostSpecialScore.SetActive (true);
		mCostEndBonus.SetActive (true);
		
		mCreditsLeft.SetActive (true);
		
		mPlusButtonArea.SetActive (true);
		mButtonCredits.SetActive (true);
		
		mShowingPowerupScreen = true;
		
		mExplainBackground.SetActive (true);
	}
	
	/// <summary>
	/// Runs the hiding steps of plusCreditsButtonClicked and then the showing steps of
	/// continueButtonClicked, all in one call and without click sounds. Every powerup, cost label
	/// and circle is switched off and back on, which runs their components' disable and enable
	/// callbacks. At the end, mShowingCreditsScreen is false, the explanation text is hidden and
	/// the shop is parked.
	/// </summary>
	void doCrazyStuffToMakePowerupDragWork () {
		hideAllPowerupTransactionMessages ();
		
		// This flag is set to true here and cleared again a few lines later, so callers see it as
		// false afterwards.
		mShowingCreditsScreen = true;
		
		mPowerupExtraMoves.SetActive (false);
		mPowerupSolidClusters.SetActive (false);
		mPowerupDoubleSmall.SetActive (false);
		mPowerupDiversity.SetActive (false);
		mPowerupDoubleBig.SetActive (false);
		mPowerupSpecialScore.SetActive (false);
		mPowerupEndBonus.SetActive (false);
		
		mBackButton.SetActive (false);
		
		showEmptyPowerupCircles (false);
		
		mPowerupText.SetActive (false);
		
		mCostExtraMoves.SetActive (false);
		mCostSolidClusters.SetActive (false);
		mCostDoubleSmall.SetActive (false);
		mCostDiversity.SetActive (false);
		mCostDoubleBig.SetActive (false);
		mCostSpecialScore.SetActive (false);
		mCostEndBonus.SetActive (false);
		
		mCircleLeft.SetActive (false);
		mCircleRight.SetActive (false);
		mExplainBackground.SetActive (false);
		
		mButtonStartGame.SetActive (false);
		
		mShowingCreditsScreen = false;
		
		mPowerupExtraMoves.SetActive (true);
		mPowerupSolidClusters.SetActive (true);
		mPowerupDoubleSmall.SetActive (true);
		mPowerupDiversity.SetActive (true);
		mPowerupDoubleBig.SetActive (true);
		mPowerupSpecialScore.SetActive (true);
		mPowerupEndBonus.SetActive (true);
		
		mBackButton.SetActive (true);
		
		showEmptyPowerupCircles (true);
		
		mCostExtraMoves.SetActive (true);
		mCostSolidClusters.SetActive (true);
		mCostDoubleSmall.SetActive (true);
		mCostDiversity.SetActive (true);
		mCostDoubleBig.SetActive (true);
		mCostSpecialScore.SetActive (true);
		mCostEndBonus.SetActive (true);
		
		mCircleLeft.SetActive (true);
		mCircleRight.SetActive (true);
		mExplainBackground.SetActive (true);
		
		mButtonStartGame.SetActive (true);
		
		// The shop menu and continue button are moved back to the same parked positions that
		// continueButtonClicked uses.
		mIapMenu.SetActive (false);
		mIapMenu.transform.position = new Vector3 (19.97f, 2.29f, 0f);
		mButtonContinue.SetActive (false);
		mButtonContinue.transform.position = new Vector3 (-9.941627f, -4.470872f, 0f);
		
		mCredButton1.SetActive (false);
		mCredButton2.SetActive (false);
		mCredButton3.SetActive (false);
		mCredButton4.SetActive (false);
	}

	/// <summary>
	/// Works in two phases selected by mShowingPowerupScreen. The first press leaves the menu and
	/// opens the powerup screen, going through howToPlay3 first when mFirstTimeEverPlaying is set.
	/// The second press saves both zones and the balance, then loads the game scene.
	/// </summary>
	public void startGameButtonClicked () {
		
		playMenuClickEffect ();
		
		// The start button is hidden and moved to its powerup-screen position. The back button is
		// also moved but stays hidden, so on the first-time path neither is visible until the
		// howToPlay3 swipe brings them back.
		if (!mShowingPowerupScreen) { // PRESSED ONCE
		
			mButtonSettings.SetActive (false);
			mButtonHowToPlay.SetActive (false);
			mButtonInfo.SetActive (false);
			
			mButtonStartGame.SetActive (false);
			mButtonStartGame.transform.position = new Vector3 (6.3f, -3.8f, 0f);
			
			mBackButton.transform.position = new Vector3 (1.95f, -3.8f, 0f);
			mBackButton.SetActive (false);
			
			mScreenBackgroundImage.GetComponent<SpriteRenderer> ().sprite = Resources.Load<Sprite>("powerupBackground");
			
			mSwipeState = "powerupScreen";
		
			
			// On the first-time path, mShowingPowerupScreen stays false until swipeWithTarget
			// calls showPowerupScreen. Until then, another start press still counts as a first
			// press.
			if (mFirstTimeEverPlaying) {
				// WHEN FIRST TIME EVER PLAYING
				
				mHowToPlay3.transform.position = new Vector3 (4.140911f, 2.908355f, 0f);
				mHowToPlay3.SetActive (true);
			}
			else {
				
				mButtonStartGame.SetActive (true);
				mBackButton.SetActive (true);
				
				showPowerupScreen ();
				
				doCrazyStuffToMakePowerupDragWork ();
			}
		}
		else { // PRESSED TWICE
			// An empty zone is saved as an empty string, which matches no powerup type, so Start
			// places nothing in that zone next time.
			if (mPowerupInLeftDropZone != null) {
				PlayerPrefs.SetString ("leftPowerupZone", mPowerupInLeftDropZone.getPowerupType ());
			}
			else {
				PlayerPrefs.SetString ("leftPowerupZone", string.Empty);
			}
			
			if (mPowerupInRightDropZone != null) {
				PlayerPrefs.SetString ("rightPowerupZone", mPowerupInRightDropZone.getPowerupType ());
			}
			else {
				PlayerPrefs.SetString ("rightPowerupZone", string.Empty);
			}
			
			// The balance is saved together with the zones, so the next Start reads back exactly
			// the credits left after these choices.
			PlayerPrefs.SetInt ("storedCredits", mStoredCredits);
			PlayerPrefs.Save ();
			
			mShowingPowerupScreen = false;
			
			// The theme and cluster sources are destroyed before the scene load. The click,
			// not-enough-credits and purchase sources stay on this object.
			destroySound ();
			startGameSite ();
		}
	}
	
	/// <summary>
	/// Starts a login with the listed permissions and then closes settings. Which of the two social
	/// buttons is shown is worked out again from LoggedIn each time settingsButtonClicked opens the
	/// page.
	/// </summary>
	public void facebookLoginButtonClicked () {
		Debug.Log ("login pressed");
		FacebookManager.Instance.Login("public_profile,user_friends,publish_actions",() => {
			// After a successful login, "OnFacebookLogin" is broadcast to every GameObject in the
			// scene. DontRequireReceiver lets objects without that method ignore it.
			if (FacebookManager.Instance.LoggedIn) {
				GameObject[] gos = FindObjectsOfType(typeof(GameObject)) as GameObject[];
                foreach (GameObject go in gos) {
					go.BroadcastMessage("OnFacebookLogin", SendMessageOptions.DontRequireReceiver);
					
				}
			}
		},(reason) => {
		});
		
		// This reads LoggedIn right after Login returns. Both buttons are then hidden by
		// closeSettingsScreen anyway.
		if (FacebookManager.Instance.LoggedIn) {
			mButtonFacebookLogin.SetActive (false);
			mButtonFacebookLogout.SetActive (true);
		}

		closeSettingsScreen ();
	}
	
	/// <summary>
	/// Logs out, swaps the two social buttons if the manager reports logged out, and then closes
	/// settings.
	/// </summary>
	public void facebookLogoutButtonClicked () {
		Debug.Log ("logout pressed");
		FacebookManager.Instance.Logout();

		if (FacebookManager.Instance.LoggedIn == false) {
			mButtonFacebookLogin.SetActive (true);
			mButtonFacebookLogout.SetActive (false);
		}
		
		closeSettingsScreen ();
	}

	/// <summary>
	/// This is the handler of the button shown while sound is on, so it turns sound off. It stops
	/// the theme and saves "soundOff". Because mSoundIsOn is already false, the click effect at the
	/// end stays silent.
	/// </summary>
	public void soundOnButtonClicked () {
		mSoundIsOn = false;
		
		mButtonSoundOn.SetActive (false);
		mButtonSoundOff.SetActive (true);
		
		mMusicMainTheme.Stop ();
		
		PlayerPrefs.SetString ("soundIsOnOrOff", "soundOff");
		PlayerPrefs.Save ();
		playMenuClickEffect ();
	}
	
	/// <summary>
	/// This is the handler of the button shown while sound is off, so it turns sound on. It
	/// restarts the looping theme, saves "soundOn" and plays the click, which is now audible.
	/// </summary>
	public void soundOffButtonClicked () {
		mSoundIsOn = true;
		
		mButtonSoundOn.SetActive (true);
		mButtonSoundOff.SetActive (false);
		
		mMusicMainTheme.Play ();
		mMusicMainTheme.loop = true;
		
		PlayerPrefs.SetString ("soundIsOnOrOff", "soundOn");
		PlayerPrefs.Save ();
		playMenuClickEffect ();
	}
	
	/// <summary>
	/// Sets the total score back to 0 and removes the level icon keys and both first-time flags.
	/// With "firstTimeShowingIntro" deleted, the next Start treats the player as new. The stored
	/// balance and the saved drop zones are kept.
	/// </summary>
	public void resetGameButtonClicked () {
		PlayerPrefs.SetInt ("totalScore", 0);
		PlayerPrefs.Save ();
		
		PlayerPrefs.DeleteKey ("oldLevelNumberIcon");
		PlayerPrefs.Save ();

		PlayerPrefs.DeleteKey ("levelIconName");
		PlayerPrefs.Save ();
		
		PlayerPrefs.DeleteKey ("firstTimeShowingIntro");
		PlayerPrefs.Save ();
		
		PlayerPrefs.DeleteKey ("firstTimeShowingGame");
		PlayerPrefs.Save ();
		
		// The in-memory flag is set as well, so the next start press in this session already goes
		// through the first-time howToPlay3 page.
		mFirstTimeEverPlaying = true;
		
		mButtonResetGame.SetActive (false);
		mButtonSoundOff.SetActive (false);
		mButtonSettingsToMainMenu.SetActive (false);
		closeSettingsScreen ();
	}
	
	/// <summary>
	/// Parks and hides the settings page and its five buttons, so settingsButtonClicked starts from
	/// a known state before placing them again.
	/// </summary>
	void prepareBeforeSettingsButtonDoesTasks () {
		
		mSettingsScreen.SetActive (false);
		mSettingsScreen.transform.position = new Vector3 (-6.558138f, 2.908355f, 0f);
		
		mButtonResetGame.transform.position = new Vector3 (-5.772965f, -4.511815f, 0f);
		mButtonResetGame.SetActive (false);
		
		mButtonSettingsToMainMenu.transform.position = new Vector3 (-5.772965f, -4.511815f, 0f);
		mButtonSettingsToMainMenu.SetActive (false);
		
		mButtonSoundOn.transform.position = new Vector3 (-5.772965f, -4.511815f, 0f);
		mButtonSoundOn.SetActive (false);
		
		mButtonSoundOff.transform.position = new Vector3 (-5.772965f, -4.511815f, 0f);
		mButtonSoundOff.SetActive (false);
		
		mButtonFacebookLogin.transform.position = new Vector3 (-5.772965f, -4.511815f, 0f);
		mButtonFacebookLogin.SetActive (false);
		
		mButtonFacebookLogout.transform.position = new Vector3 (-5.772965f, -4.511815f, 0f);
		mButtonFacebookLogout.SetActive (false);
	}
	
	/// <summary>
	/// Opens settings: it hides the menu, resets all settings objects, then moves the page and
	/// buttons to their shown positions. The sound pair and the social pair share a position, and
	/// only one button of each pair is switched on, chosen from mSoundIsOn and LoggedIn.
	/// </summary>
	public void settingsButtonClicked () {
		
		hideIntroScreenButtons ();
		
		prepareBeforeSettingsButtonDoesTasks ();
		
		mSettingsScreen.SetActive (true);
		mSettingsScreen.transform.position = new Vector3 (4.140911f, 2.908355f, 0f);
		mButtonResetGame.transform.position = new Vector3 (4.0f, 8.0f, 0f);
		mButtonResetGame.SetActive (true);
		
		mButtonSettingsToMainMenu.transform.position = new Vector3 (4.0f, -2.438277f, 0f);
		mButtonSettingsToMainMenu.SetActive (true);
		
		mButtonSoundOn.transform.position = new Vector3 (4.0f, 4.438277f, 0f);
		mButtonSoundOff.transform.position = new Vector3 (4.0f, 4.438277f, 0f);
		
		mButtonFacebookLogin.transform.position = new Vector3 (4.0f, 1.0f, 0f);
		mButtonFacebookLogout.transform.position = new Vector3 (4.0f, 1.0f, 0f);
		
		if (FacebookManager.Instance.LoggedIn) {
			mButtonFacebookLogout.SetActive (true);
			mButtonFacebookLogin.SetActive (false);
		}
		else {
			mButtonFacebookLogout.SetActive (false);
			mButtonFacebookLogin.SetActive (true);
		}
		
		if (mSoundIsOn) {
			mButtonSoundOn.SetActive (true);
			mButtonSoundOff.SetActive (false);
		}
		else {
			mButtonSoundOn.SetActive (false);
			mButtonSoundOff.SetActive (true);
		}

		playMenuClickEffect ();
	}
	
	/// <summary>
	/// The four main menu buttons are always shown and hidden together by these two helpers.
	/// </summary>
	void showIntroScreenButtons () {
		mButtonStartGame.SetActive (true);
		mButtonSettings.SetActive (true);
		mButtonHowToPlay.SetActive (true);
		mButtonInfo.SetActive (true);
	}
	
	void hideIntroScreenButtons () {
		mButtonStartGame.SetActive (false);
		mButtonSettings.SetActive (false);
		mButtonHowToPlay.SetActive (false);
		mButtonInfo.SetActive (false);
	}
	
	/// <summary>
	/// Starts the how-to-play sequence. This state makes swipeWithTarget run pages 1 to 4 before
	/// returning to the menu.
	/// </summary>
	public void howToPlayButtonClicked () {
		
		hideIntroScreenButtons ();
		mSwipeState = "howToPlayIntroScreen";
		
		mHowToPlay1.SetActive (true);
		mHowToPlay1.transform.position = new Vector3 (4.140911f, 2.908355f, 0f);
		
		playMenuClickEffect ();
	}
	
	/// <summary>
	/// Shows the info page. A swipe on it, handled in swipeWithTarget, hides it and brings the menu
	/// back.
	/// </summary>
	public void infoButtonClicked () {
		hideIntroScreenButtons ();
		
		mInfoScreen.SetActive (true);
		mInfoScreen.transform.position = new Vector3 (4.140911f, 2.908355f, 0f);
		
		playMenuClickEffect ();
	}
	
	/// <summary>
	/// Removes three of the added audio sources just before the scene changes.
	/// </summary>
	void destroySound() {
		Destroy(mMusicMainTheme);
		Destroy(mClusterPickedUp);
		Destroy(mClusterDropped);
	}
	
	void OnMouseDown () {
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	void OnGUI() {

	}
				
	/// <summary>
	/// Application.LoadLevel replaces the current scene with the one named in the scene field.
	/// </summary>
	private void startGameSite () {
		Application.LoadLevel (scene);
	}
	
	/// <summary>
	/// Each call attaches this instance's handlers to the store's events again, so it is called
	/// once from initializeProducts.
	/// </summary>
	public void ConfigureStoreKitEvents()
    {
        //subscribe onto product acquisition events
        EasyStoreKit.productsLoadedEvent += new ProductsLoadedEventHandler(ProductsLoaded);
        EasyStoreKit.transactionPurchasedEvent += new TransactionPurchasedEventHandler(TransactionPurchased);
        EasyStoreKit.transactionFailedEvent += new TransactionFailedEventHandler(TransactionFailed);
        EasyStoreKit.transactionRestoredEvent += new TransactionRestoredEventHandler(TransactionRestored);
        EasyStoreKit.transactionCancelledEvent += new TransactionCancelledEventHandler(TransactionCancelled);

        //subscribe onto restore events
        EasyStoreKit.restoreCompletedEvent += new RestoreCompletedEventHandler(RestoreCompleted);
        EasyStoreKit.restoreFailedEvent += new RestoreFailedEventHandler(RestoreFailed);
    }
	
	/// <summary>
	/// The loaded product list is not used. Purchases rely only on the identifiers in productIds.
	/// </summary>
	public void ProductsLoaded (StoreKitProduct[] products) {
		
	}
	
	/// <summary>
	/// Adds the amount that matches the bought identifier. For example, "credits_240000" at index 1
	/// adds 240000, so 10000 becomes 250000. An unknown identifier adds nothing but still shows the
	/// success message and plays the sound. The new balance is not saved here.
	/// </summary>
	public void TransactionPurchased (string productIdentifier) {
		
		if (productIdentifier.Equals (productIds[0])) {
			mStoredCredits += 40000;
		}
		else if (productIdentifier.Equals (productIds[1])) {
			mStoredCredits += 240000;
		}
		else if (productIdentifier.Equals (productIds[2])) {
			mStoredCredits += 560000;
		}
		else if (productIdentifier.Equals (productIds[3])) {
			mStoredCredits += 2000000;
		}
		
		updateStoredCreditsOnScreen ();
		
		mTransactionSuccessfulImage.SetActive (true);
		
		playTransactionSuccessfulEffect ();
	}
		
	/// <summary>
	/// Only shows the failure image. The balance and the error message are not used.
	/// </summary>
	public void TransactionFailed (string productIdentifier, string errorMessage) 
	{
		//tell the user
		Debug.Log ("Transaction failed. Maybe insufficient funds?");
		
		mTransactionFailedImage.SetActive (true);
	}
	
	/// <summary>
	/// A restored purchase is only logged. No credits are added for it.
	/// </summary>
	public void TransactionRestored (string productIdentifier) 
	{
		Debug.Log ("You have chosen to restore your purchase och product: " + productIdentifier);
	}
	
	/// <summary>
	/// Only shows the cancelled image inside the shop menu. The balance is unchanged.
	/// </summary>
	public void TransactionCancelled (string productIdentifier) 
	{
		Debug.Log ("You have cancelled the transaction.");
		
		mTransactionCancelledImage.SetActive (true);
	}
	
	public void RestoreCompleted () 
	{
	}
	
	public void RestoreFailed (string errorMessage) 
	{
	}
}
