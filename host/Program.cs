/*
 * Main registers the levels, loads the splash level and hands each input line, split into words,
 * to run. run turns a command into Engine input calls followed by frame or runFor. frame and
 * runFor share sClock and sLastFrameAt: each frame's time step is the real time since the previous
 * frame, wherever that frame was run. activeObject and nearestMouseTarget pick the object a
 * command acts on, and show with describe prints the scene tree.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Threading;
using UnityEngine;

/// <summary>
/// The start program: it does the engine's part. It builds level 0, then reads one command a line
/// from standard input and runs frames for it; time passes only while a command runs.
/// </summary>
public static class Program
{
	/// <summary>
	/// The target gap between paced frames, about 0.0167 s; runFor sleeps until that much has
	/// passed since the last frame.
	/// </summary>
	private const float FRAME_SECONDS = 1.0f / 60.0f;
	private static readonly Stopwatch sClock = Stopwatch.StartNew();
	/// <summary>
	/// When the last frame ran, by sClock; frame reads and updates it, and runFor paces from it.
	/// </summary>
	private static double sLastFrameAt;

	public static void Main()
	{
		Levels.register();
		Engine.loadLevel(Levels.SPLASH.ToString());
		Console.WriteLine("level " + Engine.getLoadedLevel() + " built; type commands, one a line (quit to end)");
		// Measured after the level is built, so the first frame's step starts here and not at
		// program start.
		sLastFrameAt = sClock.Elapsed.TotalSeconds;
		string line;
		while ((line = Console.ReadLine()) != null) {
			// Runs of spaces give no empty words, so "wait  2" still reads as two words.
			string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0) {
				continue;
			}
			if (words[0] == "quit") {
				break;
			}
			// A missing word gives IndexOutOfRangeException and an unreadable number
			// FormatException; both are reported and the loop reads on.
			try {
				Console.WriteLine(run(words));
			}
			catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException) {
				Console.WriteLine("could not read \"" + line + "\": " + e.Message);
			}
		}
	}

	private static string run(string[] words)
	{
		GameObject target;
		switch (words[0]) {
			case "wait":
				// runFor returns the frames it ran; at 60 a second "wait 1" gives about 60.
				int frames = runFor(number(words[1]));
				return "waited " + words[1] + " s (" + frames + " frames); time " + format(Time.time);
			case "click":
				if ((target = activeObject(words[1])) == null) {
					return "no active object " + words[1];
				}
				// The press is made at the object's own position turned into screen coordinates; a
				// frame after the press and another after the release put each in a frame of its
				// own.
				Engine.pressMouse(target, Engine.worldToScreenPoint(target.transform.position));
				frame();
				Engine.releaseMouse();
				frame();
				return "clicked " + target.name;
			case "press":
				// With two numbers, "press 4 2" takes the object with a mouse handler nearest
				// world point (4, 2); with one word it takes the object of that name.
				target = words.Length > 2 ? nearestMouseTarget(number(words[1]), number(words[2])) : activeObject(words[1]);
				if (target == null) {
					return words.Length > 2 ? "no object with a mouse handler within 1 unit of " + words[1] + " " + words[2] : "no active object " + words[1];
				}
				Vector3 point = words.Length > 2 ? new Vector3(number(words[1]), number(words[2]), 0.0f) : target.transform.position;
				Engine.pressMouse(target, Engine.worldToScreenPoint(point));
				frame();
				return "pressed " + target.name + " at " + point;
			case "drag":
				// drag and release act only on what an earlier press still holds.
				if (Engine.getHeldObject() == null) {
					return "nothing is pressed";
				}
				Engine.moveMouse(Engine.worldToScreenPoint(new Vector3(number(words[1]), number(words[2]), 0.0f)));
				frame();
				return "dragged " + Engine.getHeldObject().name + " to " + words[1] + " " + words[2];
			case "release":
				if ((target = Engine.getHeldObject()) == null) {
					return "nothing is pressed";
				}
				Engine.releaseMouse();
				frame();
				return "released " + target.name;
			case "swipe":
				if ((target = activeObject(words[1])) == null) {
					return "no active object " + words[1];
				}
				Vector3 from = target.transform.position;
				Engine.pressMouse(target, Engine.worldToScreenPoint(from));
				frame();
				// The swipe is horizontal: it ends words[2] world units along x from the object,
				// at the same y, so "swipe piece -3" from (6, 2) ends at (3, 2).
				Engine.moveMouse(Engine.worldToScreenPoint(new Vector3(from.x + number(words[2]), from.y, 0.0f)));
				frame();
				Engine.releaseMouse();
				frame();
				return "swiped " + target.name + " by " + words[2];
			case "key":
				// The key is held through the frames runFor runs and let go afterwards without a
				// further frame.
				Engine.setKey(words[1], true);
				int held = runFor(number(words[2]));
				Engine.setKey(words[1], false);
				return "held " + words[1] + " for " + words[2] + " s (" + held + " frames)";
			case "tap":
				Engine.tap(number(words[1]), number(words[2]));
				frame();
				return "tapped " + words[1] + " " + words[2];
			case "touch":
				// The phase name is read without regard to case, so "began" reads as Began.
				TouchPhase phase = Enum.Parse<TouchPhase>(words[1], true);
				Engine.touch(phase, new Vector2(number(words[2]), number(words[3])), new Vector2(number(words[4]), number(words[5])));
				frame();
				return "touched " + phase + " at " + words[2] + " " + words[3];
			case "trigger":
			case "untrigger":
				if ((target = activeObject(words[1])) == null) {
					return "no active object " + words[1];
				}
				// The collider comes from the first object with the tag in words[2]; reached
				// counts the scripts that had the method.
				Collider2D collider = GameObject.FindWithTag(words[2]).GetComponent<Collider2D>();
				string method = words[0] == "trigger" ? "OnTriggerEnter2D" : "OnTriggerExit2D";
				int reached = Engine.sendMessage(target, method, new object[] { collider }).Count;
				frame();
				return reached == 0 ? "no script on " + target.name + " has " + method : method + " on " + target.name + " with a " + words[2] + " collider";
			case "send":
				// Only HSController's calls are not made by the game itself; any other object's
				// methods, such as the purchase events, stay with the game.
				if (words[1] != "hsController") {
					return "send reaches hsController alone";
				}
				if ((target = activeObject(words[1])) == null) {
					return "no active object " + words[1];
				}
				// The remaining words are passed on as string arguments.
				List<object> results = Engine.sendMessage(target, words[2], words.Skip(3).ToArray<object>());
				if (results.Count == 0) {
					return "no script on " + target.name + " has " + words[2] + " with " + (words.Length - 3) + " arguments";
				}
				// Null results and coroutine enumerators are left out, so only values the methods
				// returned are printed.
				return "sent " + words[2] + " to " + target.name + string.Concat(results.Where(r => r != null && !(r is System.Collections.IEnumerator)).Select(r => "; it gave " + r));
			case "load":
				int index;
				// A word that reads as a number loads by index, so "load 2" loads the game level;
				// any other word loads by name.
				if (int.TryParse(words[1], out index)) {
					Application.LoadLevel(index);
				}
				else {
					Application.LoadLevel(words[1]);
				}
				// Two frames run before the loaded level is read back.
				frame();
				frame();
				return "level now " + Engine.getLoadedLevel();
			case "show":
				return show();
			default:
				return "unknown command " + words[0] + " (wait, click, press, drag, release, swipe, key, tap, touch, trigger, untrigger, send, load, show, quit)";
		}
	}

	/// <summary>
	/// Runs frames paced at about 60 a second, each advancing time by the real time it took.
	/// </summary>
	private static int runFor(float seconds)
	{
		// A zero or negative time runs no frame. After the idle gap between commands the first
		// frame runs at once, since its due time has already passed.
		int frames = 0;
		double end = sClock.Elapsed.TotalSeconds + seconds;
		while (sClock.Elapsed.TotalSeconds < end) {
			double next = sLastFrameAt + FRAME_SECONDS;
			double now = sClock.Elapsed.TotalSeconds;
			if (next > now) {
				Thread.Sleep(TimeSpan.FromSeconds(next - now));
			}
			frame();
			frames++;
		}
		return frames;
	}

	private static void frame()
	{
		double now = sClock.Elapsed.TotalSeconds;
		// The step is held between 0.001 and 0.1 s: after five idle seconds the next frame
		// advances time by 0.1, not 5.
		Engine.runFrame((float)Math.Clamp(now - sLastFrameAt, 0.001, 0.1));
		sLastFrameAt = now;
	}

	private static GameObject activeObject(string name)
	{
		// The first object found with exactly that name; among several of the same name the others
		// are never picked.
		return UnityEngine.Object.FindObjectsOfType<GameObject>().FirstOrDefault(go => go.name == name);
	}

	/// <summary>
	/// The active object with a mouse handler nearest the world point, within 1 unit.
	/// </summary>
	private static GameObject nearestMouseTarget(float x, float y)
	{
		GameObject nearest = null;
		// Starting at 1 keeps farther objects out, and <= lets a later object at the same distance
		// win.
		float best = 1.0f;
		foreach (GameObject go in UnityEngine.Object.FindObjectsOfType<GameObject>()) {
			// Any MonoBehaviour on the object with a method whose name starts with OnMouse, public
			// or not, counts as a handler.
			bool handles = Engine.getComponents(go).Any(c => c is MonoBehaviour && c.GetType().GetMethods(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic).Any(m => m.Name.StartsWith("OnMouse")));
			// Pressing at (2, 2.6) with handlers at (2, 2) and (2, 4) gives 0.6 and 1.4, so the
			// first is chosen.
			float distance = (float)Math.Sqrt(Math.Pow(go.transform.position.x - x, 2) + Math.Pow(go.transform.position.y - y, 2));
			if (handles && distance <= best) {
				best = distance;
				nearest = go;
			}
		}
		return nearest;
	}

	/// <summary>
	/// Every active object with its position, turn, sprite and text, children under their parent,
	/// then what the last GUI pass drew.
	/// </summary>
	private static string show()
	{
		List<string> lines = new List<string> { "level " + Engine.getLoadedLevel() + ", time " + format(Time.time) };
		foreach (GameObject go in UnityEngine.Object.FindObjectsOfType<GameObject>()) {
			// Only roots start a walk; describe reaches the children, so none is listed twice.
			if (go.transform.parent == null) {
				describe(go, "  ", lines);
			}
		}
		foreach (string drawing in Engine.getDrawings()) {
			lines.Add("  GUI texture " + drawing);
		}
		return string.Join(Environment.NewLine, lines);
	}

	private static void describe(GameObject go, string indent, List<string> lines)
	{
		string line = indent + go.name + " at " + go.transform.position;
		// A turn is shown only when its z angle is not zero.
		if (go.transform.rotation.eulerAngles.z != 0.0f) {
			line += ", turned " + go.transform.rotation.eulerAngles.z + "°";
		}
		foreach (Component component in Engine.getComponents(go)) {
			// A sprite without a name adds nothing to the line.
			if (component is SpriteRenderer && ((SpriteRenderer)component).sprite != null && ((SpriteRenderer)component).sprite.name != string.Empty) {
				line += ", sprite " + ((SpriteRenderer)component).sprite.name;
			}
			else if (component is TextMesh) {
				line += ", text \"" + ((TextMesh)component).text + "\"";
			}
			else if (component is GUIText) {
				line += ", text \"" + ((GUIText)component).text + "\"";
			}
		}
		lines.Add(line);
		for (int i = 0; i < go.transform.childCount; i++) {
			// Inactive children and everything under them are left out.
			if (go.transform.GetChild(i).gameObject.activeInHierarchy) {
				describe(go.transform.GetChild(i).gameObject, indent + "  ", lines);
			}
		}
	}

	private static float number(string text)
	{
		// Invariant culture reads "1.5" with a dot whatever the machine's locale.
		return float.Parse(text, CultureInfo.InvariantCulture);
	}

	private static string format(float value)
	{
		// Two decimals: a time of 3.14159 prints as 3.14.
		return value.ToString("0.00", CultureInfo.InvariantCulture);
	}
}
