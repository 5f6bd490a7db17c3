/*
 * Sequences the final fight through six forms, alternating between the marionette and the large
 * demon and calling their colour-change methods on the later switches. Each switch also resizes
 * the camera and the battle bounds and drops three health pickups. Start can fast-forward to a
 * chosen form, and a blackout disables both bosses and silences the boss music.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FinalBossManager : MonoBehaviour
{
    public static FinalBossManager instance;
    /// <summary>
    /// Current form, from 1 to 6; only NextForm advances it.
    /// </summary>
    private int form = 1;
    public int startForm;
    public FB_ScreenFade screen;

    public GameObject bigDemon;
    public FinalBoss demonScript;

    public GameObject marionet; 
    public MarionetScript marionetScript; 

    /// <summary>
    /// The singleton is set in Awake so that MarionetScript.Start and other Start methods can reach
    /// it.
    /// </summary>
    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        marionet.SetActive(true);
        CamController.instance.defaultCamSize = 10;
        GameChanger.instance.SetCamSize(CamController.instance.defaultCamSize, 3);
        GameChanger.instance.SetBattleBounds(40f, 40f);
        StartCoroutine(FastForward());
    }
    // Update is called once per frame
    void Update()
    {



        // This runs every frame while the screen is blacked out, so both bosses stay hidden and
        // the music targets stay at zero.
        if (DeathManager.instance.blackedOut)
        {

            marionet.SetActive(false);
            bigDemon.SetActive(false);
            FinalBossMusicManager.instance.SetTrackVolumes(0, 0, 0, 0, 0);
        }

        
    }

    public void NextForm()
    {

        SpawnHealth();
        SpawnHealth();
        SpawnHealth();

        // Odd forms leave the marionette for the demon (camera 12, bounds 50 by 24). Even forms
        // bring the marionette back at (0, 25) with camera 10 and bounds 40 by 40. At form 6 no
        // branch matches, so further calls only drop health.
        if (form == 1)
        {

            CamController.instance.defaultCamSize = 12;
            GameChanger.instance.SetCamSize(CamController.instance.defaultCamSize, 3);
            GameChanger.instance.SetBattleBounds(50f, 24f);

            marionet.SetActive(false);
            bigDemon.SetActive(true);
            form = 2;
            Debug.Log("called");

        }
        else if (form == 2)
        {
            CamController.instance.defaultCamSize = 10;
            GameChanger.instance.SetCamSize(CamController.instance.defaultCamSize, 3);
            GameChanger.instance.SetBattleBounds(40f, 40f);

            marionetScript.TurnRed();
            marionet.transform.position = new Vector2(0, 25);
            marionet.SetActive(true);
            bigDemon.SetActive(false);
            form = 3;
        }
        else if (form == 3)
        {
            CamController.instance.defaultCamSize = 12;
            GameChanger.instance.SetCamSize(CamController.instance.defaultCamSize, 3);
            GameChanger.instance.SetBattleBounds(50f, 24f);

            demonScript.TurnRed();
            marionet.SetActive(false);
            bigDemon.SetActive(true);
            form = 4;
        }
        else if (form == 4)
        {
            CamController.instance.defaultCamSize = 10;
            GameChanger.instance.SetCamSize(CamController.instance.defaultCamSize, 3);
            GameChanger.instance.SetBattleBounds(40f, 40f);
            marionetScript.TurnWhite();
            marionet.transform.position = new Vector2(0, 25);
            marionet.SetActive(true);
            bigDemon.SetActive(false);
            form = 5;
        }
        else if (form == 5)
        {
            CamController.instance.defaultCamSize = 12;
            GameChanger.instance.SetCamSize(CamController.instance.defaultCamSize, 3);
            GameChanger.instance.SetBattleBounds(50f, 24f);

            demonScript.TurnWhite();
            marionet.SetActive(false);
            bigDemon.SetActive(true);
            form = 6;
        }

    }

    public IEnumerator FastForward()
    {
        // Calls NextForm startForm − 1 times, 0.1 s apart. A startForm of 3 steps 1→2→3, while 1
        // or less does nothing.
        for (int i = 0; i < startForm -1; i++)
        {
            yield return new WaitForSeconds(0.1f);
            NextForm();
        }


    }


    public void SpawnHealth()
    {
        // The integer overload is used, so the tilt is a whole number of degrees from −40 to 39.
        float zRot = Random.Range(-40, 40);
        GameObject healthDrop = PoolManager.instance.pools["health"].GetObject(transform.position, Quaternion.Euler(new Vector3(0, 0, zRot)));
    }
}
