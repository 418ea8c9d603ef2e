// Stand-in for the Unity engine (which can't run here): time, keys, random numbers, the screen,
// the application, the log and physics, as the game's scripts call them.

using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// A fixed step: 60 frames a second of game time.
	/// </summary>
	public static class Time
	{
		public static float deltaTime { get { return 1f / 60f; } }
	}

	public enum KeyCode
	{
		Return = 13,
		Space = 32,
		Alpha0 = 48,
		UpArrow = 273,
		DownArrow = 274,
		RightArrow = 275,
		LeftArrow = 276
	}

	/// <summary>
	/// The host presses and releases keys between frames.
	/// </summary>
	public static class Input
	{
		static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
		static readonly HashSet<KeyCode> wentDown = new HashSet<KeyCode>();

		public static bool GetKey(KeyCode key) { return held.Contains(key); }

		public static bool GetKeyDown(KeyCode key) { return wentDown.Contains(key); }

		internal static void Press(KeyCode key)
		{
			if (held.Add(key))
			{
				wentDown.Add(key);
			}
		}

		internal static void Release(KeyCode key) { held.Remove(key); }

		internal static void EndFrame() { wentDown.Clear(); }

		internal static void Reset()
		{
			held.Clear();
			wentDown.Clear();
		}
	}

	public static class Random
	{
		static System.Random generator = new System.Random();

		public static int seed { set { generator = new System.Random(value); } }

		/// <summary>
		/// max included.
		/// </summary>
		public static float Range(float min, float max)
		{
			return min + (float)(generator.Next() / (double)(int.MaxValue - 1)) * (max - min);
		}

		/// <summary>
		/// max excluded.
		/// </summary>
		public static int Range(int min, int max) { return max <= min ? min : generator.Next(min, max); }
	}

	public static class Screen
	{
		public static int width { get; internal set; } = 1280;
		public static int height { get; internal set; } = 720;
	}

	public enum LogType { Error, Warning, Log }

	public static class Application
	{
		public delegate void LogCallback(string condition, string stackTrace, LogType type);

		internal static LogCallback logCallback;

		public static int loadedLevel { get { return Engine.loadedLevel; } }
		public static string loadedLevelName { get { return Engine.loadedLevelName; } }

		/// <summary>
		/// Carried out at the end of the frame.
		/// </summary>
		public static void LoadLevel(int index) { Engine.RequestLoad(index); }

		public static void LoadLevel(string name) { Engine.RequestLoad(name); }

		/// <summary>
		/// Stands in for the web page that would run the script.
		/// </summary>
		public static void ExternalEval(string script) { Engine.Print("eval: " + script); }

		/// <summary>
		/// One handler at a time; null takes it off.
		/// </summary>
		public static void RegisterLogCallback(LogCallback handler) { logCallback = handler; }
	}

	public static class Debug
	{
		public static void Log(object message) { Write(message, LogType.Log); }

		public static void LogWarning(object message) { Write(message, LogType.Warning); }

		public static void LogError(object message) { Write(message, LogType.Error); }

		static void Write(object message, LogType type)
		{
			string text = message == null ? "Null" : message.ToString();
			Engine.Print("log: " + text.Replace("\n", "\\n"));
			if (Application.logCallback != null)
			{
				Application.logCallback(text, "", type);
			}
		}
	}

	public struct RaycastHit
	{
		public Collider collider;
	}

	public static class LayerMask
	{
		static readonly Dictionary<string, int> layers = new Dictionary<string, int> { { "Default", 0 } };

		/// <summary>
		/// Each name gets its own number, user layers from 8.
		/// </summary>
		public static int NameToLayer(string layerName)
		{
			if (!layers.TryGetValue(layerName, out int layer))
			{
				layer = layers.Count + 7;
				layers[layerName] = layer;
			}
			return layer;
		}
	}

	/// <summary>
	/// Boxes only: each collider is a world-axis box centred on its object, sized by its world
	/// scale.
	/// </summary>
	public static class Physics
	{
		public static Vector3 gravity = new Vector3(0, -9.81f, 0);

		static readonly HashSet<(int, int)> ignored = new HashSet<(int, int)>();
		static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

		public static void IgnoreLayerCollision(int layer1, int layer2)
		{
			ignored.Add((Math.Min(layer1, layer2), Math.Max(layer1, layer2)));
		}

		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance)
		{
			return Raycast(ray.origin, ray.direction, out hitInfo, distance);
		}

		/// <summary>
		/// The nearest enabled collider box on the ray within the distance.
		/// </summary>
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance)
		{
			hitInfo = new RaycastHit();
			direction = direction.normalized;
			float best = float.MaxValue;
			foreach (Collider c in Colliders())
			{
				float t = Entry(c.box, origin, direction);
				if (t <= distance && t < best)
				{
					best = t;
					hitInfo.collider = c;
				}
			}
			return hitInfo.collider != null;
		}

		static float Entry(Bounds box, Vector3 origin, Vector3 direction)
		{
			float[] o = { origin.x, origin.y, origin.z };
			float[] d = { direction.x, direction.y, direction.z };
			float[] min = { box.min.x, box.min.y, box.min.z };
			float[] max = { box.max.x, box.max.y, box.max.z };
			float near = 0;
			float far = float.MaxValue;
			for (int i = 0; i < 3; i++)
			{
				if (Math.Abs(d[i]) < 1e-7f)
				{
					if (o[i] < min[i] || o[i] > max[i])
					{
						return float.MaxValue;
					}
					continue;
				}
				float t1 = (min[i] - o[i]) / d[i];
				float t2 = (max[i] - o[i]) / d[i];
				near = Math.Max(near, Math.Min(t1, t2));
				far = Math.Min(far, Math.Max(t1, t2));
			}
			return near <= far ? near : float.MaxValue;
		}

		static List<Collider> Colliders()
		{
			List<Collider> found = new List<Collider>();
			foreach (GameObject go in Engine.objects)
			{
				Collider c = go.GetComponent<Collider>();
				if (c != null && c.enabled && go.activeInHierarchy)
				{
					found.Add(c);
				}
			}
			return found;
		}

		/// <summary>
		/// Moves non-kinematic bodies, then sends OnCollisionEnter on a pair's first frame of
		/// contact and OnCollisionStay on later ones, to both objects.
		/// </summary>
		internal static void Step(float deltaTime)
		{
			foreach (GameObject go in Engine.objects.ToArray())
			{
				Rigidbody body = go.GetComponent<Rigidbody>();
				if (body != null && !body.isKinematic && go.activeInHierarchy)
				{
					if (body.useGravity)
					{
						body.velocity += gravity * deltaTime;
					}
					go.transform.position += body.velocity * deltaTime;
				}
			}

			List<Collider> colliders = Colliders();
			HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
			for (int i = 0; i < colliders.Count; i++)
			{
				for (int j = i + 1; j < colliders.Count; j++)
				{
					Collider a = colliders[i];
					Collider b = colliders[j];
					if (a.gameObject == b.gameObject || (a.rigidbody == null && b.rigidbody == null) || !a.enabled || !b.enabled
						|| ignored.Contains((Math.Min(a.gameObject.layer, b.gameObject.layer), Math.Max(a.gameObject.layer, b.gameObject.layer)))
						|| !Overlap(a.box, b.box))
					{
						continue;
					}
					now.Add((a, b));
					string message = touching.Contains((a, b)) ? "OnCollisionStay" : "OnCollisionEnter";
					Engine.SendTo(a.gameObject, message, new Collision { collider = b }, false);
					Engine.SendTo(b.gameObject, message, new Collision { collider = a }, false);
				}
			}
			touching = now;
		}

		static bool Overlap(Bounds a, Bounds b)
		{
			return Math.Abs(a.center.x - b.center.x) * 2 < a.size.x + b.size.x
				&& Math.Abs(a.center.y - b.center.y) * 2 < a.size.y + b.size.y
				&& Math.Abs(a.center.z - b.center.z) * 2 < a.size.z + b.size.z;
		}

		internal static void Reset()
		{
			gravity = new Vector3(0, -9.81f, 0);
			ignored.Clear();
			touching.Clear();
		}
	}
}
