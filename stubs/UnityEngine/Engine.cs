// Stand-in for the Unity engine (UnityEngine): the player loop that the native engine runs. The
// start program registers the levels and drives it: frames, mouse, keys, taps and touches.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		private static readonly List<GameObject> sScene = new List<GameObject>();
		private static readonly List<Coroutine> sCoroutines = new List<Coroutine>();
		private static readonly List<KeyValuePair<Object, float>> sDestroys = new List<KeyValuePair<Object, float>>();
		private static readonly Dictionary<string, Action> sLevels = new Dictionary<string, Action>();
		private static readonly Dictionary<string, string> sLevelNames = new Dictionary<string, string>();
		private static readonly Dictionary<string, Type> sComponentTypes = new Dictionary<string, Type>();
		private static readonly List<string> sDrawings = new List<string>();
		private static string sLoadedLevel;
		private static string sRequestedLevel;
		private static string sRefusedLevel;
		private static int sFrame;

		private static GameObject sPressTarget;
		private static GameObject sHeldObject;
		private static bool sReleasePending;
		private static Vector2? sTap;
		private static Touch[] sNextTouches = new Touch[0];

		/// <summary>
		/// A level is built by the given action under both its index and its name.
		/// </summary>
		public static void registerLevel(int index, string name, Action build)
		{
			sLevels[index.ToString()] = build;
			sLevels[name] = build;
			sLevelNames[index.ToString()] = name;
			sLevelNames[name] = name;
		}

		public static string getLoadedLevel()
		{
			return sLoadedLevel;
		}

		/// <summary>
		/// Empties the scene and time, as a fresh start of the player.
		/// </summary>
		public static void reset()
		{
			clearScene();
			sLoadedLevel = null;
			sRequestedLevel = null;
			sPressTarget = null;
			sReleasePending = false;
			sTap = null;
			sErrors.Clear();
			Input.sHeldKeys.Clear();
			Time.time = 0.0f;
			Time.deltaTime = 0.0f;
			PlayerPrefs.reload();
		}

		internal static void requestLevel(string level)
		{
			if (!sLevels.ContainsKey(level)) {
				if (sRefusedLevel != level) {
					Debug.Log("Application.LoadLevel: level " + level + " is not registered");
				}
				sRefusedLevel = level;
				return;
			}
			sRequestedLevel = level;
		}

		/// <summary>
		/// One frame, in Unity's order: Start of new behaviours, mouse events, Update, coroutines,
		/// OnGUI, the destroys that are due, then a requested level load.
		/// </summary>
		public static void runFrame(float deltaTime)
		{
			sFrame++;
			Time.deltaTime = deltaTime;
			Time.time += deltaTime;
			Input.sTouches = sNextTouches;
			sNextTouches = new Touch[0];

			foreach (MonoBehaviour behaviour in activeBehaviours()) {
				if (!behaviour.mStarted && !behaviour.mDestroyed) {
					behaviour.mStarted = true;
					invoke(behaviour, "Start", new object[0]);
				}
			}
			dispatchMouse();
			foreach (MonoBehaviour behaviour in activeBehaviours()) {
				if (behaviour.mStarted && !behaviour.mDestroyed) {
					invoke(behaviour, "Update", new object[0]);
				}
			}
			resumeCoroutines();
			sDrawings.Clear();
			foreach (MonoBehaviour behaviour in activeBehaviours()) {
				if (behaviour.mStarted && !behaviour.mDestroyed) {
					invoke(behaviour, "OnGUI", new object[0]);
				}
			}
			sTap = null;
			Input.sMouseWentDown = false;
			runDueDestroys();
			if (sRequestedLevel != null) {
				buildLevel(sRequestedLevel);
			}
		}

		/// <summary>
		/// Builds a level at once, as the player does at its start.
		/// </summary>
		public static void loadLevel(string level)
		{
			requestLevel(level);
			if (sRequestedLevel == level) {
				buildLevel(level);
			}
		}

		private static void buildLevel(string level)
		{
			sRequestedLevel = null;
			sRefusedLevel = null;
			clearScene();
			sLoadedLevel = sLevelNames[level];
			sLevels[level]();
		}

		/// <summary>
		/// Every object goes at once, with the coroutines, the pending destroys and the held mouse.
		/// </summary>
		private static void clearScene()
		{
			foreach (GameObject go in new List<GameObject>(sScene)) {
				destroyNow(go);
			}
			sCoroutines.Clear();
			sDestroys.Clear();
			sHeldObject = null;
		}

		// ---------------- input from the start program ----------------

		public static Vector3 worldToScreenPoint(Vector3 world)
		{
			return new Vector3((world.x - Camera.LOWER_LEFT.x) * Camera.PIXELS_PER_UNIT, (world.y - Camera.LOWER_LEFT.y) * Camera.PIXELS_PER_UNIT, world.z);
		}

		/// <summary>
		/// The mouse goes down on the target in the next frame (OnMouseDown); it then gets
		/// OnMouseDrag every frame until the release (OnMouseUp).
		/// </summary>
		public static void pressMouse(GameObject target, Vector3 screenPoint)
		{
			Input.mousePosition = screenPoint;
			sPressTarget = target;
		}

		public static void moveMouse(Vector3 screenPoint)
		{
			Input.mousePosition = screenPoint;
		}

		public static void releaseMouse()
		{
			sReleasePending = true;
		}

		public static GameObject getHeldObject()
		{
			return sHeldObject;
		}

		public static void setKey(string key, bool held)
		{
			if (held) {
				Input.sHeldKeys.Add(key);
			}
			else {
				Input.sHeldKeys.Remove(key);
			}
		}

		/// <summary>
		/// A GUI click at a point measured from the screen's top-left, as GUI rects are; it is
		/// taken by the first button of the next OnGUI pass that contains it.
		/// </summary>
		public static void tap(float x, float y)
		{
			sTap = new Vector2(x, y);
		}

		public static void touch(TouchPhase phase, Vector2 position, Vector2 deltaPosition)
		{
			sNextTouches = new Touch[] { new Touch { phase = phase, position = position, deltaPosition = deltaPosition, deltaTime = 1.0f / 60.0f } };
		}

		public static List<string> getDrawings()
		{
			return new List<string>(sDrawings);
		}

		public static List<Component> getComponents(GameObject go)
		{
			return new List<Component>(go.mComponents);
		}

		/// <summary>
		/// Calls the method, whatever its access, on each behaviour of the object that has it with
		/// that many parameters; returns what each call gave back. A coroutine method is started,
		/// as Unity's SendMessage does.
		/// </summary>
		public static List<object> sendMessage(GameObject go, string methodName, object[] args)
		{
			List<object> results = new List<object>();
			foreach (Component component in new List<Component>(go.mComponents)) {
				MethodInfo method = findMethod(component.GetType(), methodName, args.Length);
				if (component is MonoBehaviour && method != null) {
					object result = call(() => method.Invoke(component, convert(method, args)), component.GetType().Name + "." + methodName);
					if (result is IEnumerator) {
						((MonoBehaviour)component).StartCoroutine((IEnumerator)result);
					}
					results.Add(result);
				}
			}
			return results;
		}

		private static void dispatchMouse()
		{
			if (sPressTarget != null) {
				sHeldObject = sPressTarget;
				sPressTarget = null;
				Input.sMouseWentDown = true;
				sendMessage(sHeldObject, "OnMouseDown", new object[0]);
			}
			else if (sHeldObject != null && !sReleasePending) {
				sendMessage(sHeldObject, "OnMouseDrag", new object[0]);
			}
			if (sReleasePending) {
				sReleasePending = false;
				if (sHeldObject != null) {
					GameObject released = sHeldObject;
					sHeldObject = null;
					sendMessage(released, "OnMouseUp", new object[0]);
				}
			}
		}

		// ---------------- scene ----------------

		internal static void addToScene(GameObject go)
		{
			sScene.Add(go);
		}

		/// <summary>
		/// The active object with that name or tag (under that parent, if one is given); null when
		/// such objects exist but none is active; else a new active object standing for the scene's.
		/// </summary>
		internal static GameObject findOrMake(string name, string tag, Transform parent)
		{
			bool seen = false;
			foreach (GameObject go in sScene) {
				bool matches = (name == null || go.name == name) && (tag == null || go.tag == tag) && (parent == null || go.transform.parent == parent);
				if (!go.mDestroyed && matches) {
					if (go.activeInHierarchy) {
						return go;
					}
					seen = true;
				}
			}
			if (seen) {
				return null;
			}
			GameObject made = new GameObject(name == null ? tag : name, true);
			if (tag != null) {
				made.tag = tag;
			}
			addToScene(made);
			made.transform.parent = parent;
			return made;
		}

		internal static List<Object> findObjectsOfType(Type type)
		{
			List<Object> found = new List<Object>();
			foreach (GameObject go in sScene) {
				if (go.mDestroyed || !go.activeInHierarchy) {
					continue;
				}
				if (type.IsInstanceOfType(go)) {
					found.Add(go);
				}
				foreach (Component component in go.mComponents) {
					if (type.IsInstanceOfType(component)) {
						found.Add(component);
					}
				}
			}
			return found;
		}

		internal static Type findComponentType(string name)
		{
			Type type;
			if (!sComponentTypes.TryGetValue(name, out type)) {
				type = AppDomain.CurrentDomain.GetAssemblies().SelectMany(assembly => {
					try {
						return assembly.GetTypes();
					}
					catch (ReflectionTypeLoadException e) {
						return e.Types.Where(t => t != null).ToArray();
					}
				}).FirstOrDefault(t => t.Name == name && typeof(Component).IsAssignableFrom(t) && !t.IsAbstract);
				sComponentTypes[name] = type;
			}
			return type;
		}

		/// <summary>
		/// Unity serializes a behaviour's public string, array and list fields, so they are empty,
		/// never null, on a new behaviour.
		/// </summary>
		internal static void fillSerializedDefaults(Component component)
		{
			foreach (FieldInfo field in component.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance)) {
				if (field.GetValue(component) != null) {
					continue;
				}
				if (field.FieldType == typeof(string)) {
					field.SetValue(component, string.Empty);
				}
				else if (field.FieldType.IsArray) {
					field.SetValue(component, Array.CreateInstance(field.FieldType.GetElementType(), 0));
				}
				else if (field.FieldType.IsGenericType && field.FieldType.GetGenericTypeDefinition() == typeof(List<>)) {
					field.SetValue(component, Activator.CreateInstance(field.FieldType));
				}
			}
		}

		internal static GameObject cloneObject(GameObject original, Transform parent)
		{
			GameObject copy = new GameObject(parent == null ? original.name + "(Clone)" : original.name, original.mStandsForData);
			copy.tag = original.tag;
			copy.mActiveSelf = original.mActiveSelf;
			addToScene(copy);
			copy.transform.parent = parent;
			copy.transform.localPosition = original.transform.localPosition;
			copy.transform.localRotation = original.transform.localRotation;
			copy.transform.localScale = original.transform.localScale;
			foreach (Component component in original.mComponents) {
				if (!(component is Transform)) {
					Component clone = (Component)component.cloneFields();
					if (clone is MonoBehaviour) {
						((MonoBehaviour)clone).mStarted = false;
					}
					copy.attach(clone);
				}
			}
			foreach (Transform child in original.transform.children()) {
				cloneObject(child.gameObject, copy.transform);
			}
			return copy;
		}

		internal static void scheduleDestroy(Object obj, float when)
		{
			sDestroys.Add(new KeyValuePair<Object, float>(obj, when));
		}

		private static void runDueDestroys()
		{
			foreach (KeyValuePair<Object, float> due in new List<KeyValuePair<Object, float>>(sDestroys)) {
				if (due.Value <= Time.time) {
					sDestroys.Remove(due);
					destroyNow(due.Key);
				}
			}
		}

		private static void destroyNow(Object obj)
		{
			if (obj.mDestroyed) {
				return;
			}
			obj.mDestroyed = true;
			if (obj is Component component) {
				component.gameObject.mComponents.Remove(component);
				return;
			}
			GameObject go = (GameObject)obj;
			foreach (Transform child in go.transform.children()) {
				destroyNow(child.gameObject);
			}
			foreach (Component part in go.mComponents) {
				part.mDestroyed = true;
			}
			go.transform.parent = null;
			sScene.Remove(go);
		}

		private static List<MonoBehaviour> activeBehaviours()
		{
			List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
			foreach (GameObject go in sScene) {
				if (!go.mDestroyed && go.activeInHierarchy) {
					foreach (Component component in go.mComponents) {
						if (component is MonoBehaviour) {
							behaviours.Add((MonoBehaviour)component);
						}
					}
				}
			}
			return behaviours;
		}

		// ---------------- coroutines and the GUI ----------------

		internal static void startCoroutine(Coroutine coroutine)
		{
			if (step(coroutine)) {
				sCoroutines.Add(coroutine);
			}
		}

		private static void resumeCoroutines()
		{
			foreach (Coroutine coroutine in new List<Coroutine>(sCoroutines)) {
				if (coroutine.mOwner.mDestroyed || !coroutine.mOwner.gameObject.activeInHierarchy) {
					sCoroutines.Remove(coroutine);
					continue;
				}
				WWW request = coroutine.mWaitingFor as WWW;
				bool ready = coroutine.mWaitingFor is WaitForSeconds ? Time.time >= coroutine.mResumeAt : request != null ? request.isDone : sFrame > coroutine.mYieldFrame;
				if (ready && !step(coroutine)) {
					sCoroutines.Remove(coroutine);
				}
			}
		}

		/// <summary>
		/// Runs the routine to its next yield; false once it has ended.
		/// </summary>
		private static bool step(Coroutine coroutine)
		{
			if (!(bool)(call(() => coroutine.mRoutine.MoveNext(), coroutine.mOwner.GetType().Name + " coroutine") ?? false)) {
				return false;
			}
			coroutine.mWaitingFor = coroutine.mRoutine.Current;
			coroutine.mYieldFrame = sFrame;
			WaitForSeconds wait = coroutine.mWaitingFor as WaitForSeconds;
			if (wait != null) {
				coroutine.mResumeAt = Time.time + wait.mSeconds;
			}
			return true;
		}

		internal static void noteDrawing(string textureName)
		{
			sDrawings.Add(textureName);
		}

		internal static bool takeTap(Rect area)
		{
			if (sTap.HasValue && area.Contains(sTap.Value)) {
				sTap = null;
				return true;
			}
			return false;
		}

		// ---------------- reflection ----------------

		private static readonly Dictionary<string, MethodInfo> sMethods = new Dictionary<string, MethodInfo>();

		private static MethodInfo findMethod(Type type, string name, int parameterCount)
		{
			string key = type.FullName + ":" + name + ":" + parameterCount;
			MethodInfo method;
			if (!sMethods.TryGetValue(key, out method)) {
				for (Type current = type; current != null && method == null; current = current.BaseType) {
					method = current.GetMethods(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly)
						.FirstOrDefault(m => m.Name == name && m.GetParameters().Length == parameterCount);
				}
				sMethods[key] = method;
			}
			return method;
		}

		private static void invoke(MonoBehaviour behaviour, string methodName, object[] args)
		{
			MethodInfo method = findMethod(behaviour.GetType(), methodName, args.Length);
			if (method != null) {
				call(() => method.Invoke(behaviour, args), behaviour.GetType().Name + "." + methodName);
			}
		}

		/// <summary>
		/// As in Unity, an exception in a script is logged and the frame goes on; the log is kept
		/// for the start program and the tests.
		/// </summary>
		private static object call(Func<object> action, string where)
		{
			try {
				return action();
			}
			catch (Exception e) {
				Exception cause = e is TargetInvocationException && e.InnerException != null ? e.InnerException : e;
				string report = cause.GetType().Name + " in " + where + ": " + cause.Message;
				sErrors.Add(report);
				Console.WriteLine(report);
				return null;
			}
		}

		private static readonly List<string> sErrors = new List<string>();

		public static List<string> getErrors()
		{
			return new List<string>(sErrors);
		}

		/// <summary>
		/// Text arguments are turned into the method's parameter types.
		/// </summary>
		private static object[] convert(MethodInfo method, object[] args)
		{
			ParameterInfo[] parameters = method.GetParameters();
			object[] converted = new object[args.Length];
			for (int i = 0; i < args.Length; i++) {
				converted[i] = args[i] is string && parameters[i].ParameterType != typeof(string)
					? Convert.ChangeType(args[i], parameters[i].ParameterType, System.Globalization.CultureInfo.InvariantCulture)
					: args[i];
			}
			return converted;
		}
	}
}
