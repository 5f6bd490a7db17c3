/*
 * Drives the title cinematic and main menu: holding the mouse skips the cinematic, and the menu
 * buttons play the zoom animation, manage the save-started flag and load the LoadingScreen scene.
 * Once EndCinematic clears cinematic, skipping stops and ZoomToScreen starts working.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class OpeningScene : MonoBehaviour
{
    public GameObject newGameWarning;
    public GameObject continueButton;
    public Animator zoomAnim;
    AsyncOperation aso;

    public AudioSource music;
    public AudioSource stinger;
    public GameObject skiptext;
    private float skipCounter;
    private bool cinematic = true;

    public GameObject arcadeScreen;

    public void Start()
    {
        // Time.timeScale carries across scene loads, so it is reset here for the deltaTime-based
        // skip timer.
        Time.timeScale = 1;
    }

    public void Update()
    {
        if (Input.GetMouseButton(0) && !zoomAnim.GetBool("skip") && cinematic)
        {
            // The counter grows by scaled seconds while the button is held; past 0.75 s the
            // animator's skip flag is set.
            skipCounter += 1 * Time.deltaTime;
            if (skipCounter > 0.75f)
            {
                zoomAnim.SetBool("skip",true);
                skiptext.SetActive(false);
                return;
            } else
            {
                skiptext.SetActive(true);
            }
        }

        if (Input.GetMouseButtonUp(0))
        {
            // Releasing the button resets the count, so a skip needs one continuous hold.
            skipCounter = 0;
        }
    }

    public void EndCinematic()
    {
        cinematic = false;
    }

    public void NewGame()
    {
        CloseWarning();
        zoomAnim.SetTrigger("zoom");
        stinger.Play();
        music.Stop();
        StatsHolder.instance.DeleteSave();
        StatsHolder.instance.started = true;
    }

    public void Continue()
    {
        zoomAnim.SetTrigger("zoom");
        stinger.Play();
        music.Stop();
    }

    public void StartLoad()
    {
        StatsHolder.instance.chapterDisplay = true;
        LoadNewScene("LoadingScreen");
    }

    public void LoadNewScene(string newScene)
    {
        StatsHolder.instance.chapterDisplay = true;
        aso = SceneManager.LoadSceneAsync(newScene);
    }

    public void OpenWarning()
    {
        // With no save started, the warning is bypassed and a new game begins at once.
        if (StatsHolder.instance.started)
        {
            newGameWarning.SetActive(true);
        }
        else
        {
            
            NewGame();
        }
    }

    public void CloseWarning()
    {
        newGameWarning.SetActive(false);
    }

    public void ZoomToScreen()
    {
        if (!cinematic)
        {
            zoomAnim.SetTrigger("zoom");
        }
    }

    public void EnterMachine()
    {
        arcadeScreen.SetActive(true);
        this.gameObject.SetActive(false);
    }
    public void Exit()
    {
        Application.Quit();
    }
}
