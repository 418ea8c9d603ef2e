// Stand-in for the Unity engine (which can't run here): objects, components, transforms and
// behaviours, with Unity's destroyed-object null, written from the game's callers.

using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		string objectName = "";
		internal bool destroyed;

		public virtual string name { get { return objectName; } set { objectName = value; } }

		static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }

		public static implicit operator bool(Object o) { return !IsNull(o); }

		public static bool operator ==(Object a, Object b)
		{
			if (IsNull(a) || IsNull(b))
			{
				return IsNull(a) && IsNull(b);
			}
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) { return !(a == b); }

		public override bool Equals(object other) { return other is Object o ? this == o : (other == null && IsNull(this)); }

		public override int GetHashCode() { return base.GetHashCode(); }

		/// <summary>
		/// Carried out at the end of the frame.
		/// </summary>
		public static void Destroy(Object obj) { Engine.RequestDestroy(obj); }

		public static void DontDestroyOnLoad(Object obj)
		{
			GameObject go = obj as GameObject ?? ((Component)obj).gameObject;
			go.kept = true;
		}

		/// <summary>
		/// The components of that type on active scene objects, in the order they were made.
		/// </summary>
		public static T[] FindObjectsOfType<T>() where T : Component
		{
			List<T> found = new List<T>();
			foreach (GameObject go in Engine.objects)
			{
				// Only the first component of T on each object is taken, so further ones on the
				// same object are left out, whereas Unity's FindObjectsOfType returns every active
				// one.
				T c = go.GetComponent<T>();
				if (c != null && go.activeInHierarchy)
				{
					found.Add(c);
				}
			}
			return found.ToArray();
		}

		/// <summary>
		/// Both Instantiate overloads cast the original to GameObject, so passing a component
		/// throws InvalidCastException here, whereas Unity clones the component's whole object and
		/// returns the matching component of the copy.
		/// </summary>
		public static Object Instantiate(Object original) { return Engine.Instantiate((GameObject)original, null, Quaternion.identity); }

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			return Engine.Instantiate((GameObject)original, position, rotation);
		}
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool activeSelf = true;
		internal bool prefab;
		internal bool kept;

		public string tag = "Untagged";
		public int layer;

		public Transform transform { get; private set; }

		public GameObject() : this("New Game Object") { }

		public GameObject(string name)
		{
			this.name = name;
			transform = new Transform();
			transform.gameObject = this;
			components.Add(transform);
			Engine.objects.Add(this);
		}

		public bool activeInHierarchy
		{
			get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public Renderer renderer { get { return GetComponent<Renderer>(); } }

		public T GetComponent<T>() where T : Component
		{
			foreach (Component c in components)
			{
				if (c is T t && !c.destroyed)
				{
					return t;
				}
			}
			return null;
		}

		public T AddComponent<T>() where T : Component, new()
		{
			T c = new T();
			Engine.Attach(this, c);
			return c;
		}

		/// <summary>
		/// This object's and its active descendants' components.
		/// </summary>
		public T[] GetComponentsInChildren<T>() where T : Component
		{
			List<T> found = new List<T>();
			Collect(this, found);
			return found.ToArray();
		}

		static void Collect<T>(GameObject go, List<T> found) where T : Component
		{
			foreach (Component c in go.components)
			{
				if (c is T t && !c.destroyed)
				{
					found.Add(t);
				}
			}
			foreach (Transform child in go.transform.children)
			{
				if (child.gameObject.activeSelf)
				{
					Collect(child.gameObject, found);
				}
			}
		}

		public bool CompareTag(string tag) { return this.tag == tag; }

		public void SetActive(bool value)
		{
			if (activeSelf == value)
			{
				return;
			}
			bool wasActive = activeInHierarchy;
			activeSelf = value;
			if (!prefab && wasActive != activeInHierarchy)
			{
				Engine.ActiveChanged(this, value);
			}
		}

		public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }

		public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }

		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			Engine.Send(this, methodName, value, options, false);
		}

		public void BroadcastMessage(string methodName, SendMessageOptions options)
		{
			Engine.Send(this, methodName, null, options, true);
		}

		/// <summary>
		/// Active scene objects only.
		/// </summary>
		public static GameObject Find(string name)
		{
			foreach (GameObject go in Engine.objects)
			{
				// The whole name is matched as it stands, whereas Unity's GameObject.Find reads a
				// name containing '/' as a path down the hierarchy.
				if (go.name == name && !go.destroyed && go.activeInHierarchy)
				{
					return go;
				}
			}
			return null;
		}

		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			// A tag that was never defined just gives an empty array here, unlike Unity, which
			// throws a UnityException.
			List<GameObject> found = new List<GameObject>();
			foreach (GameObject go in Engine.objects)
			{
				if (go.tag == tag && !go.destroyed && go.activeInHierarchy)
				{
					found.Add(go);
				}
			}
			return found.ToArray();
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }

		public Transform transform { get { return gameObject.transform; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }

		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }

		public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }

		public T[] GetComponentsInChildren<T>() where T : Component { return gameObject.GetComponentsInChildren<T>(); }

		/// <summary>
		/// A copy for Instantiate: built-in components copy all their state.
		/// </summary>
		internal virtual Component CloneFor(GameObject go)
		{
			Component c = (Component)MemberwiseClone();
			c.gameObject = go;
			return c;
		}
	}

	public class Behaviour : Component
	{
		bool isEnabled = true;

		public bool enabled
		{
			get { return isEnabled; }
			set
			{
				if (isEnabled != value)
				{
					isEnabled = value;
					EnabledChanged();
				}
			}
		}

		internal virtual void EnabledChanged() { }
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken;
		internal bool started;
		internal bool onEnableSent;

		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

		internal bool Ready { get { return started && enabled && !destroyed && gameObject.activeInHierarchy; } }

		public void Invoke(string methodName, float time) { Engine.Invoke(this, methodName, time); }

		internal override void EnabledChanged() { Engine.SyncEnabled(this); }

		internal override Component CloneFor(GameObject go)
		{
			MonoBehaviour c = (MonoBehaviour)Activator.CreateInstance(GetType());
			// Only public instance fields are copied, and only by reference, so an array or list
			// ends up shared by the original and the clone; Unity's Instantiate copies serialized
			// state by value, which also takes in private fields marked SerializeField.
			foreach (FieldInfo f in GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
			{
				f.SetValue(c, f.GetValue(this));
			}
			c.enabled = enabled;
			c.gameObject = go;
			return c;
		}

		internal static MethodInfo Method(Type type, string name)
		{
			if (!methods.TryGetValue((type, name), out MethodInfo found))
			{
				for (Type t = type; t != null && t != typeof(MonoBehaviour) && found == null; t = t.BaseType)
				{
					foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						if (m.Name == name && (found == null || m.GetParameters().Length < found.GetParameters().Length))
						{
							found = m;
						}
					}
				}
				methods[(type, name)] = found;
			}
			return found;
		}

		/// <summary>
		/// Calls the named method if this behaviour has one; an exception is logged, as Unity does.
		/// </summary>
		internal bool Call(string name, object arg = null)
		{
			MethodInfo m = Method(GetType(), name);
			if (m == null)
			{
				return false;
			}
			try
			{
				m.Invoke(this, m.GetParameters().Length == 0 ? null : new object[] { arg });
			}
			catch (TargetInvocationException e)
			{
				Debug.LogError(e.InnerException.GetType().Name + ": " + e.InnerException.Message + "\n" + e.InnerException.StackTrace);
			}
			return true;
		}
	}

	public class Transform : Component
	{
		Vector3 ownPosition;
		Quaternion ownRotation = Quaternion.identity;
		Vector3 ownScale = Vector3.one;
		Transform parentTransform;
		internal readonly List<Transform> children = new List<Transform>();

		public Vector3 localPosition { get { return ownPosition; } set { ownPosition = value; } }
		public Quaternion localRotation { get { return ownRotation; } set { ownRotation = value; } }
		public Vector3 localScale { get { return ownScale; } set { ownScale = value; } }

		public Vector3 lossyScale
		{
			get { return parentTransform == null ? ownScale : Vector3.Scale(parentTransform.lossyScale, ownScale); }
		}

		public Quaternion rotation
		{
			get { return parentTransform == null ? ownRotation : parentTransform.rotation * ownRotation; }
			set { ownRotation = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value; }
		}

		public Vector3 position
		{
			get
			{
				if (parentTransform == null)
				{
					return ownPosition;
				}
				return parentTransform.position + parentTransform.rotation * Vector3.Scale(parentTransform.lossyScale, ownPosition);
			}
			set
			{
				if (parentTransform == null)
				{
					ownPosition = value;
					return;
				}
				Vector3 local = Quaternion.Inverse(parentTransform.rotation) * (value - parentTransform.position);
				Vector3 scale = parentTransform.lossyScale;
				ownPosition = new Vector3(local.x / scale.x, local.y / scale.y, local.z / scale.z);
			}
		}

		/// <summary>
		/// Setting the parent keeps the world position, rotation and scale.
		/// </summary>
		public Transform parent
		{
			get { return parentTransform; }
			set
			{
				Vector3 worldPosition = position;
				Quaternion worldRotation = rotation;
				Vector3 worldScale = lossyScale;
				SetParent(value);
				position = worldPosition;
				rotation = worldRotation;
				Vector3 parentScale = value == null ? Vector3.one : value.lossyScale;
				ownScale = new Vector3(worldScale.x / parentScale.x, worldScale.y / parentScale.y, worldScale.z / parentScale.z);
			}
		}

		internal void SetParent(Transform value)
		{
			if (parentTransform != null)
			{
				parentTransform.children.Remove(this);
			}
			parentTransform = value;
			if (value != null)
			{
				value.children.Add(this);
			}
		}

		public Vector3 up { get { return rotation * Vector3.up; } }

		public void Translate(Vector3 translation) { Translate(translation, Space.Self); }

		public void Translate(Vector3 translation, Space relativeTo)
		{
			position += relativeTo == Space.Self ? rotation * translation : translation;
		}

		public void Rotate(Vector3 eulerAngles) { ownRotation = ownRotation * Quaternion.Euler(eulerAngles); }

		/// <summary>
		/// A direct child by name.
		/// </summary>
		public Transform Find(string name)
		{
			foreach (Transform child in children)
			{
				// Only direct children are searched and the name is matched whole, whereas Unity's
				// Transform.Find treats a name containing '/' as a path to a deeper descendant.
				if (child.name == name)
				{
					return child;
				}
			}
			return null;
		}

		internal void CopyLocal(Transform other)
		{
			ownPosition = other.ownPosition;
			ownRotation = other.ownRotation;
			ownScale = other.ownScale;
		}
	}
}
