// Stand-in for the Unity engine, which can't be had here: its objects, components and messages,
// with only the members that the game's scripts and the start call. Nothing is drawn.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public class Object {
		public virtual string name { get; set; }

		// Takes effect at the end of the frame.
		public static void Destroy(Object obj) { Engine.doomed.Add((GameObject)obj); }

		public static void DontDestroyOnLoad(Object target) { ((GameObject)target).kept = true; }

		// A copy of a GameObject with copies of its components, in the running scene.
		public static Object Instantiate(Object original) {
			// Unlike Unity, which copies the whole hierarchy, the clone gets only this object's
			// own components and none of its children.
			GameObject from = (GameObject)original, copy = new GameObject(from.name + "(Clone)");
			copy.tag = from.tag;
			copy.active = from.active;
			copy.transform.position = from.transform.position;
			foreach (Component c in from.components.Where(c => !(c is Transform))) {
				Component clone = (Component)c.MemberwiseClone();
				clone.gameObject = copy;
				copy.components.Add(clone);
			}
			return copy;
		}
	}

	public class GameObject : Object {
		public string tag = "Untagged";
		public Transform transform;
		internal List<Component> components = new List<Component>();
		internal bool active = true, kept;

		public GameObject(string name) {
			this.name = name;
			transform = AddComponent<Transform>();
			Engine.scene.Add(this);
		}

		public T AddComponent<T>() where T : Component, new() {
			T c = new T();
			c.gameObject = this;
			components.Add(c);
			return c;
		}

		public T GetComponent<T>() where T : Component { return components.OfType<T>().FirstOrDefault(); }

		/// <summary>
		/// This only sets the flag, whereas Unity also calls OnEnable or OnDisable on the
		/// behaviours.
		/// </summary>
		public void SetActive(bool value) { active = value; }

		public bool activeInHierarchy { get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

		// By name, or by a "parent/child" path; active objects only.
		public static GameObject Find(string path) {
			string[] parts = path.Split('/');
			return Engine.scene.FirstOrDefault(g => g.activeInHierarchy && matches(g.transform, parts, parts.Length - 1));
		}

		static bool matches(Transform t, string[] parts, int i) {
			return i < 0 || t != null && t.name == parts[i] && matches(t.parent, parts, i - 1);
		}

		/// <summary>
		/// The options are ignored: a missing receiver stays silent here, whereas Unity logs an
		/// error under RequireReceiver.
		/// </summary>
		public void BroadcastMessage(string method, SendMessageOptions options) { BroadcastMessage(method, null, options); }

		public void BroadcastMessage(string method, object value, SendMessageOptions options) { send(transform.tree(), method, value); }

		// Calls the named method on every behaviour of the receiving objects.
		internal static void send(IEnumerable<GameObject> to, string method, object value) {
			foreach (MonoBehaviour b in to.SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList()) b.call(method, value);
		}
	}

	public class Component : Object {
		public GameObject gameObject;

		public Transform transform { get { return gameObject.transform; } }

		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

		public string tag { get { return gameObject.tag; } }

		public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }

		public void SendMessage(string method) { GameObject.send(new[] { gameObject }, method, null); }

		public void SendMessageUpwards(string method, SendMessageOptions options) { SendMessageUpwards(method, null, options); }

		public void SendMessageUpwards(string method, object value, SendMessageOptions options) {
			List<GameObject> up = new List<GameObject>();
			for (Transform t = transform; t != null; t = t.parent) up.Add(t.gameObject);
			GameObject.send(up, method, value);
		}

		public void BroadcastMessage(string method, object value, SendMessageOptions options) { gameObject.BroadcastMessage(method, value, options); }
	}

	public class Behaviour : Component {
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour {
		// The named method, private ones too, with the value converted to its parameter's type;
		// one that returns IEnumerator is started as a coroutine.
		internal void call(string method, object value) {
			MethodInfo m = GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (m == null) return;
			ParameterInfo[] p = m.GetParameters();
			object result = m.Invoke(this, p.Length == 0 ? null : new[] { value is IConvertible ? Convert.ChangeType(value, p[0].ParameterType) : value });
			if (result is IEnumerator routine) Engine.resume(this, routine);
		}
	}

	public class Transform : Component {
		internal List<Transform> children = new List<Transform>();
		Transform above;
		Vector3 local;

		public Transform parent {
			get { return above; }
			set {
				Vector3 world = position;
				above?.children.Remove(this);
				above = value;
				above?.children.Add(this);
				position = world;
			}
		}

		/// <summary>
		/// The position is the parent's position plus a local offset, with no rotation or scale,
		/// unlike Unity's Transform.
		/// </summary>
		public Vector3 position {
			get { return above == null ? local : above.position + local; }
			set { local = above == null ? value : value - above.position; }
		}

		public int childCount { get { return children.Count; } }

		public Transform GetChild(int index) { return children[index]; }

		// This object and all below it.
		internal IEnumerable<GameObject> tree() {
			return new[] { gameObject }.Concat(children.SelectMany(c => c.tree()));
		}
	}

	public class Rigidbody : Component {
		public Vector3 velocity;
		public float drag;
		/// <summary>
		/// This is a bare field here: the stub's physics moves every body by its velocity, whereas
		/// Unity doesn't move a kinematic body that way.
		/// </summary>
		public bool isKinematic;
	}

	// A circle on the ground plane (x-z).
	public class Collider : Component {
		public bool isTrigger;
		public float radius = 0.5f;
	}

	public class Collision {
		public Collider collider;
		public GameObject gameObject { get { return collider.gameObject; } }
	}

	public class Renderer : Component {
		public Material material = new Material();
	}

	public class Material {
		public Texture mainTexture;
	}

	// A blank placeholder: a name and no pixels.
	public class Texture : Object { }

	public class GUITexture : Behaviour { }

	public class GUIText : Behaviour {
		public string text = "";
	}

	public class Camera : Behaviour {
		public static Camera main { get { return Engine.scene.Where(g => g.tag == "MainCamera" && g.activeInHierarchy).Select(g => g.GetComponent<Camera>()).FirstOrDefault(); } }

		public Vector3 ScreenToViewportPoint(Vector3 position) { return new Vector3(position.x / Screen.width, position.y / Screen.height, position.z); }
	}
}
