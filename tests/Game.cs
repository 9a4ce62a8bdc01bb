using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

/// <summary>Runs the game as the example does, on saved progress of its own, and keeps the output lines.</summary>
public abstract class Game {
	protected readonly List<string> lines = new List<string> ();

	protected void Start (params string[] prefs) {
		PlayerPrefs.path = Path.GetTempFileName ();
		File.WriteAllLines (PlayerPrefs.path, prefs);
		Restart ();
	}

	/// <summary>The next run, on the same saved progress.</summary>
	protected void Restart () {
		Ads.obje = null;
		Engine.Output = lines.Add;
		Engine.Start (Scenes.All);
	}

	protected static void Do (params string[] commands) {
		foreach (var c in commands) Commands.Run (c);
	}

	/// <summary>Chooses the level in the picker.</summary>
	protected void Open (int level, int unlocked = 12) {
		Start ("WyvernLock=" + unlocked);
		Do ("click Play", "click Page " + (level > 6 ? 2 : 1), "click Level " + level);
	}

	protected static GameObject Find (string name) => GameObject.Find (name);
	protected static GameObject[] Tagged (string tag) => GameObject.FindGameObjectsWithTag (tag);
	protected static Transform Player => Find ("Player").transform;
	protected static GameManager Manager => Get<GameManager> ("Manager");

	/// <summary>Walks the creature onto each coin.</summary>
	protected static void CollectAll () {
		foreach (var coin in Tagged ("Collect")) {
			Player.position = coin.transform.position;
			Do ("wait 0.1");
		}
	}

	/// <summary>Takes the creature away from the crowd, puts a living person in its first bite, and bites.</summary>
	protected static GameObject Kill () {
		Player.position = new Vector3 (1000, 50, 1000);
		var person = Tagged ("Enemy").First (p => p.GetComponent<CapsuleCollider> ().enabled);
		person.transform.position = Find ("Hit 1").transform.position;
		Do ("click Attack1", "wait 0.6");
		return person;
	}
	protected static T Get<T> (string name) => GameObject.Find (name).GetComponent<T> ();
}
