/*
 * Intermediate scene that reads StatsHolder flags in priority order and loads the target scene
 * asynchronously: a nonzero sceneOverride wins, then the loadEndless flag, then the chapter
 * number.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class LoadingScreen : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        // The override builds the name by concatenation, so 3 loads "Section3". Both it and
        // loadEndless are cleared, so a later pass falls back to the chapter.
        if (StatsHolder.instance.sceneOverride !=0)
        {
            SceneManager.LoadSceneAsync("Section" + StatsHolder.instance.sceneOverride);
            StatsHolder.instance.sceneOverride = 0;
        } else if (StatsHolder.instance.loadEndless)
        {
            SceneManager.LoadSceneAsync("Endless");
            StatsHolder.instance.loadEndless = false;
            return;
        }
        else
        {
            if (StatsHolder.instance.chapter == 1)
            {
                SceneManager.LoadSceneAsync("Section1");
            } else if (StatsHolder.instance.chapter == 2)
            {
                SceneManager.LoadSceneAsync("Section2");
            }
            else if (StatsHolder.instance.chapter == 3)
            {
                SceneManager.LoadSceneAsync("Section3");
            } else if (StatsHolder.instance.chapter == 4)
            {
                SceneManager.LoadSceneAsync("Section4");
            }
            else
            {
                // Any chapter outside 1 to 4, including 0, loads Endless.
                SceneManager.LoadSceneAsync("Endless");
            }
        }
    }
}
