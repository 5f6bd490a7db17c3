/*
 * At scene start this pauses play and holds music control, shows the chapter title once when
 * flagged, fades in from black, then unpauses and starts the next wave. Real-time waits keep the
 * timing independent of time scale.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ChapterStartup : MonoBehaviour
{
    public int thisChapter;
    public Animator blackScreen;
    public GameObject chapterTitle, subtitle;

    public bool finalBoss;
    private void Start()
    {
        StartCoroutine(WaitForFade());



    }
    
    public IEnumerator WaitForFade()
    {
        GameChanger.instance.overrideMusicSwitcher = true;
        GameChanger.instance.paused = true;

        // The title is skipped in Arcade mode; clearing the flag stops it from showing again until
        // something sets it.
        if (StatsHolder.instance.chapterDisplay == true && !StatsHolder.instance.Arcade)
        {
            StatsHolder.instance.chapterDisplay = false;
            yield return new WaitForSecondsRealtime(0.5f);
            chapterTitle.SetActive(true);
            subtitle.SetActive(true);
            yield return new WaitForSecondsRealtime(6.5f);
            // On the final boss the music override stays on after the intro.
            if (!finalBoss)
			{
                GameChanger.instance.overrideMusicSwitcher = false;

            }

            blackScreen.SetTrigger("fadeIn");
            yield return new WaitForSecondsRealtime(1.5f);
            chapterTitle.SetActive(false);
            subtitle.SetActive(false);
        }
        else
        {
            if (!finalBoss)
            {
                GameChanger.instance.overrideMusicSwitcher = false;

            }

            blackScreen.SetTrigger("fadeIn");
            yield return new WaitForSecondsRealtime(1.5f);
        }

        GameChanger.instance.paused = false;
        // SkipToNextWave starts the wave at the current waveNumber and then increments it.
        EventController.instance.SkipToNextWave();

    }


}
