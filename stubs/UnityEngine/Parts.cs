// Stand-in for the engine's parts (UnityEngine): audio, colliders, the character controller, the
// navigation agent, the animator and its state behaviours, the camera, and rendering without a
// renderer. Only the members the scripts and the example call.
using System;
using System.Collections.Generic;

namespace UnityEngine {
	public class AudioClip : Object {}

	public static class AudioListener {
		public static float volume = 1;
	}

	/// <summary>Playing is the output line "sound: CLIP".</summary>
	public class AudioSource : Behaviour {
		public AudioClip clip;
		public bool playOnAwake;
		public void Play () => PlayOneShot (clip);
		public void PlayOneShot (AudioClip clip) => Engine.Print ("sound: " + clip?.name);
		internal override void Activate () {
			if (playOnAwake) Play ();
		}
	}

	/// <summary>A sphere of the radius around the object's position.</summary>
	public class Collider : Behaviour {
		public bool isTrigger;
		public float radius = 0.5f;
	}
	public class SphereCollider : Collider {}
	public class CapsuleCollider : Collider {}

	public class CharacterController : Collider {
		/// <summary>The host's: there is no terrain here.</summary>
		public bool isGrounded = true;
		public void Move (Vector3 motion) => transform.position += motion;
	}

	/// <summary>Walks straight toward its destination at its speed.</summary>
	public class NavMeshAgent : Behaviour {
		public float speed = 3.5f;
		Vector3 destination;
		bool stopped;

		public void SetDestination (Vector3 target) => destination = target;
		public float remainingDistance => (destination - transform.position).magnitude;
		/// <summary>Holds the agent until its object is enabled again.</summary>
		public void Stop () => stopped = true;

		internal override void Activate () {
			stopped = false;
			destination = transform.position;
		}
		internal void Advance (float deltaTime) {
			if (!stopped) transform.position = Vector3.MoveTowards (transform.position, destination, speed * deltaTime);
		}
	}

	/// <summary>A state of the host's animator controller.</summary>
	public class AnimatorState {
		public string name;
		/// <summary>Seconds; after them comes the state named next, else the default state. 0: the state holds.</summary>
		public float length;
		public string next;
		/// <summary>A float of the animator; while it is 0 the state's events do not run (a blend tree from idle).</summary>
		public string blend;
		public (float time, string method, int argument)[] events = { };
		public StateMachineBehaviour[] behaviours = { };
	}

	/// <summary>Runs the host's states (the first is the default): triggers, lengths, animation events and state behaviours.</summary>
	public class Animator : Behaviour {
		public AnimatorState[] states = { };
		AnimatorState current;
		float time;
		Dictionary<string, float> floats = new Dictionary<string, float> ();

		public void SetTrigger (string name) {
			var state = Array.Find (states, s => s.name == name);
			if (state != null) Enter (state);
		}
		public void SetFloat (string name, float value) => floats [name] = value;

		void Enter (AnimatorState state) {
			if (current != null)
				foreach (var b in current.behaviours) b.OnStateExit (this, default, 0);
			current = state;
			time = 0;
			foreach (var b in state.behaviours) b.OnStateEnter (this, default, 0);
		}

		internal override void Activate () {
			foreach (var s in states)
				foreach (var b in s.behaviours)
					if (!b.awoken) {
						b.awoken = true;
						Engine.Call (b, "Awake");
					}
			current = null;
			if (states.Length > 0) Enter (states [0]);
		}

		internal void Advance (float deltaTime) {
			var state = current;
			if (state == null) return;
			float from = time;
			time += deltaTime;
			if (state.blend == null || floats.TryGetValue (state.blend, out float f) && f > 0)
				foreach (var e in state.events)
					if (e.time > from && e.time <= time) gameObject.SendMessage (e.method, e.argument);
			if (current == state && state.length > 0 && time >= state.length)
				Enter (Array.Find (states, s => s.name == state.next) ?? states [0]);
		}
	}

	public struct AnimatorStateInfo {}

	public abstract class StateMachineBehaviour {
		internal bool awoken;
		public virtual void OnStateEnter (Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {}
		public virtual void OnStateExit (Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {}
	}

	public class Camera : Behaviour {
		/// <summary>The active camera tagged MainCamera.</summary>
		public static Camera main => GameObject.FindWithTag ("MainCamera")?.GetComponent<Camera> ();
	}

	public class Shader : Object {}

	public class Material : Object {
		public readonly Shader shader;
		/// <summary>The values an effect has put into the material, by name.</summary>
		public readonly Dictionary<string, object> values = new Dictionary<string, object> ();
		public Material (Shader shader) { this.shader = shader; }
	}

	/// <summary>No pixels: a texture notes what it was drawn from and through which material.</summary>
	public class RenderTexture : Object {
		public RenderTexture source;
		public Material material;
	}

	public static class Graphics {
		public static void Blit (RenderTexture source, RenderTexture dest, Material mat) {
			dest.source = source;
			dest.material = mat;
		}
	}
}
