// Stand-in for the Unity engine (a host program, not rebuilt): the loop that builds levels, runs
// frames of 0.02 s, coroutines and a plain 2D physics, and the static services the scripts use.
// Engine itself is not Unity's: it holds the few calls with which the start plays Unity's part.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public static class Engine {
		public const float frameLength = 0.02f;
		/// <summary>Builds a level in code, as its scene would hold it; keyed by level number.</summary>
		public static readonly Dictionary<int, Action> levels = new Dictionary<int, Action>();
		public static readonly List<GameObject> objects = new List<GameObject>();
		public static readonly SortedDictionary<string, int> prefs = new SortedDictionary<string, int>();
		public static bool quit { get; internal set; }
		internal static bool building;
		internal static int level, frames;
		internal static int? levelToLoad;
		internal static double time;
		internal static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
		static HashSet<KeyCode> nextKeys = new HashSet<KeyCode>();
		internal static HashSet<KeyCode> keys = new HashSet<KeyCode>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<KeyValuePair<Object, double>> doomed = new List<KeyValuePair<Object, double>>();
		static readonly HashSet<Tuple<Collider2D, Collider2D>> touching = new HashSet<Tuple<Collider2D, Collider2D>>();

		/// <summary>A prefab for Resources.Load: it leaves the live level, and copies of it are live.</summary>
		public static void AddPrefab(string path, GameObject prefab) {
			prefabs[path] = prefab;
			foreach (GameObject g in prefab.Tree()) objects.Remove(g);
		}
		/// <summary>Input.GetKeyDown reads the key as pressed in the next frame.</summary>
		public static void Press(KeyCode key) { nextKeys.Add(key); }

		/// <summary>Every object goes, the level is built, then each script is woken.</summary>
		public static void Load(int n) {
			foreach (GameObject g in objects.ToArray()) Kill(g);
			coroutines.Clear();
			doomed.Clear();
			touching.Clear();
			building = true;
			levels[n]();
			building = false;
			level = n;
			foreach (GameObject g in objects.ToArray()) Awake(g);
		}

		/// <summary>Runs one frame; true when a level was loaded at its end.</summary>
		public static bool Frame() {
			frames++;
			keys = nextKeys;
			nextKeys = new HashSet<KeyCode>();
			time += Time.deltaTime;
			foreach (MonoBehaviour b in Behaviours(false)) {
				b.started = true;
				Call(b, "Start", null);
			}
			if (Time.timeScale > 0) {
				Each("FixedUpdate");
				Physics2D();
			}
			Each("Update");
			foreach (Coroutine c in coroutines.ToArray()) Step(c);
			Each("LateUpdate");
			foreach (KeyValuePair<Object, double> d in doomed.Where(d => d.Value <= time + 1e-4).ToArray()) {
				doomed.Remove(d);
				Kill(d.Key);
			}
			if (levelToLoad == null) return false;
			int n = levelToLoad.Value;
			levelToLoad = null;
			Load(n);
			return true;
		}

		static MonoBehaviour[] Behaviours(bool started) {
			return objects.ToArray().SelectMany(g => g.components.OfType<MonoBehaviour>())
				.Where(b => b.enabled && b.started == started).ToArray();
		}
		static void Each(string message) {
			foreach (MonoBehaviour b in Behaviours(true)) if (!b.destroyed && b.enabled) Call(b, message, null);
		}
		internal static void Awake(GameObject g) {
			foreach (MonoBehaviour b in g.components.OfType<MonoBehaviour>().ToArray()) Awake(b);
		}
		internal static void Awake(Component c) {
			if (c is MonoBehaviour) Call((MonoBehaviour)c, "Awake", null);
		}
		/// <summary>Calls a script's method by name through reflection; an error is logged, as Unity does.</summary>
		internal static void Call(MonoBehaviour b, string name, object arg) {
			MethodInfo m = b.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (m == null) return;
			try {
				m.Invoke(b, m.GetParameters().Length == 0 ? null : new[] { arg });
			} catch (TargetInvocationException e) {
				Console.Error.WriteLine(e.InnerException);
			}
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine) {
			Coroutine c = new Coroutine { owner = owner, routine = routine, frame = -1 };
			coroutines.Add(c);
			Step(c);
			return c;
		}
		static void Step(Coroutine c) {
			if (c.owner.destroyed) {
				coroutines.Remove(c);
				return;
			}
			if (c.frame == frames || time + 1e-4 < c.until) return;
			c.frame = frames;
			if (!c.routine.MoveNext()) {
				coroutines.Remove(c);
				return;
			}
			WaitForSeconds wait = c.routine.Current as WaitForSeconds;
			c.until = wait == null ? 0 : time + wait.seconds;
		}

		internal static void Destroy(Object o, float delay) {
			doomed.Add(new KeyValuePair<Object, double>(o, time + delay));
		}
		static void Kill(Object o) {
			if (o.destroyed) return;
			if (o is Component) {
				((Component)o).gameObject.components.Remove((Component)o);
				o.destroyed = true;
				return;
			}
			GameObject g = (GameObject)o;
			g.transform.parent = null;
			foreach (GameObject x in g.Tree().ToArray()) {
				objects.Remove(x);
				x.destroyed = true;
				foreach (Component c in x.components) c.destroyed = true;
			}
		}

		/// <summary>A copy of a prefab: its components with their field values, and its children.</summary>
		internal static GameObject Copy(GameObject source, Transform parent) {
			GameObject g = new GameObject(parent == null ? source.name + "(Clone)" : source.name);
			g.tag = source.tag;
			g.layer = source.layer;
			foreach (Component c in source.components) if (!(c is Transform)) g.components.Add(c.Clone(g));
			g.transform.parent = parent;
			g.transform.localPosition = source.transform.localPosition;
			g.transform.localRotation = source.transform.localRotation;
			foreach (Transform child in source.transform.children) Copy(child.gameObject, g.transform);
			return g;
		}

		/// <summary>Moves each body by its velocity, then sends OnCollisionEnter2D to both sides of each new overlap.</summary>
		static void Physics2D() {
			float dt = Time.deltaTime;
			foreach (Rigidbody2D r in objects.Select(g => g.rigidbody2D).Where(r => r != null)) {
				r.velocity += (Vector2)(Physics.gravity * (r.gravityScale * dt));
				r.velocity = r.velocity / (1 + dt * r.drag);
				r.transform.position += (Vector3)(r.velocity * dt);
			}
			Collider2D[] boxes = objects.Select(g => g.collider2D).Where(c => c != null && c.enabled).ToArray();
			touching.RemoveWhere(p => !boxes.Contains(p.Item1) || !boxes.Contains(p.Item2));
			for (int i = 0; i < boxes.Length; i++) {
				for (int j = i + 1; j < boxes.Length; j++) {
					Collider2D a = boxes[i], b = boxes[j];
					if (a.rigidbody2D == null && b.rigidbody2D == null) continue;
					Tuple<Collider2D, Collider2D> pair = Tuple.Create(a, b);
					Vector3 pa = a.transform.position, pb = b.transform.position;
					float left = Math.Max(pa.x - a.size.x / 2, pb.x - b.size.x / 2), right = Math.Min(pa.x + a.size.x / 2, pb.x + b.size.x / 2);
					float bottom = Math.Max(pa.y - a.size.y / 2, pb.y - b.size.y / 2), top = Math.Min(pa.y + a.size.y / 2, pb.y + b.size.y / 2);
					if (left >= right || bottom >= top) touching.Remove(pair);
					else if (touching.Add(pair)) {
						a.gameObject.SendMessage("OnCollisionEnter2D", new Collision2D { gameObject = b.gameObject });
						b.gameObject.SendMessage("OnCollisionEnter2D", new Collision2D { gameObject = a.gameObject });
					}
				}
			}
		}
	}

	public static class Time {
		public static float time { get { return (float)Engine.time; } }
		public static float deltaTime { get { return Engine.frameLength * timeScale; } }
		public static float timeScale = 1;
	}

	public enum KeyCode { Escape = 27, Space = 32 }

	public static class Input {
		public static bool GetKeyDown(KeyCode key) { return Engine.keys.Contains(key); }
	}

	public static class Application {
		public static int loadedLevel { get { return Engine.level; } }
		/// <summary>Loads the level after the current frame; an unknown level is logged, as Unity does.</summary>
		public static void LoadLevel(int index) {
			if (Engine.levels.ContainsKey(index)) Engine.levelToLoad = index;
			else Debug.Log("Level " + index + " couldn't be loaded");
		}
		public static void Quit() { Engine.quit = true; }
	}

	/// <summary>Kept in memory for the run, across level loads.</summary>
	public static class PlayerPrefs {
		public static int GetInt(string key, int defaultValue) {
			int value;
			return Engine.prefs.TryGetValue(key, out value) ? value : defaultValue;
		}
		public static int GetInt(string key) { return GetInt(key, 0); }
		public static void SetInt(string key, int value) { Engine.prefs[key] = value; }
		public static void DeleteKey(string key) { Engine.prefs.Remove(key); }
		public static void DeleteAll() { Engine.prefs.Clear(); }
	}

	public static class Resources {
		/// <summary>A prefab that the start registered under the path; a sound is a blank clip (missing art).</summary>
		public static Object Load(string path, Type systemTypeInstance) {
			if (systemTypeInstance == typeof(AudioClip)) return new AudioClip { name = path };
			GameObject prefab;
			return Engine.prefabs.TryGetValue(path, out prefab) ? prefab : null;
		}
	}

	public static class Physics {
		public static Vector3 gravity = new Vector3(0, -9.81f, 0);
	}

	public static class LayerMask {
		static readonly string[] names = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "",
			"PlayerVehicle", "EnemyVehicle", "PlayerBullet", "EnemyBullet", "Building", "BuildingPart" };
		public static int NameToLayer(string layerName) { return Array.IndexOf(names, layerName); }
	}

	public static class Debug {
		public static void Log(object message) { Console.WriteLine(message); }
	}

	public static class Screen {
		public static int width { get { return 1280; } }
		public static int height { get { return 720; } }
	}
}
