// Stand-in for the Unity engine's built-in components: physics data, rendering, camera, animator,
// audio, particles and UI text. Nothing is simulated, drawn or heard; what a player would see or
// hear is printed.
using System.Collections.Generic;

namespace UnityEngine
{
	[System.Flags]
	public enum RigidbodyConstraints
	{
		None = 0,
		FreezePositionX = 2,
		FreezePositionZ = 8,
		FreezeRotationX = 16,
		FreezeRotationY = 32,
		FreezeRotationZ = 64
	}

	/// <summary>
	/// Keeps its state; nothing moves by itself. Contacts come from the host's physics.
	/// </summary>
	public class Rigidbody : Component
	{
		public bool useGravity = true;
		public bool isKinematic;
		public RigidbodyConstraints constraints;
		public Vector3 velocity;
		public Vector3 angularVelocity;
	}

	public class Collision
	{
		public ContactPoint[] contacts;
	}

	public struct ContactPoint
	{
		public Vector3 point;
	}

	/// <summary>
	/// Keeps its colour, render queue, shader values and keywords.
	/// </summary>
	public class Material : Object
	{
		private readonly Dictionary<string, float> values = new Dictionary<string, float>();
		private readonly HashSet<string> keywords = new HashSet<string>();

		public Color color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
		public int renderQueue = 2000;

		public Material()
		{
		}

		public Material(Material source)
		{
			name = source.name;
			color = source.color;
			renderQueue = source.renderQueue;
			values = new Dictionary<string, float>(source.values);
			keywords = new HashSet<string>(source.keywords);
		}

		public void SetFloat(string name, float value)
		{
			values[name] = value;
		}

		public void SetInt(string name, int value)
		{
			values[name] = value;
		}

		public void EnableKeyword(string keyword)
		{
			keywords.Add(keyword);
		}

		public void DisableKeyword(string keyword)
		{
			keywords.Remove(keyword);
		}
	}

	public class MeshRenderer : Component
	{
		private Material assigned;
		private Material own;

		public Rendering.ShadowCastingMode shadowCastingMode;

		/// <summary>
		/// The renderer's own copy of the material assigned to it, made at the first read after an
		/// assignment, so the colour of one renderer never tints another.
		/// </summary>
		public Material material
		{
			get { return own ?? (own = new Material(assigned)); }
			set
			{
				assigned = value;
				own = null;
			}
		}
	}

	public class Camera : Behaviour
	{
		public float orthographicSize;
	}

	/// <summary>
	/// Keeps named bools and the state each layer plays. The clips are missing art: a state lasts a
	/// placeholder 1 s of game time, then the layer is back in its empty default state.
	/// </summary>
	public class Animator : Behaviour
	{
		private readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
		private readonly Dictionary<int, KeyValuePair<string, double>> states = new Dictionary<int, KeyValuePair<string, double>>();

		public void SetBool(string name, bool value)
		{
			bools.TryGetValue(name, out bool current);
			if (current != value)
			{
				bools[name] = value;
				Engine.Print(this.name, name + (value ? " on" : " off"));
			}
		}

		public void Play(string stateName)
		{
			Play(stateName, 0, 0.0f);
		}

		/// <summary>
		/// Plays the state from normalizedTime (0 to 1) of its placeholder second.
		/// </summary>
		public void Play(string stateName, int layer, float normalizedTime)
		{
			states[layer] = new KeyValuePair<string, double>(stateName, Time.now + 1.0 - normalizedTime);
			Engine.Print(name, "plays " + stateName + (normalizedTime > 0.0f ? " from " + normalizedTime.ToString("0.##") : ""));
		}

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layer)
		{
			bool playing = states.TryGetValue(layer, out KeyValuePair<string, double> state) && Time.now < state.Value;
			return new AnimatorStateInfo(playing ? state.Key : "");
		}
	}

	public struct AnimatorStateInfo
	{
		private readonly string state;

		internal AnimatorStateInfo(string state)
		{
			this.state = state;
		}

		public bool IsName(string name)
		{
			return name == state;
		}
	}

	/// <summary>
	/// A named placeholder: the sound data is missing art.
	/// </summary>
	public class AudioClip : Object
	{
	}

	public class AudioSource : Behaviour
	{
		private bool muted;

		public AudioClip clip;
		public bool loop;
		public bool playOnAwake = true;
		public float volume = 1.0f;

		public bool mute
		{
			get { return muted; }
			set
			{
				if (value != muted)
				{
					Engine.Print(name, (clip ? clip.name + " " : "") + (value ? "muted" : "unmuted"));
				}

				muted = value;
			}
		}

		public void Play()
		{
			Engine.Print(name, "plays " + clip.name + (muted ? " (muted)" : ""));
		}
	}

	public class ParticleSystem : Component
	{
		private Color color = new Color(1.0f, 1.0f, 1.0f, 1.0f);

		public Color startColor
		{
			get { return color; }
			set
			{
				color = value;
				Engine.Print(name, "colour " + value);
			}
		}

		public void Play()
		{
			Engine.Print(name, "plays");
		}

		/// <summary>
		/// With its children, which the stand-in does not have.
		/// </summary>
		public void Play(bool withChildren)
		{
			Play();
		}

		public void Stop()
		{
			Engine.Print(name, "stops");
		}

		public void Emit(int count)
		{
			Engine.Print(name, "emits " + count);
		}
	}
}

namespace UnityEngine.Rendering
{
	public enum ShadowCastingMode
	{
		Off,
		On
	}

	public enum BlendMode
	{
		Zero = 0,
		OneMinusSrcAlpha = 10
	}
}

namespace UnityEngine.UI
{
	public class Text : Behaviour
	{
		private string value = "";

		public string text
		{
			get { return value; }
			set
			{
				if (value != this.value)
				{
					Engine.Print(name, value);
				}

				this.value = value;
			}
		}
	}
}
