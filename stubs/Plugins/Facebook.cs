// Stand-in for the Facebook plug-in (FacebookManager, FB, Facebook.LeaderboardEntry): a plain
// sign-in and social stand-in with no network. Login always succeeds for one local player whose
// Id is "me"; the scores that player posts are kept in memory, pictures are blank textures, and
// wall posts and invitations are printed instead of sent.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Facebook
{
	public class LeaderboardEntry
	{
		public string Id;
		public string Name;
		public int Score;
		public int RankLoc;
		public Texture2D Picture;
	}
}

public static class FB
{
	public static string UserId
	{
		get { return FacebookManager.Instance.UserID; }
	}
}

public class FacebookManager
{
	private static readonly FacebookManager sInstance = new FacebookManager();
	private bool mLoggedIn;
	private Facebook.LeaderboardEntry mPlayerEntry;

	public static FacebookManager Instance
	{
		get { return sInstance; }
	}

	public bool InitCalled { get; private set; }

	public bool LoggedIn
	{
		get { return mLoggedIn; }
	}

	public string UserID
	{
		get { return mLoggedIn ? "me" : string.Empty; }
	}

	public void Initialize(Action onInitComplete)
	{
		InitCalled = true;
		onInitComplete();
	}

	public void Login(string permissions, Action onSuccess, Action<string> onFailure)
	{
		mLoggedIn = true;
		Debug.Log("Facebook stand-in: logged in as the local player (" + permissions + ")");
		onSuccess();
	}

	public void Logout()
	{
		mLoggedIn = false;
		Debug.Log("Facebook stand-in: logged out");
	}

	public void PostScore(int score, Action onSuccess, Action<string> onFailure)
	{
		if (!mLoggedIn) {
			onFailure("not logged in");
			return;
		}
		if (mPlayerEntry == null) {
			mPlayerEntry = new Facebook.LeaderboardEntry { Id = "me", Name = "Local player" };
		}
		mPlayerEntry.Score = score;
		Debug.Log("Facebook stand-in: score " + score + " posted");
		onSuccess();
	}

	public void RequestScores(Action<List<Facebook.LeaderboardEntry>> onSuccess, Action<string> onFailure)
	{
		if (!mLoggedIn) {
			onFailure("not logged in");
			return;
		}
		List<Facebook.LeaderboardEntry> scores = new List<Facebook.LeaderboardEntry>();
		if (mPlayerEntry != null) {
			scores.Add(mPlayerEntry);
		}
		onSuccess(scores);
	}

	public void RequestPicture(string id, int width, int height, bool redirect, Action<Texture2D> onSuccess, Action<string> onFailure)
	{
		onSuccess(Resources.Load<Texture2D>("picture of " + id));
	}

	public void PostToWall(int score)
	{
		Debug.Log("Facebook stand-in: would post to the wall: I scored " + score + " points");
	}

	public void SendInvitations(string message, string title)
	{
		Debug.Log("Facebook stand-in: would send invitations: " + title + ": " + message);
	}
}
