using UnityEngine;
using System.Collections;

public class HSController : MonoBehaviour {

    //secret key is just to make it a little bit difficult to mess with the scores

    private string secretKey = "mySecretKey";

    /// <summary>
    /// The query parameters are appended straight after this string, so it must end in '?'.
    /// </summary>
    public string addScoreURL = "http://scores.example/strike/online_score/addscore.php?"; //be sure to add a ? to your url
    public string highscoreURL = "http://scores.example/strike/online_score/display.php";
    public string highScoreText = string.Empty;

	// Use this for initialization
	void Start () {
	}
	

	public string getHighScoreText ()
	{
		return highScoreText;
	}

    /// <summary>
    /// This returns at once. The post completes later, and failures are only printed.
    /// </summary>
    public void postScoreFunction (string name, int score)
    {
        StartCoroutine(PostScores(name, score));
    }

    // remember to use StartCoroutine (or SendMessage) when calling this function!
    public IEnumerator getScoreFunction ()
    {
        // highScoreText keeps its previous value until the download succeeds. On an error it is
        // left unchanged.
        WWW scores = new WWW(highscoreURL);
        yield return scores; // Wait until the download is done, while the game runs on
        
        if (scores.error != null) {
			print("There was an error getting the high score: " + scores.error);
		} else {
            highScoreText = scores.text;
		}
    }


    // remember to use StartCoroutine when calling this function!
    IEnumerator PostScores(string name, int score)
    {
        //This connects to a server side script that will add the name and score.
        // Supply it with a string representing the players name and the players score.
        string hash = MD5.Md5Sum(name + score + secretKey);


        // The name is escaped because it may contain reserved URL characters. The score is an int
        // and the hash is appended as returned.
        string post_url = addScoreURL + "name=" + WWW.EscapeURL(name) + "&score=" + score + "&hash=" + hash;
        
        // Post the URL to the site and create a download object to get the result.
        WWW hs_post = new WWW(post_url);
        yield return hs_post; // Wait until the download is done

        if(hs_post.error != null) {
            print("There was an error posting the high score: " + hs_post.error);
        }
    }

    // Get the scores from the server to display in a GUIText.
    // remember to use StartCoroutine when calling this function!
    IEnumerator GetScores()
    {
        // This requires a GUIText component on the same GameObject.
        gameObject.guiText.text = "Loading Scores";
        WWW hs_get = new WWW(highscoreURL);
        yield return hs_get;

        if (hs_get.error != null) {
            print("There was an error getting the high score: " + hs_get.error);
        }

        else {
            gameObject.guiText.text = hs_get.text; // this is a GUIText that will display the scores in game.
        }
    }

}
