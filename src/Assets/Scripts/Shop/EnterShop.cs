/*
 * Opening the shop switches cameras, restores normal time, takes control of the music and fades
 * every track to silence.
 */
using UnityEngine;

public class EnterShop : MonoBehaviour
{
    public void OpenShop()
    {
        CamSwitcher.instance.SwitchCams();
        TimeManager.instance.targetTimeScale = 1;
        GameChanger.instance.overrideMusicSwitcher = true;
        MusicManager.instance.SetTrackFade(.3f, .3f, .3f, .3f);
        MusicManager.instance.SetTrackVolumes(0, 0, 0, 0);
    }
}
