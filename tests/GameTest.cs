using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts the player afresh, with empty player preferences in a folder of its own, and
/// builds its levels as the start program does. Frames run at 60 a second of game time. No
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
