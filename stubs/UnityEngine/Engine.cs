// Stand-in for the Unity engine (which can't run here): the one static world, its frame loop,
// messages, scene loading and printed output. Engine is the stand-in's own face to the host
// (host/) and the tests; the game's scripts only use Unity's names.

using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		/// <summary>
		/// Receives each printed line: level, music, sound, text, log and eval.
		/// </summary>
		public static Action<string> Output = Console.WriteLine;

		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static int deferred;
		internal static double time;
		internal static int loadedLevel;
		internal static string loadedLevelName = "";

		static readonly List<MonoBehaviour> pendingAwake = new List<MonoBehaviour>();
		static readonly List<Object> destroyQueue = new List<Object>();
		static readonly List<(MonoBehaviour behaviour, string method, double due)> invokes = new List<(MonoBehaviour, string, double)>();
		static readonly List<string> sceneNames = new List<string>();
		static readonly List<Action> sceneBuilders = new List<Action>();
		static int requestedLevel = -1;

		internal static void Print(string line) { Output(line); }

		/// <summary>
		/// Empties the world: every object is destroyed without messages, scenes are forgotten.
		/// </summary>
		public static void Reset()
		{
			foreach (GameObject go in objects)
			{
				go.destroyed = true;
				foreach (Component c in go.components)
				{
					c.destroyed = true;
				}
			}
			objects.Clear();
			behaviours.Clear();
			pendingAwake.Clear();
			destroyQueue.Clear();
			invokes.Clear();
			sceneNames.Clear();
			sceneBuilders.Clear();
			requestedLevel = -1;
			loadedLevel = 0;
			loadedLevelName = "";
			deferred = 0;
			time = 0;
			Input.Reset();
			Physics.Reset();
			Application.logCallback = null;
		}

		/// <summary>
		/// Scenes are numbered in the order they are added.
		/// </summary>
		public static void AddScene(string name, Action builder)
		{
			sceneNames.Add(name);
			sceneBuilders.Add(builder);
		}

		public static void SetScreen(int width, int height)
		{
			Screen.width = width;
			Screen.height = height;
		}

		/// <summary>
		/// Loads a scene at once, as the host does at start.
		/// </summary>
		public static void Start(string sceneName)
		{
			int index = sceneNames.IndexOf(sceneName);
			if (index < 0)
			{
				throw new ArgumentException("no scene named " + sceneName);
			}
			Load(index);
		}

		/// <summary>
		/// Makes objects without waking them; Awake and OnEnable follow once the action is done.
		/// </summary>
		public static void Build(Action action)
		{
			deferred++;
			try
			{
				action();
			}
			finally
			{
				deferred--;
			}
			if (deferred == 0)
			{
				FlushAwake();
			}
		}

		/// <summary>
		/// Takes an object and its children out of the scene: never updated, found, drawn or
		/// collided, an original for Instantiate only. Call it while building.
		/// </summary>
		public static GameObject Prefab(GameObject go)
		{
			go.prefab = true;
			objects.Remove(go);
			foreach (Component c in go.components)
			{
				if (c is MonoBehaviour b)
				{
					behaviours.Remove(b);
				}
			}
			foreach (Transform child in go.transform.children)
			{
				Prefab(child.gameObject);
			}
			return go;
		}

		public static void KeyDown(KeyCode key) { Input.Press(key); }

		public static void KeyUp(KeyCode key) { Input.Release(key); }

		public static void Run(float seconds)
		{
			int frames = (int)Math.Round(seconds / Time.deltaTime);
			for (int i = 0; i < frames; i++)
			{
				Step();
			}
		}

		/// <summary>
		/// One frame: Start, FixedUpdate, physics, Update, due Invokes, LateUpdate, then destroy
		/// requests and a requested level load.
		/// </summary>
		public static void Step()
		{
			time += Time.deltaTime;
			foreach (MonoBehaviour b in behaviours.ToArray())
			{
				if (!b.started && b.awoken && b.enabled && !b.destroyed && b.gameObject.activeInHierarchy)
				{
					b.started = true;
					b.Call("Start");
				}
			}
			// Unlike Unity, which runs FixedUpdate zero or more times per frame on its own fixed
			// timestep, this stub sends it exactly once per Step and steps physics by the same
			// frame time.
			Phase("FixedUpdate");
			Physics.Step(Time.deltaTime);
			Phase("Update");
			RunInvokes();
			Phase("LateUpdate");
			foreach (GameObject go in objects)
			{
				foreach (Component c in go.components)
				{
					(c as AudioSource)?.Advance(Time.deltaTime);
				}
			}
			Input.EndFrame();
			FlushDestroy();
			if (requestedLevel >= 0)
			{
				int level = requestedLevel;
				requestedLevel = -1;
				Load(level);
			}
		}

		static void Phase(string message)
		{
			foreach (MonoBehaviour b in behaviours.ToArray())
			{
				if (b.Ready)
				{
					b.Call(message);
				}
			}
		}

		internal static void RequestLoad(int index)
		{
			if (index < 0 || index >= sceneNames.Count)
			{
				Debug.LogError("Level " + index + " couldn't be loaded");
				return;
			}
			requestedLevel = index;
		}

		internal static void RequestLoad(string name) { RequestLoad(sceneNames.IndexOf(name)); }

		static void Load(int index)
		{
			foreach (GameObject go in objects.ToArray())
			{
				Transform root = go.transform;
				while (root.parent != null)
				{
					root = root.parent;
				}
				if (!root.gameObject.kept)
				{
					DestroyNow(go);
				}
			}
			loadedLevel = index;
			loadedLevelName = sceneNames[index];
			Print("level: " + loadedLevelName);
			Build(sceneBuilders[index]);
			FlushDestroy();
			foreach (MonoBehaviour b in behaviours.ToArray())
			{
				if (!b.destroyed && b.gameObject.activeInHierarchy)
				{
					b.Call("OnLevelWasLoaded", index);
				}
			}
		}

		internal static void Attach(GameObject go, Component c)
		{
			c.gameObject = go;
			go.components.Add(c);
			if (c is MonoBehaviour b && !go.prefab)
			{
				behaviours.Add(b);
				if (deferred > 0)
				{
					pendingAwake.Add(b);
				}
				else if (go.activeInHierarchy)
				{
					Wake(b);
				}
			}
		}

		static void FlushAwake()
		{
			MonoBehaviour[] pending = pendingAwake.ToArray();
			pendingAwake.Clear();
			foreach (MonoBehaviour b in pending)
			{
				if (!b.awoken && !b.destroyed && !b.gameObject.prefab && b.gameObject.activeInHierarchy)
				{
					Wake(b);
				}
			}
		}

		static void Wake(MonoBehaviour b)
		{
			b.awoken = true;
			b.Call("Awake");
			SyncEnabled(b);
		}

		/// <summary>
		/// Sends OnEnable or OnDisable when a woken behaviour's enabled and active state changes.
		/// </summary>
		internal static void SyncEnabled(MonoBehaviour b)
		{
			bool on = b.awoken && b.enabled && !b.destroyed && !b.gameObject.prefab && b.gameObject.activeInHierarchy;
			if (on != b.onEnableSent)
			{
				b.onEnableSent = on;
				b.Call(on ? "OnEnable" : "OnDisable");
			}
		}

		internal static void ActiveChanged(GameObject go, bool active)
		{
			foreach (Component c in go.components.ToArray())
			{
				if (c is MonoBehaviour b && !b.destroyed)
				{
					if (!b.awoken)
					{
						if (active && deferred == 0 && go.activeInHierarchy)
						{
							Wake(b);
						}
					}
					else
					{
						SyncEnabled(b);
					}
				}
			}
			foreach (Transform child in go.transform.children.ToArray())
			{
				if (child.gameObject.activeSelf)
				{
					ActiveChanged(child.gameObject, active);
				}
			}
		}

		internal static GameObject Instantiate(GameObject original, Vector3? position, Quaternion rotation)
		{
			Dictionary<GameObject, GameObject> copies = new Dictionary<GameObject, GameObject>();
			GameObject copy;
			deferred++;
			try
			{
				copy = CloneTree(original, null, copies);
				foreach (GameObject go in copies.Values)
				{
					foreach (Component c in go.components)
					{
						if (c is MonoBehaviour b)
						{
							PointInside(b, copies);
						}
					}
				}
				copy.name = original.name + "(Clone)";
				if (position.HasValue)
				{
					copy.transform.position = position.Value;
					copy.transform.rotation = rotation;
				}
			}
			finally
			{
				deferred--;
			}
			if (deferred == 0)
			{
				FlushAwake();
			}
			return copy;
		}

		static GameObject CloneTree(GameObject original, Transform parent, Dictionary<GameObject, GameObject> copies)
		{
			GameObject go = new GameObject(original.name);
			copies[original] = go;
			go.tag = original.tag;
			go.layer = original.layer;
			go.activeSelf = original.activeSelf;
			go.transform.CopyLocal(original.transform);
			go.transform.SetParent(parent);
			foreach (Component c in original.components)
			{
				if (!(c is Transform) && !c.destroyed)
				{
					Attach(go, c.CloneFor(go));
				}
			}
			foreach (Transform child in original.transform.children)
			{
				CloneTree(child.gameObject, go.transform, copies);
			}
			return go;
		}

		/// <summary>
		/// GameObject and GameObject[] fields that point inside the copied hierarchy are pointed at
		/// the copies.
		/// </summary>
		static void PointInside(MonoBehaviour b, Dictionary<GameObject, GameObject> copies)
		{
			Func<GameObject, GameObject> map = g => !ReferenceEquals(g, null) && copies.TryGetValue(g, out GameObject c) ? c : g;
			// Only public GameObject and GameObject[] fields are repointed at the copies. Unity's
			// Instantiate also repoints component references and private serialized fields that
			// point inside the copied hierarchy.
			foreach (FieldInfo f in b.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
			{
				if (f.FieldType == typeof(GameObject))
				{
					f.SetValue(b, map((GameObject)f.GetValue(b)));
				}
				else if (f.FieldType == typeof(GameObject[]) && f.GetValue(b) != null)
				{
					f.SetValue(b, Array.ConvertAll((GameObject[])f.GetValue(b), g => map(g)));
				}
			}
		}

		internal static void RequestDestroy(Object obj)
		{
			if (!ReferenceEquals(obj, null) && !obj.destroyed && !destroyQueue.Contains(obj))
			{
				destroyQueue.Add(obj);
			}
		}

		static void FlushDestroy()
		{
			while (destroyQueue.Count > 0)
			{
				Object[] queue = destroyQueue.ToArray();
				destroyQueue.Clear();
				foreach (Object obj in queue)
				{
					if (obj is GameObject go)
					{
						DestroyNow(go);
					}
					else if (obj is Component c && !(c is Transform))
					{
						DestroyNow(c);
					}
				}
			}
		}

		static void DestroyNow(Component c)
		{
			if (c.destroyed)
			{
				return;
			}
			// A destroyed behaviour gets OnDisable here but never OnDestroy, unlike Unity, which
			// sends OnDestroy to each destroyed MonoBehaviour that had been awoken.
			if (c is MonoBehaviour b)
			{
				if (b.onEnableSent)
				{
					b.onEnableSent = false;
					b.Call("OnDisable");
				}
				behaviours.Remove(b);
			}
			c.destroyed = true;
			c.gameObject.components.Remove(c);
		}

		/// <summary>
		/// A destroyed object takes its children with it.
		/// </summary>
		static void DestroyNow(GameObject go)
		{
			if (go.destroyed)
			{
				return;
			}
			foreach (Transform child in go.transform.children.ToArray())
			{
				DestroyNow(child.gameObject);
			}
			foreach (Component c in go.components.ToArray())
			{
				if (!(c is Transform))
				{
					DestroyNow(c);
				}
			}
			go.transform.destroyed = true;
			go.destroyed = true;
			go.transform.SetParent(null);
			objects.Remove(go);
		}

		internal static void Invoke(MonoBehaviour b, string method, float delay)
		{
			invokes.Add((b, method, time + delay));
		}

		static void RunInvokes()
		{
			for (int i = 0; i < invokes.Count;)
			{
				var invoke = invokes[i];
				if (invoke.due > time + 1e-6)
				{
					i++;
					continue;
				}
				invokes.RemoveAt(i);
				if (!invoke.behaviour.destroyed && !invoke.behaviour.Call(invoke.method))
				{
					Debug.LogError("Trying to Invoke method: " + invoke.behaviour.GetType().Name + "." + invoke.method + " couldn't be called.");
				}
			}
		}

		/// <summary>
		/// SendMessage and BroadcastMessage: every behaviour of the object (and, broadcasting, of
		/// its active descendants) with a method of that name.
		/// </summary>
		internal static void Send(GameObject go, string method, object value, SendMessageOptions options, bool broadcast)
		{
			if (!SendTo(go, method, value, broadcast) && options == SendMessageOptions.RequireReceiver)
			{
				Debug.LogError("SendMessage " + method + " has no receiver!");
			}
		}

		internal static bool SendTo(GameObject go, string method, object value, bool broadcast)
		{
			bool received = false;
			foreach (Component c in go.components.ToArray())
			{
				if (c is MonoBehaviour b && !b.destroyed)
				{
					received |= b.Call(method, value);
				}
			}
			if (broadcast)
			{
				foreach (Transform child in go.transform.children.ToArray())
				{
					if (child.gameObject.activeSelf)
					{
						received |= SendTo(child.gameObject, method, value, true);
					}
				}
			}
			return received;
		}
	}
}
