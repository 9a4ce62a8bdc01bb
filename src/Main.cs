/*
 * Runs the main menu. It seeds the save keys on first launch, toggles global sound, and shows an
 * ad once progress is past the first level.
 */
using UnityEngine;

public class Main : MonoBehaviour {
	void Start () {
		// A missing WyvernLock means first launch. It is set to 1 so that the first level is
		// unlocked.
		if (!PlayerPrefs.HasKey ("WyvernLock")) {
			PlayerPrefs.SetInt ("WyvernLock", 1);
			PlayerPrefs.SetInt ("WyvernLast", 0);
		}
		
		sounder = GetComponent <AudioSource> ();
		
		SetSoundIcon ();
		
		int lockLevel = PlayerPrefs.GetInt ("WyvernLock");
		if (lockLevel > 1)
			GameObject.Find ("Ads").GetComponent <Ads> ().Show ();

	}
	
	AudioSource sounder;
	public AudioClip roar;
	
	public void GoLevels () {
		sounder.Play ();
		Application.LoadLevel ("1Levels");
	}
	
	public void ExitGame () {
		Application.Quit ();
	}
	
	public void MoreGames () {
		Application.OpenURL ("market://search?q=pub:ixrono");
	}
	
	public void WolfRoar () {
		sounder.PlayOneShot (roar);
	}
	
	public GameObject soundX;
	
	public void ChangeSound () {
		// Any nonzero volume becomes 0, and exactly 0 becomes 1. The soundX icon shows while sound
		// is muted.
		AudioListener.volume = (AudioListener.volume == 0) ? 1 : 0;
		SetSoundIcon ();
	}
	
	void SetSoundIcon () {
		soundX.SetActive (AudioListener.volume == 0);
	}

}
