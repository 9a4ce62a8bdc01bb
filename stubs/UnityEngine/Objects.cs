// Stand-in for the engine's objects (UnityEngine): Object, GameObject, components, behaviours,
// Transform and the inspector attributes, with the members the scripts and the example call.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public class Object {
		public virtual string name { get; set; }

		/// <summary>
		/// In this stub, destroying a Component does nothing, and a GameObject goes at once. Unity
		/// removes components too and waits until after the current Update loop.
		/// </summary>
		public static void Destroy (Object obj) {
			if (obj is GameObject g) Engine.Remove (g);
		}

		/// <summary>Keeps the object's whole hierarchy through scene loads.</summary>
		public static void DontDestroyOnLoad (Object target) {
			var g = target is Component c ? c.gameObject : (GameObject)target;
			Engine.Root (g).kept = true;
		}

		public static T FindObjectOfType<T> () where T : Object =>
			GameObject.Active.SelectMany (g => g.components).OfType<T> ().FirstOrDefault ();

		/// <summary>
		/// Copies a GameObject with its children and components; references inside the copy to the
		/// original's objects and components are pointed at their copies.
		/// </summary>
		public static Object Instantiate (Object original) {
			// The copy keeps the original's name, where Unity adds (Clone). A Component passed as
			// the original throws on the cast here, while Unity copies its object.
			var map = new Dictionary<object, object> ();
			var copy = Copy ((GameObject)original, null, map);
			foreach (var c in map.Values.OfType<Component> ().ToArray ())
				for (Type t = c.GetType (); t != typeof (Component); t = t.BaseType)
					foreach (var f in t.GetFields (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
						object v = f.GetValue (c);
						if (v != null && map.TryGetValue (v, out object mapped))
							f.SetValue (c, mapped);
						else if (v is Object[] list) {
							list = (Object[])list.Clone ();
							for (int i = 0; i < list.Length; i++)
								if (list [i] != null && map.TryGetValue (list [i], out mapped)) list [i] = (Object)mapped;
							f.SetValue (c, list);
						}
					}
			Engine.Wake (copy);
			return copy;
		}

		static GameObject Copy (GameObject original, Transform parent, Dictionary<object, object> map) {
			var g = new GameObject (original.name) { tag = original.tag, active = original.active };
			map [original] = g;
			map [original.transform] = g.transform;
			g.transform.localPosition = original.transform.localPosition;
			g.transform.localRotation = original.transform.localRotation;
			g.transform.Attach (parent);
			foreach (var c in original.components.Where (c => !(c is Transform))) {
				var copy = (Component)c.MemberwiseClone ();
				copy.gameObject = g;
				g.components.Add (copy);
				map [c] = copy;
			}
			foreach (var child in original.transform.children.ToArray ())
				Copy (child.gameObject, g.transform, map);
			return g;
		}
	}

	public class GameObject : Object {
		/// <summary>
		/// Any string is accepted as a tag here, unlike Unity, which throws for a tag that is not
		/// defined.
		/// </summary>
		public string tag = "Untagged";
		public readonly Transform transform;
		internal bool active = true, woke, kept, destroyed;
		internal readonly List<Component> components = new List<Component> ();

		public GameObject (string name) {
			this.name = name;
			transform = AddComponent<Transform> ();
			Engine.objects.Add (this);
		}

		public bool activeSelf => active;
		public bool activeInHierarchy => active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

		/// <summary>Wakes the object and its active children on activation (not while a scene is built).</summary>
		public void SetActive (bool value) {
			active = value;
			if (value) Engine.Wake (this);
			else Engine.Sleep (this);
		}

		/// <summary>
		/// Adding to an object that has already woken runs no Awake or OnEnable in this stub,
		/// unlike Unity, which calls them at once on an active object.
		/// </summary>
		public T AddComponent<T> () where T : Component, new () {
			var c = new T { gameObject = this };
			components.Add (c);
			return c;
		}

		public T GetComponent<T> () => components.OfType<T> ().FirstOrDefault ();
		public T GetComponentInChildren<T> () => GetComponent<T> () is T c ? c : transform.children.Select (t => t.gameObject.GetComponentInChildren<T> ()).FirstOrDefault (c => c != null);
		public T GetComponentInParent<T> () => GetComponent<T> () is T c ? c : transform.parent == null ? default : transform.parent.gameObject.GetComponentInParent<T> ();

		/// <summary>Calls the named method on each behaviour of the object, with the argument if it takes one.</summary>
		public void SendMessage (string methodName, object value) {
			foreach (var b in components.OfType<MonoBehaviour> ().ToArray ())
				Engine.Call (b, methodName, value);
		}

		internal static IEnumerable<GameObject> Active => Engine.objects.Where (g => g.activeInHierarchy);
		/// <summary>
		/// Only an exact name matches here; Unity also accepts a path with slashes.
		/// </summary>
		public static GameObject Find (string name) => Active.FirstOrDefault (g => g.name == name);
		public static GameObject FindWithTag (string tag) => FindGameObjectWithTag (tag);
		public static GameObject FindGameObjectWithTag (string tag) => Active.FirstOrDefault (g => g.tag == tag);
		public static GameObject[] FindGameObjectsWithTag (string tag) => Active.Where (g => g.tag == tag).ToArray ();
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public string tag => gameObject.tag;
		public override string name { get => gameObject.name; set => gameObject.name = value; }
		public T GetComponent<T> () => gameObject.GetComponent<T> ();
		public T GetComponentInChildren<T> () => gameObject.GetComponentInChildren<T> ();
		public T GetComponentInParent<T> () => gameObject.GetComponentInParent<T> ();

		/// <summary>Called each time the object becomes active, after a scene is built or by SetActive.</summary>
		internal virtual void Activate () {}
	}

	public class Behaviour : Component {
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour {
		internal bool awoken, started;

		internal override void Activate () {
			if (!awoken) {
				awoken = true;
				Engine.Call (this, "Awake");
			}
			if (enabled) Engine.Call (this, "OnEnable");
		}

		public void Invoke (string methodName, float time) => Engine.Schedule (this, methodName, null, time);
		public void CancelInvoke (string methodName) => Engine.routines.RemoveAll (r => r.owner == this && r.name == methodName && r.steps == null);

		/// <summary>Runs the named coroutine up to its first yield.</summary>
		public void StartCoroutine (string methodName) => Engine.Schedule (this, methodName, (System.Collections.IEnumerator)Engine.Call (this, methodName), 0);
		public void StopCoroutine (string methodName) => Engine.routines.RemoveAll (r => r.owner == this && r.name == methodName && r.steps != null);
	}

	/// <summary>Position and rotation relative to the parent; a child moves with its parent.</summary>
	public class Transform : Component {
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		internal readonly List<Transform> children = new List<Transform> ();
		Transform up;

		public Vector3 position {
			get => up == null ? localPosition : up.position + up.rotation * localPosition;
			set => localPosition = up == null ? value : Quaternion.Inverse (up.rotation) * (value - up.position);
		}
		public Quaternion rotation {
			get => up == null ? localRotation : up.rotation * localRotation;
			set => localRotation = up == null ? value : Quaternion.Inverse (up.rotation) * value;
		}
		public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler (value); }
		public Vector3 forward => rotation * Vector3.forward;
		public Vector3 TransformDirection (Vector3 direction) => rotation * direction;

		/// <summary>Setting the parent keeps the world position and rotation.</summary>
		public Transform parent {
			get => up;
			set {
				Vector3 p = position;
				Quaternion r = rotation;
				Attach (value);
				position = p;
				rotation = r;
			}
		}

		internal void Attach (Transform parent) {
			up?.children.Remove (this);
			up = parent;
			parent?.children.Add (this);
		}
	}

	public class RangeAttribute : Attribute { public RangeAttribute (float min, float max) {} }
	public class SpaceAttribute : Attribute { public SpaceAttribute (float height) {} }
	public class HeaderAttribute : Attribute { public HeaderAttribute (string header) {} }
	public class HideInInspector : Attribute {}
	public class ExecuteInEditMode : Attribute {}
	public class AddComponentMenu : Attribute { public AddComponentMenu (string menuName) {} }
}
