// Stand-in for the engine's player loop (UnityEngine), with the host-side calls the example makes:
// start with the scenes in build order, step a frame, press a key, hold an axis, and where the
// output lines go. Also time, Invoke and coroutines, scene loading, PlayerPrefs, input and Random.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public static class Engine {
		/// <summary>Where what a person would see or hear goes, one line each.</summary>
		public static Action<string> Output = Console.WriteLine;
		public static readonly Dictionary<string, float> axes = new Dictionary<string, float> ();
		public static bool quit;
		/// <summary>The last frame the main camera drew.</summary>
		public static RenderTexture frame;
		public const float step = 1 / 30f;

		internal static readonly List<GameObject> objects = new List<GameObject> ();
		internal static readonly List<Routine> routines = new List<Routine> ();
		internal static KeyCode? keyDown;
		internal static int pending = -1;
		static (string name, Action build)[] scenes;
		static KeyCode? pressed;
		static bool building;
		static int frameCount;
		static double time;
		static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)> ();

		/// <summary>Starts the game afresh on the first scene.</summary>
		public static void Start (params (string name, Action build)[] buildOrder) {
			scenes = buildOrder;
			objects.Clear ();
			routines.Clear ();
			axes.Clear ();
			quit = false;
			Time.timeScale = AudioListener.volume = 1;
			Load (0);
			Starts ();
		}

		public static void Press (KeyCode key) => pressed = key;

		public static void Run (float seconds) {
			for (int n = (int)Math.Round (seconds / step); n > 0 && !quit; n--) Step ();
		}

		/// <summary>
		/// One frame: triggers, Start, the host's input (a click or a pointer event), Update, Invoke and
		/// coroutines, animators, agents, LateUpdate, drawing, then a pending scene load and its Start.
		/// </summary>
		public static void Step (Action input = null) {
			frameCount++;
			Time.deltaTime = step * Time.timeScale;
			time += Time.deltaTime;
			keyDown = pressed;
			pressed = null;
			Triggers ();
			Starts ();
			input?.Invoke ();
			Each<MonoBehaviour> (b => Call (b, "Update"));
			foreach (var r in routines.ToArray ()) {
				if (!routines.Contains (r) || r.frame >= frameCount || time + 1e-6 < r.at) continue;
				routines.Remove (r);
				if (r.owner.gameObject.destroyed) continue;
				if (r.steps == null) Call (r.owner, r.name);
				else if (r.owner.gameObject.activeInHierarchy) Resume (r);
			}
			Each<Animator> (a => a.Advance (Time.deltaTime));
			Each<NavMeshAgent> (a => a.Advance (Time.deltaTime));
			Each<MonoBehaviour> (b => Call (b, "LateUpdate"));
			Draw ();
			if (pending >= 0) {
				int index = pending;
				Load (index);
				Each<MonoBehaviour> (b => Call (b, "OnLevelWasLoaded", index));
				Starts ();
			}
		}

		/// <summary>Start, before a behaviour's first Update; also right after a scene loads, so that its first frame shows started.</summary>
		static void Starts () => Each<MonoBehaviour> (b => {
			if (!b.started) {
				b.started = true;
				Call (b, "Start");
			}
		});

		static void Load (int index) {
			pending = -1;
			foreach (var g in objects.Where (g => !Root (g).kept).ToArray ()) g.destroyed = true;
			objects.RemoveAll (g => g.destroyed);
			routines.RemoveAll (r => r.owner.gameObject.destroyed);
			Application.loadedLevel = index;
			Print ("scene: " + scenes [index].name);
			building = true;
			scenes [index].build ();
			building = false;
			foreach (var g in objects.ToArray ()) Wake (g);
		}

		internal static void Print (string line) => Output (line);
		internal static float Axis (string name) => axes.TryGetValue (name, out float v) ? v : 0;
		internal static int Scene (string name) => Array.FindIndex (scenes, s => s.name == name);

		internal static GameObject Root (GameObject g) => g.transform.parent == null ? g : Root (g.transform.parent.gameObject);

		/// <summary>Awake once and OnEnable each time, for an object that has become active and its active children.</summary>
		internal static void Wake (GameObject g) {
			if (building || g.woke || !g.activeInHierarchy) return;
			g.woke = true;
			foreach (var c in g.components.ToArray ()) {
				if (g.destroyed) return;
				c.Activate ();
			}
			foreach (var child in g.transform.children.ToArray ()) Wake (child.gameObject);
		}

		internal static void Sleep (GameObject g) {
			g.woke = false;
			foreach (var child in g.transform.children) Sleep (child.gameObject);
		}

		internal static void Remove (GameObject g) {
			g.destroyed = true;
			objects.Remove (g);
			foreach (var child in g.transform.children) Remove (child.gameObject);
		}

		static bool Live (Component c) => c.gameObject.activeInHierarchy && !(c is Behaviour b && !b.enabled);

		/// <summary>The enabled components of the type on active objects.</summary>
		public static T[] Live<T> () where T : Component =>
			GameObject.Active.SelectMany (g => g.components).OfType<T> ().Where (c => Live (c)).ToArray ();

		static void Each<T> (Action<T> act) where T : Component {
			foreach (var c in Live<T> ())
				if (Live (c)) act (c);
		}

		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo> ();

		internal static MethodInfo Method (object target, string name) {
			var key = (target.GetType (), name);
			if (!methods.TryGetValue (key, out var m))
				methods [key] = m = target.GetType ().GetMethod (name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			return m;
		}

		/// <summary>Calls a message method, private or public, if the target has it.</summary>
		internal static object Call (object target, string name, params object[] args) {
			var m = Method (target, name);
			return m?.Invoke (target, m.GetParameters ().Length == 0 ? null : args);
		}

		internal class Routine {
			public MonoBehaviour owner;
			public string name;
			public IEnumerator steps;
			public double at;
			public int frame;
		}

		/// <summary>An Invoke (no steps) or a coroutine, due after the delay in scaled time and not before the next frame.</summary>
		internal static void Schedule (MonoBehaviour owner, string name, IEnumerator steps, float delay) {
			var r = new Routine { owner = owner, name = name, steps = steps, at = time + delay, frame = frameCount };
			if (steps == null) routines.Add (r);
			else Resume (r);
		}

		static void Resume (Routine r) {
			if (!r.steps.MoveNext ()) return;
			r.at = time + (r.steps.Current is WaitForSeconds w ? w.seconds : 0);
			r.frame = frameCount;
			if (!routines.Contains (r)) routines.Add (r);
		}

		/// <summary>
		/// Each pair of live colliders, one a trigger, whose spheres overlap: OnTriggerEnter on the
		/// first frame, OnTriggerStay on every frame, to the behaviours on each collider's object.
		/// </summary>
		static void Triggers () {
			var all = Live<Collider> ();
			var now = new HashSet<(Collider, Collider)> ();
			for (int i = 0; i < all.Length; i++)
				for (int j = i + 1; j < all.Length; j++) {
					Collider a = all [i], b = all [j];
					if ((a.isTrigger || b.isTrigger) && (a.transform.position - b.transform.position).magnitude < a.radius + b.radius)
						now.Add ((a, b));
				}
			foreach (var (a, b) in now) {
				if (!touching.Contains ((a, b))) {
					a.gameObject.SendMessage ("OnTriggerEnter", b);
					b.gameObject.SendMessage ("OnTriggerEnter", a);
				}
				a.gameObject.SendMessage ("OnTriggerStay", b);
				b.gameObject.SendMessage ("OnTriggerStay", a);
			}
			touching = now;
		}

		/// <summary>The main camera's image effects each draw the frame on into a new texture.</summary>
		static void Draw () {
			var camera = Camera.main;
			if (camera == null) return;
			frame = new RenderTexture ();
			foreach (var b in camera.gameObject.components.OfType<MonoBehaviour> ().Where (b => Live (b) && Method (b, "OnRenderImage") != null).ToArray ()) {
				var next = new RenderTexture ();
				Call (b, "OnRenderImage", frame, next);
				frame = next;
			}
		}
	}

	public static class Time {
		public static float deltaTime;
		public static float timeScale = 1;
	}

	public class WaitForSeconds {
		internal readonly float seconds;
		public WaitForSeconds (float seconds) { this.seconds = seconds; }
	}

	public enum KeyCode { Escape }

	public static class Input {
		/// <summary>True in the one frame after the host pressed the key.</summary>
		public static bool GetKeyDown (KeyCode key) => Engine.keyDown == key;
	}

	public static class Application {
		public static int loadedLevel { get; internal set; }
		/// <summary>Takes effect at the end of the frame.</summary>
		public static void LoadLevel (string name) => Engine.pending = Engine.Scene (name);
		public static void LoadLevel (int index) => Engine.pending = index;
		public static void Quit () {
			Engine.Print ("quit");
			Engine.quit = true;
		}
		public static void OpenURL (string url) => Engine.Print ("url: " + url);
	}

	/// <summary>Kept as key=value lines in a file, so they last between runs.</summary>
	public static class PlayerPrefs {
		/// <summary>The file; a setting.</summary>
		public static string path = "PlayerPrefs.txt";

		static Dictionary<string, int> Read () => !File.Exists (path) ? new Dictionary<string, int> () :
			File.ReadAllLines (path).Select (l => l.Split ('=')).ToDictionary (p => p [0], p => int.Parse (p [1]));

		public static bool HasKey (string key) => Read ().ContainsKey (key);
		public static int GetInt (string key) => Read ().TryGetValue (key, out int v) ? v : 0;
		public static void SetInt (string key, int value) {
			var all = Read ();
			all [key] = value;
			File.WriteAllLines (path, all.Select (p => p.Key + "=" + p.Value));
		}
	}

	public static class Random {
		static readonly System.Random random = new System.Random ();
		/// <summary>The maximum is left out.</summary>
		public static int Range (int min, int max) => random.Next (min, max);
		public static float Range (float min, float max) => min + (float)random.NextDouble () * (max - min);
		public static float value => (float)random.NextDouble ();
	}
}
