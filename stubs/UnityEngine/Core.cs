// Stand-in for the Unity engine (UnityEngine): objects, components, transforms and behaviours.
// Objects made by GameObject.Find, FindWithTag, Transform.FindChild and Resources.Load stand for
// scene or prefab data that this project does not have, so they add a component the first time a
// script asks for it; objects made with new GameObject() behave as in Unity.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public enum SendMessageOptions
	{
		DontRequireReceiver,
	}

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ExecuteInEditMode : Attribute
	{
	}

	public class Object
	{
		internal bool mDestroyed;
		private string mName;

		public virtual string name
		{
			get { return mName; }
			set { mName = value; }
		}

		/// <summary>
		/// A destroyed object compares equal to null, as in Unity.
		/// </summary>
		public static bool operator ==(Object a, Object b)
		{
			bool aMissing = (object)a == null || a.mDestroyed;
			bool bMissing = (object)b == null || b.mDestroyed;
			if (aMissing || bMissing) {
				return aMissing && bMissing;
			}
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b)
		{
			return !(a == b);
		}

		public override bool Equals(object other)
		{
			return ReferenceEquals(this, other);
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		internal Object cloneFields()
		{
			return (Object)MemberwiseClone();
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			GameObject source = original as GameObject;
			GameObject copy = Engine.cloneObject(source != null ? source : ((Component)original).gameObject, null);
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			return source != null ? (Object)copy : copy.GetComponent(original.GetType());
		}

		public static void Destroy(Object obj)
		{
			Destroy(obj, 0.0f);
		}

		/// <summary>
		/// The object goes at the end of the frame in which the delay has passed.
		/// </summary>
		public static void Destroy(Object obj, float delay)
		{
			if (obj != null) {
				Engine.scheduleDestroy(obj, Time.time + delay);
			}
		}

		public static Object[] FindObjectsOfType(Type type)
		{
			List<Object> found = Engine.findObjectsOfType(type);
			Object[] result = (Object[])Array.CreateInstance(type, found.Count);
			found.CopyTo(result);
			return result;
		}

		public static T[] FindObjectsOfType<T>() where T : Object
		{
			return (T[])FindObjectsOfType(typeof(T));
		}
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> mComponents = new List<Component>();
		internal bool mActiveSelf = true;
		internal bool mStandsForData;
		private Transform mTransform;

		public string tag = "Untagged";

		public GameObject() : this("New Game Object")
		{
		}

		public GameObject(string name) : this(name, false)
		{
			Engine.addToScene(this);
		}

		internal GameObject(string name, bool standsForData)
		{
			this.name = name;
			mStandsForData = standsForData;
			mTransform = new Transform();
			attach(mTransform);
		}

		public GameObject gameObject
		{
			get { return this; }
		}

		public Transform transform
		{
			get { return mTransform; }
		}

		public bool activeSelf
		{
			get { return mActiveSelf; }
		}

		public bool activeInHierarchy
		{
			get { return mActiveSelf && (mTransform.parent == null || mTransform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive(bool value)
		{
			mActiveSelf = value;
		}

		public Renderer renderer
		{
			get { return GetComponent<Renderer>(); }
		}

		public Camera camera
		{
			get { return GetComponent<Camera>(); }
		}

		public GUIText guiText
		{
			get { return GetComponent<GUIText>(); }
		}

		public Component GetComponent(string type)
		{
			foreach (Component component in mComponents) {
				if (component.GetType().Name == type) {
					return component;
				}
			}
			Type known = Engine.findComponentType(type);
			return known == null ? null : GetComponent(known);
		}

		public Component GetComponent(Type type)
		{
			foreach (Component component in mComponents) {
				if (type.IsInstanceOfType(component)) {
					return component;
				}
			}
			if (!mStandsForData) {
				return null;
			}
			return addComponent(type == typeof(Renderer) ? typeof(SpriteRenderer) : type);
		}

		public T GetComponent<T>() where T : Component
		{
			return (T)GetComponent(typeof(T));
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)addComponent(typeof(T));
		}

		/// <summary>
		/// Calls the method on every behaviour of this object and of its active children.
		/// </summary>
		public void BroadcastMessage(string methodName, SendMessageOptions options)
		{
			if (!activeInHierarchy) {
				return;
			}
			Engine.sendMessage(this, methodName, new object[0]);
			foreach (Transform child in mTransform.children()) {
				child.gameObject.BroadcastMessage(methodName, options);
			}
		}

		/// <summary>
		/// The active object of that name. Where none of that name exists at all, an empty active
		/// object is made that stands for the scene's; an inactive one gives null, as in Unity.
		/// </summary>
		public static GameObject Find(string name)
		{
			return Engine.findOrMake(name, null, null);
		}

		public static GameObject FindWithTag(string tag)
		{
			return Engine.findOrMake(null, tag, null);
		}

		internal Component addComponent(Type type)
		{
			Component component = (Component)Activator.CreateInstance(type);
			Engine.fillSerializedDefaults(component);
			attach(component);
			return component;
		}

		internal void attach(Component component)
		{
			component.mGameObject = this;
			mComponents.Add(component);
		}
	}

	public class Component : Object
	{
		internal GameObject mGameObject;

		public override string name
		{
			get { return mGameObject.name; }
			set { mGameObject.name = value; }
		}

		public GameObject gameObject
		{
			get { return mGameObject; }
		}

		public Transform transform
		{
			get { return mGameObject.transform; }
		}

		public Renderer renderer
		{
			get { return mGameObject.renderer; }
		}

		public Component GetComponent(string type)
		{
			return mGameObject.GetComponent(type);
		}

		public Component GetComponent(Type type)
		{
			return mGameObject.GetComponent(type);
		}

		public T GetComponent<T>() where T : Component
		{
			return mGameObject.GetComponent<T>();
		}
	}

	/// <summary>
	/// A child's position turns with its parent's turn about z; a parent's scale does not move it.
	/// </summary>
	public sealed class Transform : Component
	{
		private Vector3 mLocalPosition;
		private Quaternion mLocalRotation = Quaternion.identity;
		private Vector3 mLocalScale = new Vector3(1.0f, 1.0f, 1.0f);
		private Transform mParent;
		private readonly List<Transform> mChildren = new List<Transform>();

		public Vector3 localPosition
		{
			get { return mLocalPosition; }
			set { mLocalPosition = value; }
		}

		public Vector3 position
		{
			get { return mParent == null ? mLocalPosition : mParent.position + turn(mLocalPosition, mParent.rotation.eulerAngles.z); }
			set { mLocalPosition = mParent == null ? value : turn(value - mParent.position, -mParent.rotation.eulerAngles.z); }
		}

		private static Vector3 turn(Vector3 offset, float degrees)
		{
			double radians = degrees * Math.PI / 180.0;
			return new Vector3((float)(offset.x * Math.Cos(radians) - offset.y * Math.Sin(radians)), (float)(offset.x * Math.Sin(radians) + offset.y * Math.Cos(radians)), offset.z);
		}

		public Quaternion localRotation
		{
			get { return mLocalRotation; }
			set { mLocalRotation = value; }
		}

		public Quaternion rotation
		{
			get { return mParent == null ? mLocalRotation : Quaternion.Euler(mParent.rotation.eulerAngles + mLocalRotation.eulerAngles); }
			set { mLocalRotation = mParent == null ? value : Quaternion.Euler(value.eulerAngles - mParent.rotation.eulerAngles); }
		}

		public Vector3 eulerAngles
		{
			get { return rotation.eulerAngles; }
		}

		public Vector3 localScale
		{
			get { return mLocalScale; }
			set { mLocalScale = value; }
		}

		/// <summary>
		/// A new parent keeps the child where it is in the world.
		/// </summary>
		public Transform parent
		{
			get { return mParent; }
			set {
				Vector3 worldPosition = position;
				Quaternion worldRotation = rotation;
				if (mParent != null) {
					mParent.mChildren.Remove(this);
				}
				mParent = value;
				if (mParent != null) {
					mParent.mChildren.Add(this);
				}
				position = worldPosition;
				rotation = worldRotation;
			}
		}

		public int childCount
		{
			get { return mChildren.Count; }
		}

		public Transform GetChild(int index)
		{
			return mChildren[index];
		}

		/// <summary>
		/// Like GameObject.Find, but among the children: a missing child is made for the scene.
		/// </summary>
		public Transform FindChild(string name)
		{
			GameObject child = Engine.findOrMake(name, null, this);
			return child == null ? null : child.transform;
		}

		internal List<Transform> children()
		{
			return new List<Transform>(mChildren);
		}
	}

	public class MonoBehaviour : Component
	{
		internal bool mStarted;

		/// <summary>
		/// Runs the routine at once up to its first yield; it then resumes after the frame's
		/// updates: after null on the next frame, after a WaitForSeconds once that much game time
		/// has passed, after a WWW once it is done. It stops with this behaviour's object.
		/// </summary>
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			Coroutine coroutine = new Coroutine(this, routine);
			Engine.startCoroutine(coroutine);
			return coroutine;
		}

		public static void print(object message)
		{
			Debug.Log(message);
		}
	}

	public sealed class Coroutine
	{
		internal readonly MonoBehaviour mOwner;
		internal readonly IEnumerator mRoutine;
		internal object mWaitingFor;
		internal float mResumeAt;
		internal int mYieldFrame;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine)
		{
			mOwner = owner;
			mRoutine = routine;
		}
	}

	public class WaitForSeconds
	{
		internal readonly float mSeconds;

		public WaitForSeconds(float seconds)
		{
			mSeconds = seconds;
		}
	}
}
