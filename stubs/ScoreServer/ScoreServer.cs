// Stand-in for the game's online highscore server: a small HTTP server on 127.0.0.1 that
// answers addscore.php (keeps a name and a score whose hash is the md5 of name, score and the key
// that HSController holds) and display.php (lists them, best first, one
// "name score" a line). Scores are kept in memory while it runs.
//   dotnet run --project stubs/ScoreServer [-- PORT]      (port 8765 by default)
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Threading;

public class ScoreServer
{
	private const string SECRET_KEY = "mySecretKey";
	private readonly HttpListener mListener = new HttpListener();
	private readonly List<KeyValuePair<string, int>> mScores = new List<KeyValuePair<string, int>>();

	public ScoreServer(int port)
	{
		mListener.Prefixes.Add("http://127.0.0.1:" + port + "/");
	}

	public static void Main(string[] args)
	{
		int port = args.Length > 0 ? int.Parse(args[0]) : 8765;
		new ScoreServer(port).start();
		Console.WriteLine("score server listening on http://127.0.0.1:" + port + "/");
		Thread.Sleep(Timeout.Infinite);
	}

	public void start()
	{
		mListener.Start();
		new Thread(serve) { IsBackground = true }.Start();
	}

	public void stop()
	{
		mListener.Close();
	}

	private void serve()
	{
		while (mListener.IsListening) {
			HttpListenerContext context;
			try {
				context = mListener.GetContext();
			}
			catch (Exception) {
				return;
			}
			string reply = answer(context.Request.Url.AbsolutePath, context.Request.QueryString["name"], context.Request.QueryString["score"], context.Request.QueryString["hash"]);
			context.Response.StatusCode = reply == null ? 404 : 200;
			byte[] body = Encoding.UTF8.GetBytes(reply ?? "not found");
			try {
				context.Response.OutputStream.Write(body, 0, body.Length);
				context.Response.Close();
			}
			catch (Exception) {
				// the client has gone: its reply is dropped
			}
		}
	}

	private string answer(string path, string name, string score, string hash)
	{
		lock (mScores) {
			if (path.EndsWith("/addscore.php")) {
				int points;
				if (string.IsNullOrEmpty(name) || !int.TryParse(score, out points)) {
					return "name and score wanted";
				}
				if (hash != Convert.ToHexStringLower(MD5.HashData(Encoding.UTF8.GetBytes(name + score + SECRET_KEY)))) {
					return "hash refused";
				}
				mScores.Add(new KeyValuePair<string, int>(name, points));
				return "added";
			}
			if (path.EndsWith("/display.php")) {
				return string.Concat(mScores.OrderByDescending(entry => entry.Value).Select(entry => entry.Key + " " + entry.Value + "\n"));
			}
			return null;
		}
	}
}
