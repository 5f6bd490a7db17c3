/*
 * Drives a camera glitch shader. StartGlitch enables it for a set time, and overlapping glitches
 * share a counter so the shader turns off only when the last one ends. StartGameBreak runs a
 * glitch that speeds up, then freezes time, shows the error screen and quits the application.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GlitchManager : MonoBehaviour
{
    public static GlitchManager instance;

    public MobileGlitchCameraShader glitch;
    public GameObject errorScreen;
    int glitches; //glitches still running, the game break's among them
    void Awake()
    {
        instance = this;
    }

    public void StartGlitch(float time, float intensity)
    {
        // A higher intensity gives smaller values; for example, an intensity of 0.8 sets both to
        // 0.2.
        glitch.GlitchInterval = 1 - intensity;
        glitch.GlitchRate = 1 - intensity;

        StartCoroutine(Glitch(time));
    }


    IEnumerator Glitch(float time)
    {
        glitches++;
        glitch.enabled = true;
        yield return new WaitForSecondsRealtime(time);
        if (--glitches == 0) glitch.enabled = false;   
    }

    public void StartGameBreak()
    {
        StartCoroutine(GameBreak());
    }

    IEnumerator GameBreak()
    {
        glitch.GlitchInterval = 1;
        glitch.GlitchRate = 1;

        glitches++;
        glitch.enabled = true;

        // Each wait is 0.8 times the previous one, so the 50 waits add up to about 5 real seconds
        // (1 / 0.2).
        for(int i = 0; i < 50; i++)
        {
            yield return new WaitForSecondsRealtime(glitch.GlitchInterval);
            glitch.GlitchInterval = glitch.GlitchInterval * 0.8f;
            glitch.GlitchRate = glitch.GlitchRate * 0.8f;

        }

        Time.timeScale = 0;
        GameChanger.instance.paused = true;
        yield return new WaitForSecondsRealtime(1);


        glitch.GlitchInterval = 1.5f;
        glitch.GlitchRate = 0.9f;


        errorScreen.SetActive(true);
        yield return new WaitForSecondsRealtime(3);

        glitch.GlitchInterval = 0.05f;
        glitch.GlitchRate = 0.05f;

        yield return new WaitForSecondsRealtime(1);
        Application.Quit();
    }
}
