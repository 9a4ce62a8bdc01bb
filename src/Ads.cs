/*
 * Plays menu or game music chosen by scene index, and shows an interstitial ad every three
 * minutes. The first instance becomes the static obje, survives scene loads and starts the ad
 * loop. Show replaces the old ad and starts a coroutine that shows the new one once it has loaded.
 */
using System.Collections;
using System.Collections.Generic;
using GoogleMobileAds.Api;
using UnityEngine;

public class Ads : MonoBehaviour
{

    public static Ads obje = null;
    public string caPub = "ca-app-pub-0000000000000000/0000000000";

    private void Awake()
    {
        // Only the first instance registers. Any later copy is destroyed, so only one ad loop and
        // music source run.
        if (obje == null)
        {
            obje = this;
            DontDestroyOnLoad(this);
            StartCoroutine("ShowAds");
        }
        else if (this != obje)
        {
            Destroy(gameObject);
        }
    }

    private InterstitialAd reklamObjesi;
    public AudioSource sound;
    public AudioClip[] sounds;

    /// <summary>
    /// Scenes 0 and 1 use sounds[0] and all others use sounds[1]. The name check lets the current
    /// track keep playing across scenes of the same group.
    /// </summary>
    void OnLevelWasLoaded(int level)
    {
        if (level < 2)
        {
            if (sound.clip.name != "Menu")
            {
                sound.clip = sounds[0];
                sound.Play();
            }
        }
        else
        {
            if (sound.clip.name != "Game")
            {
                sound.clip = sounds[1];
                sound.Play();
            }
        }
    }

    IEnumerator ShowAds()
    {
        while (true)
        {
            yield return new WaitForSeconds(180.0f);
            Show();
        }
    }
    public void Show()
    {
        // One ad and one poll at a time: the previous ones are released first.
        StopCoroutine("ReklamiGoster");
        if (reklamObjesi != null)
            reklamObjesi.Destroy();
        reklamObjesi = new InterstitialAd(caPub);
        AdRequest istek = new AdRequest.Builder().Build();
        reklamObjesi.LoadAd(istek);
        StartCoroutine("ReklamiGoster");
    }

    IEnumerator ReklamiGoster()
    {
        // Polls once per frame until the load completes.
        while (!reklamObjesi.IsLoaded())
            yield return null;
        reklamObjesi.Show();
    }


}
