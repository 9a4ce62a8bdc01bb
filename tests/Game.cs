using System.Collections.Generic;
using System.IO;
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
	protected static T Get<T> (string name) => GameObject.Find (name).GetComponent<T> ();
}
