/*
 * These tests play the levels from the picker and check the mission set-up, winning, losing,
 * spawning, pausing and the end buttons. Each test starts from Open, which writes fresh saved
 * progress, so PlayerPrefs values begin as Open sets them. Outcomes are read from the completeText
 * of the GameManager, from the sliders named Health, Coins, People and Time, and from scene and
 * sound lines. Some cases change public GameManager fields, such as killTime and enemyToKill, to
 * reach an end quickly.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LevelTests : Game {
	[Fact]
	public void EachLevelSetsItsMissionDrainWaveAndStart () {
		// level, coins or kills, seconds, drain per 100 s, first enemies, start point
		int[,] levels = { { 1, 3, 50, 1, 20, 0 }, { 2, 10, 150, 1, 10, 3 }, { 3, 5, 50, 1, 15, 1 }, { 4, 15, 170, 2, 15, 2 },
			{ 5, 7, 50, 2, 15, 2 }, { 6, 20, 180, 2, 10, 2 }, { 7, 9, 50, 3, 15, 4 }, { 8, 25, 170, 3, 5, 1 },
			{ 9, 11, 50, 3, 10, 3 }, { 10, 30, 190, 3, 10, 6 }, { 11, 13, 50, 4, 10, 0 }, { 12, 35, 200, 4, 15, 4 } };
		for (int i = 0; i < 12; i++) {
			Open (levels [i, 0]);
			var at = Get<GamePositions> ("Manager");
			// Scene 2 uses the snow spots and scene 3 the apocalypse spots, and every other scene
			// falls back to the cave. By MenuTests, levels 3, 6, 9 and 12 load scene 4 and so use
			// the cave.
			var (spot, yaw) = Application.loadedLevel switch {
				2 => ((Func<int, Vector3>)at.SnowPos, (Func<int, float>)at.SnowDir),
				3 => (at.ApocalPos, at.ApocalDir),
				_ => (at.CavePos, at.CaveDir) };
			Assert.Equal (spot (levels [i, 5]), Player.position);
			Assert.Equal (yaw (levels [i, 5]), Player.eulerAngles.y, 1);
			// A limit of 50 seconds marks a coin level. Any other limit means a kill mission,
			// whose text wraps the count and the seconds in colour tags.
			bool collect = levels [i, 2] == 50;
			Assert.Contains (collect ? ">" + levels [i, 1] + " COINS<" : ">" + levels [i, 1] + " PEOPLE</color> IN <color=#ffff00ff>" + levels [i, 2] + "<",
				Get<Text> ("Mission").text);
			Assert.Equal (collect ? levels [i, 1] : 0, Tagged ("Collect").Length);
			Assert.Equal (levels [i, 4], Tagged ("Enemy").Length);
			Do ("wait 1");
			// For example, the row for level 4 has a drain of 2, so health after one second must
			// be 0.98, checked to three decimals.
			Assert.Equal (1 - levels [i, 3] / 100f, Get<Slider> ("Health").value, 3);
		}
		// The Mission panel is gone once four seconds have passed since the last level opened.
		Do ("wait 3");
		Assert.Null (Find ("Mission"));
	}

	[Fact]
	public void TheLastCoinWinsAndUnlocksTheNextLevelOnce () {
		Open (1, unlocked: 1);
		CollectAll ();
		// Level 1 has three coins, and each gives one Collect sound.
		Assert.Equal (3, lines.Count (l => l == "sound: Collect"));
		Assert.Equal (1, Get<Slider> ("Coins").value);
		Assert.Equal ("COMPLETE!", Manager.completeText.text);
		Assert.Contains ("sound: Roar", lines);
		Assert.Equal (2, PlayerPrefs.GetInt ("WyvernLock"));
		Do ("wait 3");
		Assert.NotNull (Find ("Stars"));
		Assert.NotNull (Find ("Next"));
		Do ("click Restart");
		CollectAll ();
		Assert.Equal ("COMPLETE!", Manager.completeText.text);
		// Replaying the won level and winning again leaves WyvernLock at 2, so a replay unlocks
		// nothing more.
		Assert.Equal (2, PlayerPrefs.GetInt ("WyvernLock"));
	}

	[Fact]
	public void KillingTheTargetWinsAndStopsTheClock () {
		Open (2);
		Assert.NotNull (Find ("Time"));
		for (int kill = 1; kill <= 10; kill++) {
			Kill ();
			// Each of the 10 kills adds a tenth to the People slider.
			Assert.Equal (kill / 10f, Get<Slider> ("People").value, 3);
		}
		Assert.Equal ("COMPLETE!", Manager.completeText.text);
		float clock = Get<Slider> ("Time").value;
		Do ("wait 1");
		// After the win, the Time slider holds still.
		Assert.Equal (clock, Get<Slider> ("Time").value);
	}

	[Fact]
	public void TheClockRunningOutLoses () {
		Open (2);
		Manager.killTime = 2;
		Do ("wait 4.5");
		Assert.Equal ("TIME'S UP!", Manager.completeText.text);
	}

	[Fact]
	public void HealthDrainsAKillRefillsItAndTheFirstEndStands () {
		Open (12);
		Get<Slider> ("Health").value = 0.2f;
		Kill ();
		// A kill refills health from 0.2 to at least 0.97.
		Assert.InRange (Get<Slider> ("Health").value, 0.97f, 1);
		Manager.killTime = 3;
		Player.position = new Vector3 (0, -24, 0);
		Get<CharacterController> ("Player").isGrounded = false;
		Do ("wait 0.2");
		// A fall that leaves the creature at y -24 and off the ground ends the level as DEAD
		// within 0.2 s.
		Assert.Equal ("DEAD!", Manager.completeText.text);
		Assert.Contains ("sound: Die", lines);
		var fallen = Player.position;
		Do ("wait 2.5");
		Assert.Null (Find ("Completed"));
		Do ("wait 4");
		Assert.NotNull (Find ("More"));
		// The clock ran out at killTime 3 during these waits, but the text stays DEAD, so the
		// first end is kept.
		Assert.Equal ("DEAD!", Manager.completeText.text);
		Assert.Equal (fallen, Player.position);
		Open (12);
		Get<Slider> ("Health").value = 0.02f;
		Do ("wait 1");
		// At level 12, one second of drain empties a health of 0.02 on its own.
		Assert.Equal ("DEAD!", Manager.completeText.text);
	}

	[Fact]
	public void PeopleSpawnUpToTheCapAndAreReused () {
		Open (1);
		var paths = Tagged ("Path").Select (p => p.transform.position).ToArray ();
		// Every person starts within 3 units of an object tagged Path.
		Assert.All (Tagged ("Enemy"), e => Assert.Contains (paths, p => (p - e.transform.position).magnitude < 3));
		Do ("wait 5.1");
		// Level 1 starts with 20 people, and one more has spawned by 5.1 s.
		Assert.Equal (21, Tagged ("Enemy").Length);
		Manager.maximumEnemyAlive = 21;
		Do ("wait 6");
		// With the cap raised to 21, no further person appears.
		Assert.Equal (21, Tagged ("Enemy").Length);
		var dead = Kill ();
		Do ("wait 2.5");
		Assert.False (dead.activeSelf);
		Do ("wait 3");
		Assert.True (dead.activeSelf);
		// The killed person is hidden after 2.5 s and active again 3 s later. Because the count is
		// still 21, the same object came back.
		Assert.Equal (21, Tagged ("Enemy").Length);
	}

	[Fact]
	public void PauseStopsTimeUntilResumed () {
		Open (1);
		Do ("click Pause");
		float health = Get<Slider> ("Health").value;
		Do ("wait 6");
		Assert.NotNull (Find ("Paused"));
		Assert.NotNull (Find ("Mission"));
		Assert.Equal (20, Tagged ("Enemy").Length);
		// While the game is paused, six seconds change nothing: the panels stay shown, no one
		// spawns and health holds.
		Assert.Equal (health, Get<Slider> ("Health").value);
		Do ("click Resume", "key Escape");
		// Resume unpauses, and the following Escape pauses again.
		Assert.Equal (0, Time.timeScale);
		Do ("key Escape", "wait 5");
		Assert.Null (Find ("Paused"));
		Assert.Null (Find ("Mission"));
	}

	[Fact]
	public void EndButtonsGoOnRestartGoHomeAndOpenTheMarket () {
		Open (3);
		CollectAll ();
		Do ("wait 3", "click Pause", "click Restart");
		// Restart reloads Level3, so it appears twice in the scene lines and the time scale is
		// back to 1.
		Assert.Equal (new[] { "scene: Level3", "scene: Level3" }, lines.Where (l => l.StartsWith ("scene: L")));
		Assert.Equal (1, Time.timeScale);
		CollectAll ();
		Do ("wait 3", "click Next");
		Assert.Equal (4, PlayerPrefs.GetInt ("WyvernLast"));
		// Next from level 3 saves 4 as the last level and loads scene 2, since 2 + (4 - 1) % 3 is
		// 2.
		Assert.Equal (2, Application.loadedLevel);
		Open (12);
		Manager.enemyToKill = 1;
		Kill ();
		Do ("wait 3", "click Next");
		// Level 12 has no next level, so Next loads scene 0.
		Assert.Equal (0, Application.loadedLevel);
		Open (5);
		Get<CharacterController> ("Player").isGrounded = false;
		Do ("wait 5", "click More", "click Home");
		Assert.Contains (lines, l => l.StartsWith ("url: market://search?q="));
		Assert.Equal (1, Application.loadedLevel);
	}
}
