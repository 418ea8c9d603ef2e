// Stand-in for the Unity engine (which can't run here): the built-in components the game's scripts
// use. Nothing is drawn or heard; text and sound are printed as lines (see Engine.Print).

using System.Collections.Generic;

namespace UnityEngine
{
	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public bool useGravity = true;
		public bool isKinematic;
	}

	/// <summary>
	/// A world-axis box centred on its object, sized by the object's world scale.
	/// </summary>
	public class Collider : Component
	{
		public bool enabled = true;

		internal Bounds box { get { return Box(transform); } }

		internal static Bounds Box(Transform t)
		{
			Vector3 s = t.lossyScale;
			return new Bounds(t.position, new Vector3(System.Math.Abs(s.x), System.Math.Abs(s.y), System.Math.Abs(s.z)));
		}
	}

	public class Collision
	{
		public Collider collider { get; internal set; }
	}

	public class Texture
	{
		public int width { get; protected set; }
		public int height { get; protected set; }
	}

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height)
		{
			this.width = width;
			this.height = height;
		}
	}

	public class Material : Object
	{
		public Color color = Color.white;
		public Texture mainTexture;

		public Material() { }

		public Material(Material source)
		{
			name = source.name;
			color = source.color;
			mainTexture = source.mainTexture;
		}

		// Nothing is drawn, so the offset is not kept.
		public void SetTextureOffset(string propertyName, Vector2 offset) { }
	}

	/// <summary>
	/// Each renderer holds its own copy of the material it is given.
	/// </summary>
	public class Renderer : Component
	{
		public bool enabled = true;
		Material ownMaterial = new Material();

		public Material material { get { return ownMaterial; } set { ownMaterial = new Material(value); } }
		public Material[] materials { get { return new Material[] { ownMaterial }; } }

		/// <summary>
		/// A box from the position and world scale, as a collider's.
		/// </summary>
		public Bounds bounds { get { return Collider.Box(transform); } }

		internal override Component CloneFor(GameObject go)
		{
			Renderer c = (Renderer)base.CloneFor(go);
			c.ownMaterial = new Material(ownMaterial);
			return c;
		}
	}

	public class Mesh
	{
		public Vector2[] uv = new Vector2[4];
	}

	public class MeshFilter : Component
	{
		public Mesh mesh = new Mesh();

		internal override Component CloneFor(GameObject go)
		{
			MeshFilter c = (MeshFilter)base.CloneFor(go);
			c.mesh = new Mesh();
			c.mesh.uv = (Vector2[])mesh.uv.Clone();
			return c;
		}
	}

	/// <summary>
	/// A change of text on a scene object prints "text: OBJECT: TEXT" (newlines as \n).
	/// </summary>
	public class TextMesh : Component
	{
		string shownText = "";
		public Color color = Color.white;

		public string text
		{
			get { return shownText; }
			set
			{
				if (value != shownText && !gameObject.prefab && Engine.deferred == 0)
				{
					Engine.Print("text: " + name + ": " + (value ?? "").Replace("\n", "\\n"));
				}
				shownText = value;
			}
		}
	}

	/// <summary>
	/// Orthographic maths for an unrotated camera; aspect Screen.width / Screen.height.
	/// </summary>
	public class Camera : Behaviour
	{
		public float orthographicSize = 5;
		public float fieldOfView = 60;

		/// <summary>
		/// The enabled camera on an active object tagged "MainCamera".
		/// </summary>
		public static Camera main
		{
			get
			{
				foreach (GameObject go in Engine.objects)
				{
					Camera c = go.GetComponent<Camera>();
					if (c != null && c.enabled && go.tag == "MainCamera" && !go.destroyed && go.activeInHierarchy)
					{
						return c;
					}
				}
				return null;
			}
		}

		float viewHeight { get { return orthographicSize * 2; } }
		float viewWidth { get { return viewHeight * Screen.width / Screen.height; } }

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 d = position - transform.position;
			return new Vector3((d.x / viewWidth + 0.5f) * Screen.width, (d.y / viewHeight + 0.5f) * Screen.height, d.z);
		}

		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			Vector3 c = transform.position;
			return new Vector3(c.x + (position.x / Screen.width - 0.5f) * viewWidth, c.y + (position.y / Screen.height - 0.5f) * viewHeight, c.z + position.z);
		}

		public Ray ScreenPointToRay(Vector3 position)
		{
			return new Ray(ScreenToWorldPoint(new Vector3(position.x, position.y, 0)), Vector3.forward);
		}
	}

	public class AudioClip : Object
	{
		public int samples { get; private set; }
		public int frequency { get; private set; }

		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
		{
			AudioClip clip = new AudioClip();
			clip.name = name;
			clip.samples = lengthSamples;
			clip.frequency = frequency;
			return clip;
		}
	}

	/// <summary>
	/// Play prints "music: CLIP" and PlayOneShot "sound: CLIP"; timeSamples advances while the clip
	/// plays.
	/// </summary>
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		public float volume = 1;
		public bool playOnAwake = true;
		public int timeSamples;
		bool clipPlaying;
		float oneShotLeft;

		public bool isPlaying { get { return clipPlaying || oneShotLeft > 0; } }

		public void Play()
		{
			timeSamples = 0;
			clipPlaying = true;
			Engine.Print("music: " + clip.name);
		}

		public void Stop()
		{
			clipPlaying = false;
			oneShotLeft = 0;
		}

		public void PlayOneShot(AudioClip oneShot)
		{
			oneShotLeft = (float)oneShot.samples / oneShot.frequency;
			Engine.Print("sound: " + oneShot.name);
		}

		internal void Advance(float seconds)
		{
			oneShotLeft -= seconds;
			if (clipPlaying)
			{
				timeSamples += (int)(seconds * clip.frequency);
				if (timeSamples >= clip.samples)
				{
					timeSamples = loop ? timeSamples - clip.samples : 0;
					clipPlaying = loop;
				}
			}
		}
	}
}
