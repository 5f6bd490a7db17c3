/*
 * Chapter-select buttons: each records the choice on StatsHolder and loads the LoadingScreen
 * scene, which reads it to pick the real scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class ChampButtons : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {

    }

    public void LoadChapter(int chapter)
    { 
        StatsHolder.instance.chapter = chapter;
        SceneManager.LoadSceneAsync("LoadingScreen");
    }

    public void LoadEndless()
    {
        StatsHolder.instance.loadEndless = true;
        SceneManager.LoadSceneAsync("LoadingScreen");
    }
}
