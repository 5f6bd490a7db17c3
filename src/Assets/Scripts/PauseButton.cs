/*
 * Singleton pause control: clicked pauses once, flagging GameChanger, starting a time override to
 * 0 and showing the pause menu; Unpause reverses each step.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class PauseButton : MonoBehaviour
{
    public static PauseButton instance;
    public bool paused;
    public GameObject pauseMenu;

    void OnEnable()
    {
        instance = this;
    }

    public void clicked()
    {
        Debug.Log(paused);
        // A second click while paused does nothing.
        if (!paused)
        {
            paused = true;
            GameChanger.instance.paused = true;
            TimeManager.instance.StartTimeOverride(0, 100);
            pauseMenu.SetActive(true);
        }
    }

    public void Unpause()
    {
        paused = false;
        GameChanger.instance.paused = false;
        TimeManager.instance.EndTimeOverride(100);
        pauseMenu.SetActive(false);
    }
}
