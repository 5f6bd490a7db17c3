/*
 * Starts a fresh game: wipes the save, marks it started and loads LoadingScreen.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class NewGame : MonoBehaviour
{
    public void Accept()
    {
        StatsHolder.instance.DeleteSave();
        StatsHolder.instance.started = true;
        SceneManager.LoadSceneAsync("LoadingScreen");
    }
}
