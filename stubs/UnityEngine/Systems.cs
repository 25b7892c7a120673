// Stand-in for the Unity engine (UnityEngine): time, input, screen, camera, levels, player
// preferences, resources, GUI, web requests and the plain components. Nothing is rendered or
// played: textures, sprites, sounds and particles are blank placeholders.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text.Json;
using System.Threading.Tasks;

namespace UnityEngine
{
	public static class Time
	{
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
	}

	public enum TouchPhase
	{
		Began,
		Moved,
		Ended,
		Canceled,
	}

	public struct Touch
	{
		public TouchPhase phase;
		public Vector2 position;
		public Vector2 deltaPosition;
		public float deltaTime;
	}

	public static class Input
	{
		internal static readonly HashSet<string> sHeldKeys = new HashSet<string>();
		internal static bool sMouseWentDown;
		internal static Touch[] sTouches = new Touch[0];

		public static Vector3 mousePosition { get; internal set; }

		public static bool GetMouseButtonDown(int button)
		{
			return button == 0 && sMouseWentDown;
		}

		public static bool GetKey(string name)
		{
			return sHeldKeys.Contains(name);
		}

		public static int touchCount
		{
			get { return sTouches.Length; }
		}

		public static Touch[] touches
		{
			get { return (Touch[])sTouches.Clone(); }
		}
	}

	public struct Resolution
	{
		public int width;
		public int height;
	}

	public static class Screen
	{
		public static int width
		{
			get { return 640; }
		}

		public static int height
		{
			get { return 960; }
		}

		public static Resolution currentResolution
		{
			get { return new Resolution { width = width, height = height }; }
		}
	}

	/// <summary>
	/// One fixed orthographic camera: 64 screen pixels a world unit, the screen's lower-left corner
	/// at world (-2, -3), so the 640×960 screen shows x from -2 to 8 and y from -3 to 12.
	/// </summary>
	public sealed class Camera : Component
	{
		internal const float PIXELS_PER_UNIT = 64.0f;
		internal static readonly Vector3 LOWER_LEFT = new Vector3(-2.0f, -3.0f, 0.0f);
		private static readonly Camera sMain = new Camera();

		public static Camera main
		{
			get { return sMain; }
		}

		public float aspect
		{
			get { return (float)Screen.width / Screen.height; }
		}

		public float nearClipPlane
		{
			get { return 0.3f; }
		}

		public Vector3 ScreenToWorldPoint(Vector3 screenPoint)
		{
			return new Vector3(LOWER_LEFT.x + screenPoint.x / PIXELS_PER_UNIT, LOWER_LEFT.y + screenPoint.y / PIXELS_PER_UNIT, screenPoint.z);
		}
	}

	public static class Application
	{
		public static int targetFrameRate { get; set; }

		public static void LoadLevel(int index)
		{
			Engine.requestLevel(index.ToString());
		}

		public static void LoadLevel(string name)
		{
			Engine.requestLevel(name);
		}
	}

	public static class Debug
	{
		public static void Log(object message)
		{
			Console.WriteLine(message);
		}
	}

	/// <summary>
	/// Kept in a file, playerprefs.json, in the folder that the environment variable
	/// GAME_PREFS_DIR names (the working directory by default); it is written on Save.
	/// </summary>
	public static class PlayerPrefs
	{
		private static Dictionary<string, JsonElement> sValues;

		private static string path()
		{
			string folder = Environment.GetEnvironmentVariable("GAME_PREFS_DIR");
			return Path.Combine(string.IsNullOrEmpty(folder) ? Directory.GetCurrentDirectory() : folder, "playerprefs.json");
		}

		private static Dictionary<string, JsonElement> values()
		{
			if (sValues == null) {
				sValues = File.Exists(path()) ? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(path())) : new Dictionary<string, JsonElement>();
			}
			return sValues;
		}

		public static bool HasKey(string key)
		{
			return values().ContainsKey(key);
		}

		public static void SetString(string key, string value)
		{
			values()[key] = JsonSerializer.SerializeToElement(value);
		}

		public static string GetString(string key)
		{
			JsonElement value;
			return values().TryGetValue(key, out value) && value.ValueKind == JsonValueKind.String ? value.GetString() : string.Empty;
		}

		public static void SetInt(string key, int value)
		{
			values()[key] = JsonSerializer.SerializeToElement(value);
		}

		public static int GetInt(string key)
		{
			JsonElement value;
			return values().TryGetValue(key, out value) && value.ValueKind == JsonValueKind.Number ? value.GetInt32() : 0;
		}

		public static void DeleteKey(string key)
		{
			values().Remove(key);
		}

		public static void DeleteAll()
		{
			values().Clear();
		}

		public static void Save()
		{
			Directory.CreateDirectory(Path.GetDirectoryName(path()));
			File.WriteAllText(path(), JsonSerializer.Serialize(values()));
		}

		internal static void reload()
		{
			sValues = null;
		}
	}

	/// <summary>
	/// The game's art and sounds are not part of the project: Load gives a blank prefab object named
	/// after the path (the same one for the same path, so what is put on it is cloned with it), and
	/// Load of a sprite or texture gives a blank one of that name.
	/// </summary>
	public static class Resources
	{
		private static readonly Dictionary<string, Object> sLoaded = new Dictionary<string, Object>();

		public static Object Load(string path)
		{
			Object prefab;
			if (!sLoaded.TryGetValue(path, out prefab)) {
				prefab = new GameObject(path, true);
				sLoaded[path] = prefab;
			}
			return prefab;
		}

		public static T Load<T>(string path) where T : Object
		{
			T blank = (T)Activator.CreateInstance(typeof(T));
			blank.name = path;
			return blank;
		}

		public static T[] LoadAll<T>(string path) where T : Object
		{
			return new T[] { Load<T>(path) };
		}
	}

	public class Texture : Object
	{
		public int width
		{
			get { return 128; }
		}

		public int height
		{
			get { return 128; }
		}
	}

	public class Texture2D : Texture
	{
	}

	public sealed class Sprite : Object
	{
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
		{
			Sprite sprite = new Sprite();
			sprite.name = texture == null ? "blank" : texture.name;
			return sprite;
		}
	}

	public sealed class Material : Object
	{
		public Color color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
	}

	public class Renderer : Component
	{
		private Material mMaterial;

		public string sortingLayerName = "Default";

		public Material material
		{
			get {
				if (mMaterial == null) {
					mMaterial = new Material();
				}
				return mMaterial;
			}
		}
	}

	public sealed class SpriteRenderer : Renderer
	{
		public Sprite sprite;
	}

	public sealed class TextMesh : Component
	{
		public string text = string.Empty;
	}

	public sealed class GUIText : Component
	{
		public string text = string.Empty;
	}

	public sealed class ParticleSystem : Component
	{
		public void Play()
		{
		}
	}

	public sealed class Collider2D : Component
	{
	}

	public sealed class AudioClip : Object
	{
	}

	public sealed class AudioSource : Component
	{
		public AudioClip clip;
		public float volume = 1.0f;
		public bool loop;

		public void Play()
		{
		}

		public void Stop()
		{
		}
	}

	public enum FontStyle
	{
		Normal,
	}

	public enum TextAnchor
	{
		MiddleLeft,
	}

	public sealed class RectOffset
	{
		public int left;
		public int top;
		public int bottom;
	}

	public sealed class GUIStyleState
	{
		public Texture2D background;
	}

	public sealed class GUIStyle
	{
		public int fontSize;
		public FontStyle fontStyle;
		public TextAnchor alignment;
		public GUIStyleState normal = new GUIStyleState();
		public RectOffset padding = new RectOffset();
	}

	public sealed class GUISkin : Object
	{
	}

	public sealed class GUIContent
	{
		public GUIContent(string text, Texture image)
		{
		}
	}

	/// <summary>
	/// Immediate-mode GUI: a button is pressed when the host's pending tap lies in its rect, a
	/// window calls its function, drawn textures are noted for the host's screen listing, and the
	/// rest draws nothing.
	/// </summary>
	public static class GUI
	{
		public delegate void WindowFunction(int id);

		public static void DrawTexture(Rect position, Texture image)
		{
			Engine.noteDrawing(image == null ? "(no texture)" : image.name);
		}

		public static bool Button(Rect position, Texture image, GUIStyle style)
		{
			DrawTexture(position, image);
			return Engine.takeTap(position);
		}

		public static Rect Window(int id, Rect clientRect, WindowFunction func, string text)
		{
			func(id);
			return clientRect;
		}

		public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect, bool alwaysShowHorizontal, bool alwaysShowVertical)
		{
			return scrollPosition;
		}

		public static void EndScrollView()
		{
		}

		public static void Box(Rect position, GUIContent content, GUIStyle style)
		{
		}
	}

	/// <summary>
	/// A real HTTP GET, run in the background from the moment it is made.
	/// </summary>
	public sealed class WWW
	{
		private static readonly HttpClient sClient = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
		private volatile bool mDone;
		private string mText = string.Empty;
		private string mError;

		public WWW(string url)
		{
			Task.Run(async () => {
				try {
					using (HttpResponseMessage response = await sClient.GetAsync(url)) {
						mText = await response.Content.ReadAsStringAsync();
						if (!response.IsSuccessStatusCode) {
							mError = (int)response.StatusCode + " " + response.ReasonPhrase;
						}
					}
				}
				catch (Exception e) {
					mError = e.Message;
				}
				mDone = true;
			});
		}

		public bool isDone
		{
			get { return mDone; }
		}

		public string text
		{
			get { return mText; }
		}

		public string error
		{
			get { return mError; }
		}

		public static string EscapeURL(string text)
		{
			return Uri.EscapeDataString(text);
		}
	}
}
