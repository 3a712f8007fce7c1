// The start: plays the engine's part, building the level as the engine's editor would wire it
// and turning the player's typed commands into frames.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;

public static class Program {
	/// <summary>
	/// The object that Run moves and sends messages from; Load sets it, so Load must run before any
	/// call to Run.
	/// </summary>
	static GameObject player;

	public static void Main() {
		Program.Load();
		string line;
		while ((line = Console.ReadLine()) != null) {
			Program.Run(line);
		}
	}

	/// <summary>
	/// Creates a named, tagged object at local x with y and z at zero, under parent's transform
	/// when one is given, with an optional collider so that Physics.Raycast can hit it.
	/// </summary>
	static GameObject Make(string name, float x, string tag = "Untagged", GameObject parent = null, bool collider = false) {
		var o = new GameObject(name);
		o.tag = tag;
		o.transform.SetParent(parent?.transform);
		o.transform.localPosition = new Vector3(x, 0, 0);
		if (collider) {
			o.AddComponent<Collider>();
		}
		return o;
	}

	/// <summary>
	/// Begins from an empty level; items, doors and triggers stand 3 units apart along x.
	/// </summary>
	public static void Load() {
		// With the invariant culture, float.TryParse and double.TryParse in Run read "2.1" with a
		// dot on every machine, and numbers joined into printed text use a dot too.
		CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		// Clears objects, pending invokes, destroys, started behaviours, GUI boxes and the clock,
		// so Load can rebuild the level again, as each test does.
		Engine.LoadEmptyLevel();
		Program.player = Program.Make("Player", 0, "Player", null, true);
		Program.player.AddComponent<AudioSource>().isPlaying = true;
		var camera = Program.Make("Main Camera", 0, "MainCamera", Program.player);
		var show = Program.Make("Show", 0, "Untagged", camera);
		show.transform.localPosition = new Vector3(0, -1, 0.5f);
		var hand = Program.Make("Hand Flashlight", 0, "Untagged", camera);
		var light = Program.Make("Flashlight Light", 0, "Untagged", camera);
		var gameOver = Program.Make("Game Over Camera", 0);
		gameOver.AddComponent<Camera>();
		// These start inactive, and because activeInHierarchy follows parents, their behaviours
		// stay out of frames until they are set active.
		foreach (var o in new[] { show, hand, light, gameOver }) {
			o.SetActive(false);
		}
		var script = Program.player.AddComponent<PlayerScript>();
		script.cameraGame = camera.AddComponent<Camera>();
		script.cameraGameOver = gameOver.transform;
		script.cameraWinner = Program.Make("Winner Camera", 0).AddComponent<Camera>();
		script.lightGeneral = Program.Make("General Light", 0).AddComponent<Light>().transform;
		script.chucky = Program.Make("Chucky", 0).transform;
		script.light1 = light.AddComponent<Light>().transform;
		script.handFlashLight = hand.transform;
		script.show = show.transform;
		script.audioOpen = new AudioClip { name = "Open" };
		script.audioLook = new AudioClip { name = "Locked" };
		// Pickups, doors and the exit stand three units apart along x, so a click ray sent along z
		// toward one passes far wide of the rest.
		Program.Make("Flashlight", 3, "Flashlight", null, true);
		Program.Make("Battery 1", 6, "Battery", null, true);
		Program.Make("Battery 2", 9, "Battery", null, true);
		Program.Make("Paper", 12, "Paper", null, true);
		Program.Make("KeyRed", 15, "Key", null, true);
		Program.Make("Door", 18, "Door", null, true);
		Program.Make("DoorKeyRed", 21, "Door", null, true).transform.localEulerAngles = new Vector3(0, 270, 0);
		Program.Make("DoorKeyBlue", 24, "Door", null, true).transform.localEulerAngles = new Vector3(0, 270, 0);
		Program.Make("Exit", 27, "DoorExit", null, true).transform.localEulerAngles = new Vector3(270, 0, 0);
		var enemy = Program.Make("Slenderman Model", -3, "Untagged", null, true);
		enemy.AddComponent<AudioSource>();
		enemy.SetActive(false);
		var trigger = Program.Make("Enemy Trigger", 36, "Untagged", null, true);
		trigger.AddComponent<Renderer>();
		var enemig = trigger.AddComponent<StartEnemig>();
		enemig.probability = 100;
		enemig.enemigo = enemy.transform;
		enemig.aparece = Program.Make("Spawn", 30).AddComponent<Renderer>().transform;
		enemig.aparece1 = Program.Make("Spawn 1", 33).AddComponent<Renderer>().transform;
		enemig.musicTerrorChucky = Program.Make("Terror Music", 0);
		enemig.musicTerrorChucky.AddComponent<AudioSource>();
		Program.Make("SF_Door", 39, "SF_Door").AddComponent<Animation>();
		Program.Make("Door Trigger", 42, "Untagged", null, true).AddComponent<door>();
		// This frame calls Start on every behaviour of an active object, so the scripts are set up
		// before the first command; behaviours on inactive objects start only in the first frame
		// after they become active.
		Engine.Frame(0.02f);
	}

	public static void Run(string line) {
		// Split(' ', 2) keeps everything after the first space as the name, so "click Battery 1"
		// gives the name "Battery 1"; a bare command gives an empty name.
		var words = line.Trim().Split(' ', 2);
		var name = words.Length > 1 ? words[1] : "";
		var target = Engine.objects.FirstOrDefault(o => o.name == name);
		float distance = 0.5f;
		int cut = name.LastIndexOf(' ');
		// Only a click whose full name matches no object reads a trailing number as reach: "click
		// Flashlight 2" finds no "Flashlight 2", so distance becomes 2 and name becomes
		// "Flashlight"; "click Battery 1" matches an object and keeps 0.5.
		if (!target && words[0] == "click" && cut > 0 && float.TryParse(name.Substring(cut + 1), out distance)) {
			name = name.Substring(0, cut);
			target = Engine.objects.FirstOrDefault(o => o.name == name);
		}
		// Waits run in 0.02 s frames, seconds / 0.02 rounded: "wait 2.1" gives 105 frames and
		// anything under 0.01 gives none; a wait without a number ends up as "unknown command".
		if (words[0] == "wait" && double.TryParse(name, out var seconds)) {
			for (int i = (int)Math.Round(seconds / 0.02); i > 0; i--) {
				Engine.Frame(0.02f);
			}
		}
		 else if (!new[] { "click", "enter", "leave", "touch", "show" }.Contains(words[0])) {
			Console.WriteLine("unknown command: " + line);
		}
		 else if (!target) {
			Console.WriteLine("no object named " + name);
		}
		 else if (words[0] == "show") {
			Console.WriteLine(name + ": active " + target.activeSelf + ", tag " + target.tag);
			foreach (var c in target.GetComponents<Component>()) {
				Console.WriteLine("  " + c.GetType().Name);
				foreach (var m in c.GetType().GetMembers(BindingFlags.Public | BindingFlags.Instance)) {
					if (m.DeclaringType.IsAssignableFrom(typeof(Component))) {
						continue;
					}
					if (m is FieldInfo f) {
						Console.WriteLine("    " + m.Name + ": " + f.GetValue(c));
					}
					if (m is PropertyInfo p) {
						Console.WriteLine("    " + m.Name + ": " + p.GetValue(c));
					}
				}
			}
		}
		 else {
			if (words[0] == "click") {
				// The player stands distance units back along -z from the target, and the camera,
				// its child at local zero, looks along +z as Load leaves it; its ray meets the
				// target after that many units, and Raycast passes over the player's own collider
				// because it sits at the ray's origin.
				Program.player.transform.position = target.transform.position - Vector3.forward * distance;
			}
			 else if (words[0] == "touch") {
				Program.player.SendMessage("OnCollisionEnter", new Collision { gameObject = target });
			}
			 else {
				target.SendMessage(words[0] == "enter" ? "OnTriggerEnter" : "OnTriggerExit", Program.player.GetComponent<Collider>());
			}
			// Only a click frame holds the left button, so Input.GetMouseButtonDown(0) is true for
			// that single frame.
			Engine.Frame(0.02f, words[0] == "click");
		}
		// This line is printed after every command; after an unknown command or a missing object
		// no frame runs, so it shows the boxes of the previous frame.
		Console.WriteLine("screen: " + string.Join(" | ", GUI.boxes));
	}
}
