/*
 * These tests start the game from its first scene and cover saved progress, the main menu, sound,
 * ads and music, the level picker, level loading and the camera image effects. Start writes a new
 * temporary prefs file each time, but the lines list is never cleared, so later checks in a test
 * also see earlier output. Menu actions go through Do as clicks, key presses and waits, and the
 * results are read from PlayerPrefs, Application.loadedLevel, AudioListener.volume and the output
 * lines.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests : Game {
	[Fact]
	public void FirstLaunchSavesProgressThatLasts () {
		Start ();
		// On first launch the prefs file is written with WyvernLock 1 and WyvernLast 0, and that
		// is its whole content.
		Assert.Equal (new[] { "WyvernLock=1", "WyvernLast=0" }, File.ReadAllLines (PlayerPrefs.path));
		PlayerPrefs.SetInt ("WyvernLock", 3);
		Restart ();
		Assert.Equal (3, PlayerPrefs.GetInt ("WyvernLock"));
	}

	[Fact]
	public void PlayClicksThenOpensThePicker () {
		Start ();
		Do ("click Play");
		Assert.Equal (new[] { "sound: Click", "scene: 1Levels" }, lines.TakeLast (2));
	}

	[Fact]
	public void SoundMutesAndUnmutesInEveryScene () {
		Start ();
		Do ("click Sound");
		Assert.Equal (0, AudioListener.volume);
		Assert.NotNull (Find ("SoundX"));
		Do ("click Sound");
		Assert.Equal (1, AudioListener.volume);
		Assert.Null (Find ("SoundX"));
		Do ("click Sound", "click Play", "key Escape", "wait 0.1");
		// The muted state survives going to the picker and back to the menu.
		Assert.Equal (0, AudioListener.volume);
		Assert.NotNull (Find ("SoundX"));
	}

	[Fact]
	public void MoreOpensTheMarketAndExitQuits () {
		Start ();
		Do ("click More", "click Exit");
		Assert.StartsWith ("url: market://search?q=pub:", lines [^2]);
		Assert.Equal ("quit", lines [^1]);
		Assert.True (Engine.quit);
	}

	[Fact]
	public void TheCreatureRoarsEveryFewSeconds () {
		Start ();
		Do ("wait 14");
		// Fourteen seconds give exactly two roars.
		Assert.Equal (2, lines.Count (l => l == "sound: Roar"));
	}

	[Fact]
	public void OneAdsObjectPlaysTheMusicAndShowsAds () {
		Start ();
		Do ("wait 179");
		Assert.DoesNotContain ("ad: shown", lines);
		Do ("wait 182");
		// No ad shows in the first 179 seconds, and two have shown by 361 seconds.
		Assert.Equal (2, lines.Count (l => l == "ad: shown"));
		Do ("click Play", "key Escape", "wait 0.1");
		// Leaving the menu and coming back still leaves a single live Ads object.
		Assert.Single (Engine.Live<Ads> ());
		Do ("click Play", "click Level 1");
		// Returning to the menu does not start the menu music again.
		Assert.Equal (new[] { "sound: Menu", "sound: Game" }, lines.Where (l => l == "sound: Menu" || l == "sound: Game"));
		Start ("WyvernLock=2");
		// Because lines keeps the earlier output, this looks at everything after the first game
		// music, and that includes the new run.
		Assert.Contains ("ad: shown", lines.SkipWhile (l => l != "sound: Game"));
	}

	[Fact]
	public void ThePickerLocksLevelsAndSwitchesPages () {
		Start ("WyvernLock=8");
		Do ("click Play");
		Assert.NotNull (Find ("Area 2"));
		// With 8 unlocked, the picker opens on page 2, where level 8 is.
		Assert.Null (Find ("Area 1"));
		Assert.False (Get<Button> ("Level 9").interactable);
		Assert.NotNull (Find ("Lock 9"));
		Assert.NotNull (Find ("Text 8"));
		Assert.Null (Find ("Lock 8"));
		int count = lines.Count;
		Do ("click Page 2", "click Level 9");
		// Clicking the page already shown or a locked level writes no line at all, not even a
		// click sound.
		Assert.Equal (count, lines.Count);
		Do ("click Page 1");
		Assert.Equal ("sound: Click", lines.Last ());
		Assert.NotNull (Find ("Area 1"));
		Do ("key Escape");
		Assert.Equal (0, Application.loadedLevel);
	}

	[Fact]
	public void EachLevelOpensItsMap () {
		for (int level = 1; level <= 12; level++) {
			Open (level);
			Assert.Equal (level, PlayerPrefs.GetInt ("WyvernLast"));
			// Levels repeat three maps: for example, level 5 loads scene 2 + 4 % 3, which is 3.
			Assert.Equal (2 + (level - 1) % 3, Application.loadedLevel);
		}
	}

	[Fact]
	public void ImageEffectsDrawTheFrameThroughTheirMaterials () {
		Start ();
		var camera = new GameObject ("Camera") { tag = "MainCamera" };
		camera.AddComponent<Camera> ();
		var effects = new ImageEffectBase[] { camera.AddComponent<SepiaToneEffect> (), camera.AddComponent<TwirlEffect> (), camera.AddComponent<VortexEffect> () };
		foreach (var e in effects) e.shader = new Shader ();
		Engine.Step ();
		var drawn = Engine.frame;
		Assert.Equal (new Vector2 (0.4f, 0.4f), drawn.material.values ["radius"]);
		Assert.Equal (new Vector2 (0.3f, 0.3f), drawn.source.material.values ["radius"]);
		// Each effect blits into the next, so walking source from the final frame meets the
		// materials of vortex, twirl and sepia in turn.
		for (int i = 2; i >= 0; i--, drawn = drawn.source) Assert.Same (effects [i].shader, drawn.material.shader);
		Assert.Equal (50f, Engine.frame.material.values ["angle"]);
		Assert.Equal (new Vector2 (0.5f, 0.5f), Engine.frame.material.values ["center"]);
	}
}
