// Stand-in for the Unity engine (a host program, not rebuilt): the built-in components that the
// scripts use. Nothing is drawn or heard: renderers and sounds only keep their state.
using System;
using System.Collections.Generic;

namespace UnityEngine {
	public sealed class Rigidbody2D : Component {
		public Vector2 velocity;
		public float mass = 1;
		public float drag;
		public float gravityScale = 1;
		/// <summary>Adds force / mass times the frame's length to the velocity.</summary>
		public void AddForce(Vector2 force) { velocity += force * (Engine.frameLength / mass); }
	}

	/// <summary>A box of the given size around its object.</summary>
	public sealed class Collider2D : Behaviour {
		public Vector2 size = new Vector2(1, 1);
	}

	public sealed class Collision2D {
		public GameObject gameObject;
	}

	public sealed class AudioClip : Object { }

	public sealed class AudioSource : Behaviour {
		public AudioClip clip;
		public float volume = 1;
		public bool isPlaying { get; private set; }
		public void Play() { isPlaying = true; }
		public void Play(ulong delay) { isPlaying = true; }
		public void Stop() { isPlaying = false; }
	}

	public class Renderer : Behaviour {
		public string sortingLayerName = "Default";
		public int sortingOrder;
	}

	public sealed class TrailRenderer : Renderer { }

	public sealed class ParticleSystem : Component { }

	public sealed class Camera : Behaviour {
		public Rect rect = new Rect(0, 0, 1, 1);
		public float orthographicSize = 5;
		public static Camera main {
			get {
				GameObject g = GameObject.FindGameObjectWithTag("MainCamera");
				return g == null ? null : g.camera;
			}
		}
		/// <summary>An orthographic camera: pixels from the bottom-left of the screen.</summary>
		public Vector3 WorldToScreenPoint(Vector3 position) {
			float w = Screen.width * rect.width, h = Screen.height * rect.height, pixels = h / (2 * orthographicSize);
			Vector3 c = transform.position;
			return new Vector3(rect.x * Screen.width + w / 2 + (position.x - c.x) * pixels,
				rect.y * Screen.height + h / 2 + (position.y - c.y) * pixels, position.z - c.z);
		}
	}

	/// <summary>Plays at once the clip that the level gave that name.</summary>
	public sealed class Animation : Behaviour {
		public readonly Dictionary<string, Action> clips = new Dictionary<string, Action>();
		public bool Play(string animation) {
			Action clip;
			if (!clips.TryGetValue(animation, out clip)) return false;
			clip();
			return true;
		}
	}
}
