// The five scenes in build order, built in code: only what the scripts look up or bind. Art is left
// out, but for a few Texts that stand where a picture would (the mute icon, the locks, the stars).
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// The index in this array is the build index: Application.LoadLevel(int) takes it, and
/// Engine.Scene maps a name to it. The three levels share Level and differ only in the map name.
/// </summary>
public static class Scenes {
	public static readonly (string, Action)[] All = {
		("0Main", Menu), ("1Levels", Picker), ("Level1", () => Level ("Snow")), ("Level2", () => Level ("Apocal")), ("Level3", () => Level ("Cave")) };

	/// <summary>
	/// While Engine.Load runs a builder, Wake returns at once. Load wakes the active objects only
	/// after the whole scene exists, so an object made with active false gets no Awake or OnEnable
	/// until something activates it.
	/// </summary>
	static GameObject Obj (string name, GameObject parent = null, bool active = true, string tag = "Untagged") {
		var g = new GameObject (name) { tag = tag };
		if (parent != null) g.transform.parent = parent.transform;
		g.SetActive (active);
		return g;
	}

	/// <summary>
	/// Each component made this way gets a fresh object of its own, and the host's click, enter and
	/// exit commands look that object up by name.
	/// </summary>
	static T Add<T> (string name, GameObject parent = null, bool active = true) where T : Component, new () => Obj (name, parent, active).AddComponent<T> ();

	static Text Label (string name, string text, GameObject parent = null, bool active = true) {
		var t = Add<Text> (name, parent, active);
		t.text = text;
		return t;
	}

	/// <summary>
	/// A null click leaves the button without a listener, as for Attack1 and Attack2.
	/// </summary>
	static Button Press (string name, UnityAction click, GameObject parent = null, bool active = true) {
		var b = Add<Button> (name, parent, active);
		if (click != null) b.onClick.AddListener (click);
		return b;
	}

	static AudioClip Clip (string name) => new AudioClip { name = name };

	/// <summary>
	/// A null clip name gives a source with no clip. When an object gets two sources, GetComponent
	/// returns the first one added.
	/// </summary>
	static AudioSource Sound (GameObject g, string clip) {
		var s = g.AddComponent<AudioSource> ();
		s.clip = clip == null ? null : Clip (clip);
		return s;
	}

	/// <summary>
	/// Every sphere made here is a trigger. Engine.Triggers pairs two spheres when their centres
	/// are closer than the sum of the radii: a coin (radius 1) and an enemy's Inner sphere (radius
	/// 8) meet when they are under 9 apart.
	/// </summary>
	static SphereCollider Sphere (GameObject g, float radius) {
		var s = g.AddComponent<SphereCollider> ();
		s.isTrigger = true;
		s.radius = radius;
		return s;
	}

	static AnimatorState State (string name, float length = 0, string next = null, params StateMachineBehaviour[] behaviours) =>
		new AnimatorState { name = name, length = length, next = next, behaviours = behaviours };

	/// <summary>
	/// The creature idles for 5 s and then goes to Roar, which lasts 2 s and carries a Roar
	/// behaviour.
	/// </summary>
	static void Menu () {
		var main = Add<Main> ("Main");
		Sound (main.gameObject, "Click");
		main.roar = Clip ("Roar");
		main.soundX = Label ("SoundX", "SOUND OFF").gameObject;
		Press ("Play", main.GoLevels);
		Press ("Sound", main.ChangeSound);
		Press ("More", main.MoreGames);
		Press ("Exit", main.ExitGame);
		var ads = Add<Ads> ("Ads");
		ads.sound = Sound (ads.gameObject, "Menu");
		ads.sound.playOnAwake = true;
		ads.sounds = new[] { Clip ("Menu"), Clip ("Game") };
		Obj ("Creature").AddComponent<Animator> ().states = new[] { State ("Idle", 5, "Roar"), State ("Roar", 2, null, new Roar ()) };
	}

	static void Picker () {
		var levels = Add<Levels> ("Levels");
		Sound (levels.gameObject, "Click");
		levels.border = Add<RectTransform> ("Border");
		// Area 2 starts inactive. GameObject.Find only searches active objects, so clicks cannot
		// reach its buttons until it is turned on.
		levels.areas = new[] { Obj ("Area 1"), Obj ("Area 2", active: false) };
		Press ("Page 1", () => levels.SetArea (0));
		Press ("Page 2", () => levels.SetArea (1));
		levels.levelButtons = new Button [12];
		levels.levelTexts = new GameObject [12];
		levels.locks = new GameObject [12];
		for (int i = 0; i < 12; i++) {
			// Each pass copies the level number, so each lambda keeps its own. For example, i = 7
			// gives level 8, placed under areas[7 / 6], which is Area 2.
			int level = i + 1;
			var button = levels.levelButtons [i] = Press ("Level " + level, () => levels.GoLevel (level), levels.areas [i / 6]);
			levels.levelTexts [i] = Label ("Text " + level, level.ToString (), button.gameObject, false).gameObject;
			levels.locks [i] = Label ("Lock " + level, "LOCKED", button.gameObject, false).gameObject;
		}
	}

	static void Level (string map) {
		Obj (map, tag: "Respawn");
		var manager = Add<GameManager> ("Manager");
		var positions = manager.gameObject.AddComponent<GamePositions> ();
		Sound (manager.gameObject, "Click");
		manager.collectSound = Clip ("Collect");
		manager.bloodSound = Clip ("Blood");

		// The paths stand on the map's start points, and two coins beside each.
		Func<int, Vector3> spot = map == "Snow" ? positions.SnowPos : map == "Apocal" ? positions.ApocalPos : positions.CavePos;
		// spot picks Snow and Apocal by name, and any other map falls through to CavePos. The
		// seven path objects stand on points 0 to 6.
		for (int i = 0; i < 7; i++)
			Obj ("Path", tag: "Path").transform.position = spot (i);
		// There are fourteen inactive coins. A coin with i below 7 sits 4 units along +x from
		// spot(i); the rest sit 4 units along -x from spot(i % 7). For example, i = 9 goes to
		// spot(2) minus (4, 0, 0).
		positions.coins = Enumerable.Range (0, 14).Select (i => {
			var coin = Obj ("Coin", active: false, tag: "Collect");
			coin.transform.position = spot (i % 7) + new Vector3 (i < 7 ? 4 : -4, 0, 0);
			Sphere (coin, 1);
			return coin;
		}).ToList ();

		var player = Obj ("Player", tag: "Player");
		var script = player.AddComponent<Player> ();
		script.moveSpeed = 6;
		player.AddComponent<CharacterController> ().radius = 1;
		// Move lasts 0.4 s, is blended on Speed, and fires a PlayFootStep event every 0.1 s.
		player.AddComponent<Animator> ().states = new[] {
			new AnimatorState { name = "Move", length = 0.4f, blend = "Speed", events = new[] { (0.1f, "PlayFootStep", 0), (0.2f, "PlayFootStep", 0), (0.3f, "PlayFootStep", 0), (0.4f, "PlayFootStep", 0) } },
			Attack ("Attack0", "EnableAttack1"), Attack ("Attack1", "EnableAttack2"), State ("Roar"), State ("Die") };
		// This first source, which has no clip, is the one GetComponent<AudioSource> finds on the
		// player; the second is kept as footSounder.
		Sound (player, null);
		script.footSounder = Sound (player, null);
		script.footsteps = new[] { Clip ("Step") };
		script.attackSounds = new[] { Clip ("Attack 1"), Clip ("Attack 2") };
		script.dieSound = Clip ("Die");
		script.roarSound = Clip ("Roar");
		script.attack1 = Hit ("Hit 1", player);
		script.attack2 = Hit ("Hit 2", player);
		// TPCamera sets this child's position and rotation again in each LateUpdate.
		var camera = Obj ("Camera", player, tag: "MainCamera");
		camera.transform.localPosition = new Vector3 (0, 2, -6);
		camera.AddComponent<Camera> ();
		camera.AddComponent<TPCamera> ();

		manager.healthSlider = Add<Slider> ("Health");
		manager.healthSlider.value = 1;
		manager.coinSlider = Add<Slider> ("Coins");
		manager.peopleSlider = Add<Slider> ("People", active: false);
		manager.timeSlider = Add<Slider> ("Time", active: false);
		manager.timeSlider.value = 1;
		manager.missionText = Label ("Mission", "");
		manager.pausedPanel = Obj ("Paused", active: false);
		// Resume sits in the inactive Paused panel, so it is out of reach until the panel is
		// shown. Resume and Pause both call SetPaused.
		Press ("Resume", manager.SetPaused, manager.pausedPanel);
		var panel = manager.completedPanel = Obj ("Completed", active: false);
		manager.completeText = Label ("Complete", "", panel);
		// Stars, Next and More start inactive even once the Completed panel is shown, while Home
		// and Restart appear with the panel.
		manager.stars = Label ("Stars", "* * *", panel, false).gameObject;
		manager.moreNext = new[] { Press ("Next", manager.NextLevel, panel, false).gameObject, Press ("More", manager.MoreGames, panel, false).gameObject };
		Press ("Home", manager.GoLevels, panel);
		Press ("Restart", manager.RestartLevel, panel);
		manager.attack1Button = Press ("Attack1", null);
		manager.attack2Button = Press ("Attack2", null);
		Press ("Pause", manager.SetPaused);
		Obj ("Sprint").AddComponent<PlayerSprint> ();

		// The person is held by the manager and starts inactive, so GameObject.Find and the tag
		// lookups skip it and its children.
		var enemy = manager.enemy = Obj ("Person", active: false, tag: "Enemy");
		enemy.AddComponent<NavMeshAgent> ();
		enemy.AddComponent<Animator> ().states = new[] { State ("Idle"), State ("Walk"), State ("Run"), State ("Dead") };
		enemy.AddComponent<CapsuleCollider> ();
		var inner = Obj ("Inner", enemy);
		var activator = inner.AddComponent<EnemyActivator> ();
		Sound (inner, null);
		Sphere (inner, 8);
		activator.bodies = Enumerable.Range (0, 7).Select (i => Obj ("Body " + i, inner, false)).ToArray ();
		activator.ponnyTail = Obj ("Ponytail", inner, false);
		activator.hats = Enumerable.Range (0, 5).Select (i => Obj ("Hat " + i, inner, false)).ToArray ();
		activator.maleHelp = new[] { Clip ("Help Male") };
		activator.femaleHelp = new[] { Clip ("Help Female") };
		manager.blood = Obj ("Blood", active: false);
		manager.blood.AddComponent<DisableTimer> ();
	}

	/// <summary>An attack: its hit sphere on at 0.1 s and off at 0.4 s, over at 0.6 s.</summary>
	static AnimatorState Attack (string name, string hitEvent) => new AnimatorState {
		name = name, length = 0.6f, events = new[] { (0.1f, hitEvent, 1), (0.4f, hitEvent, 0) }, behaviours = new[] { new AttackOver () } };

	/// <summary>
	/// Each hit sphere is a child of the player, sits 1 up and 2 ahead, carries an Attacker, and
	/// starts disabled.
	/// </summary>
	static SphereCollider Hit (string name, GameObject player) {
		var g = Obj (name, player);
		g.transform.localPosition = new Vector3 (0, 1, 2);
		g.AddComponent<Attacker> ();
		var sphere = Sphere (g, 2);
		sphere.enabled = false;
		return sphere;
	}
}
