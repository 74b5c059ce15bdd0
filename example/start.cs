// The start: does Unity's part for the game's scripts, on the stand-in for the Unity engine in
// stubs/UnityEngine. It builds in code the objects that Unity's scene would hold, on an 800 x 480
// screen at 1/30 s a frame, then runs one frame for each line of standard input: touches as x,y
// screen pixels separated by spaces (an empty line: no touch), or "load NAME" to load a level.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;

public static class start {

	public static GameObject player, inventory, talkbg;
	static int frame;

	static void Main() {
		build(1);
		for (string line; (line = Console.ReadLine()) != null;) Console.WriteLine(step(line));
	}

	// The scene, in town, after Unity's first frame; art is blank textures named after their fields.
	public static void build(int seed) {
		Engine.Reset();
		Screen.width = 800;
		Screen.height = 480;
		Time.deltaTime = 1 / 30f;
		UnityEngine.Random.seed = seed;
		frame = 0;
		GameObject root = make("Game", null, 0, 0, 0);
		root.AddComponent<permanentobjectmanager>();
		player = make("Player", root, 0, 0.5f, 0);
		player.tag = "Player";
		player.AddComponent<Rigidbody>();
		player.AddComponent<Renderer>();
		player.AddComponent<Collider>();
		GameObject gui = make("GUI", root, 0, 0, 0);
		talkbg = make("talkbg", gui, 0.5f, 0.2f, 0);
		talkbg.AddComponent<GUITexture>().enabled = false;
		talktext text = talkbg.AddComponent<talktext>();
		text.text1 = make("line1", talkbg, 0.5f, 0.28f, 0).AddComponent<GUIText>();
		text.text2 = make("line2", talkbg, 0.5f, 0.24f, 0).AddComponent<GUIText>();
		text.text3 = make("line3", talkbg, 0.5f, 0.2f, 0).AddComponent<GUIText>();
		text.text4 = make("line4", talkbg, 0.5f, 0.16f, 0).AddComponent<GUIText>();
		inventory = make("inventory", gui, 0.5f, 0.5f, 0);
		inventory.AddComponent<GUITexture>();
		playercontrols controls = player.AddComponent<playercontrols>();
		controls.outerJoy = make("outerJoy", gui, 0.15f, 0.25f, 0).AddComponent<GUITexture>();
		controls.innerJoy = make("innerJoy", gui, 0.15f, 0.25f, 0.1f).AddComponent<GUITexture>();
		playeranimation animation = art(player.AddComponent<playeranimation>());
		animation.weaponScript = player.AddComponent<playerweapons>();
		player.GetComponent<Renderer>().material.mainTexture = animation.idleRight;
		GameObject camera = make("Main Camera", root, 0, 10, 0);
		camera.tag = "MainCamera";
		camera.AddComponent<Camera>();
		GameObject arrow = new GameObject("arrow");
		arrow.AddComponent<Rigidbody>();
		arrow.AddComponent<Collider>().radius = 0.1f;
		Engine.scene.Remove(arrow); // A prefab, held outside the running scene.
		animation.weaponScript.arrow = arrow;
		Engine.levels["town"] = town;
		Engine.levels["menu"] = () => { };
		town();
		Application.loadedLevelName = "town";
		Engine.Frame();
	}

	// Level "town": a wandering npc and one that only turns, each with a talk trigger larger than its body.
	static void town() {
		npc("npc", 6, 4, true, "Hello there!", "Nice day.");
		npc("npc2", -6, 0, false, "I stay right here.", "");
	}

	static void npc(string name, float x, float z, bool canMove, string line1, string line2) {
		GameObject body = make(name, null, x, 0.5f, z);
		body.AddComponent<Rigidbody>();
		body.AddComponent<Renderer>();
		body.AddComponent<Collider>();
		npcbehavior behavior = art(body.AddComponent<npcbehavior>());
		behavior.canMove = canMove;
		body.GetComponent<Renderer>().material.mainTexture = behavior.idleDown;
		GameObject trigger = make("talk", body, x, 0.5f, z);
		trigger.tag = "npc";
		Collider area = trigger.AddComponent<Collider>();
		area.isTrigger = true;
		area.radius = 3;
		npctalk talk = trigger.AddComponent<npctalk>();
		talk.line1 = line1;
		talk.line2 = line2;
		talk.line3 = "";
		talk.line4 = "";
	}

	static GameObject make(string name, GameObject parent, float x, float y, float z) {
		GameObject g = new GameObject(name);
		if (parent != null) g.transform.parent = parent.transform;
		g.transform.position = new Vector3(x, y, z);
		return g;
	}

	static T art<T>(T script) {
		foreach (FieldInfo f in typeof(T).GetFields().Where(f => f.FieldType == typeof(Texture))) f.SetValue(script, new Texture { name = f.Name });
		return script;
	}

	// One frame for one line of input; returns what it shows.
	public static string step(string line) {
		if (line.StartsWith("load ")) {
			Application.LoadLevel(line.Substring(5));
			Engine.Frame();
		} else Engine.Frame(line.Split(' ', StringSplitOptions.RemoveEmptyEntries).Select(touch).ToArray());
		string shown = string.Format("frame {0} {1} player {2} vel {3} {4} inventory {5} talk {6}", ++frame, Application.loadedLevelName,
			show(player.transform.position), show(player.GetComponent<Rigidbody>().velocity), texture(player),
			inventory.activeInHierarchy ? "on" : "off", talkbg.GetComponent<GUITexture>().enabled ? "on" : "off");
		for (int i = 0; i < 4; i++) shown += " \"" + talkbg.transform.GetChild(i).GetComponent<GUIText>().text + "\"";
		foreach (string name in new[] { "npc", "npc2" }) {
			GameObject g = GameObject.Find(name);
			if (g != null) shown += " " + name + " " + show(g.transform.position) + " " + texture(g);
		}
		return shown + " arrows " + Engine.scene.Count(g => g.name == "arrow(Clone)");
	}

	static Vector2 touch(string xy) {
		string[] p = xy.Split(',');
		return new Vector2(float.Parse(p[0], CultureInfo.InvariantCulture), float.Parse(p[1], CultureInfo.InvariantCulture));
	}

	static string show(Vector3 v) { return string.Format(CultureInfo.InvariantCulture, "{0:F2},{1:F2},{2:F2}", v.x + 0f, v.y + 0f, v.z + 0f); } // + 0 drops the sign of -0.

	public static string texture(GameObject g) { return g.GetComponent<Renderer>().material.mainTexture.name; }
}
