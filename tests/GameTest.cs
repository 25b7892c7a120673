using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts the player afresh, with empty player preferences in a folder of its own, the
/// Facebook stand-in logged out, the blocks' shared pause flag down and the engine's draws seeded,
/// and builds its levels as the start program does. Frames run at 60 a second of game time. No
/// script may have thrown by the end of a test.
/// </summary>
public abstract class GameTest : IDisposable
{
	protected const float FRAME = 1.0f / 60.0f;

	protected GameTest()
	{
		Environment.SetEnvironmentVariable("GAME_PREFS_DIR", Path.Combine(Path.GetTempPath(), "game-tests-" + Environment.ProcessId));
		Engine.reset();
		PlayerPrefs.DeleteAll();
		FacebookManager.Instance.Logout();
		ClusterBlockScript.gameIsPaused = false;
		// The engine's draws start from one seed in every test, so that new blocks come out the
		// same each run and no test rests on a lucky board.
		typeof(UnityEngine.Random).GetField("mGenerator", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, new System.Random(1));
		Levels.register();
	}

	public void Dispose()
	{
		Assert.Empty(Engine.getErrors());
	}

	protected void load(int level)
	{
		Engine.loadLevel(level.ToString());
		frames(1);
	}

	protected void frames(int count)
	{
		for (int i = 0; i < count; i++) {
			Engine.runFrame(FRAME);
		}
	}

	protected void seconds(float duration)
	{
		frames((int)Math.Ceiling(duration / FRAME));
	}

	/// <summary>
	/// The active object of that name, or null; unlike GameObject.Find it makes nothing.
	/// </summary>
	protected static GameObject find(string name)
	{
		return UnityEngine.Object.FindObjectsOfType<GameObject>().FirstOrDefault(go => go.name == name);
	}

	/// <summary>
	/// Presses on the page, drags it sideways by that many screen pixels and lets go.
	/// </summary>
	protected void swipe(string page, float pixels = 64.0f)
	{
		GameObject target = find(page);
		Assert.NotNull(target);
		Vector3 start = Engine.worldToScreenPoint(target.transform.position);
		Engine.pressMouse(target, start);
		frames(1);
		Engine.moveMouse(new Vector3(start.x + pixels, start.y, 0.0f));
		frames(1);
		Engine.releaseMouse();
		frames(1);
	}

	protected void click(string name)
	{
		GameObject target = find(name);
		Assert.NotNull(target);
		Engine.pressMouse(target, Engine.worldToScreenPoint(target.transform.position));
		frames(1);
		Engine.releaseMouse();
		frames(1);
	}
}

/// <summary>
/// What the player would see or read: the text that glyph objects spell, and what the scripts
/// print to the console.
/// </summary>
internal static class Seen
{
	private static readonly Dictionary<string, string> SYMBOLS = new Dictionary<string, string> {
		{ "Comma", "," }, { "Line", "-" }, { "Slash", "/" }, { "Colon", ":" }, { "OpeningPar", "(" }, { "ClosingPar", ")" },
	};

	/// <summary>
	/// The text that the glyph objects ("Clear7(Clone)", "CharComma(Clone)", ...) spell, read left
	/// to right; spaces are not drawn.
	/// </summary>
	public static string spelled(IEnumerable<GameObject> glyphs)
	{
		return string.Concat(glyphs.Where(g => g != null).OrderBy(g => g.transform.position.x).Select(g => {
			string symbol = g.name.Replace("(Clone)", "").Replace("Clear", "").Replace("Char", "");
			return SYMBOLS.ContainsKey(symbol) ? SYMBOLS[symbol] : symbol;
		}));
	}

	private static StringWriter sOutput = new StringWriter();

	/// <summary>
	/// What was printed while the action ran; printedSoFar() gives it during the action.
	/// </summary>
	public static string printed(Action action)
	{
		TextWriter console = Console.Out;
		sOutput = new StringWriter();
		Console.SetOut(sOutput);
		try {
			action();
		}
		finally {
			Console.SetOut(console);
		}
		return sOutput.ToString();
	}

	public static string printedSoFar()
	{
		return sOutput.ToString();
	}
}
