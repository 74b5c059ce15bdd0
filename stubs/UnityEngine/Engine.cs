// Stand-in for the Unity engine, which can't be had here: the host's part (the running scene,
// frames, physics, coroutines, levels) and the static services that the scripts read.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
	public static class Engine {
		public static List<GameObject> scene = new List<GameObject>();
		public static Dictionary<string, Action> levels = new Dictionary<string, Action>();
		internal static List<GameObject> doomed = new List<GameObject>();
		static HashSet<MonoBehaviour> started = new HashSet<MonoBehaviour>();
		static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
		static List<(MonoBehaviour owner, IEnumerator routine, float wake)> routines = new List<(MonoBehaviour, IEnumerator, float)>();
		static float time;

		// Empties the scene for a new start.
		public static void Reset() {
			scene.Clear();
			levels.Clear();
			doomed.Clear();
			started.Clear();
			touching.Clear();
			routines.Clear();
			time = 0;
		}

		// One frame with the given touches: Start of the behaviours newly active, physics with its
		// messages, Update, coroutines, then what was destroyed goes.
		public static void Frame(params Vector2[] touches) {
			Input.touches = touches.Select(p => new Touch { position = p }).ToArray();
			time += Time.deltaTime;
			foreach (MonoBehaviour b in live()) if (started.Add(b)) b.call("Start", null);
			physics();
			foreach (MonoBehaviour b in live()) b.call("Update", null);
			foreach (var r in routines.Where(r => r.wake <= time).ToList()) {
				routines.Remove(r);
				if (scene.Contains(r.owner.gameObject)) resume(r.owner, r.routine);
			}
			foreach (GameObject g in doomed) remove(g);
			doomed.Clear();
		}

		static List<MonoBehaviour> live() {
			return scene.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<MonoBehaviour>()).Where(b => b.enabled).ToList();
		}

		// Runs a coroutine to its next yield, and has it wait there.
		internal static void resume(MonoBehaviour owner, IEnumerator routine) {
			if (routine.MoveNext()) routines.Add((owner, routine, time + ((routine.Current as WaitForSeconds)?.seconds ?? 0)));
		}

		// Bodies move by their velocity, slowed by drag; then overlapping colliders of different
		// bodies get their messages, trigger ones where either is a trigger.
		static void physics() {
			List<GameObject> active = scene.Where(g => g.activeInHierarchy).ToList();
			foreach (Rigidbody r in active.SelectMany(g => g.components.OfType<Rigidbody>())) {
				r.velocity = r.velocity * Math.Max(0, 1 - r.drag * Time.deltaTime);
				r.transform.position = r.transform.position + r.velocity * Time.deltaTime;
			}
			List<Collider> colliders = active.SelectMany(g => g.components.OfType<Collider>()).ToList();
			List<Rigidbody> bodies = colliders.Select(body).ToList();
			HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
			for (int i = 0; i < colliders.Count; i++) {
				for (int j = i + 1; j < colliders.Count; j++) {
					Collider a = colliders[i], b = colliders[j];
					Vector3 d = a.transform.position - b.transform.position;
					float reach = a.radius + b.radius;
					if (bodies[i] != bodies[j] && d.x * d.x + d.z * d.z < reach * reach) now.Add((a, b));
				}
			}
			foreach (var pair in now) contact(pair, touching.Contains(pair) ? "Stay" : "Enter");
			foreach (var pair in touching.Where(p => !now.Contains(p) && scene.Contains(p.Item1.gameObject) && scene.Contains(p.Item2.gameObject))) contact(pair, "Exit");
			touching = now;
		}

		// A collider belongs to the Rigidbody of its object, else of the nearest parent with one.
		static Rigidbody body(Collider c) {
			Rigidbody r = null;
			for (Transform t = c.transform; t != null && r == null; t = t.parent) r = t.GetComponent<Rigidbody>();
			return r;
		}

		static void contact((Collider a, Collider b) pair, string kind) {
			bool trigger = pair.a.isTrigger || pair.b.isTrigger;
			string method = (trigger ? "OnTrigger" : "OnCollision") + kind;
			GameObject.send(new[] { pair.a.gameObject }, method, trigger ? pair.b : new Collision { collider = pair.b });
			GameObject.send(new[] { pair.b.gameObject }, method, trigger ? pair.a : new Collision { collider = pair.a });
		}

		internal static void remove(GameObject g) {
			foreach (GameObject o in g.transform.tree().ToList()) scene.Remove(o);
		}
	}

	public static class Application {
		public static string loadedLevelName;

		// Destroys every root not kept by DontDestroyOnLoad, has the level's objects made, then
		// sends OnLevelWasLoaded.
		public static void LoadLevel(string name) {
			foreach (GameObject g in Engine.scene.Where(g => g.transform.parent == null && !g.kept).ToList()) Engine.remove(g);
			loadedLevelName = name;
			Engine.levels[name]();
			GameObject.send(Engine.scene.ToList(), "OnLevelWasLoaded", null);
		}
	}

	public static class Input {
		public static Touch[] touches { get; internal set; } = new Touch[0];
		public static int touchCount { get { return touches.Length; } }
	}

	public struct Touch {
		public Vector2 position;
	}

	public static class Screen {
		public static int width, height;
	}

	public static class Time {
		public static float deltaTime;
	}

	// Waits in game time.
	public class WaitForSeconds {
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}
}
