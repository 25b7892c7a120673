/*
 * Builds the game-over screen. Start loads up to five saved scores from PlayerPrefs into one
 * shared list, adds the score just played with the current time, and sorts the list highest first.
 * It then draws the top five as rows of character prefabs in world space and writes those five
 * back to PlayerPrefs. OnGUI draws two image buttons on every GUI event. Either button destroys
 * the glyph objects held in the five row lists and then loads another scene.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Globalization;
using System;

public class GameoverScript : MonoBehaviour {

	public GUISkin mainSkin;

	public GUIStyle newStyle;

	private float containerWidth;
	private float containerHeight;
	private float distanceFromTopContainer;

	private float buttonWidth;
	private float buttonHeight;
	private float distanceFromTopButton;
	private float distanceBetweenButtons;

	/// <summary>
	/// Loading, sorting, drawing and saving all work on this one list, which is ordered highest
	/// score first after createNewHighscoreListWithCurrentScore runs.
	/// </summary>
	private List<Highscore> list;

	private int mScore;

	/// <summary>
	/// Holds the glyph objects of each drawn row so cleanupMemory can destroy them before a scene
	/// change. Rows that were not drawn stay as the empty lists created in Start.
	/// </summary>
	private List<GameObject> mFirstScoreCharacters;
	private List<GameObject> mSecondScoreCharacters;
	private List<GameObject> mThirdScoreCharacters;
	private List<GameObject> mFourthScoreCharacters;
	private List<GameObject> mFifthScoreCharacters;

	/// <summary>
	/// World position of the first row. Because differenceBetweenhighscore is -1, each next row
	/// sits one world unit lower, so rows land at y 4.5742, 3.5742, 2.5742, 1.5742 and 0.5742.
	/// </summary>
	private float mHighscoreXPos;
	private float mHighscoreYPos;
	private float differenceBetweenhighscore;

	/// <summary>
	/// Set when the matching button is clicked. From then on OnGUI shows the pressed texture for
	/// that button.
	/// </summary>
	private bool isRestartGamePressed;
	private bool isQuitPressed;

	public Texture restartGameTexture;
	public Texture restartGamePressenTexture;
	public Texture quitButtonTexture;
	public Texture quitButtonPressedTexture;

	/// <summary>
	/// A GUIStyle built with no background, passed to GUI.Button so only the chosen texture is
	/// drawn, without the skin's button frame.
	/// </summary>
	private GUIStyle emptyStyleToRemoveBorder; 
	private Texture restartButtonContainer;
	private Texture quitButtonContainer;

	/// <summary>
	/// Multiplier applied to the pixel size of the button textures when OnGUI lays out the buttons.
	/// </summary>
	private float scaling;

	/// <summary>
	/// Multiplies each glyph's scale and every horizontal advance and vertical offset in
	/// showTextOnScreen.
	/// </summary>
	public float scoreTextScale = 1.3f;
	public float scorePosX = 1.99f;
	public float scorePosY = 11.13f;
	
	/// <summary>
	/// Gap added after each non-space glyph, in world units, before scaling by scoreTextScale.
	/// </summary>
	public float distanceBetweenNumbers = 0.03f;
	
	public float movesLeftScale = 3.0f;



	// Use this for initialization
	void Start () {

		emptyStyleToRemoveBorder = new GUIStyle();
		isRestartGamePressed = false;
		isQuitPressed = false;
		scaling = 0.7f;

		mHighscoreXPos = -0.3055f;
		mHighscoreYPos = 4.5742f;
		
		differenceBetweenhighscore = -1.0f;




		buttonHeight = Screen.height * 0.07f;
		buttonWidth = Screen.width * 0.3f;
		// Top edge of the restart button in GUI pixels, 30 percent of the way down the screen. The
		// quit button is placed relative to it.
		distanceFromTopButton = Screen.height * 0.3f;


		// The list must exist before loadHighscores appends to it.
		list = new List<Highscore>();

		// now the plan is to load exisitng highscores....
		loadHighscores();


		mFirstScoreCharacters = new List<GameObject>();
		mSecondScoreCharacters = new List<GameObject>();
		mThirdScoreCharacters = new List<GameObject>();
		mFourthScoreCharacters = new List<GameObject>();
		mFifthScoreCharacters = new List<GameObject>();

		// Reads the score from the static field, appends it and sorts list in place. The returned
		// reference is the same list, so it is not stored.
		createNewHighscoreListWithCurrentScore(StartEmptyScript.mScore);
		ShowLocalHighscore();
	}

	/// <summary>
	/// Drawing comes before saving. Both read the same sorted list, so the saved order matches the
	/// order shown.
	/// </summary>
	private void ShowLocalHighscore() {
		Debug.Log("how many are saved ?? --- " + list.Count );
		
		drawHighScores();

		SaveHighscores();
	}

	/// <summary>
	/// Draws at most the first five entries and picks the branch by count. With five entries loaded
	/// plus the new one, the sixth and lowest entry is not drawn. Row n is placed at mHighscoreYPos
	/// + differenceBetweenhighscore × (n − 1).
	/// </summary>
	private void drawHighScores() {
		if( list.Count > 0 ) {
			if( list.Count > 4 ) {
				// A row reads like "1) 1500 - " followed by the date. Each character in it is a
				// digit, space, ')', '-', '/' or ':', and convertCharacterIntoPrefabName maps
				// every one of those to a prefab.
				mFirstScoreCharacters = showTextOnScreen(mHighscoreXPos, mHighscoreYPos, "1) " + list[0].getScore() + " - " + list[0].getDate() , "left", false);
				
				mSecondScoreCharacters = showTextOnScreen(mHighscoreXPos, mHighscoreYPos + differenceBetweenhighscore, "2) " + list[1].getScore() + " - " + list[1].getDate() , "left", false);
				
				mThirdScoreCharacters = showTextOnScreen(mHighscoreXPos, mHighscoreYPos + differenceBetweenhighscore * 2.0f, "3) " + list[2].getScore() + " - " + list[2].getDate() , "left", false);
				
				mFourthScoreCharacters = showTextOnScreen(mHighscoreXPos, mHighscoreYPos + differenceBetweenhighscore * 3.0f, "4) " + list[3].getScore() + " - " + list[3].getDate() , "left", false);
				
				mFifthScoreCharacters = showTextOnScreen(mHighscoreXPos, mHighscoreYPos + differenceBetweenhighscore * 4.0f, "5) " + list[4].getScore() + " - " + list[4].getDate() , "left", false);
			} else if( list.Count > 3 ) {
				mFirstScoreCharacters = showTextOnScreen(mHighscoreXPos, mHighscoreYPos, "1) " + list[0].getScore() + " - " + list[0].getDate() , "left", false);
				
				mSecondScoreCharacters = showTextOnScreen(mHighscoreXPos, mHighscoreYPos + differenceBetweenhighscore, "2) " + list[1].getScore() + " - " + list[1].getDate() , "left", false);
				
				mThirdScoreCharacters = showTextOnScreen(mHighscoreXPos, mHighscoreYPos + differenceBetweenhighscore * 2.0f, "3) " + list[2].getScore() + " - " + list[2].getDate() , "left", false);
				
				mFourthScoreCharacters = showTextOnScreen(mHighscoreXPos, mHighscoreYPos + differenceBetweenhighscore * 3.0f, "4) " + list[3].getScore() + " - " + list[3].getDate() , "left", false);
			} else if( list.Count > 2 ) {
				mFirstScoreCharacters = showTextOnScreen(mHighscoreXPos, mHighscoreYPos, "1) " + list[0].getScore() + " - " + list[0].getDate() , "left", false);
				
				mSecondScoreCharacters = showTextOnScreen(mHighscoreXPos, mHighscoreYPos + differenceBetweenhighscore, "2) " + list[1].getScore() + " - " + list[1].getDate() , "left", false);
				
				mThirdScoreCharacters = showTextOnScreen(mHighscoreXPos, mHighscoreYPos + differenceBetweenhighscore * 2.0f, "3) " + list[2].getScore() + " - " + list[2].getDate() , "left", false);
			} else if( list.Count > 1 ) {
				mFirstScoreCharacters = showTextOnScreen(mHighscoreXPos, mHighscoreYPos, "1) " + list[0].getScore() + " - " + list[0].getDate() , "left", false);
				
				mSecondScoreCharacters = showTextOnScreen(mHighscoreXPos, mHighscoreYPos + differenceBetweenhighscore, "2) " + list[1].getScore() + " - " + list[1].getDate() , "left", false);
			} else if( list.Count > 0 ) {
				mFirstScoreCharacters = showTextOnScreen(mHighscoreXPos, mHighscoreYPos, "1) " + list[0].getScore() + " - " + list[0].getDate() , "left", false);
			}
		}
	}

	/// <summary>
	/// Writes at most five entries into the key pairs firstScore/firstDate through
	/// fifthScore/fifthDate, the same pairs loadHighscores reads. A sixth entry is never written,
	/// so the lowest of six scores drops out of the stored table.
	/// </summary>
	private void SaveHighscores() {
		// so here we save the highscores...
		if( list.Count > 0 ) {
			if( list.Count > 4 ) {
				PlayerPrefs.SetInt("firstScore", list[0].getScore() );
				PlayerPrefs.SetString("firstDate", list[0].getDate() );
				
				PlayerPrefs.SetInt("secondScore", list[1].getScore() );
				PlayerPrefs.SetString("secondDate", list[1].getDate() );
				
				PlayerPrefs.SetInt("thirdScore", list[2].getScore() );
				PlayerPrefs.SetString("thirdDate", list[2].getDate() );
				
				PlayerPrefs.SetInt("fourthScore", list[3].getScore() );
				PlayerPrefs.SetString("fourthDate", list[3].getDate() );
				
				PlayerPrefs.SetInt("fifthScore", list[4].getScore() );
				PlayerPrefs.SetString("fifthDate", list[4].getDate() );
			} else if( list.Count > 3 ) {
				PlayerPrefs.SetInt("firstScore", list[0].getScore() );
				PlayerPrefs.SetString("firstDate", list[0].getDate() );
				
				PlayerPrefs.SetInt("secondScore", list[1].getScore() );
				PlayerPrefs.SetString("secondDate", list[1].getDate() );
				
				PlayerPrefs.SetInt("thirdScore", list[2].getScore() );
				PlayerPrefs.SetString("thirdDate", list[2].getDate() );
				
				PlayerPrefs.SetInt("fourthScore", list[3].getScore() );
				PlayerPrefs.SetString("fourthDate", list[3].getDate() );
			} else if( list.Count > 2 ) {
				PlayerPrefs.SetInt("firstScore", list[0].getScore() );
				PlayerPrefs.SetString("firstDate", list[0].getDate() );
				
				PlayerPrefs.SetInt("secondScore", list[1].getScore() );
				PlayerPrefs.SetString("secondDate", list[1].getDate() );
				
				PlayerPrefs.SetInt("thirdScore", list[2].getScore() );
				PlayerPrefs.SetString("thirdDate", list[2].getDate() );
			} else if( list.Count > 1 ) {
				PlayerPrefs.SetInt("firstScore", list[0].getScore() );
				PlayerPrefs.SetString("firstDate", list[0].getDate() );
				
				PlayerPrefs.SetInt("secondScore", list[1].getScore() );
				PlayerPrefs.SetString("secondDate", list[1].getDate() );
			} else if( list.Count > 0 ) {
				Debug.Log("at least here!!!");
				PlayerPrefs.SetInt("firstScore", list[0].getScore() );
				PlayerPrefs.SetString("firstDate", list[0].getDate() );
			}
		}
		// Flushes the PlayerPrefs changes to disk now instead of waiting for the application to
		// quit.
		PlayerPrefs.Save();
	}

	/// <summary>
	/// Adds the new score, stamped by getCurrentTime, then bubble-sorts the list descending. Each
	/// pass swaps neighbours whose left score is lower, and passes repeat until one makes no swap.
	/// Only strictly lower scores move, so a new score equal to a saved one stays below it.
	/// Example: [900, 500] plus 700 gives [900, 500, 700]; the first pass swaps 500 and 700, and
	/// the second pass finds nothing to swap.
	/// </summary>
	private List<Highscore> createNewHighscoreListWithCurrentScore(int currentScore) {
		list.Add(new Highscore(currentScore, getCurrentTime()));
		
		bool swapped = true;
		
		Highscore temp = null;
		
		while( swapped ) {
			swapped = false;
			
			for (int index = 0; index < list.Count; index++) {
				// The index + 1 check keeps the last element from being compared past the end of
				// the list.
				if( index + 1 < list.Count && list[index].getScore() < list[index + 1].getScore() ) {
					swapped = true;
					temp = list[index + 1];
					list[index + 1] = list[index];
					list [index] = temp;
				}
			}
		}
		
		return list;
	}

	/// <summary>
	/// Reads the five slots in order and appends each slot whose score and date keys both exist, so
	/// a saved table comes back in its stored, descending order. A slot with a missing key is
	/// skipped, and later slots are still read.
	/// </summary>
	private void loadHighscores() {
		Highscore newHighscoreItem = null;

		Debug.Log("player prefs in load : " +  PlayerPrefs.HasKey("firstScore"));
		Debug.Log("player prefs in load : " +  PlayerPrefs.HasKey("firstDate"));
		if( PlayerPrefs.HasKey("firstScore") && PlayerPrefs.HasKey("firstDate")) {
			newHighscoreItem = new Highscore(PlayerPrefs.GetInt("firstScore"), PlayerPrefs.GetString("firstDate"));

			list.Add(newHighscoreItem);
		}
		
		if( PlayerPrefs.HasKey("secondScore") && PlayerPrefs.HasKey("secondDate") ) {
			newHighscoreItem = new Highscore(PlayerPrefs.GetInt("secondScore"), PlayerPrefs.GetString("secondDate"));
			
			list.Add(newHighscoreItem);
		}

		if( PlayerPrefs.HasKey("thirdScore") && PlayerPrefs.HasKey("thirdDate") ) {
			newHighscoreItem = new Highscore(PlayerPrefs.GetInt("thirdScore"), PlayerPrefs.GetString("thirdDate"));
			
			list.Add(newHighscoreItem);
		}

		if( PlayerPrefs.HasKey("fourthScore") && PlayerPrefs.HasKey("fourthDate") ) {
			newHighscoreItem = new Highscore(PlayerPrefs.GetInt("fourthScore"), PlayerPrefs.GetString("fourthDate"));
			
			list.Add(newHighscoreItem);
		}

		if( PlayerPrefs.HasKey("fifthScore") && PlayerPrefs.HasKey("fifthDate") ) {
			newHighscoreItem = new Highscore(PlayerPrefs.GetInt("fifthScore"), PlayerPrefs.GetString("fifthDate"));
			
			list.Add(newHighscoreItem);
		}
	}


	/// <summary>
	/// Destroys each glyph object, then empties the list so that a second call on the same list
	/// does nothing.
	/// </summary>
	public void getBackMemoryFromScreenText(List<GameObject> listOfScreenCharactersToGetBackMemoryFrom) {
		for( int k = 0; k < listOfScreenCharactersToGetBackMemoryFrom.Count; k++ ) {
			Destroy(listOfScreenCharactersToGetBackMemoryFrom[k]);
		}
		
		listOfScreenCharactersToGetBackMemoryFrom.Clear();
	}
	
	/// <summary>
	/// Builds text from one instantiated prefab per character at depth 0 and returns the objects so
	/// the caller can destroy them later. For each glyph, the cursor first moves by the glyph's
	/// scaled width, then the glyph is placed, then the cursor moves by the scaled gap. A space
	/// only moves the cursor by 0.16 times the scale. Left alignment walks forward from xPos; right
	/// alignment walks backward, so the text ends near xPos.
	/// </summary>
	public List<GameObject> showTextOnScreen(float xPos, float yPos, string textToWrite, string alignmentType, bool useCommaAfterThreeDigits ) {
		Debug.Log("StartEmptyScript::showTextOnScreen xPos = " + xPos + ", yPos = " + yPos + ", textToWrite = " + textToWrite );
		
		List<GameObject> listOfScreenCharacters = new List<GameObject>();
		
		string prefabToInstantiate = null;
		
		float xPosCursor = xPos;
		
		int numberOfDigitsPrinted = 0;
		
		string characterToPrint = null;
		
		GameObject printedObject = null;
		
		if( alignmentType == "right" ) {
			// Walking from the last character lets each glyph be placed to the left of the one
			// before it.
			for( int h = textToWrite.Length - 1; h >= 0; h-- ) {
				if( useCommaAfterThreeDigits ) {
					// The counter includes spaces. Before the 4th, 7th and every later third
					// character counted from the right, a comma glyph is inserted, so "1234567" is
					// drawn as 1,234,567.
					if( numberOfDigitsPrinted % 3 == 0 && numberOfDigitsPrinted != 0 ) {
						characterToPrint = ",";
						prefabToInstantiate = convertCharacterIntoPrefabName(characterToPrint);
						xPosCursor -= getPrefabWorldCoordinateWidth(prefabToInstantiate) * scoreTextScale;
						
						printedObject = Instantiate(Resources.Load(prefabToInstantiate), new Vector3(xPosCursor, yPos + getHeightCompensation(prefabToInstantiate) * scoreTextScale, 0.0f), Quaternion.identity) as GameObject;
						printedObject.transform.localScale = new Vector3(scoreTextScale, scoreTextScale, 0.0f);
						
						listOfScreenCharacters.Add(printedObject);
						
						// Moves the cursor back right by a scaled 0.03 after the comma, narrowing
						// the gap before the next digit.
						xPosCursor += 0.03f * scoreTextScale;
					}
				}
				
				
				// Turns the char into a one-character string for the string comparisons that
				// follow.
				characterToPrint = textToWrite[h] + string.Empty;
				
				if( characterToPrint != " " ) {
					prefabToInstantiate = convertCharacterIntoPrefabName(characterToPrint);
					xPosCursor -= getPrefabWorldCoordinateWidth(prefabToInstantiate) * scoreTextScale;
					
					printedObject = Instantiate(Resources.Load(prefabToInstantiate), new Vector3(xPosCursor, yPos + getHeightCompensation(prefabToInstantiate) * scoreTextScale, 0.0f), Quaternion.identity) as GameObject;
					printedObject.transform.localScale = new Vector3(scoreTextScale, scoreTextScale, 0.0f);
					
					listOfScreenCharacters.Add(printedObject);
					
					xPosCursor -= distanceBetweenNumbers * scoreTextScale;
				} else {
					xPosCursor -= 0.16f * scoreTextScale;						
				}
				numberOfDigitsPrinted++;
			}
		} else if( alignmentType == "left" ) {
			for( int h = 0; h < textToWrite.Length; h++ ) {
				characterToPrint = textToWrite[h] + string.Empty;
				
				if( characterToPrint != " " ) {
					prefabToInstantiate = convertCharacterIntoPrefabName(characterToPrint);
					// Example at scale 1.3 starting from x = -0.3055: '1' is 0.12 wide, so the
					// cursor moves by 0.156 to -0.1495 and the glyph is placed there. The gap then
					// adds 0.039, leaving -0.1105 for the next character.
					xPosCursor += getPrefabWorldCoordinateWidth(prefabToInstantiate) * scoreTextScale;
					
					printedObject = Instantiate(Resources.Load(prefabToInstantiate), new Vector3(xPosCursor, yPos + getHeightCompensation(prefabToInstantiate) * scoreTextScale, 0.0f), Quaternion.identity) as GameObject;
					printedObject.transform.localScale = new Vector3(scoreTextScale, scoreTextScale, 0.0f);
					
					listOfScreenCharacters.Add(printedObject);
					
					xPosCursor += distanceBetweenNumbers * scoreTextScale;
				} else {
					xPosCursor += 0.16f * scoreTextScale;						
				}
				
				numberOfDigitsPrinted++;
			}
		}
		
		return listOfScreenCharacters;
	}
	
	/// <summary>
	/// Unscaled advance width of each glyph prefab in world units. A name not listed here returns
	/// 0, so the cursor does not move for it.
	/// </summary>
	private float getPrefabWorldCoordinateWidth(string prefabName) {
		float width = 0.0f;
		
		if( prefabName == "Char0") {
			width = 0.12f;
		} else if( prefabName == "Char1") {
			width = 0.12f;
		} else if( prefabName == "Char2") {
			width = 0.14f;
		} else if( prefabName == "Char3") {
			width = 0.14f;
		} else if( prefabName == "Char4") {
			width = 0.16f;
		} else if( prefabName == "Char5") {
			width = 0.15f;
		} else if( prefabName == "Char6") {
			width = 0.15f;
		} else if( prefabName == "Char7") {
			width = 0.14f;
		} else if( prefabName == "Char8") {
			width = 0.15f;
		} else if( prefabName == "Char9") {
			width = 0.15f;
		} else if( prefabName == "CharComma") {
			width = 0.08f;
		} else if( prefabName == "CharSlash") {
			width = 0.1f;
		} else if( prefabName == "CharLine") {
			width = 0.1f;
		} else if( prefabName == "CharColon") {
			width = 0.15f;
		} else if( prefabName == "CharOpeningPar") {
			width = 0.1f;
		} else if( prefabName == "CharClosingPar") {
			width = 0.1f;
		}
		
		return width;
	}
	
	/// <summary>
	/// Per-prefab vertical offset added to the row's y, in unscaled world units. The comma has the
	/// largest drop, other listed names have a small or zero offset, and names not listed get 0.
	/// </summary>
	private float getHeightCompensation(string prefabName) {
		float heightCompensation = 0.0f;
		
		if( prefabName == "Char0") {
			heightCompensation = -0.0005f;
		} else if( prefabName == "Char1") {
			heightCompensation = 0.0f;
		} else if( prefabName == "Char2") {
			heightCompensation = 0.0f;
		} else if( prefabName == "Char3") {
			heightCompensation = 0.0f;
		} else if( prefabName == "Char4") {
			heightCompensation = -0.002f;
		} else if( prefabName == "Char5") {
			heightCompensation =  0.0f;
		} else if( prefabName == "Char6") {
			heightCompensation =  0.0f;
		} else if( prefabName == "Char7") {
			heightCompensation =  0.0f;
		} else if( prefabName == "Char8") {
			heightCompensation = -0.002f;
		} else if( prefabName == "Char9") {
			heightCompensation =  0.0f;
		} else if( prefabName == "CharComma") {
			heightCompensation = -0.09f;
		} else if( prefabName == "CharSlash") {
			heightCompensation = 0.0f;
		} else if( prefabName == "CharLine") {
			heightCompensation = 0.0f;
		} else if( prefabName == "CharColon") {
			heightCompensation = 0.0f;
		} else if( prefabName == "CharOpeningPar") {
			heightCompensation = 0.0f;
		} else if( prefabName == "CharClosingPar") {
			heightCompensation = 0.0f;
		}
		
		return heightCompensation;
	}
	
	/// <summary>
	/// Maps a one-character string to the name of the prefab loaded from Resources. Characters not
	/// listed, such as letters or '.', return null.
	/// </summary>
	private string convertCharacterIntoPrefabName(string prefabChar ) {
		string prefabName = null;
		
		if( prefabChar == "0") {
			prefabName = "Char0";
		} else if( prefabChar == "1") {
			prefabName = "Char1";
		} else if( prefabChar == "2") {
			prefabName = "Char2";
		} else if( prefabChar == "3") {
			prefabName = "Char3";
		} else if( prefabChar == "4") {
			prefabName = "Char4";
		} else if( prefabChar == "5") {
			prefabName = "Char5";
		} else if( prefabChar == "6") {
			prefabName = "Char6";
		} else if( prefabChar == "7") {
			prefabName = "Char7";
		} else if( prefabChar == "8") {
			prefabName = "Char8";
		} else if( prefabChar == "9") {
			prefabName = "Char9";
		} else if( prefabChar == ",") {
			prefabName = "CharComma";
		} else if( prefabChar == "-") {
			prefabName = "CharLine";
		} else if( prefabChar == "/") {
			prefabName = "CharSlash";
		} else if( prefabChar == ":") {
			prefabName = "CharColon";
		} else if( prefabChar == "(") {
			prefabName = "CharOpeningPar";
		} else if( prefabChar == ")") {
			prefabName = "CharClosingPar";
		}
		
		return prefabName;
	}

	// Update is called once per frame
	void Update () {
	}

	/// <summary>
	/// Runs for each GUI event, so the texture choice and both buttons are redone every time.
	/// GUI.Button returns true only on the event where the click completes over it.
	/// </summary>
	void OnGUI() {
		if( !isRestartGamePressed ) {
			restartButtonContainer = restartGameTexture;
		} else {
			restartButtonContainer = restartGamePressenTexture;
		}
		
		if( !isQuitPressed ){
			quitButtonContainer = quitButtonTexture;
		} else {
			quitButtonContainer = quitButtonPressedTexture;
		}

		// The button is centred horizontally. Example: a 200-pixel texture, scaling 0.7 and a
		// screen 800 wide give a button 140 wide starting at 400 − 70 = 330. The unpressed texture
		// sets the size even while the pressed one is shown.
		if (GUI.Button( new Rect( Screen.width / 2 - restartGameTexture.width * scaling / 2.0f, distanceFromTopButton, restartGameTexture.width * scaling, restartGameTexture.height * scaling), restartButtonContainer, emptyStyleToRemoveBorder)) {
			isRestartGamePressed = true;
			Debug.Log("restart is clicked..");
			ResumeGame();

		}
		
		// Placed below the restart button by 1.5 times the quit texture's scaled height. When both
		// textures are the same height, this leaves half a button height between them.
		if (GUI.Button( new Rect( Screen.width / 2 - quitButtonTexture.width * scaling / 2.0f, distanceFromTopButton + quitButtonTexture.height * scaling * 1.5f, quitButtonTexture.width * scaling, quitButtonTexture.height * scaling ), quitButtonContainer, emptyStyleToRemoveBorder)) {
			isQuitPressed = true;
			Debug.Log("Restart quit..");
			GotoMainMenu();
		}
	}

	/// <summary>
	/// Destroys the drawn rows, then loads the scene at build index 2.
	/// </summary>
	void ResumeGame() {
		cleanupMemory();
		
		Application.LoadLevel(2);
	}
	
	/// <summary>
	/// Destroys the drawn rows, then loads the scene at build index 1.
	/// </summary>
	void GotoMainMenu() {
		cleanupMemory();
		
		Application.LoadLevel(1);
	}
	
	/// <summary>
	/// Start creates each row list, so after Start these null checks pass. Undrawn rows are empty
	/// lists, and their loop does nothing.
	/// </summary>
	private void cleanupMemory() {
		if( mFirstScoreCharacters != null ) {
			getBackMemoryFromScreenText(mFirstScoreCharacters);
		}
		
		if( mSecondScoreCharacters != null ) {
			getBackMemoryFromScreenText(mSecondScoreCharacters);
		}
		
		if( mThirdScoreCharacters != null ) {
			getBackMemoryFromScreenText(mThirdScoreCharacters);
		}
		
		if( mFourthScoreCharacters != null ) {
			getBackMemoryFromScreenText(mFourthScoreCharacters);
		}
		
		if( mFifthScoreCharacters != null ) {
			getBackMemoryFromScreenText(mFifthScoreCharacters);
		}
	}

	/// <summary>
	/// Returns local time as day/month/year hours:minutes:seconds on a 24-hour clock.
	/// InvariantCulture keeps '/' and ':' as the separators, so the string holds only characters
	/// showTextOnScreen can draw.
	/// </summary>
	private string getCurrentTime() {
		return string.Format(CultureInfo.InvariantCulture, "{0:dd/MM/yyyy HH:mm:ss}", DateTime.Now);
	}

	/// <summary>
	/// PlayerPrefs.DeleteAll removes every stored key, not only the ten highscore keys.
	/// </summary>
	private void deleteAllHighscores() {
		PlayerPrefs.DeleteAll();
	}

}
