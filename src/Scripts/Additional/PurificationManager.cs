/*
 * Plays the chapter-end sequence as one coroutine. It records the next chapter, slows time under a
 * priority-10 override, fades the screen and the music, and hides the ship. It then shows the
 * banked souls and the buttons, with each step following a wait in real seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class PurificationManager : MonoBehaviour
{
    public static PurificationManager instance;

    public Animator deathScreen;
    public GameObject youDied;

    public GameObject soulsC;
    public Text soulsCollected;
    public GameObject buttons;
    void Awake()
    {
        instance = this;
    }

    public void CallPurify(float time)
    {
        StartCoroutine(Purify(time));
    }

    public IEnumerator Purify(float time)
    {
        StatsHolder.instance.chapterDisplay = true;
        StatsHolder.instance.chapter = GameChanger.instance.thisChapter + 1;
        ShipMain.instance.invinsible = true;

        // Priority 10 outranks the freeze frame's priority 5, so the slow motion at 0.2 holds
        // until EndTimeOverride(10) below.
        TimeManager.instance.StartTimeOverride(0.2f, 10);
        yield return new WaitForSecondsRealtime(time);

        deathScreen.SetTrigger("fadeOut");
        // Takes effect only once the override ends and TimeManager goes back to applying the
        // target.
        TimeManager.instance.targetTimeScale = 1;
        // Stops GameChanger from overwriting the fade-out volumes set below.
        GameChanger.instance.overrideMusicSwitcher = true;

        yield return new WaitForSecondsRealtime(5);
        MusicManager.instance.SetTrackFade(0.1f, 0.1f, 0.1f, 0.1f);
        // At a fade of 0.1, a track at full volume 1 takes 10 real seconds to reach silence.
        MusicManager.instance.SetTrackVolumes ( 0, 0, 0, 0);

        ShipMain.instance.gameObject.SetActive(false);
        TimeManager.instance.EndTimeOverride(10);
        youDied.SetActive(true);

        yield return new WaitForSecondsRealtime(2f);
        StatsHolder.instance.soulsBanked += 1000;
        soulsC.SetActive(true);

        soulsCollected.text = "> " + StatsHolder.instance.soulsBanked + " SOULS AVAILABLE";


        yield return new WaitForSecondsRealtime(2);

        buttons.SetActive(true);
        

    }

    public void NextChapter()
    {
        SceneManager.LoadScene("LoadingScreen");
    }
}
