/*
 * Resumes play by flagging the chapter display and loading the LoadingScreen scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Continue : MonoBehaviour
{
    public void ContinueButton()
    {
        StatsHolder.instance.chapterDisplay = true;
        SceneManager.LoadSceneAsync("LoadingScreen");
    }
}
