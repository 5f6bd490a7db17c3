/*
 * Runs the death sequence as a real-time coroutine. After three seconds it fades the screen, sets
 * the target time scale back to 1, takes over the music and silences it. Arcade runs then delete
 * and reload the arcade save and show the arcade screen. Other runs show the death texts in steps,
 * adjust the curse by the wave reached, and reveal the buttons. resetScene reloads the active
 * scene by name.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class DeathManager : MonoBehaviour
{
    public static DeathManager instance;


    public Animator deathScreen;
    public GameObject youDied, soulsC;
    public Text soulsCollected;
    public GameObject buttons;

    public bool blackedOut;

    public GameObject arcadeScreen;

    private void Awake()
    {
        instance = this;
    }

    public void CallDeath()
    {
        StartCoroutine(Death());
    }

    public IEnumerator Death()
    {
        yield return new WaitForSecondsRealtime(3);

        deathScreen.SetTrigger("fadeOut");
        TimeManager.instance.targetTimeScale = 1;

        GameChanger.instance.overrideMusicSwitcher = true;

        MusicManager.instance.SetTrackFade(0.3f, 0.3f, 0.3f, 0.3f);
        MusicManager.instance.SetTrackVolumes(0, 0, 0, 0);

        //arcade has a diffferent restart loop
        if (StatsHolder.instance.Arcade == true)
        {
            // The arcade save file is deleted with Easy Save before StatsHolder loads from that
            // same file name.
            ES3.DeleteFile("Arcade.es3");
            StatsHolder.instance.LoadData("Arcade.es3");

            yield return new WaitForSecondsRealtime(3);
            arcadeScreen.SetActive(true);
        }
        else
        {
            yield return new WaitForSecondsRealtime(1);

            youDied.SetActive(true);
            yield return new WaitForSecondsRealtime(2);

            //change curse levels, can go up to 5, down to 0              
            if (EventController.instance.waveNumber > 4) //if player lasted past wave 4+1 = wasnt finished 
            {
                StatsHolder.instance.curse = Mathf.Clamp(StatsHolder.instance.curse + 2, 0, 100);
            }
            else if (EventController.instance.waveNumber < 4) //if player died before reaching wave 4 no need
            {
                StatsHolder.instance.curse = Mathf.Clamp(StatsHolder.instance.curse - 2, 0, 100);
            }
            // blackedOut is set only on the non-arcade path.
            blackedOut = true;

            soulsC.SetActive(true);
            soulsCollected.text = "> " + StatsHolder.instance.soulsBanked.ToString() + " SOULS AVAILABLE";
            yield return new WaitForSecondsRealtime(2);
            buttons.SetActive(true);
        }

    }

    public void resetScene()
    {
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }

}
