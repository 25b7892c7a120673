using System;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine;
using Xunit;

/// <summary>
/// The local top five (on the game-over level 3 and at the game level's game over) and the online
/// highscores of HSController. Each test starts logged out of the Facebook stand-in, so that the
/// game level keeps its top five locally.
/// </summary>
public class HighscoreTests : GameTest
{
	private static readonly string[] SLOTS = { "first", "second", "third", "fourth", "fifth" };

	private static string today()
	{
		return DateTime.Now.ToString("dd/MM/yyyy", CultureInfo.InvariantCulture);
	}

	private static void saveTopFive(int[] scores, string[] dates)
	{
		for (int i = 0; i < scores.Length; i++) {
			PlayerPrefs.SetInt(SLOTS[i] + "Score", scores[i]);
			PlayerPrefs.SetString(SLOTS[i] + "Date", dates[i]);
		}
	}

	/// <summary>
	/// The five saved slots as "score date" lines.
	/// </summary>
	private static string[] savedTopFive()
	{
		return SLOTS.Select(slot => PlayerPrefs.GetInt(slot + "Score") + " " + PlayerPrefs.GetString(slot + "Date")).ToArray();
	}

	/// <summary>
	/// A row of level 3's top five: 4.5742 down by one unit a row; digits sit up to 0.003 lower.
	/// </summary>
	private static string gameOverLevelRow(int row)
	{
		float y = 4.5742f - (row - 1);
		return Seen.spelled(UnityEngine.Object.FindObjectsOfType<GameObject>().Where(g => g.name.StartsWith("Char") && Math.Abs(g.transform.position.y - y) < 0.1f));
	}

	private static HSController highscores()
	{
		return find("hsController").GetComponent<HSController>();
	}

	private static int freePort()
	{
		TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		int port = ((IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();
		return port;
	}

	/// <summary>
	/// Builds the game level with its highscores going to that port on this machine.
	/// </summary>
	private void loadGameWithScoreServerAt(int port)
	{
		Environment.SetEnvironmentVariable("SCORE_SERVER_URL", "http://127.0.0.1:" + port + "/");
		try {
			load(Levels.GAME);
		}
		finally {
			Environment.SetEnvironmentVariable("SCORE_SERVER_URL", null);
		}
	}

	/// <summary>
	/// Frames, with real time for the background requests, until the condition holds (at most 5 s).
	/// </summary>
	private void framesUntil(Func<bool> condition)
	{
		System.Diagnostics.Stopwatch clock = System.Diagnostics.Stopwatch.StartNew();
		while (!condition() && clock.Elapsed.TotalSeconds < 5.0) {
			frames(1);
			Thread.Sleep(10);
		}
	}

	// ---------------- job 12: level 3 ----------------

	[Fact]
	public void theGameOverLevelShowsAndSavesTheTopFiveWithTheLastScoreAndItsButtonsLoadTheGameAndTheMenu()
	{
		saveTopFive(new[] { 900 }, new[] { "01/02/2020" });
		StartEmptyScript.mScore = 1200;
		load(Levels.GAME_OVER);

		Assert.StartsWith("1)1200-" + today(), gameOverLevelRow(1));
		Assert.Equal("2)900-01/02/2020", gameOverLevelRow(2));
		Assert.Equal(1200, PlayerPrefs.GetInt("firstScore"));
		Assert.Equal("900 01/02/2020", savedTopFive()[1]);

		// Buttons 128 × 0.7 px wide, centred; restart from y 288, quit 134.4 px lower.
		Engine.tap(320.0f, 330.0f);
		frames(1);
		Assert.Equal("game", Engine.getLoadedLevel());
		load(Levels.GAME_OVER);
		Engine.tap(320.0f, 465.0f);
		frames(1);
		Assert.Equal("mainMenu", Engine.getLoadedLevel());
	}

	// ---------------- job 13: online highscores ----------------

	[Fact]
	public void postedScoresReachTheScoreServerAndGetScoreFunctionFillsHighScoreTextWithItsList()
	{
		int port = freePort();
		ScoreServer server = new ScoreServer(port);
		server.start();
		try {
			loadGameWithScoreServerAt(port);
			highscores().postScoreFunction("Ann Lee", 1500);
			highscores().postScoreFunction("Bo", 2500);
			using HttpClient http = new HttpClient();
			framesUntil(() => http.GetStringAsync(highscores().highscoreURL).Result.Split('\n').Length == 3);

			// The game runs on while the list is on its way.
			Engine.sendMessage(find("hsController"), "getScoreFunction", new object[0]);
			Assert.Equal(string.Empty, highscores().highScoreText);
			framesUntil(() => highscores().highScoreText != string.Empty);
			Assert.Equal("Bo 2500\nAnn Lee 1500\n", highscores().highScoreText);
		}
		finally {
			server.stop();
		}
	}

	[Fact]
	public void withNoScoreServerTheErrorsArePrintedAndHighScoreTextIsKept()
	{
		loadGameWithScoreServerAt(freePort());
		highscores().highScoreText = "Bo 2500\n";

		string getting = Seen.printed(() => {
			Engine.sendMessage(find("hsController"), "getScoreFunction", new object[0]);
			framesUntil(() => Seen.printedSoFar().Contains("error getting"));
		});
		Assert.Contains("There was an error getting the high score: ", getting);
		Assert.Equal("Bo 2500\n", highscores().highScoreText);
		string posting = Seen.printed(() => {
			highscores().postScoreFunction("Bo", 100);
			framesUntil(() => Seen.printedSoFar().Contains("error posting"));
		});
		Assert.Contains("There was an error posting the high score: ", posting);
	}

	// ---------------- rules ----------------

	/// <summary>
	/// The request is caught by a listener of the test's own, standing for the real server, which
	/// checks the hash: md5 of name, score and the key the two share.
	/// </summary>
	[Fact]
	public async Task aScoreIsPostedWithTheEscapedNameAndTheMd5OfNameScoreAndTheSharedKey()
	{
		int port = freePort();
		HttpListener listener = new HttpListener();
		listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
		listener.Start();
		try {
			Task<HttpListenerContext> request = listener.GetContextAsync();
			loadGameWithScoreServerAt(port);
			highscores().postScoreFunction("Åsa B", 1500);
			HttpListenerContext context = await request.WaitAsync(TimeSpan.FromSeconds(5));
			string expected = Convert.ToHexString(System.Security.Cryptography.MD5.HashData(Encoding.UTF8.GetBytes("Åsa B1500mySecretKey"))).ToLowerInvariant();
			Assert.Equal("/addscore.php?name=%C3%85sa%20B&score=1500&hash=" + expected, context.Request.RawUrl);
			context.Response.Close();
		}
		finally {
			listener.Close();
		}
	}

	/// <summary>
	/// The game-over level and the game level each sort the list their own way.
	/// </summary>
	[Fact]
	public void bothTopFivesKeepTheFiveBestAndPutANewTieBelowTheOlderScore()
	{
		int[] scores = { 5000, 4000, 3000, 2000, 1000 };
		string[] dates = { "01/01/2020", "02/01/2020", "03/01/2020", "04/01/2020", "05/01/2020" };
		saveTopFive(scores, dates);
		StartEmptyScript.mScore = 3000;
		load(Levels.GAME_OVER);
		string[] saved = savedTopFive();
		Assert.Equal(new[] { "5000 01/01/2020", "4000 02/01/2020", "3000 03/01/2020" }, saved.Take(3));
		Assert.StartsWith("3000 " + today(), saved[3]);
		Assert.Equal("2000 04/01/2020", saved[4]);

		saveTopFive(scores, dates);
		load(Levels.GAME);
		StartEmptyScript.mScore = 3000;
		StartEmptyScript.mTotalScore = 3000;
		find("startEmpty").GetComponent<StartEmptyScript>().showGameOverGUI();
		Assert.Equal(new[] { "5000 01/01/2020", "4000 02/01/2020", "3000 03/01/2020", "3000 " + today(), "2000 04/01/2020" }, savedTopFive());
	}
}
