/*
 * Drives one block of four icons in a column-based grid. It builds the block from four icon codes,
 * lets the player turn it in quarter steps by dragging, drops it to a target row, and plays
 * particle effects on its corners. Icon codes are kept in four precomputed rotation arrays, and a
 * finished quarter turn only switches which array is current, so the corner getters read the
 * arrangement shown on screen. Mouse callbacks pick the spin direction, Update animates the turn
 * and the fall, and reportSpinningGoalReached and makeClusterZoomDown hand control back to the
 * owning column script. buildClusterWithIcons must run before any getter, spin or layer change,
 * because they all use the icons and arrays it creates.
 */
using UnityEngine;
using System.Collections;

public class ClusterBlockScript : MonoBehaviour {
	/// <summary>
	/// Lifecycle states held in mCurrentState. They are compared with == and !=, which test string
	/// content in C#, so any equal string matches these fields.
	/// </summary>
	public static string STATE_AVAILABLE 						                = "stateAvailable";
	public static string STATE_PREPARING_TO_FALL 						        = "statePreparingToFall";
	public static string STATE_FALLING 							                = "stateFalling";
	public static string STATE_SPINNING 							            = "stateSpinning";
	public static string STATE_SHOWING_EFFECT 							        = "stateShowingEffect";
	public static string STATE_DEAD								                = "stateDead";
	/// <summary>
	/// Degrees added to or taken from mRot.z each frame while a turn animates. Update detects the
	/// end of a quarter turn by exact equality with multiples of 90, so this must divide 90 evenly:
	/// with 6 a quarter turn takes 15 frames, while 7 would step past 90 and never stop.
	/// </summary>
	public static int rotationAngle 							                = 6;
	/// <summary>
	/// Shared by every block. While it is true, Update returns at once, so falling and spinning
	/// freeze mid-motion and resume from the same place.
	/// </summary>
	public static bool gameIsPaused;
	/// <summary>
	/// Icon objects created by buildCluster and parented to this block. The layer methods use them
	/// without null checks, so those methods need buildCluster to have run first.
	/// </summary>
	private GameObject mTopLeftClusterIcon;
	private GameObject mTopRightClusterIcon;
	private GameObject mBottomLeftClusterIcon;
	private GameObject mBottomRightClusterIcon;
	/// <summary>
	/// Particle objects per corner. removeClusterBlock destroys and clears each one that is set.
	/// </summary>
	private GameObject mTopLeftMarker;
	private GameObject mTopRightMarker;
	private GameObject mBottomLeftMarker;
	private GameObject mBottomRightMarker;
	private GameObject mTopLeftBlackHoleMarker;
	private GameObject mTopRightBlackHoleMarker;
	private GameObject mBottomLeftBlackHoleMarker;
	private GameObject mBottomRightBlackHoleMarker;
	private GameObject mBlackHoleRightMarker;
	private GameObject mBlackHoleAboveMarker;
	private string mSupernovaIconType;
	
	private bool mUserSpinning;
	private bool mSpinDirectionAccepted;
	/// <summary>
	/// Only the sign matters: positive turns the block counterclockwise (z increases) and anything
	/// else turns it clockwise.
	/// </summary>
	private float mDirection;
	/// <summary>
	/// Running Euler angles for the block. Update adds or subtracts rotationAngle on z and sets it
	/// back to 0 when it reaches 360 or -360.
	/// </summary>
	private Vector3 mRot;
	private Transform mTrans;
	/// <summary>
	/// Resting orientation in degrees, always a multiple of 90 between -360 and 360. Update
	/// compares mRot.z against it to know when a quarter turn ends.
	/// </summary>
	private float startAngle;
	/// <summary>
	/// Snapshot of startAngle taken on pickup. makeClusterZoomDown compares it with the final angle
	/// to decide whether the pickup counted as a move.
	/// </summary>
	private float startAngleBeforeRotating;
	/// <summary>
	/// True while a quarter turn animates. It blocks new pickups in OnMouseDown and delays the drop
	/// in OnMouseUp.
	/// </summary>
	private bool beganSpinning;
	private StartEmptyScript mStartEmptyScript;
	private ClusterColumnScript mClusterColumnScript;
	private int mRowNumber;
	private bool mMovingDown;
	/// <summary>
	/// World y at which a fall stops. Update snaps the block to it once the block passes below it.
	/// </summary>
	private float mTargetRowHeight;
	private int mTargetRowIndex;
	private string mCurrentState;
	/// <summary>
	/// Fall speed in world units per second, set in Start.
	/// </summary>
	private float mFallSpeed;
	/// <summary>
	/// Icon codes for the four orientations, each ordered as index 0 top right, 1 top left, 2
	/// bottom left, 3 bottom right. mCurrentCluster points to one of them, and the corner getters
	/// read through it.
	/// </summary>
	private string[] mCluster0;
	private string[] mCluster90;
	private string[] mCluster180;
	private string[] mCluster270;
	private string[] mCurrentCluster;
	/// <summary>
	/// Touch position relative to the block centre, on the xy plane. getRotatingDirection measures
	/// each drag against it and replaces it once a turn is triggered.
	/// </summary>
	private Vector3 mStartPointFromCenter;
	private Vector3 mDraggingPoint;
	private bool mSpinDebug;
	/// <summary>
	/// Written only by setStartQuadrant.
	/// </summary>
	private string mChosenQuadrant;
	/// <summary>
	/// Set on an accepted press and cleared on release. While it stays set, a finished quarter turn
	/// leaves the block picked up so the player can keep turning it.
	/// </summary>
	private bool mUserFingerTouchingScreen;
	private string mDeathByIconType;
	/// <summary>
	/// Distance from the block centre to each icon centre along both x and y, used for icon
	/// placement and for corner effects.
	/// </summary>
	private float mIconOffset = 0.456f;

	// Use this for initialization
	void Start () {
		mTrans = transform;
		mRot = mTrans.rotation.eulerAngles;
		mFallSpeed = 16.0f;
		startAngle= 0.0f;
		startAngleBeforeRotating = startAngle;
		beganSpinning = false;
		mChosenQuadrant = null;
		mUserFingerTouchingScreen = false;
		setMovingDown(false);
		setSpinDirectionAccepted (false);
	}

	public string getDeathByIconType()
	{
		return mDeathByIconType;
	}
				
	public void setDeathByIconType(string iconTypeCausingClusterDeath)
	{
		mDeathByIconType = iconTypeCausingClusterDeath;
	}
				
	/// <summary>
	/// Code "1" marks a black hole. The four current corners are checked in turn, and the result is
	/// true when any of them holds it.
	/// </summary>
	public bool containsBlackHole()
	{
		bool blackHolePresent = false;
		if(getCurrentTopLeftIconString() == "1")
		{
			blackHolePresent = true;
		}
		else if(getCurrentTopRightIconString() == "1")
		{
			blackHolePresent = true;
		}
		else if(getCurrentBottomLeftIconString() == "1")
		{
			blackHolePresent = true;
		}
		else if(getCurrentBottomRightIconString() == "1")
		{
			blackHolePresent = true;
		}
		return blackHolePresent;
	}
	
	/// <summary>
	/// Same corner search as containsBlackHole, for code "2".
	/// </summary>
	public bool containsSupernova()
	{
		bool supernovaPresent = false;
		if(getCurrentTopLeftIconString() == "2")
		{
			supernovaPresent = true;
		}
		else if(getCurrentTopRightIconString() == "2")
		{
			supernovaPresent = true;
		}
		else if(getCurrentBottomLeftIconString() == "2")
		{
			supernovaPresent = true;
		}
		else if(getCurrentBottomRightIconString() == "2")
		{
			supernovaPresent = true;
		}
		return supernovaPresent;
	}
	
	/// <summary>
	/// Same corner search as containsBlackHole, for code "3".
	/// </summary>
	public bool containsGalaxy()
	{
		bool galaxyPresent = false;
		if(getCurrentTopLeftIconString() == "3")
		{
			galaxyPresent = true;
		}
		else if(getCurrentTopRightIconString() == "3")
		{
			galaxyPresent = true;
		}
		else if(getCurrentBottomLeftIconString() == "3")
		{
			galaxyPresent = true;
		}
		else if(getCurrentBottomRightIconString() == "3")
		{
			galaxyPresent = true;
		}
		return galaxyPresent;
	}

	/// <summary>
	/// Unity's integer Random.Range excludes its upper bound, so the + 1 makes maxValue reachable:
	/// (0, 1) returns 0 or 1 with equal odds.
	/// </summary>
	int getRandomNumber(int minValue, int maxValue)
	{
		return Random.Range(minValue, maxValue+1);
	}
				
	/// <summary>
	/// Picks an element uniformly. An empty subset makes the range (0, 0), which gives index 0 and
	/// throws on the empty array.
	/// </summary>
	string selectRandomIconFromSubset(string[] subset)
	{
		string iconToSelect = null;
		int min = 0;
		int max = subset.Length-1;
		int randomIndexFromSubset = getRandomNumber(min, max);
		iconToSelect = subset[randomIndexFromSubset];
		return iconToSelect;
	}
				
	/// <summary>
	/// Returns a copy that is one element shorter, keeping the original order. The index must be
	/// within range, or copying overruns the shorter array and throws.
	/// </summary>
	string[] getNewArrayWithoutElementAtPosition(int elementPositionToBeRemoved,   string[] elementsToOperateOn)
	{
		string[] modArray = new string[elementsToOperateOn.Length-1];
		int counter = 0;
		for(int i=0;i<elementsToOperateOn.Length;i++)
		{
			if(i != elementPositionToBeRemoved)
			{
				modArray[counter] = elementsToOperateOn[i];
				counter += 1;
			}
		}
		return modArray;
	}
				
	/// <summary>
	/// Fills four slots, indexed 0 to 3, with codes drawn from miniSubset according to a formation
	/// name. Every formation except TwoPlusMaybeDiagonal redraws until it gets a code different
	/// from the repeated one, so miniSubset must hold at least two distinct codes or those loops
	/// never end. A name that matches no branch returns an array of four nulls.
	/// </summary>
	public string[] generateFourClusterIcons(string[] miniSubset, string iconFormationType)
	{
		string[] fourIcons = new string[4];
		// The two random variants are resolved into a concrete formation first, with even odds, so
		// the chain below only handles concrete names.
		if(iconFormationType == "TwoNoDiagonalRandomHorizontalVertical")
		{
			int horizOrVert = getRandomNumber(0, 1);
			if(horizOrVert == 1)
			{
				iconFormationType = "TwoNoDiagonalHorizontal";
			}
			else
			{
				iconFormationType = "TwoNoDiagonalVertical";
			}
		}
		else if(iconFormationType == "TwoDiagonal")
		{
			int diagSlope = getRandomNumber(0, 1);
			if(diagSlope == 1)
			{
				iconFormationType = "TwoDiagonalSlopeUp";
			}
			else
			{
				iconFormationType = "TwoDiagonalSlopeDown";
			}
		}
					
		// Two distinct random slots share one code, and the other two slots get independent draws
		// that may repeat it. Example: picking index 2 of {"0","1","2","3"} gives slot 2 and
		// leaves {"0","1","3"}; picking index 0 next gives slot 0 and leaves {"1","3"}. Slots are
		// stored as strings and parsed back, so the removal helper can shrink the list.
		if(iconFormationType == "TwoPlusMaybeDiagonal")
		{
			string[] fourPositions  = {"0","1","2","3"};
			int randomIndexOne = getRandomNumber(0, fourPositions.Length-1);
			int pos1 = int.Parse(fourPositions[randomIndexOne]);
			string repeatedIcon = selectRandomIconFromSubset(miniSubset);
			fourIcons[pos1] = repeatedIcon;
			fourPositions = getNewArrayWithoutElementAtPosition(randomIndexOne, fourPositions);
			int randomIndexTwo = getRandomNumber(0, fourPositions.Length-1);
			int pos2 = int.Parse(fourPositions[randomIndexTwo]);
			fourIcons[pos2] = repeatedIcon;
			fourPositions = getNewArrayWithoutElementAtPosition(randomIndexTwo, fourPositions);
							
			int remainPosIndex = getRandomNumber(0, fourPositions.Length-1);
			int pos3 = int.Parse(fourPositions[remainPosIndex]);
			repeatedIcon = selectRandomIconFromSubset(miniSubset);
			fourIcons[pos3] = repeatedIcon;
			fourPositions = getNewArrayWithoutElementAtPosition(remainPosIndex, fourPositions);
							
			int pos4 = int.Parse(fourPositions[0]);
			repeatedIcon = selectRandomIconFromSubset(miniSubset);
			fourIcons[pos4] = repeatedIcon;
			fourPositions = getNewArrayWithoutElementAtPosition(0, fourPositions);
		}
		else if(iconFormationType == "SolidClusterThreeSameIcons")
		{			
			// With miniSubset {"A","B"}, firstIcon "A" forces alternateIcon "B". If
			// alternateSpotIndex is 2 the result is {"A","A","B","A"}.
			string firstIcon = selectRandomIconFromSubset(miniSubset);
			string alternateIcon = null;
			bool found = false;
			while(!found)
			{
				alternateIcon = selectRandomIconFromSubset(miniSubset);
				if(alternateIcon != firstIcon)
				{
					found = true;
				}
			}
			int alternateSpotIndex = getRandomNumber(0, 3);
			fourIcons[alternateSpotIndex] = alternateIcon;
			for(int j=0;j<4;j++)
			{
				if(alternateSpotIndex != j)
				{
					fourIcons[j] = firstIcon;
				}
			}
		}
		else if(iconFormationType == "TwoNoDiagonalHorizontal")
		{
			string repeatedIcon = selectRandomIconFromSubset(miniSubset);
			int randomPos = getRandomNumber(0, 1);
			bool looking = true;
			string notRepeatedOne = null;
			string notRepeatedTwo = null;
			if(randomPos == 1)
			{
				fourIcons[0] = repeatedIcon;
				fourIcons[1] = repeatedIcon;
				
				looking = true;
				while(looking)
				{
					notRepeatedOne = selectRandomIconFromSubset(miniSubset);
					if(notRepeatedOne != repeatedIcon)
					{
						looking = false;
					}
				}
				fourIcons[2] = notRepeatedOne;
				
				looking = true;
				while(looking)
				{
					notRepeatedTwo = selectRandomIconFromSubset(miniSubset);
					if(notRepeatedTwo != repeatedIcon)
					{
						looking = false;
					}
				}
				fourIcons[3] = notRepeatedTwo;
			}
			else
			{
				fourIcons[2] = repeatedIcon;
				fourIcons[3] = repeatedIcon;
				looking = true;
				while(looking)
				{
					notRepeatedOne = selectRandomIconFromSubset(miniSubset);
					if(notRepeatedOne != repeatedIcon)
					{
						looking = false;
					}
				}
				fourIcons[0] = notRepeatedOne;
				
				looking = true;
				while(looking)
				{
					notRepeatedTwo = selectRandomIconFromSubset(miniSubset);
					if(notRepeatedTwo != repeatedIcon)
					{
						looking = false;
					}
				}
				fourIcons[1] = notRepeatedTwo;
			}
		}
		else if(iconFormationType == "TwoNoDiagonalVertical")
		{
			string repeatedIcon = selectRandomIconFromSubset(miniSubset);
			int randomPos = getRandomNumber(0, 1);
			bool looking = true;
			string notRepeatedOne = null;
			string notRepeatedTwo = null;
			if(randomPos == 1)
			{
				fourIcons[0] = repeatedIcon;
				fourIcons[2] = repeatedIcon;
				
				looking = true;
				while(looking)
				{
					notRepeatedOne = selectRandomIconFromSubset(miniSubset);
					if(notRepeatedOne != repeatedIcon)
					{
						looking = false;
					}
				}
				fourIcons[1] = notRepeatedOne;
				
				looking = true;
				while(looking)
				{
					notRepeatedTwo = selectRandomIconFromSubset(miniSubset);
					if(notRepeatedTwo != repeatedIcon)
					{
						looking = false;
					}
				}
				fourIcons[3] = notRepeatedTwo;
			}
			else
			{
				fourIcons[1] = repeatedIcon;
				fourIcons[3] = repeatedIcon;
				looking = true;
				while(looking)
				{
					notRepeatedOne = selectRandomIconFromSubset(miniSubset);
					if(notRepeatedOne != repeatedIcon)
					{
						looking = false;
					}
				}
				fourIcons[0] = notRepeatedOne;
				
				looking = true;
				while(looking)
				{
					notRepeatedTwo = selectRandomIconFromSubset(miniSubset);
					if(notRepeatedTwo != repeatedIcon)
					{
						looking = false;
					}
				}
				fourIcons[2] = notRepeatedTwo;
			}
		}
		else if(iconFormationType == "TwoDiagonalSlopeUp")
		{
			string repeatedIcon = selectRandomIconFromSubset(miniSubset);
			fourIcons[2] = repeatedIcon;
			fourIcons[1] = repeatedIcon;
			bool looking = true;
			string notRepeatedOne = null;
			string notRepeatedTwo = null;
			looking = true;
			while(looking)
			{
				notRepeatedOne = selectRandomIconFromSubset(miniSubset);
				if(notRepeatedOne != repeatedIcon)
				{
					looking = false;
				}
			}
			fourIcons[0] = notRepeatedOne;
			
			looking = true;
			while(looking)
			{
				notRepeatedTwo = selectRandomIconFromSubset(miniSubset);
				if(notRepeatedTwo != repeatedIcon)
				{
					looking = false;
				}
			}
			fourIcons[3] = notRepeatedTwo;
		}
		else if(iconFormationType == "TwoDiagonalSlopeDown")
		{
			string repeatedIcon = selectRandomIconFromSubset(miniSubset);
			fourIcons[0] = repeatedIcon;
			fourIcons[3] = repeatedIcon;
			bool looking = true;
			string notRepeatedOne = null;
			string notRepeatedTwo = null;
			looking = true;
			while(looking)
			{
				notRepeatedOne = selectRandomIconFromSubset(miniSubset);
				if(notRepeatedOne != repeatedIcon)
				{
					looking = false;
				}
			}
			fourIcons[1] = notRepeatedOne;
			
			looking = true;
			while(looking)
			{
				notRepeatedTwo = selectRandomIconFromSubset(miniSubset);
				if(notRepeatedTwo != repeatedIcon)
				{
					looking = false;
				}
			}
			fourIcons[2] = notRepeatedTwo;
		}
		return fourIcons;
	}

	public string getCurrentState()
	{
		return mCurrentState;
	}

	public void setCurrentState(string currentState)
	{
		mCurrentState = currentState;
	}

	public int getRowNumber()
	{
		return mRowNumber;
	}

	public void setRowNumber(int rowNumber)
	{
		mRowNumber = rowNumber;
	}

	public StartEmptyScript getStartEmptyScript()
	{
		return mStartEmptyScript;
	}

	public void setStartEmptyScript(StartEmptyScript scr)
	{
		mStartEmptyScript = scr;
	}

	public ClusterColumnScript getClusterColumnScript()
	{
		return mClusterColumnScript;
	}
	
	public void setClusterColumnScript(ClusterColumnScript scr)
	{
		mClusterColumnScript = scr;
	}

	public bool isSpinDirectionAccepted()
	{
		return mSpinDirectionAccepted;
	}

	public void setSpinDirectionAccepted(bool accepted)
	{
		mSpinDirectionAccepted = accepted;
	}

	public bool isMovingDown()
	{
		return mMovingDown;
	}
	
	public void setMovingDown(bool movingDown)
	{
		mMovingDown = movingDown;
	}

	public float getTargetRowHeight()
	{
		return mTargetRowHeight;
	}
	
	public void setTargetRowHeight(float targetRowHeight)
	{
		mTargetRowHeight = targetRowHeight;
	}

	public int getTargetRowIndex()
	{
		return mTargetRowIndex;
	}
	
	public void setTargetRowIndex(int targetRowIndex)
	{
		mTargetRowIndex = targetRowIndex;
	}
	
	/// <summary>
	/// Runs once per frame. It moves a falling block and steps an active quarter turn, and both can
	/// run in the same frame.
	/// </summary>
	void Update () 
	{
		if(gameIsPaused){ return; }
		
		if(isMovingDown())
		{
			// Moves down by speed times frame time. At 16 units per second and 60 frames per
			// second that is about 0.27 units per frame.
			transform.position = new Vector3(transform.localPosition.x, transform.localPosition.y - (mFallSpeed * Time.deltaTime), 0);
			// Overshoot is expected, so the block is snapped back to the target height before the
			// column is told which row it landed in. setMovingDown(false) comes first so later
			// frames do not move it again.
			if(transform.position.y < getTargetRowHeight())
			{
				setMovingDown(false);
				transform.position = new Vector3(transform.localPosition.x, getTargetRowHeight(), 0);
				getClusterColumnScript().clusterFinishedFallingDown(getTargetRowIndex());
			}
		}
		if(beganSpinning)
		{
			Quaternion actualRot = transform.localRotation;
			Vector3 objectRotDeg = gameObject.transform.eulerAngles;
			// Counterclockwise: each branch stops the turn when z reaches the next multiple of 90
			// above startAngle, then stores that value as the new resting angle. Example: from 0,
			// after 15 frames of +6, z is 90 and the turn ends.
			if(mDirection > 0)
			{
				mRot.z += rotationAngle;
				mTrans.rotation = Quaternion.Euler(mRot);
				if(startAngle == 0.0f)
				{
					if(mRot.z == 90.0f)
					{
						beganSpinning = false;
						startAngle = 90.0f;
						reportSpinningGoalReached("counterClockwise", startAngle);
					}
				}
				else if(startAngle == 90.0f)
				{
					if(mRot.z == 180.0f)
					{
						beganSpinning = false;
						startAngle = 180.0f;
						reportSpinningGoalReached("counterClockwise", startAngle);
					}
				}
				else if(startAngle == 180.0f)
				{
					if(mRot.z == 270.0f)
					{
						beganSpinning = false;
						startAngle = 270.0f;
						reportSpinningGoalReached("counterClockwise", startAngle);
					}
				}
				else if(startAngle == 270.0f)
				{
					// A full counterclockwise turn wraps z and startAngle back to 0 so the angles
					// stay within -360 to 360.
					if(mRot.z == 360.0f)
					{
						mRot.z = 0.0f;
						beganSpinning = false;
						startAngle = 0.0f;
						reportSpinningGoalReached("counterClockwise", startAngle);
					}
				}
				else if(startAngle == -90.0f)
				{
					if(mRot.z == 0.0f)
					{
						beganSpinning = false;
						startAngle = 0.0f;
						reportSpinningGoalReached("counterClockwise", startAngle);
					}
				}
				else if(startAngle == -180.0f)
				{
					if(mRot.z == -90.0f)
					{
						beganSpinning = false;
						startAngle = -90.0f;
						reportSpinningGoalReached("counterClockwise", startAngle);
					}
				}
				else if(startAngle == -270.0f)
				{
					if(mRot.z == -180.0f)
					{
						beganSpinning = false;
						startAngle = -180.0f;
						reportSpinningGoalReached("counterClockwise", startAngle);
					}
				}
				else if(startAngle == -360.0f)
				{
					if(mRot.z == -270.0f)
					{
						beganSpinning = false;
						startAngle = -270.0f;
						reportSpinningGoalReached("counterClockwise", startAngle);
					}
				}
			}
			else
			{
				// Clockwise mirrors the branch above: it stops at the next multiple of 90 below
				// startAngle, and positive resting angles step down toward 0.
				mRot.z -= rotationAngle;
				mTrans.rotation = Quaternion.Euler(mRot);
				if(startAngle == 0.0f)
				{
					if(mRot.z == -90.0f)
					{
						beganSpinning = false;
						startAngle = -90.0f;
						reportSpinningGoalReached("clockwise", startAngle);
					}
				}
				else if(startAngle == -90.0f)
				{
					if(mRot.z == -180.0f)
					{
						beganSpinning = false;
						startAngle = -180.0f;
						reportSpinningGoalReached("clockwise", startAngle);
					}
				}
				else if(startAngle == -180.0f)
				{
					if(mRot.z == -270.0f)
					{
						beganSpinning = false;
						startAngle = -270.0f;
						reportSpinningGoalReached("clockwise", startAngle);
					}
				}
				else if(startAngle == -270.0f)
				{
					// A full clockwise turn wraps z and startAngle back to 0 as well.
					if(mRot.z == -360.0f)
					{
						mRot.z = 0.0f;
						beganSpinning = false;
						startAngle = 0.0f;
						reportSpinningGoalReached("clockwise", startAngle);
					}
				}
				else if(startAngle == 90.0f)
				{
					if(mRot.z == 0.0f)
					{
						beganSpinning = false;
						startAngle = 0.0f;
						reportSpinningGoalReached("clockwise", startAngle);
					}
				}
				else if(startAngle == 180.0f)
				{
					if(mRot.z == 90.0f)
					{
						beganSpinning = false;
						startAngle = 90.0f;
						reportSpinningGoalReached("clockwise", startAngle);
					}
				}
				else if(startAngle == 270.0f)
				{
					if(mRot.z == 180.0f)
					{
						beganSpinning = false;
						startAngle = 180.0f;
						reportSpinningGoalReached("clockwise", startAngle);
					}
				}
				else if(startAngle == 360.0f)
				{
					if(mRot.z == 270.0f)
					{
						beganSpinning = false;
						startAngle = 270.0f;
						reportSpinningGoalReached("clockwise", startAngle);
					}
				}
			}
		}
	}
				
	/// <summary>
	/// Makes the icon codes follow a finished quarter turn by moving mCurrentCluster one
	/// orientation along. A counterclockwise step goes 0, 270, 180, 90, 0, and a clockwise step
	/// goes 0, 90, 180, 270, 0. Each case switches only when the current array is the expected
	/// predecessor; otherwise the array is left as it is. Negative angles use the same transitions
	/// as their value plus 360, so -90 and 270 both mean 180 becomes 90.
	/// </summary>
	public void reportSpinningGoalReached(string spinDirection, float newStartAngle)
	{
		if(spinDirection == "counterClockwise")
		{
			if(newStartAngle == 90.0f)
			{
				// Turning counterclockwise moves the old top right into the top left, so the new
				// layout is mCluster270: {bottomRight, topRight, topLeft, bottomLeft}.
				if(getCurrentCluster() == mCluster0)
				{
					setCurrentCluster(mCluster270);
				}
			}
			else if(newStartAngle == 180.0f)
			{
				if(getCurrentCluster() == mCluster270)
				{
					setCurrentCluster(mCluster180);
				}
			}
			else if(newStartAngle == 270.0f)
			{
				if(getCurrentCluster() == mCluster180)
				{
					setCurrentCluster(mCluster90);
				}
			}
			else if(newStartAngle == 0.0f)
			{
				if(getCurrentCluster() == mCluster90)
				{
					setCurrentCluster(mCluster0);
				}
			}
			else if(newStartAngle == -90.0f)
			{
				if(getCurrentCluster() == mCluster180)
				{
					setCurrentCluster(mCluster90);
				}
			}
			else if(newStartAngle == -180.0f)
			{
				if(getCurrentCluster() == mCluster270)
				{
					setCurrentCluster(mCluster180);
				}
			}
			else if(newStartAngle == -270.0f)
			{
				if(getCurrentCluster() == mCluster0)
				{
					setCurrentCluster(mCluster270);
				}
			}
		}
		else if(spinDirection == "clockwise")
		{
			if(newStartAngle == -90.0f)
			{
				if(getCurrentCluster() == mCluster0)
				{
					setCurrentCluster(mCluster90);
				}
			}
			else if(newStartAngle == -180.0f)
			{
				if(getCurrentCluster() == mCluster90)
				{
					setCurrentCluster(mCluster180);
				}
			}
			else if(newStartAngle == -270.0f)
			{
				if(getCurrentCluster() == mCluster180)
				{
					setCurrentCluster(mCluster270);
				}
			}
			else if(newStartAngle == 0.0f)
			{
				if(getCurrentCluster() == mCluster270)
				{
					setCurrentCluster(mCluster0);
				}
			}
			else if(newStartAngle == 90.0f)
			{
				if(getCurrentCluster() == mCluster180)
				{
					setCurrentCluster(mCluster270);
				}
			}
			else if(newStartAngle == 180.0f)
			{
				if(getCurrentCluster() == mCluster90)
				{
					setCurrentCluster(mCluster180);
				}
			}
			else if(newStartAngle == 270.0f)
			{
				if(getCurrentCluster() == mCluster0)
				{
					setCurrentCluster(mCluster90);
				}
			}
		}
		// With the finger still down, the block stays picked up for further turns; OnMouseUp drops
		// it later.
		if(!mUserFingerTouchingScreen)
		{
			makeClusterZoomDown();
		}
	}
	
	public int getColumnNumber()
	{
		return getClusterColumnScript().getColumnNumber();
	}
				
	/// <summary>
	/// Ends a pickup. The block returns to normal layers and scale, the drop effect plays, and a
	/// move is charged only if the resting orientation changed. The block then becomes available
	/// again and the column is told the rotation is over.
	/// </summary>
	void makeClusterZoomDown()
	{
		useSpinLayer(false);
		getClusterColumnScript().getStartEmptyScript().playClusterDroppedEffect();
		float angleA = startAngleBeforeRotating;
		float angleB = startAngle;
		// Negative angles are shifted by 360 so the same orientation compares equal. Example:
		// picked up at 270, then turned clockwise four times and counterclockwise three, ending at
		// -90; -90 + 360 = 270 matches the start, so no move is charged.
		if(angleA < 0)
		{
			angleA = angleA + 360;
		}
		if(angleB < 0)
		{
			angleB = angleB + 360;
		}
		if(angleA != angleB)
		{
			getClusterColumnScript().getStartEmptyScript().extractOneDrag();
			getClusterColumnScript().getStartEmptyScript().checkForBonusCredits(this);
		}
		setCurrentState(STATE_AVAILABLE);
		getClusterColumnScript().userFinishedRotatingCluster(this);
	}

	/// <summary>
	/// Unregisters the block from its column before tearing down its particle markers, then
	/// destroys the block itself.
	/// </summary>
	public void removeClusterBlock()
	{
		getClusterColumnScript().removeCreatedCluster(gameObject);
		if(mTopLeftMarker != null)
		{
			Destroy(mTopLeftMarker);
			mTopLeftMarker = null;
		}
		if(mTopRightMarker != null)
		{
			Destroy(mTopRightMarker);
			mTopRightMarker = null;
		}
		if(mBottomLeftMarker != null)
		{
			Destroy(mBottomLeftMarker);
			mBottomLeftMarker = null;
		}
		if(mBottomRightMarker != null)
		{
			Destroy(mBottomRightMarker);
			mBottomRightMarker = null;
		}
		if(mTopLeftBlackHoleMarker != null)
		{
			Destroy(mTopLeftBlackHoleMarker);
			mTopLeftBlackHoleMarker = null;
		}
		if(mTopRightBlackHoleMarker != null)
		{
			Destroy(mTopRightBlackHoleMarker);
			mTopRightBlackHoleMarker = null;
		}
		if(mBottomLeftBlackHoleMarker != null)
		{
			Destroy(mBottomLeftBlackHoleMarker);
			mBottomLeftBlackHoleMarker = null;
		}
		if(mBottomRightBlackHoleMarker != null)
		{
			Destroy(mBottomRightBlackHoleMarker);
			mBottomRightBlackHoleMarker = null;
		}
		// The block object is destroyed 0.1 seconds later, not at once, so it still exists for the
		// rest of this frame.
		Destroy(gameObject, 0.1f);
	}
				
	/// <summary>
	/// Puts the block and its icons on their normal sorting layers without touching scale, unlike
	/// useSpinLayer(false). It needs the icons from buildCluster.
	/// </summary>
	public void putIconsAndFrameOnCorrectLayers()
	{
		renderer.sortingLayerName = "ClusterFrameLayer";
		mTopRightClusterIcon.renderer.sortingLayerName = "IconLayer";
		mTopLeftClusterIcon.renderer.sortingLayerName = "IconLayer";
		mBottomLeftClusterIcon.renderer.sortingLayerName = "IconLayer";
		mBottomRightClusterIcon.renderer.sortingLayerName = "IconLayer";
	}
				
	/// <summary>
	/// A picked-up block is drawn on the spin layers at 1.1 times its size so it shows above its
	/// neighbours. The z scale is set to 0 in both cases.
	/// </summary>
	void useSpinLayer(bool use)
	{
		if(use)
		{
			renderer.sortingLayerName = "SpinFrameLayer";
			mTopRightClusterIcon.renderer.sortingLayerName = "SpinIconLayer";
			mTopLeftClusterIcon.renderer.sortingLayerName = "SpinIconLayer";
			mBottomLeftClusterIcon.renderer.sortingLayerName = "SpinIconLayer";
			mBottomRightClusterIcon.renderer.sortingLayerName = "SpinIconLayer";
			transform.localScale = new Vector3(1.1f, 1.1f, 0.0f);
		}
		else
		{
			renderer.sortingLayerName = "ClusterFrameLayer";
			mTopRightClusterIcon.renderer.sortingLayerName = "IconLayer";
			mTopLeftClusterIcon.renderer.sortingLayerName = "IconLayer";
			mBottomLeftClusterIcon.renderer.sortingLayerName = "IconLayer";
			mBottomRightClusterIcon.renderer.sortingLayerName = "IconLayer";
			transform.localScale = new Vector3(1.0f, 1.0f, 0.0f);
		}
	}
				
	/// <summary>
	/// Sorts a point relative to the centre into four quadrants. A point with x at least 0 and y at
	/// least 0 counts as quadrant one. A point on the negative x axis, or with x &gt; 0 and y = 0,
	/// matches no branch and keeps the previous value.
	/// </summary>
	void setStartQuadrant(float xPos, float yPos)
	{
		if(xPos >= 0 && yPos >= 0)
		{
			mChosenQuadrant = "QuadrantOne";
		} 
		else if(xPos < 0 && yPos > 0)
		{
			mChosenQuadrant = "QuadrantTwo";
		}
		else if(xPos < 0 && yPos < 0)
		{
			mChosenQuadrant = "QuadrantThree";
		}
		else if(xPos > 0 && yPos < 0)
		{
			mChosenQuadrant = "QuadrantFour";
		}
	}
				
	/// <summary>
	/// Starts a quarter turn once the drag has swept more than 20 degrees from the last reference
	/// point. The z component of the cross product gives the sweep sense. Example: reference (1,0)
	/// and drag (0,1) give z = 0·0 − 1·1 = −1, so the direction is positive and the block turns
	/// counterclockwise, following the finger.
	/// </summary>
	void getRotatingDirection(Vector3 newDirection)
	{
		Vector3 normal = Vector3.Cross(newDirection, mStartPointFromCenter);
		int sign = normal.z < 0 ? -1 : 1;			
		// Each triggered turn moves the reference to the current drag point, so the next quarter
		// turn needs another 20-degree sweep from there.
		if(Vector3.Angle(newDirection, mStartPointFromCenter) > 20)
		{
			mStartPointFromCenter = newDirection;
			if (sign < 0) 
			{
				mDirection = 5.0f; 
			}
			else if (sign > 0) 
			{
				mDirection = -5.0f; 
			}
			setCurrentState(STATE_SPINNING);
			beganSpinning = true;
		}
	}
			
	/// <summary>
	/// Accepts a press only when the game allows input, no turn is animating, and the block is not
	/// showing an effect, about to fall, falling or dead. Only an available block records the
	/// pickup angle and touch start, and notifies the main script.
	/// </summary>
	void OnMouseDown()
	{
		if(getClusterColumnScript().getStartEmptyScript().isUserAllowedToClickOnGameScreen())
		{
			if(!beganSpinning)
			{
				if(getCurrentState() != STATE_SHOWING_EFFECT)
				{
					if(getCurrentState() != STATE_FALLING)
					{
						if(getCurrentState() != STATE_PREPARING_TO_FALL)
						{
							if(getCurrentState() != STATE_DEAD)
							{
								mUserFingerTouchingScreen = true;
								useSpinLayer(true);
								if(getCurrentState() == STATE_AVAILABLE)
								{
									startAngleBeforeRotating = startAngle;
									getClusterColumnScript().getStartEmptyScript().setUserInteracting(true);
									getClusterColumnScript().getStartEmptyScript().hidePositionMarkers();
									getClusterColumnScript().getStartEmptyScript().playClusterPickedupEffect();
									// The touch is taken at the near clip plane and measured from
									// the block's position, giving a vector from the block centre
									// on the xy plane.
									Vector3 worldStartPoint = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, 
									                                                                     Input.mousePosition.y, 
									                                                                     Camera.main.nearClipPlane));
									float mouseLocationX = worldStartPoint.x - transform.localPosition.x;
									float mouseLocationY = worldStartPoint.y - transform.localPosition.y;
									mStartPointFromCenter = new Vector3(mouseLocationX, mouseLocationY, 0.0f);
								}
							}
						}
					}
				}
			}
		}
	}
			
	/// <summary>
	/// While an accepted press is held, each drag event rebuilds the touch vector the same way
	/// OnMouseDown does and passes it to getRotatingDirection, which decides whether to start a
	/// turn.
	/// </summary>
	void OnMouseDrag()
	{
		if(getClusterColumnScript().getStartEmptyScript().isUserAllowedToClickOnGameScreen())
		{
			if(mUserFingerTouchingScreen)
			{
				Vector3 worldTouchPoint = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, 
				                                                                     Input.mousePosition.y, 
				                                                                     Camera.main.nearClipPlane));
				float mouseLocationX = worldTouchPoint.x - transform.localPosition.x;
				float mouseLocationY = worldTouchPoint.y - transform.localPosition.y;
				Vector3 latestMouseDraggingPoint = new Vector3(mouseLocationX, mouseLocationY, 0.0f);
				getRotatingDirection(latestMouseDraggingPoint);
			}
		}
	}
	
	/// <summary>
	/// Only a press that OnMouseDown took up is let go. If a quarter turn is still animating, the
	/// drop is left to reportSpinningGoalReached, which runs once the turn completes and the
	/// finger is up.
	/// </summary>
	void OnMouseUp()
	{
		if(getClusterColumnScript().getStartEmptyScript().isUserAllowedToClickOnGameScreen() && mUserFingerTouchingScreen)
		{		
			mUserFingerTouchingScreen = false;
			if(!beganSpinning)
			{
				makeClusterZoomDown();
			}
		}
	}

	string convertAlphabetToIcons(string alphabetCharacter)
	{
		string iconTitle = null;
		if(alphabetCharacter == "A")
		{
			iconTitle = "BluePlanet";
		}
		else if(alphabetCharacter == "B")
		{
			iconTitle = "BlueStar";
		}
		else if(alphabetCharacter == "C")
		{
			iconTitle = "GreenPlanet";
		}
		else if(alphabetCharacter == "D")
		{
			iconTitle = "PurpleSaturn";
		}
		else if(alphabetCharacter == "E")
		{
			iconTitle = "RedStars";
		}
		else if(alphabetCharacter == "F")
		{
			iconTitle = "YellowMoon";
		}
		else if(alphabetCharacter == "G")
		{
			iconTitle = "YellowPlanet";
		}
		else if(alphabetCharacter == "H")
		{
			iconTitle = "GreenSquare";
		}
		else if(alphabetCharacter == "I")
		{
			iconTitle = "Asteroid";
		}
			//special icons
		else if(alphabetCharacter == "1")
		{
			iconTitle = "PinkBlackHole";
		}
		else if(alphabetCharacter == "2")
		{
			iconTitle = "ExplosivePlanet";
		}
		else if(alphabetCharacter == "3")
		{
			iconTitle = "Galaxy";
		}
		else if(alphabetCharacter == "4")
		{
			iconTitle = "Rainbow";
		}
		
		return iconTitle;
	}
	
	/// <summary>
	/// Takes four codes in top right, top left, bottom left, bottom right order. It creates the
	/// icon objects from them and then builds the four rotation arrays, which hold the codes, not
	/// the resource names.
	/// </summary>
	public void buildClusterWithIcons(string topRight, string topLeft, string bottomLeft, string bottomRight)
	{
		string topRightIconString = convertAlphabetToIcons(topRight);
		string topLeftIconString = convertAlphabetToIcons(topLeft);
		string bottomLeftIconString = convertAlphabetToIcons(bottomLeft);
		string bottomRightIconString = convertAlphabetToIcons(bottomRight);
		buildCluster(topRightIconString, topLeftIconString, bottomLeftIconString, bottomRightIconString);
		mCluster0 = new string[4];
		mCluster90 = new string[4];
		mCluster180 = new string[4];
		mCluster270 = new string[4];
		
		// Each of the other arrays is this layout after quarter turns: mCluster90 after one
		// clockwise turn, mCluster180 after two, and mCluster270 after three, which equals one
		// counterclockwise turn.
		mCluster0[0] = topRight;
		mCluster0[1] = topLeft;
		mCluster0[2] = bottomLeft;
		mCluster0[3] = bottomRight;
		
		mCluster90[0] = topLeft;
		mCluster90[1] = bottomLeft;
		mCluster90[2] = bottomRight;
		mCluster90[3] = topRight;
		
		mCluster180[0] = bottomLeft;
		mCluster180[1] = bottomRight;
		mCluster180[2] = topRight;
		mCluster180[3] = topLeft;
		
		mCluster270[0] = bottomRight;
		mCluster270[1] = topRight;
		mCluster270[2] = topLeft;
		mCluster270[3] = bottomLeft;
		
		//default arrangement
		setCurrentCluster(mCluster0);
		// The layer call comes after buildCluster because it reads the icon objects that
		// buildCluster just made.
		setCurrentState(STATE_AVAILABLE);
		putIconsAndFrameOnCorrectLayers();
	}
	
	/// <summary>
	/// Loads each resource by name and places it mIconOffset from the block position on both axes.
	/// Example: a block at (2, 5) puts the top-right icon at (2.456, 5.456).
	/// </summary>
	public void buildCluster(string topRight, string topLeft, string bottomLeft, string bottomRight)
	{
		mTopRightClusterIcon = (GameObject)Instantiate (Resources.Load (topRight), new Vector3 (transform.localPosition.x + mIconOffset, 
		                                                                                        transform.localPosition.y + mIconOffset, 
		                                                                                        0.0f), Quaternion.identity);
		// Icons are parented after they are created, so they keep their placed positions and then
		// move, turn and scale with the block.
		mTopRightClusterIcon.transform.parent = transform;

		mTopLeftClusterIcon = (GameObject)Instantiate (Resources.Load (topLeft), new Vector3 (transform.localPosition.x - mIconOffset, 
		                                                                                     transform.localPosition.y + mIconOffset, 
		                                                                                     0.0f), Quaternion.identity);
		mTopLeftClusterIcon.transform.parent = transform;

		mBottomLeftClusterIcon = (GameObject)Instantiate (Resources.Load (bottomLeft), new Vector3 (transform.localPosition.x - mIconOffset, 
		                                                                                           transform.localPosition.y - mIconOffset, 
		                                                                                            0.0f), Quaternion.identity);
		mBottomLeftClusterIcon.transform.parent = transform;

		mBottomRightClusterIcon = (GameObject)Instantiate (Resources.Load (bottomRight), new Vector3 (transform.localPosition.x + mIconOffset, 
		                                                                                              transform.localPosition.y - mIconOffset, 
		                                                                                              0.0f), Quaternion.identity);
		mBottomRightClusterIcon.transform.parent = transform;
	}
	
	/// <summary>
	/// Plays the standard corner effect at every corner whose marker field is null.
	/// </summary>
	public void showExplosionEffectOnAllClusterIcons()
	{
		if(mTopLeftMarker == null)
		{
			showParticleEffect(mTopLeftMarker, transform.localPosition.x - mIconOffset, transform.localPosition.y + mIconOffset, "ParticleHolder", "ParticleLayer");
		}
		if(mTopRightMarker == null)
		{
			showParticleEffect(mTopRightMarker, transform.localPosition.x + mIconOffset, transform.localPosition.y + mIconOffset, "ParticleHolder", "ParticleLayer");
		}
		if(mBottomLeftMarker == null)
		{
			showParticleEffect(mBottomLeftMarker, transform.localPosition.x - mIconOffset, transform.localPosition.y - mIconOffset, "ParticleHolder", "ParticleLayer");
		}
		if(mBottomRightMarker == null)
		{
			showParticleEffect(mBottomRightMarker, transform.localPosition.x + mIconOffset, transform.localPosition.y - mIconOffset, "ParticleHolder", "ParticleLayer");
		}
			
	}
	
	/// <summary>
	/// Maps a location keyword to a particle resource, a sorting layer and a corner position, then
	/// plays it through showParticleEffect. Unknown keywords do nothing.
	/// </summary>
	public void buildIconEffect(string iconLocationInCluster)
	{
		if(iconLocationInCluster == "topLeft")
		{
			if(mTopLeftMarker != null)
			{
				Destroy(mTopLeftMarker);
			}
			if(mTopLeftMarker == null)
			{
				showParticleEffect(mTopLeftMarker, transform.localPosition.x - mIconOffset, transform.localPosition.y + 
				                   mIconOffset, "ParticleHolder", "ParticleLayer");
			}
		}
		else if(iconLocationInCluster == "topRight")
		{
			if(mTopRightMarker != null)
			{
				Destroy(mTopRightMarker);
			}
			if(mTopRightMarker == null)
			{
				showParticleEffect(mTopRightMarker, transform.localPosition.x + mIconOffset, transform.localPosition.y + 
				                   mIconOffset, "ParticleHolder", "ParticleLayer");
			}
		}
		else if(iconLocationInCluster == "bottomLeft")
		{
			if(mBottomLeftMarker != null)
			{
				Destroy(mBottomLeftMarker);
			}
			if(mBottomLeftMarker == null)
			{
				showParticleEffect(mBottomLeftMarker, transform.localPosition.x - mIconOffset, transform.localPosition.y - 
				                   mIconOffset, "ParticleHolder", "ParticleLayer");
			}
		}
		else if(iconLocationInCluster == "bottomRight")
		{
			if(mBottomRightMarker != null)
			{
				Destroy(mBottomRightMarker);
			}
			if(mBottomRightMarker == null)
			{
				showParticleEffect(mBottomRightMarker, transform.localPosition.x + mIconOffset, transform.localPosition.y - 
				                   mIconOffset, "ParticleHolder", "ParticleLayer");
			}
			
		}
		else if(iconLocationInCluster == "blackHoleUpperLeft")
		{
			if(mBlackHoleRightMarker != null)
			{
				Destroy(mBlackHoleRightMarker);
			}
			if(mBlackHoleRightMarker == null)
			{
				showParticleEffect(mBlackHoleRightMarker, transform.localPosition.x - mIconOffset, transform.localPosition.y + mIconOffset, "BlackHoleParticle", "BlackHoleLayer");
			}
		}
		else if(iconLocationInCluster == "blackHoleUpperRight")
		{
			if(mBlackHoleRightMarker != null)
			{
				Destroy(mBlackHoleRightMarker);
			}
			if(mBlackHoleRightMarker == null)
			{
				showParticleEffect(mBlackHoleRightMarker, transform.localPosition.x + mIconOffset, transform.localPosition.y + mIconOffset, "BlackHoleParticle", "BlackHoleLayer");
			}
		}
		else if(iconLocationInCluster == "blackHoleLowerLeft")
		{
			if(mBlackHoleRightMarker != null)
			{
				Destroy(mBlackHoleRightMarker);
			}
			if(mBlackHoleRightMarker == null)
			{
				showParticleEffect(mBlackHoleRightMarker, transform.localPosition.x - mIconOffset, transform.localPosition.y - mIconOffset, "BlackHoleParticle", "BlackHoleLayer");
			}
		}
		else if(iconLocationInCluster == "blackHoleLowerRight")
		{
			if(mBlackHoleRightMarker != null)
			{
				Destroy(mBlackHoleRightMarker);
			}
			if(mBlackHoleRightMarker == null)
			{
				showParticleEffect(mBlackHoleRightMarker, transform.localPosition.x + mIconOffset, transform.localPosition.y - mIconOffset, "BlackHoleParticle", "BlackHoleLayer");
			}
		}
		else if(iconLocationInCluster == "blackHoleExplosionTopLeft")
		{
			if(mTopLeftBlackHoleMarker != null)
			{
				Destroy(mTopLeftBlackHoleMarker);
			}
			if(mTopLeftBlackHoleMarker == null)
			{
				showParticleEffect(mTopLeftBlackHoleMarker, transform.localPosition.x - mIconOffset, transform.localPosition.y + mIconOffset, "BlackHoleIconExplosion", "BlackHoleExplosionLayer");
			}
		}
		else if(iconLocationInCluster == "blackHoleExplosionTopRight")
		{
			if(mTopRightBlackHoleMarker != null)
			{
				Destroy(mTopRightBlackHoleMarker);
			}
			if(mTopRightBlackHoleMarker == null)
			{
				showParticleEffect(mTopRightBlackHoleMarker, transform.localPosition.x + mIconOffset, transform.localPosition.y + mIconOffset, "BlackHoleIconExplosion", "BlackHoleExplosionLayer");
			}
		}
		else if(iconLocationInCluster == "blackHoleExplosionBottomLeft")
		{
			if(mBottomLeftBlackHoleMarker != null)
			{
				Destroy(mBottomLeftBlackHoleMarker);
			}
			if(mBottomLeftBlackHoleMarker == null)
			{
				showParticleEffect(mBottomLeftBlackHoleMarker, transform.localPosition.x - mIconOffset, transform.localPosition.y - mIconOffset, "BlackHoleIconExplosion", "BlackHoleExplosionLayer");
			}
		}
		else if(iconLocationInCluster == "blackHoleExplosionBottomRight")
		{
			if(mBottomRightBlackHoleMarker != null)
			{
				Destroy(mBottomRightBlackHoleMarker);
			}
			if(mBottomRightBlackHoleMarker == null)
			{
				showParticleEffect(mBottomRightBlackHoleMarker, transform.localPosition.x + mIconOffset, transform.localPosition.y - mIconOffset, "BlackHoleIconExplosion", "BlackHoleExplosionLayer");
			}
		}
		else if(iconLocationInCluster == "supernovaUpperLeft")
		{
			if(mBlackHoleRightMarker != null)
			{
				Destroy(mBlackHoleRightMarker);
			}
			if(mBlackHoleRightMarker == null)
			{
				showParticleEffect(mBlackHoleRightMarker, transform.localPosition.x - mIconOffset, transform.localPosition.y + mIconOffset, "SupernovaParticle", "SupernovaLayer");
			}
		}
		else if(iconLocationInCluster == "supernovaUpperRight")
		{
			if(mBlackHoleRightMarker != null)
			{
				Destroy(mBlackHoleRightMarker);
			}
			if(mBlackHoleRightMarker == null)
			{
				showParticleEffect(mBlackHoleRightMarker, transform.localPosition.x + mIconOffset, transform.localPosition.y + mIconOffset, "SupernovaParticle", "SupernovaLayer");
			}
		}
		else if(iconLocationInCluster == "supernovaLowerLeft")
		{
			if(mBlackHoleRightMarker != null)
			{
				Destroy(mBlackHoleRightMarker);
			}
			if(mBlackHoleRightMarker == null)
			{
				showParticleEffect(mBlackHoleRightMarker, transform.localPosition.x - mIconOffset, transform.localPosition.y - mIconOffset, "SupernovaParticle", "SupernovaLayer");
			}
		}
		else if(iconLocationInCluster == "supernovaLowerRight")
		{
			if(mBlackHoleRightMarker != null)
			{
				Destroy(mBlackHoleRightMarker);
			}
			if(mBlackHoleRightMarker == null)
			{
				showParticleEffect(mBlackHoleRightMarker, transform.localPosition.x + mIconOffset, transform.localPosition.y - mIconOffset, "SupernovaParticle", "SupernovaLayer");
			}
		}
		else if(iconLocationInCluster == "supernovaExplosionTopLeft")
		{
			if(mTopLeftBlackHoleMarker != null)
			{
				Destroy(mTopLeftBlackHoleMarker);
			}
			if(mTopLeftBlackHoleMarker == null)
			{
				showParticleEffect(mTopLeftBlackHoleMarker, transform.localPosition.x - mIconOffset, transform.localPosition.y + mIconOffset, "SupernovaExplosion", "SupernovaExplosionLayer");
			}
		}
		else if(iconLocationInCluster == "supernovaExplosionTopRight")
		{
			if(mTopRightBlackHoleMarker != null)
			{
				Destroy(mTopRightBlackHoleMarker);
			}
			if(mTopRightBlackHoleMarker == null)
			{
				showParticleEffect(mTopRightBlackHoleMarker, transform.localPosition.x + mIconOffset, transform.localPosition.y + mIconOffset, "SupernovaExplosion", "SupernovaExplosionLayer");
			}
		}
		else if(iconLocationInCluster == "supernovaExplosionBottomLeft")
		{
			if(mBottomLeftBlackHoleMarker != null)
			{
				Destroy(mBottomLeftBlackHoleMarker);
			}
			if(mBottomLeftBlackHoleMarker == null)
			{
				showParticleEffect(mBottomLeftBlackHoleMarker, transform.localPosition.x - mIconOffset, transform.localPosition.y - mIconOffset, "SupernovaExplosion", "SupernovaExplosionLayer");
			}
		}
		else if(iconLocationInCluster == "supernovaExplosionBottomRight")
		{
			if(mBottomRightBlackHoleMarker != null)
			{
				Destroy(mBottomRightBlackHoleMarker);
			}
			if(mBottomRightBlackHoleMarker == null)
			{
				showParticleEffect(mBottomRightBlackHoleMarker, transform.localPosition.x + mIconOffset, transform.localPosition.y - mIconOffset, "SupernovaExplosion", "SupernovaExplosionLayer");
			}
		}
		else if(iconLocationInCluster == "galaxyUpperLeft")
		{
			if(mBlackHoleRightMarker != null)
			{
				Destroy(mBlackHoleRightMarker);
			}
			if(mBlackHoleRightMarker == null)
			{
				showParticleEffect(mBlackHoleRightMarker, transform.localPosition.x - mIconOffset, transform.localPosition.y + mIconOffset, "GalaxyCreate", "SupernovaLayer");
			}
		}
		else if(iconLocationInCluster == "galaxyUpperRight")
		{
			if(mBlackHoleRightMarker != null)
			{
				Destroy(mBlackHoleRightMarker);
			}
			if(mBlackHoleRightMarker == null)
			{
				showParticleEffect(mBlackHoleRightMarker, transform.localPosition.x + mIconOffset, transform.localPosition.y + mIconOffset, "GalaxyCreate", "SupernovaLayer");
			}
		}
		else if(iconLocationInCluster == "galaxyLowerLeft")
		{
			if(mBlackHoleRightMarker != null)
			{
				Destroy(mBlackHoleRightMarker);
			}
			if(mBlackHoleRightMarker == null)
			{
				showParticleEffect(mBlackHoleRightMarker, transform.localPosition.x - mIconOffset, transform.localPosition.y - mIconOffset, "GalaxyCreate", "SupernovaLayer");
			}
		}
		else if(iconLocationInCluster == "galaxyLowerRight")
		{
			if(mBlackHoleRightMarker != null)
			{
				Destroy(mBlackHoleRightMarker);
			}
			if(mBlackHoleRightMarker == null)
			{
				showParticleEffect(mBlackHoleRightMarker, transform.localPosition.x + mIconOffset, transform.localPosition.y - mIconOffset, "GalaxyCreate", "SupernovaLayer");
			}
		}
		else if(iconLocationInCluster == "clusterCollide")
		{
			if(mBlackHoleRightMarker != null)
			{
				Destroy(mBlackHoleRightMarker);
			}
			if(mBlackHoleRightMarker == null)
			{
				showParticleEffect(mBlackHoleRightMarker, transform.localPosition.x, transform.localPosition.y - (2 * mIconOffset), "ParticleClusterCollide", "SupernovaLayer");
			}
		}
		else if(iconLocationInCluster == "universalUpperLeft")
		{
			if(mBlackHoleRightMarker != null)
			{
				Destroy(mBlackHoleRightMarker);
			}
			if(mBlackHoleRightMarker == null)
			{
				showParticleEffect(mBlackHoleRightMarker, transform.localPosition.x - mIconOffset, transform.localPosition.y + mIconOffset, "GalaxyCreateRainbow", "SupernovaLayer");
			}
		}
		else if(iconLocationInCluster == "universalUpperRight")
		{
			if(mBlackHoleRightMarker != null)
			{
				Destroy(mBlackHoleRightMarker);
			}
			if(mBlackHoleRightMarker == null)
			{
				showParticleEffect(mBlackHoleRightMarker, transform.localPosition.x + mIconOffset, transform.localPosition.y + mIconOffset, "GalaxyCreateRainbow", "SupernovaLayer");
			}
		}
		else if(iconLocationInCluster == "universalLowerLeft")
		{
			if(mBlackHoleRightMarker != null)
			{
				Destroy(mBlackHoleRightMarker);
			}
			if(mBlackHoleRightMarker == null)
			{
				showParticleEffect(mBlackHoleRightMarker, transform.localPosition.x - mIconOffset, transform.localPosition.y - mIconOffset, "GalaxyCreateRainbow", "SupernovaLayer");
			}
		}
		else if(iconLocationInCluster == "universalLowerRight")
		{
			if(mBlackHoleRightMarker != null)
			{
				Destroy(mBlackHoleRightMarker);
			}
			if(mBlackHoleRightMarker == null)
			{
				showParticleEffect(mBlackHoleRightMarker, transform.localPosition.x + mIconOffset, transform.localPosition.y - mIconOffset, "GalaxyCreateRainbow", "SupernovaLayer");
			}
		}
	}
				
	public string[] getCurrentCluster()
	{
		return mCurrentCluster;
	}
				
	public void setCurrentCluster(string[] currentCluster)
	{
		mCurrentCluster = currentCluster;
	}
				
	/// <summary>
	/// Concatenates the top-left and top-right codes, reading left to right. Example: mCluster0
	/// built from codes A, B, C, D gives "BA".
	/// </summary>
	public string getCurrentTopLineString()
	{
		return mCurrentCluster[1]+mCurrentCluster[0];
	}
				
	/// <summary>
	/// Concatenates the bottom-left and bottom-right codes, left to right.
	/// </summary>
	public string getCurrentBottomLineString()
	{
		return mCurrentCluster[2]+mCurrentCluster[3];
	}
				
	public string getCurrentTopLeftIconString()
	{
		return mCurrentCluster[1];
	}
				
	public string getCurrentTopRightIconString()
	{
		return mCurrentCluster[0];
	}
				
	public string getCurrentBottomLeftIconString()
	{
		return mCurrentCluster[2];
	}
				
	public string getCurrentBottomRightIconString()
	{
		return mCurrentCluster[3];
	}
	
	/// <summary>
	/// Logs the current layout as two lines of two codes.
	/// </summary>
	public void printCluster()
	{
		string bothLinesString = getCurrentTopLeftIconString() + getCurrentTopRightIconString() + "\n" + 
				getCurrentBottomLeftIconString() + getCurrentBottomRightIconString(); 
		
		print (bothLinesString);
	}

	/// <summary>
	/// Coroutine used for a block that falls within its column. It waits a random 0.07 to 0.15
	/// seconds, then asks the column to pull the block above down before this block starts falling.
	/// </summary>
	public IEnumerator OnDelayClusterFall(int indexBelowChainedUpperCluster) 
	{
		setCurrentState(STATE_PREPARING_TO_FALL);

		// Example: a draw of 11 gives 11 / 100 = 0.11 seconds.
		int randomNum = getRandomNumber(7, 15);
		float delayToFall = (float)randomNum/100.0f;
	
		yield return new WaitForSeconds(delayToFall);
		getClusterColumnScript().pullDownAboveCluster(indexBelowChainedUpperCluster);
		// The falling state is set before movement starts, so OnMouseDown already rejects presses
		// when Update begins moving the block.
		setCurrentState(STATE_FALLING);
		setMovingDown(true);
	}
				
	/// <summary>
	/// Same delayed start as OnDelayClusterFall, without involving the column, for a block entering
	/// from above.
	/// </summary>
	public IEnumerator OnMakeClusterFallFromHeaven() 
	{
		setCurrentState(STATE_PREPARING_TO_FALL);
		
		int randomNum = getRandomNumber(7, 15);
		float delayToFall = (float)randomNum/100.0f;
		
		yield return new WaitForSeconds(delayToFall);
		setCurrentState(STATE_FALLING);
		setMovingDown(true);
	}
				
	/// <summary>
	/// Creates a particle resource at the given point, tilts it 270 degrees about x, sets its
	/// sorting layers and plays it. It then does the same for each direct child, snapping the child
	/// to the parent's position. The resource and every child need a ParticleSystem component.
	/// </summary>
	void showParticleEffect(GameObject ps, float posX, float posY, string particlePrefab, string layerName)
	{
		ps = (GameObject)Instantiate (Resources.Load (particlePrefab), new Vector3 (posX, posY, 0.0f), Quaternion.identity);
		ps.renderer.sortingLayerName = layerName;
		Vector3 psRotation = ps.transform.rotation.eulerAngles;
		psRotation.x += 270;
		ps.transform.rotation = Quaternion.Euler(psRotation);
		
		ParticleSystem thisPS = ps.GetComponent<ParticleSystem>();
		
		thisPS.renderer.sortingLayerName = layerName;
		thisPS.Play();
		
		int numChildren = ps.transform.childCount;
		GameObject anotherParticleSystem = null;
		for(int i = 0; i<numChildren; i++)
		{
			anotherParticleSystem = ps.transform.GetChild(i).gameObject;
			anotherParticleSystem.transform.position = ps.transform.position;
			anotherParticleSystem.renderer.sortingLayerName = layerName;
			psRotation = anotherParticleSystem.transform.rotation.eulerAngles;
			psRotation.x += 270;
			anotherParticleSystem.transform.rotation = Quaternion.Euler(psRotation);
			thisPS = anotherParticleSystem.GetComponent<ParticleSystem>();
			thisPS.renderer.sortingLayerName = layerName;
			thisPS.Play();
		}
	}
				
	/// <summary>
	/// Coroutine that fires each special explosion the block holds, in the order galaxy, supernova,
	/// black hole, so a block with several special icons fires several. It marks the block as
	/// showing an effect for the main script's wait time, then marks it dead and reports it.
	/// </summary>
	public IEnumerator waitWhileEffectRuns()
	{
		if(containsGalaxy())
		{
			getClusterColumnScript().getStartEmptyScript().createGalaxyExplosionTargetingClustersWithSpecificIconType(this);
		}
		if(containsSupernova())
		{
			getClusterColumnScript().getStartEmptyScript().createSupernovaExplosionTargetingClustersWithSpecificIconType(this);
		}
		if(containsBlackHole())
		{
			getClusterColumnScript().getStartEmptyScript().createBlackHoleExplosion(this);
		}
		// This state makes OnMouseDown ignore the block while the effect plays.
		setCurrentState(STATE_SHOWING_EFFECT);
		float timeToWait = getClusterColumnScript().getStartEmptyScript().getTimeToWaitForMatchingEffect();
		yield return new WaitForSeconds(timeToWait);
		setCurrentState(STATE_DEAD);
		getClusterColumnScript().getStartEmptyScript().incrementDestroyedClusterCounter();
		getClusterColumnScript().getStartEmptyScript().makeClusterDeadFromHavingBeenShowingEffect();
	}
				
	/// <summary>
	/// Returns the first code, checked top left, top right, bottom left, bottom right, that is not
	/// 1, 2 or 3. Code 4 counts as ordinary here, and the result is null when all four corners are
	/// special.
	/// </summary>
	public string findTypeToUseInSpecialIconExplosion()
	{
		string typeToUseInSpecialIconExplosion = null;
		if(getCurrentTopLeftIconString() != "1" && getCurrentTopLeftIconString() != "2" && getCurrentTopLeftIconString() != "3")
		{
			typeToUseInSpecialIconExplosion = getCurrentTopLeftIconString();
		}
		else if(getCurrentTopRightIconString() != "1" && getCurrentTopRightIconString() != "2" && getCurrentTopRightIconString() != "3")
		{
			typeToUseInSpecialIconExplosion = getCurrentTopRightIconString();
		}
		else if(getCurrentBottomLeftIconString() != "1" && getCurrentBottomLeftIconString() != "2" && getCurrentBottomLeftIconString() != "3")
		{
			typeToUseInSpecialIconExplosion = getCurrentBottomLeftIconString();
		}
		else if(getCurrentBottomRightIconString() != "1" && getCurrentBottomRightIconString() != "2" && getCurrentBottomRightIconString() != "3")
		{
			typeToUseInSpecialIconExplosion = getCurrentBottomRightIconString();
		}
		return typeToUseInSpecialIconExplosion;
	}
			
	/// <summary>
	/// Reports whether any current corner holds exactly this code.
	/// </summary>
	public bool containsSpecificIconType(string iconTypeToSearchFor)
	{
		bool typeIsPresent = false;
		if(getCurrentTopLeftIconString() == iconTypeToSearchFor)
		{
			typeIsPresent = true;
		}
		else if(getCurrentTopRightIconString() == iconTypeToSearchFor)
		{
			typeIsPresent = true;
		}
		else if(getCurrentBottomLeftIconString() == iconTypeToSearchFor)
		{
			typeIsPresent = true;
		}
		else if(getCurrentBottomRightIconString() == iconTypeToSearchFor)
		{
			typeIsPresent = true;
		}
		return typeIsPresent;
	}
}
