/*
 * Drives the level-select screen. It locks the buttons above the stored unlock level and switches
 * between two areas of buttons. It also stores the chosen level before loading the scene for its
 * map.
 */
using UnityEngine;
using UnityEngine.UI;

public class Levels : MonoBehaviour {	
	void Start () {
		Time.timeScale = 1;
		
		levelLock = PlayerPrefs.GetInt ("WyvernLock");

		// Button i shows level i + 1 and is usable only when WyvernLock is at least i + 1. With a
		// stored 4, the first four buttons unlock.
		for (int i = 0; i < 12; i++) {
			if (levelLock < i + 1) {
				levelButtons [i].interactable = false;
				locks [i].SetActive (true);
			} else {
				levelTexts [i].SetActive (true);	
			}
		}

		// Opens on the second area once a level above 6 is unlocked.
		if (levelLock > 6)
			SetAreaLast (1);
		else
			SetAreaLast (0);

		sounder = GetComponent <AudioSource> ();
		
	}

	void Update () {
		if (Input.GetKeyDown (KeyCode.Escape)) {
			Application.LoadLevel ("0Main");
		}
	}

	public void SetArea (int i) {
		if (i == activeArea) return;

		sounder.Play ();
		SetAreaLast (i);
	}

	void SetAreaLast (int i) {
		// areas[activeArea] is hidden before the new one is shown. At Start activeArea is 0, so
		// picking area 0 hides it and shows it again.
		border.anchoredPosition = new Vector2 ((i == 0) ? -200 : 200, 75);
		
		areas [activeArea].SetActive (false);
		areas [i].SetActive (true);
		
		activeArea = i;
	}

	public void GoLevel (int i) {
		sounder.Play ();
		
		PlayerPrefs.SetInt ("WyvernLast", i);
		
		int current = 1;
		// Level numbers map to three scenes by remainder. Levels 1, 4, 7 and 10 load Level1, 2, 5,
		// 8 and 11 load Level2, and 3, 6, 9 and 12 load Level3.
		if (i == 2 || i == 5 || i == 8 || i == 11) {
			current = 2;
		} else if (i == 3 || i == 6 || i == 9 || i == 12) {
			current = 3;
		}
		
		Application.LoadLevel ("Level" + current);
	}

	AudioSource sounder;
	
	int levelLock;
	public RectTransform border;
	int activeArea;
	public GameObject[] areas;

	public Button[] levelButtons;
	public GameObject[] levelTexts;
	public GameObject[] locks;
}
