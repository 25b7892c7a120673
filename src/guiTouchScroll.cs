/* GUITouchScroll.cs*/
using UnityEngine;
using System.Collections.Generic;
using Facebook; // för att kunna använda Facebook-API:et
using System.Linq;

[ExecuteInEditMode] // gör så att the script körs både i editorn och spelet
public class GUITouchScroll : MonoBehaviour
{
	#region index and placement variables
	
			// Används till att ta ut rätt index i startemptyscript			
			public	float	placementOfWidth		 = 0;
			public	float	placementOfHeight		 = 2.88f;
			
			public float yTest = 0.0f;
			
			float widthOfWindowRect = 0f;
			float heightOfWindowRect = 0f;

			public GameObject game_bgGameObject;
	
	#endregion
	
	// Används till knapptexturerna!
	public Texture2D	btnTexture1;
	public Texture2D backgroundForHighscoreBox;
	

	public int nrOfFacebookFriendsGotten = 0;
	private List<Texture> listOfFriendsPictures;
	private List<string> listOfFriendsNames;
	private List<string> listOfFriendsScores;
	public GameObject StartEmptyScriptGameObject;
	
	public int fontSizeDividedWith;
	
	public bool showFacebookHighscore = false; // default

	
	#region - Facebook variables -

	// Aktuella Facebook-variabler som fylls med användarens score (The one that is logged in)
	private bool		initializeFriendListDone = false;
	private List<LeaderboardEntry> leaderboardEntries;
	
	private string		playerName		 = null;
	private int			score			 = 0;
	
	private Texture2D	picture			 = null;
	
	Resolution resolution;
	#endregion
	
	// Just for development:
	public Rect test;
	public Vector2 testRowSize;
	
	public float	widthOfBoxes = 0f;
	public float	heightOfBoxes = 0f;
	public bool needToGetFriendsList = false;

	GUISkin optionsSkin;
	GUIStyle rowSelectedStyle;
	
	int		selected		 = -1;
	
	float	inertiaDuration	 = 0.75f;
	float	scrollVelocity;
	float	timeTouchPhaseEnded;
	
	Vector2 scrollPosition;
	
	GUIStyle guiStyle		 = new GUIStyle();
	
	int		numRows;
	Vector2 rowSize;
	Vector2 windowMargin;
	Vector2 listMargin;
	Rect	windowRect;
	Vector2 listSize;
	
	public List<LeaderboardEntry> getLeaderboardEntries()
	{
		Debug.Log("leaderboardEntries.Count: " + leaderboardEntries.Count);
		return leaderboardEntries;
	}
	
	// Här kollar vi om alla script är klara för användare, samt hämtar innehåll om användaren är inloggad och BORDE ha innehåll tillgängligt.
	void Update()
	{
		// The flag is cleared only after a fetch while logged in, so the request is retried each
		// frame until the player signs in.
		if (FacebookManager.Instance.LoggedIn == true && needToGetFriendsList == true) {
			getFriendsFromFacebook ();
			Debug.Log("getFriendsFromFacebook från Update()");
			needToGetFriendsList = false;
		}
		
		if (Input.touchCount == 1)
		{
			Touch	touch		 = Input.touches[0];
			bool	isTouchInside = IsTouchInsideList( touch.position );
			
			// Check if finger is over a row in the list
			if(touch.phase == TouchPhase.Began
			   && isTouchInside)
			{
				selected = TouchToRowIndex( touch.position );
				scrollVelocity = 0; //This will stop the scrolling action if the user touches the screen again while it is still scrolling
			}
			// Check if finger is no longer over the selected row
			else if( touch.phase == TouchPhase.Canceled ||
			        isTouchInside == false )
			{
				selected = -1;
			}
			// Check if finger is moving over the list
			else if(touch.phase == TouchPhase.Moved
			        && isTouchInside)
			{
				// Reset selection, because we assume that the player
				// is dragging, not tapping the screen
				selected = -1;
				// Touch y grows upward while GUI y grows downward, so dragging up raises
				// scrollPosition.y.
				scrollPosition.y += touch.deltaPosition.y; // This moves the item
			}
			// Mouse/finger briefly released while over the list
			else if( touch.phase == TouchPhase.Ended )
			{
				if(selected > -1 && isTouchInside)
				{
					Debug.Log("Player selected row " + selected);
				}
				else
				{
					// Player is flicking his/her finger, so we should scroll more
					// We need to make sure we're over threshold pixels - otherwise we might get scrolling by accident
					if( Mathf.Abs( touch.deltaPosition.y ) >= 10 )
						scrollVelocity = (int)(touch.deltaPosition.y / touch.deltaTime);
					
					timeTouchPhaseEnded = Time.time;
				}
				
			}
		}
		else
		{
			selected = -1;
			
			//This section allows the freely scrolling list to slow down and stop over the Inertia Duration.
			//@see http://blogs.unity3d.com/uk/2010/02/23/more-on-iphone-programming-touches-scrollviews-and-some-ui-tips/
			if(scrollVelocity != 0)
			{
				// t runs from 0 to 1 over inertiaDuration. At 0.375 s the lerp gives half the
				// flick speed, and at 0.75 s it gives zero.
				float t = (Time.time - timeTouchPhaseEnded)/inertiaDuration;
				
				//bounceback
				if(scrollPosition.y <= 0 || scrollPosition.y >= numRows * rowSize.y - listSize.y){
					// At either end of the content the sign flips, so the list runs back the other
					// way while it keeps slowing down.
					scrollVelocity = -scrollVelocity;
				}
				float frameVelocity = Mathf.Lerp(scrollVelocity, 0, t);
				scrollPosition.y += frameVelocity * Time.deltaTime;
				
				//stop the velocity of the scrolling
				if(t >= 1.0f) scrollVelocity		 = 0;
			}
		}
	}
	
	void Start () 
	{
		needToGetFriendsList = true;
		
		showFacebookHighscore = false; // default
		placementOfHeight = 2.88f;

		resolution = Screen.currentResolution;
		
		Debug.Log("Height: " + resolution.height);
		Debug.Log("Width: " + resolution.width);
		Debug.Log("Ratio: " + GameObject.Find("GameCamera").camera.aspect);
		
		// Each aspect band picks one screen shape: about 9:16, 3:4 or 2:3. Any other aspect leaves
		// the window sizes at 0.
		if(GameObject.Find("GameCamera").camera.aspect < 0.57f && GameObject.Find("GameCamera").camera.aspect > 0.56f)
		{
			Debug.Log("iPhone5");
			widthOfWindowRect = 270.0f;
			heightOfWindowRect = 150.0f;
			yTest = 1.45f;
			widthOfBoxes = widthOfWindowRect - 50f;
			heightOfBoxes = 80f;
		}
		else if(GameObject.Find("GameCamera").camera.aspect < 0.76f && GameObject.Find("GameCamera").camera.aspect > 0.74f)
		{
			Debug.Log("iPad");
			widthOfWindowRect = (Screen.width * 0.60714287f);
			heightOfWindowRect = Screen.height / 3.5f;
			yTest = 7.45f;
			
			if(resolution.height < 2000 && resolution.width < 1400)
			{
				// iPad1 och så
			}
			else
			{
				widthOfBoxes = widthOfWindowRect - 50f;
				heightOfBoxes = 80f;
			}
			
		}
		else if(GameObject.Find("GameCamera").camera.aspect < 0.67f && GameObject.Find("GameCamera").camera.aspect > 0.65f)
		{
			Debug.Log("iPhone4");
			widthOfWindowRect = (Screen.width * 0.70f);
			heightOfWindowRect = Screen.height / 3.5f;
			yTest = 7.45f;
			widthOfBoxes = widthOfWindowRect - 50f;
			heightOfBoxes = 80f;
		}
		
		
		// The window is centred on the screen, then pushed down by Screen.height / yTest.
		windowRect = new Rect(0f, 0f, widthOfWindowRect, Screen.height / placementOfHeight);
		windowRect.center = new Vector2( Screen.width / 2.0f, Screen.height / 2.0f + Screen.height / yTest ); // Denna variabel ändrar position på renderad låda med namn och score!
		
		rowSize = new Vector2( windowRect.size.x - 50f /* - 50f för att kunna få plats med scrollbaren*/ , 35.0f ); 

		leaderboardEntries = new List<LeaderboardEntry>();
		
		getFriendsFromFacebook();
	}
	
	void OnGUI() 
	{
		// This value replaces the one chosen in Start on every GUI pass. With 300.45 the downward
		// shift is about 0.3% of the screen height.
		yTest = 300.45f;
		windowRect = new Rect(0f, 0f, widthOfWindowRect, heightOfWindowRect);
		windowRect.center = new Vector2( Screen.width / 2.0f, Screen.height / 2.0f + Screen.height / yTest );
		
		
		// Sets style for metalBox/highscoreBox that depens on what image u are rendering for facebook player list!
		guiStyle.fontSize = 14;
		guiStyle.fontStyle = FontStyle.Normal;
		guiStyle.normal.background = backgroundForHighscoreBox;
		guiStyle.padding.left = 19;
		guiStyle.padding.top = 3;
		guiStyle.padding.bottom = 4;
		guiStyle.alignment = TextAnchor.MiddleLeft;
		
		// the GUI.Window function is drawing a border around the list
		
		if(showFacebookHighscore == true)
		{
			// The window is drawn only when there is at least one entry. listSize is recomputed
			// each pass from the current window and margins.
			if (FacebookManager.Instance.LoggedIn == true && leaderboardEntries.Count > 0)
			{
				listSize	 = new Vector2( windowRect.width - ( 2 * listMargin.x ),
				                            windowRect.height - ( 2 * listMargin.y ) );
				
				GUI.Window( 0, windowRect, DoWindow, string.Empty );
			}
		}
	}
	
	
	// here begins the scroll list
	void DoWindow(int windowID)
	{
		Rect scrollRect = new Rect( listMargin.x,
		                           listMargin.y,
		                           listSize.x,
		                           listSize.y );
		
		// The content height is one drawn row per friend plus 20 px. The friend count and the row
		// height come from the previous GUI pass, because they are updated below.
		Rect childScrollRect = new Rect( 0,
		                                0,
		                                0,
		                                (nrOfFacebookFriendsGotten*rowSize.y + 20) ); // +20 för bottom padding
		
		scrollPosition = GUI.BeginScrollView ( scrollRect,
		                                     scrollPosition,
		                                     childScrollRect,
		                                     false,
		                                     false
		                                    );
		
		
		GUIContent content = new GUIContent ("\t\t" + playerName + "\n" + "\t\t" + score, picture);
		
		
		nrOfFacebookFriendsGotten = leaderboardEntries.Count;
		// The flick's bounce and a touch's row count in these rows, as they are drawn below.
		numRows = nrOfFacebookFriendsGotten;
		rowSize.y = windowRect.y / 6;
		
		// Label -> background
		Rect labelWithNameAndScore;
		
		
		for( int i = 0; i < nrOfFacebookFriendsGotten; i++ )
		{
			// Renderar ut VARJE enskild user för sig
			content = new GUIContent ("\t\t" + leaderboardEntries[i].RankLoc + ". " + leaderboardEntries[i].Name + "\n" + "\t\t    " + leaderboardEntries[i].Score, leaderboardEntries[i].Picture);

			// Row height is one sixth of the window's top y, so rows get taller as the window sits
			// lower. For example, y = 300 gives 50 px rows, with row i at 50·i.
			labelWithNameAndScore		 = new Rect(10, windowRect.y / 6 * i, windowRect.size.x - 50, windowRect.y / 6);
			// Only the x centre is changed, so each box is centred horizontally in the window and
			// keeps its y.
			labelWithNameAndScore.center = new Vector2(windowRect.width / 2, labelWithNameAndScore.center.y);

			//Tabellbakgrunden för varje användare!
			GUI.Box ( labelWithNameAndScore,
			         content,
			         guiStyle
			       );
			}
		GUI.EndScrollView ();
	}
	
	//---End of Scroll list
	
	/// <summary>
	/// This gets ALL the friends of the user from facebook
	/// </summary>
	public List<LeaderboardEntry> getFriendsFromFacebook()
	{
		// Use this when you wish to extract out game data from Facebook. This will
    	// load up all the score of all users that are currently playing.
		
		List<LeaderboardEntry> entries  = new List<LeaderboardEntry>();
		
		if( FacebookManager.Instance.LoggedIn == true )
		{
			// note we ask for 128 * 128 pixel pictures
			FacebookManager.Instance.RequestScores( ( List<LeaderboardEntry> leaderboard ) =>
			{
				// Ranks are 1-based and follow the order the leaderboard arrives in, so the first
				// entry gets rank 1.
				leaderboardEntries = leaderboard;
				for (int i=0; i < leaderboardEntries.Count; i++){
					leaderboardEntries[i].RankLoc = i+1;
				}
				foreach( var entry in leaderboardEntries )
				{
					// A per-iteration local, so each picture callback writes to its own entry and
					// not to the last one the loop reached.
					LeaderboardEntry lbEntry = entry;
					FacebookManager.Instance.RequestPicture( entry.Id,
					                                        128,
					                                        128,
					                                        false,
					                                        ( Texture2D texture ) =>
					{
						// Pictures arrive one by one after the scores. Until its picture arrives,
						// an entry is drawn with whatever Picture it already holds.
						lbEntry.Picture = texture;
					},
					( string reason ) =>
					{
					}
					);
				}
				
			},
			( string reason ) =>
			{
			}
			);
		}
		// Scores arrive later, through the callback, in leaderboardEntries. The list returned here
		// is never filled.
		return entries;
	}
	
	// ***********************************
	// ** Helper functions - don't touch **
	// ***********************************
	
	int TouchToRowIndex(Vector2 touchPos)
	{
		// This flips the touch to a top-left origin, then adds the scroll and removes the window's
		// top and the margins. Dividing by the drawn row height gives the row. For example, 105 px
		// below the list's top with 35 px rows gives row 3.
		float		offset		 = Screen.height - touchPos.y;
		offset					+= scrollPosition.y;
		offset					-= windowRect.y;
		offset					-= windowMargin.y;
		offset					-= listMargin.y;
		
		int index				 = (int)( offset / rowSize.y );
		index					 = Mathf.Min(index, numRows - 1);
		
		return index;
	}
	
	bool IsTouchInsideList(Vector2 touchPos)
	{
		// Touch y counts from the bottom, but GUI rects count from the top.
		Vector2 guiTouchPos = new Vector2( touchPos.x,
		                                 Screen.height - touchPos.y );
		bool isTouchInside = new Rect( listMargin.x + windowRect.x,
		                              listMargin.y + windowRect.y,
		                              listSize.x,
		                              listSize.y )
			.Contains( guiTouchPos );
		
		return isTouchInside;
	}
	
	// Skalar om en rektangel från 800x600 till aktuell skärmstorlek.
	Rect ResizeGUI(Rect _rect)
	{
		// Positions and sizes are scaled from an 800x600 layout. For example, a 400x300 rect on a
		// 1600x1200 screen becomes 800x600.
		float scaleX = _rect.width / 800;
		float newSizeX = scaleX * Screen.width;
		float scaleY	= _rect.height / 600;
		float newSizeY = scaleY * Screen.height;
		float newPosX = _rect.x / 800 * Screen.width;
		float newPosY = _rect.y / 600 * Screen.height;
		
		return new Rect(newPosX, newPosY, newSizeX, newSizeY);
	}
}
