/*
 * Lets the player drag a powerup sprite onto a left or right drop zone, with credit checks done
 * through the connected GUI scene script. Trigger callbacks record which zone the sprite is over
 * in mLandingZone. OnMouseUp then uses that value and the dropped-in-zone flag to do one of two
 * things: place the sprite at the zone's fixed coordinates and report the drop, or send it back to
 * its registered home position. connectGUISceneScript and registerHomeScreen must run before the
 * player touches the sprite.
 */
using UnityEngine;

public class PowerupDragScript : MonoBehaviour {

	
	private Vector3 point;
	private Vector3 screenPoint;
	private Vector3 offset;
	private Vector3 startPosition;

	/// <summary>
	/// Holds "home", "leftDropZone" or "rightDropZone". OnMouseUp decides where the sprite ends up
	/// from this value.
	/// </summary>
	private string mLandingZone;
	private float mLeftDropZoneX = 2.6f;
	private float mLeftDropZoneY = 1.92f;
	private float mRightDropZoneX = 5.38f;
	private float mRightDropZoneY = 1.92f;

	private GUISceneScript mGUISceneScript;

	
	//powerup type
	private string mPowerupType;
	
	//homescreen coordinates
	private Vector3 mHomeOnScreen;

	/// <summary>
	/// Set from outside through setDroppedInZone and cleared by goBackHome, which refunds credits
	/// only while this is true.
	/// </summary>
	private bool mIsDroppedInZone;

	// Use this for initialization
	void Start () {
		mLandingZone = "home";
		renderer.sortingLayerName ="TextSortingLayer";
	}

	public void setDroppedInZone(bool droppedInZone){
		if (droppedInZone) {
			mIsDroppedInZone = true;
		}
		else {
			mIsDroppedInZone = false;
		}
	}

	public bool isDroppedInZone(){
		return mIsDroppedInZone;
	}

	/// <summary>
	/// Stores the current position as the return point for goBackHome. Until this is called, home
	/// is the world origin.
	/// </summary>
	public void registerHomeScreen(){
		mHomeOnScreen = new Vector3(transform.position.x, transform.position.y, transform.position.z);
	}

	public void moveDownToLeftDropZone(){
		transform.position = new Vector3(mLeftDropZoneX, mLeftDropZoneY, 0.0f);
	}

	public void moveDownToRightDropZone(){
		transform.position = new Vector3(mRightDropZoneX, mRightDropZoneY, 0.0f);
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public string getPowerupType(){
		return mPowerupType;
	}
	
	public void setPowerupType (string powerupType){
		mPowerupType = powerupType;
	}

	public void connectGUISceneScript(GUISceneScript guiSceneScript){
		mGUISceneScript = guiSceneScript;
	}

	void OnTriggerEnter2D(Collider2D target) {

		if (target.gameObject.tag == "LeftPowerupDropZone") {
			mLandingZone = "leftDropZone";
		} else if (target.gameObject.tag == "RightPowerupDropZone") {
			mLandingZone = "rightDropZone";
		}
	}
	
	/// <summary>
	/// Leaving any trigger, not only a drop zone, empties the zone recorded last and resets the
	/// landing zone to home.
	/// </summary>
	void OnTriggerExit2D(Collider2D target) {

		if (mLandingZone == "leftDropZone") {
			mGUISceneScript.emptyLeftPowerupDropZone();
		}
		else if (mLandingZone == "rightDropZone") {
			mGUISceneScript.emptyRightPowerupDropZone();
		}

		mLandingZone = "home";
	}

	void OnMouseDown () {

		Debug.Log ("################# Mouse down on PowerupDragScript!!!!!!!");

		startPosition = new Vector3 (Input.mousePosition.x, Input.mousePosition.y, screenPoint.z);
		// The offset between the object and the cursor's world point keeps the grab point under
		// the cursor while dragging, so the sprite does not jump.
		offset = gameObject.transform.position - Camera.main.ScreenToWorldPoint (startPosition);

		renderer.sortingLayerName ="PowerupDragLayer";

		mGUISceneScript.playClusterPickedupEffect ();
		mGUISceneScript.pickedUpPowerup (this);

	}
	
	void OnMouseDrag(){
		Vector3 curScreenPoint = new Vector3 (Input.mousePosition.x, Input.mousePosition.y, screenPoint.z);
		Vector3 curPosition = Camera.main.ScreenToWorldPoint (curScreenPoint) + offset;
		transform.position = curPosition;
	}

	//go back to side pane
	public void goBackHome(){
		mLandingZone = "home";
		transform.position = mHomeOnScreen;

		if (isDroppedInZone ()) {
			mGUISceneScript.giveBackPowerupCredits (this);
		}

		setDroppedInZone (false);
	}


	//powerup costs

	//1 2000 credits, extramove, highlighter, solid clusters
	//2 5000 credits, specialscore, doublesmall, doublebig
	//3 8000 credits, diversity, endbonus

	public int getPowerupCost(){
		// Types not listed below keep a cost of 0, so they pass every credit check.
		int powerupCost = 0;

		if (getPowerupType () == "powerupExtraMoves" || 
						getPowerupType ()=="powerupHighlighter" || getPowerupType ()=="powerupSolidClusters") {
			powerupCost = 2000;
		}
		else if(getPowerupType()=="powerupDoubleSmall" || 
		        getPowerupType ()=="powerupSpecialScore" || getPowerupType ()=="powerupDoubleBig"){
						powerupCost = 5000;
				}
		else if(getPowerupType()=="powerupDiversity" || 
		        getPowerupType ()=="powerupEndBonus"){
						powerupCost = 8000;
				}

		return powerupCost;
	}

	/// <summary>
	/// Compares stored credits alone with the cost. Unlike OnMouseUp, it does not count a powerup
	/// already sitting in a zone.
	/// </summary>
	public bool isAutomaticPowerupScreenDragAffordable(){
		bool doable = false;
		int storedCredits = mGUISceneScript.getStoredCredits ();
		if (storedCredits >= this.getPowerupCost ()) {
			doable = true;
		}
		return doable;
	}

	/// <summary>
	/// Places the sprite without any credit check. An argument other than "left" or "right" does
	/// nothing.
	/// </summary>
	public void placePowerupByAutomaticInDropZone(string leftOrRightDropZone){
		if (leftOrRightDropZone == "left") {
			mLandingZone = "leftDropZone";

			mGUISceneScript.playClusterDroppedEffect ();
			transform.position = new Vector3 (mLeftDropZoneX, mLeftDropZoneY, 0.0f);
			mGUISceneScript.leftPowerupDrop (this);
			renderer.sortingLayerName ="PowerupDragLayer";

		} else if (leftOrRightDropZone == "right") {
			mLandingZone = "rightDropZone";

			mGUISceneScript.playClusterDroppedEffect ();
			transform.position = new Vector3 (mRightDropZoneX, mRightDropZoneY, 0.0f);
			mGUISceneScript.rightPowerupDrop (this);
			renderer.sortingLayerName ="PowerupDragLayer";
		}
	}

	
	void OnMouseUp () {
		
		renderer.sortingLayerName ="TextSortingLayer";
		
		mGUISceneScript.playClusterDroppedEffect ();

		// If the powerup was lifted out of a zone, any release returns it home with its credits
		// given back and it is forgotten; it is not moved to the new spot.
		if (isDroppedInZone()) {
			goBackHome ();
			mGUISceneScript.forgetPowerup(this);
		}
		else if (mLandingZone == "leftDropZone") {
			
			//if lack of credits, go back home and alert player
			int curCredits   = mGUISceneScript.getStoredCredits();

			int creditsGiven = 0;
			PowerupDragScript powerupAtLeftZone = mGUISceneScript.getPowerupInLeftDropZone();
			if(powerupAtLeftZone!=null){
				creditsGiven = powerupAtLeftZone.getPowerupCost();
			}

			// The cost of the powerup already in this zone counts toward the new one. With 3000
			// stored and a 2000-cost powerup in the zone, a 5000-cost powerup fits, since 3000 +
			// 2000 = 5000.
			int creditsLeft  = curCredits + creditsGiven;

			if(creditsLeft  >= this.getPowerupCost()){
				
				transform.position = new Vector3 (mLeftDropZoneX, mLeftDropZoneY, 0.0f);
				if(mGUISceneScript!=null){
					mGUISceneScript.leftPowerupDrop(this);
				}
								
			} 
			else {
				goBackHome();
				mGUISceneScript.showNotEnoughCreditsInformation();
			}
			
		} else if (mLandingZone == "rightDropZone") {
			
			
			//if lack of credits, go back home and alert player
			int curCredits = mGUISceneScript.getStoredCredits();

			int creditsGiven = 0;
			PowerupDragScript powerupAtRightZone = mGUISceneScript.getPowerupInRightDropZone();
			if(powerupAtRightZone!=null){
				creditsGiven = powerupAtRightZone.getPowerupCost();
			}

			int creditsLeft  = curCredits + creditsGiven;

			if(creditsLeft  >= this.getPowerupCost()){
				
				transform.position = new Vector3 (mRightDropZoneX, mRightDropZoneY, 0.0f);
				if(mGUISceneScript!=null){
						mGUISceneScript.rightPowerupDrop(this);
						}
				
				
				
			} 
			else {
				goBackHome();
				mGUISceneScript.showNotEnoughCreditsInformation();
			}
			
			
		} else {
			// The sprite was released outside both zones and was not in one before, so it returns
			// home with no refund and forgetPowerup is called.
			goBackHome();
			mGUISceneScript.forgetPowerup(this);
		}
	}
}
