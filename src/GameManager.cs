/*
 * Runs one play session. On Awake it reads the chosen level number from PlayerPrefs and applies
 * that level's mission, spawn and timer settings. It also places the player and sets up the HUD
 * for either a coin hunt or a kill quota. Each frame it spawns pooled enemies up to a cap and
 * drains the health slider. The session ends on zero health, on falling below the map's height
 * threshold, when the timer runs out, or when the coin or kill goal is reached. Other scripts
 * report back through CollectCoin and KilledEnemy. Those calls move the sliders and can call
 * GameFinished, which acts only once per session and raises the stored unlock level on a win.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class GameManager : MonoBehaviour {
	/// <summary>
	/// Levels that share a map come three apart: 1, 4, 7 and 10 use the snow positions, 2, 5, 8 and
	/// 11 the Apocal ones, and 3, 6, 9 and 12 the Cave ones. Any other stored number matches no
	/// case. The inspector values then stay, the player is not moved and no coins are enabled.
	/// </summary>
	void SetLevel () {
		currentLevel = PlayerPrefs.GetInt ("WyvernLast");
		
		switch (currentLevel) {
		case 1:
			SetStats (Mode.Collect, 0, 50, 0.01f, 20, 30, 5f, 3, positions.SnowPos (0), positions.SnowDir (0));
			break;
		case 4:	
			SetStats (Mode.KillPeople, 15, 170, 0.02f, 15, 35, 3f, 0, positions.SnowPos (2), positions.SnowDir (2));
			break;
		case 7:
			SetStats (Mode.Collect, 0, 50, 0.03f, 15, 20, 5f, 9, positions.SnowPos (4), positions.SnowDir (4));
			break;
		case 10:
			SetStats (Mode.KillPeople, 30, 190, 0.03f, 10, 30, 5f, 0, positions.SnowPos (6), positions.SnowDir (6));
			break;

		case 2:
			SetStats (Mode.KillPeople, 10, 150, 0.01f, 10, 25, 4f, 0, positions.ApocalPos (3), positions.ApocalDir (3));
			break;
		case 5:		
			SetStats (Mode.Collect, 0, 50, 0.02f, 15, 25, 9f, 7, positions.ApocalPos (2), positions.ApocalDir (2));
			break;
		case 8:
			SetStats (Mode.KillPeople, 25, 170, 0.03f, 5, 30, 3f, 0, positions.ApocalPos (1), positions.ApocalDir (1));
			break;
		case 11:
			SetStats (Mode.Collect, 0, 50, 0.04f, 10, 20, 8f, 13, positions.ApocalPos (0), positions.ApocalDir (0));
			break;

		case 3:
			SetStats (Mode.Collect, 0, 50, 0.01f, 15, 25, 7f, 5, positions.CavePos (1), positions.CaveDir (1));
			break;
		case 6:
			SetStats (Mode.KillPeople, 20, 180, 0.02f, 10, 20, 5f, 0, positions.CavePos (2), positions.CaveDir (2));
			break;
		case 9:
			SetStats (Mode.Collect, 0, 50, 0.03f, 10, 20, 9f, 11, positions.CavePos (3), positions.CaveDir (3));
			break;
		case 12:
			SetStats (Mode.KillPeople, 35, 200, 0.04f, 15, 25, 4f, 0, positions.CavePos (4), positions.CaveDir (4));
			break;
		}
	}
	
	/// <summary>
	/// Overwrites the inspector-set tuning fields, then moves the player to pos and turns it to yaw
	/// degrees about the vertical axis. CoinCount is used only in Collect mode, and kill levels
	/// pass 0. Clearing the main camera's parent makes it a root object.
	/// </summary>
	void SetStats (Mode mod, int EnemyToKill, int KillTime, float HealthTimer, int FirstEnemyCount, int MaximumEnemyAlive, float TimeBetweenSpawns, int CoinCount, 
	               Vector3 pos, float yaw) {
		mode = mod;
		enemyToKill = EnemyToKill;
		killTime = KillTime;
		healthTimer = HealthTimer;
		firstEnemyCount = FirstEnemyCount;
		maximumEnemyAlive = MaximumEnemyAlive;
		timeBetweenSpawns = TimeBetweenSpawns;
		
		playerObject.transform.position = pos;
		playerObject.transform.eulerAngles = new Vector3 (0, yaw, 0);

		if (mod == GameManager.Mode.Collect)
			positions.EnableCoins (CoinCount);

		Camera.main.transform.parent = null;
	}
	
	#region START
	/// <summary>
	/// Order matters here. SetLevel must run before the coin count, because FindGameObjectsWithTag
	/// returns only active objects, so totalCoin equals the coins EnableCoins has just switched on.
	/// </summary>
	void Awake () {
		// Resets a pause carried over from a previous scene, since SetPaused can leave timeScale
		// at 0.
		Time.timeScale = 1;	
		
		playerObject = GameObject.FindWithTag ("Player");
		playerTransform = playerObject.transform;
		respawnHeight = RespawnHeight ();
		Player playerScript = playerObject.GetComponent <Player> ();
		attack1Button.onClick.AddListener (playerScript.Attack1);
		attack2Button.onClick.AddListener (playerScript.Attack2);

		sounder = GetComponent <AudioSource> ();
		positions = GetComponent <GamePositions> ();
		
		SetLevel ();
		
		if (this.mode == Mode.Collect) {
			totalCoin = GameObject.FindGameObjectsWithTag ("Collect").Length;		
			// Called with zero collected to reset the slider. If no coin object is active,
			// totalCoin is 0, the equality in SetCoinSlider holds at once and the level ends as
			// won.
			SetCoinSlider ();
			missionText.text = "FIND <color=#ffff00ff>" + totalCoin + " COINS</color> TO UNLOCK NEW LEVEL!\nKILL <color=#ff0000ff>PEOPLE</color> TO STAY ALIVE!";
		} 
		
		else {
			peopleSlider.gameObject.SetActive (true);
			timeSlider.gameObject.SetActive (true);
			
			missionText.text = "KILL <color=#ff0000ff>" + enemyToKill + " PEOPLE</color> IN <color=#ffff00ff>" + killTime + "</color> SECONDS!";
			// Started by name so that GameFinished can stop it with StopCoroutine on a win.
			StartCoroutine ("SetTimer");
			
			SetPeopleSlider ();
		}

		// The mission banner hides itself four seconds of scaled time later.
		Invoke ("DisableMissionText", 4);

		// Enemies spawn at these markers, so at least one Path-tagged object must exist before
		// CreateEnemy runs, or indexing paths fails.
		GameObject[] pathGO = GameObject.FindGameObjectsWithTag ("Path");
		paths = new Transform [pathGO.Length];
		for (int i = 0; i < pathGO.Length; i++) {
			paths [i] = pathGO [i].transform;
		}
		
		for (int enemy = 0; enemy < firstEnemyCount; enemy++) {
			CreateEnemy ();
		}
	}
	#endregion

	#region UPDATE
	/// <summary>
	/// The spawn timer advances only while fewer than maximumEnemyAlive enemies are counted as
	/// active, and it resets after each spawn. With timeBetweenSpawns 5, one enemy appears about
	/// every five seconds until the cap is reached.
	/// </summary>
	void Update () {
		if (gameFinished)
			return;
		
		if (maximumEnemyAlive > activeEnemy) {
			spawnTime += Time.deltaTime;
			if (spawnTime > timeBetweenSpawns) {
				this.CreateEnemy ();
				spawnTime = 0;
			}
		}	

		// Health falls by healthTimer per second, and KilledEnemy resets it to 1. With 0.02, a
		// full bar empties in 50 seconds without a kill.
		healthSlider.value -= healthTimer * Time.deltaTime;
		// Dropping below respawnHeight counts as death, so falling off the map ends the session.
		if (healthSlider.value <= 0 || playerTransform.position.y < respawnHeight) {
			GameFinished (false, "DEAD!");
		}

		if (Input.GetKeyDown (KeyCode.Escape))
			SetPaused ();
	}
	
	/// <summary>
	/// After a 2-second delay, moves the time slider down from nearly full to 0 in 0.2-second
	/// steps. With killTime 50, ticks is 249 and the loop runs 249 times, from 248 down to 0. Time
	/// is up after 2 + 49.8 = 51.8 seconds.
	/// </summary>
	IEnumerator SetTimer () {
		yield return new WaitForSeconds (2);
		
		int ticks = killTime * 5 - 1;
		for (int i = ticks - 1; i > -1; i--) {
			yield return new WaitForSeconds (0.2f);
			timeSlider.value = (float)i / ticks;
		}
		
		GameFinished (false, "TIME'S UP!");
	}

	/// <summary>
	/// A timeScale of 0 freezes Update's deltaTime-based health drain and spawn timer. It also
	/// stalls the WaitForSeconds steps of SetTimer.
	/// </summary>
	public void SetPaused () {
		paused = !paused;
		
		pausedPanel.SetActive (paused);
		Time.timeScale = (paused) ? 0 : 1;
	}

	/// <summary>
	/// The gameFinished flag makes the first result final. A later death, timeout or goal in the
	/// same session is ignored, and Update stops doing work.
	/// </summary>
	void GameFinished (bool win, string text) {
		if (gameFinished) return;
		gameFinished = true;
		
		playerObject.GetComponent <Player> ().GameFinished (win);
		
		completeText.text = text;
		if (win) {
			stars.SetActive (true);

			// The stored unlock level rises only when the player wins the highest level unlocked
			// so far. Replaying an earlier level leaves it unchanged.
			int lockLevel = PlayerPrefs.GetInt ("WyvernLock");
			if (lockLevel == currentLevel)
				PlayerPrefs.SetInt ("WyvernLock", lockLevel + 1);

			if (mode == Mode.KillPeople) {
				StopCoroutine ("SetTimer");
			}
		}
		
		// moreNext holds the win buttons at index 0 and the loss buttons at index 1.
		moreNext [(win ? 0 : 1)].SetActive (true);
		// The result panel opens after three seconds of scaled time, while the roar or death
		// animation started by Player.GameFinished plays.
		Invoke ("SetScreen", 3);
	}

	void SetScreen () {
		completedPanel.SetActive (true);
	}
	#endregion
	
	/// <summary>
	/// activeEnemy is counted up here and down in KilledEnemy, which keeps the spawn cap in Update
	/// accurate. The integer Random.Range excludes its upper bound, so each offset axis is -2, -1,
	/// 0 or 1.
	/// </summary>
	public void CreateEnemy () {
		activeEnemy++;
		
		GameObject enemyObject = GetPooledEnemy ();
		
		int pathInt = Random.Range (0, paths.Length);
		Vector3 randomOffset = new Vector3 (Random.Range (-2, 2), 0, Random.Range (-2, 2));
		enemyObject.transform.position = paths [pathInt].position + randomOffset;
		
		enemyObject.SetActive (true);
	}

	/// <summary>
	/// Returns the first inactive pooled enemy and instantiates a new one only when all are active.
	/// The pool therefore grows to the peak number alive and never shrinks.
	/// </summary>
	GameObject GetPooledEnemy () {		
		for (int i = 0; i < enemyPool.Count; i++) {
			if (!enemyPool [i].activeInHierarchy) {
				return enemyPool [i];
			}
		}
		
		GameObject go = (GameObject)Instantiate (enemy);
		enemyPool.Add (go);
		return go;
	}

	/// <summary>
	/// Uses the same pooling scheme as GetPooledEnemy, for blood effects. A blood object can be
	/// reused once it is inactive.
	/// </summary>
	GameObject GetPooledBlood () {		
		for (int i = 0; i < bloodPool.Count; i++) {
			if (!bloodPool [i].activeInHierarchy) {
				return bloodPool [i];
			}
		}
		
		GameObject go = (GameObject)Instantiate (blood);
		bloodPool.Add (go);
		return go;
	}

	/// <summary>
	/// The pickup sound plays in both modes, but only Collect mode counts coins toward the goal.
	/// </summary>
	public void CollectCoin () {
		sounder.PlayOneShot (collectSound);
		
		if (this.mode == Mode.Collect) {		
			collectedCoin++;		
			SetCoinSlider ();
		}
	}
	
	void SetCoinSlider () {
		coinSlider.value = (float)collectedCoin / totalCoin;

		if (collectedCoin == totalCoin) {
			GameFinished (true, "COMPLETE!");
		}		
	}

	/// <summary>
	/// Every kill restores full health and frees a spawn slot, but only KillPeople mode counts it
	/// toward the quota. The blood effect appears two units above the kill position.
	/// </summary>
	public void KilledEnemy (Vector3 pos) {
		sounder.PlayOneShot (bloodSound);
		
		GameObject bloodObject = GetPooledBlood ();
		
		bloodObject.transform.position = pos + bloodOffset;
		bloodObject.SetActive (true);

		activeEnemy--;
		healthSlider.value = 1;
		if (mode == Mode.KillPeople) {
			killedEnemy++;
			SetPeopleSlider ();	
		}
	}
	
	void SetPeopleSlider () {
		// With enemyToKill 10 and 3 kills, the slider reads 0.3. Reaching the exact quota wins.
		peopleSlider.value = (float)killedEnemy / enemyToKill;
		
		if (killedEnemy == enemyToKill) {
			GameFinished (true, "COMPLETE!");
		}
	}

	public void GoLevels () {
		sounder.Play ();
		Application.LoadLevel ("1Levels");	
	}

	public void RestartLevel () {
		sounder.Play ();
		Application.LoadLevel (Application.loadedLevel);
	}

	/// <summary>
	/// Level 12 returns to the main menu. Otherwise the next level number is stored and the next
	/// build index is loaded, wrapping from index 4 back to 2, so three consecutive scenes are
	/// cycled.
	/// </summary>
	public void NextLevel () {
		sounder.Play ();

		if (currentLevel == 12)
			Application.LoadLevel ("0Main");
		else {
			PlayerPrefs.SetInt ("WyvernLast", currentLevel + 1);

			int lev = Application.loadedLevel;
			Application.LoadLevel ((lev == 4) ? 2 : lev + 1);
		}
	}
	
	void DisableMissionText () {
		missionText.gameObject.SetActive (false);
	}

	public void MoreGames () {
		// Random.Range with integers excludes 33, so each of cases 0 to 32 is equally likely and
		// every call opens one store search.
		switch (Random.Range (0, 33)) {
		case 0:
			Application.OpenURL ("market://search?q=ixrono,demon,simulator,3D");
			break;
		case 1:
			Application.OpenURL ("market://search?q=ixrono,evil,watcher,simulation,3D");
			break;
		case 2:
			Application.OpenURL ("market://search?q=ixrono,golem,simulator,3D");	
			break;
		case 3:
			Application.OpenURL ("market://search?q=ixrono,oak,tree,simulation,3D");
			break;
		case 4:
			Application.OpenURL ("market://search?q=ixrono,spider,simulator,3D");
			break;
		case 5:
			Application.OpenURL ("market://search?q=ixrono,giant,rat,simulation,3D");
			break;
		case 6:
			Application.OpenURL ("market://search?q=ixrono,giant,viper,simulator,3D");
			break;
		case 7:
			Application.OpenURL ("market://search?q=ixrono,dire,wolf,simulation,3D");
			break;
		case 8:
			Application.OpenURL ("market://search?q=ixrono,dragonide,simulator,3D");
			break;
		case 9:
			Application.OpenURL ("market://search?q=ixrono,hydra,simulation,3D");
			break;
		case 10:
			Application.OpenURL ("market://search?q=ixrono,lizard,warrior,simulator,3D");
			break;
		case 11:
			Application.OpenURL ("market://search?q=ixrono,mountain,dragon,simulation,3D");
			break;
		case 12:
			Application.OpenURL ("market://search?q=ixrono,wyvern,simulator,3D");	
			break;
		case 13:
			Application.OpenURL ("market://search?q=ixrono,ghoul,simulation,3D");
			break;
		case 14:
			Application.OpenURL ("market://search?q=ixrono,mummy,simulator,3D");	
			break;
		case 15:
			Application.OpenURL ("market://search?q=ixrono,skeleton,knight,simulation,3D");
			break;
		case 16:
			Application.OpenURL ("market://search?q=ixrono,undead,simulator,3D");
			break;
		case 17:
			Application.OpenURL ("market://search?q=ixrono,vampire,simulation,3D");
			break;
		case 18:
			Application.OpenURL ("market://search?q=ixrono,cyclop,simulator,3D");
			break;
		case 19:
			Application.OpenURL ("market://search?q=ixrono,goblin,simulation,3D");
			break;
		case 20:
			Application.OpenURL ("market://search?q=ixrono,kobold,simulator,3D");
			break;
		case 21:
			Application.OpenURL ("market://search?q=ixrono,ogre,simulation,3D");
			break;
		case 22:
			Application.OpenURL ("market://search?q=ixrono,brutal,orc,simulator,3D");
			break;
		case 23:
			Application.OpenURL ("market://search?q=ixrono,troll,simulation,3D");
			break;
		case 24:
			Application.OpenURL ("market://search?q=ixrono,worm,simulator,3D");
			break;
		case 25:
			Application.OpenURL ("market://search?q=ixrono,raptor,dino,simulation,3D");
			break;
		case 26:
			Application.OpenURL ("market://search?q=ixrono,raptor,queen,simulator,3D");	
			break;
		case 27:
			Application.OpenURL ("market://search?q=ixrono,tripod,monster,simulation,3D");
			break;
		case 28:
			Application.OpenURL ("market://search?q=ixrono,chimera,simulator,3D");	
			break;
		case 29:
			Application.OpenURL ("market://search?q=ixrono,griffon,simulation,3D");
			break;
		case 30:
			Application.OpenURL ("market://search?q=ixrono,harpy,simulator,3D");	
			break;
		case 31:
			Application.OpenURL ("market://search?q=ixrono,manticore,simulation,3D");
			break;
		case 32:
			Application.OpenURL ("market://search?q=ixrono,werewolf,simulator,3D");	
			break;
		}
	}
	
	/// <summary>
	/// Picks the fall-death height from the name of the Respawn-tagged object. Unmatched names get
	/// -10.
	/// </summary>
	float RespawnHeight () {
		GameObject map = GameObject.FindGameObjectWithTag ("Respawn");
		switch (map.transform.name) {
		case "Apocal":		
			return 0;
		case "Cave":		
			return -25;
		case "Village":		
			return 0;
		default:		
			return -10;
		}
	}
	
	/// <summary>
	/// The Range attributes only limit the inspector sliders. SetStats overwrites these fields at
	/// runtime for levels 1 to 12.
	/// </summary>
	[Range (0,20)][Space (5)]
	public int firstEnemyCount = 5;
	[Range (0,10)]
	public float timeBetweenSpawns = 5;
	
	public enum Mode {Collect, KillPeople};
	public Mode mode;
	[Header ("MANAGER")]
	[Range (0,100)] public int enemyToKill;
	[Range (50,250)] public int killTime;
	[Range (0.01f, 0.05f)][Space (5)] public float healthTimer;
	[Range (0,50)] public int maximumEnemyAlive;

	/// <summary>
	/// Per-scene counters: kills toward the quota, enemies counted as alive for the spawn cap, and
	/// seconds since the last spawn.
	/// </summary>
	int killedEnemy;
	int activeEnemy;
	float spawnTime;
	
	[Header ("SLIDERS")][Space (5)]
	public Slider healthSlider;
	public Slider coinSlider, peopleSlider, timeSlider;
	
	int totalCoin, collectedCoin;
	
	[Header ("HUD OBJECTS")][Space (5)]
	public GameObject pausedPanel;
	public GameObject completedPanel, stars;
	public GameObject[] moreNext;
	public Text completeText, missionText;
	public Button attack1Button, attack2Button;
	/// <summary>
	/// paused toggles in SetPaused. gameFinished is set once by GameFinished and stops Update.
	/// </summary>
	bool paused, gameFinished;

	[Header ("SOUND")][Space (5)]
	public AudioClip collectSound;
	public AudioClip bloodSound;
	AudioSource sounder;
	
	[Header ("PREFABS")][Space (5)]
	public GameObject blood;	
	public GameObject enemy;
	Transform[] paths;

	int currentLevel;
	GameObject playerObject;
	GamePositions positions;
	
	Transform playerTransform;
	float respawnHeight;

	/// <summary>
	/// Object pools grown by GetPooledEnemy and GetPooledBlood.
	/// </summary>
	List <GameObject> enemyPool = new List <GameObject> ();
	List <GameObject> bloodPool = new List <GameObject> ();
	Vector3 bloodOffset = new Vector3 (0, 2, 0);
}
