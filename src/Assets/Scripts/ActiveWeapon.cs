/*
 * Toggles weapon-selection mode from a HUD click; the selecting flag on HUD_Manager decides
 * whether the mode is entered or left.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class ActiveWeapon : MonoBehaviour
{
    public HUD_Manager h_m;

    private void clicked()
    {
        // Slots are reassigned before either branch so that inactive weapons sit in consecutive
        // slots.
        h_m.CalculateSlots();
        if (!h_m.selecting)
        {
            // On entering, the camera follows the ship quickly and zooms to 80% of the default
            // size while time drops to 0.05.
            GameChanger.instance.camCont.target = GameChanger.instance.camCont.ship;
            GameChanger.instance.camCont.flwSpeed = 50;
            GameChanger.instance.sm.overrideTimeSheild = true;
            GameChanger.instance.SetCamSize(CamController.instance.defaultCamSize * 0.8f, 20);
            TimeManager.instance.targetTimeScale = 0.05f;
            h_m.selectPause = true;
            h_m.selecting = true;
        }
        else
        {
            GameChanger.instance.camCont.flwSpeed = 10;
            GameChanger.instance.SetCamSize(CamController.instance.defaultCamSize, 20);
            TimeManager.instance.targetTimeScale = 1;
            h_m.selectPause = false;
            h_m.selecting = false;
        }
    }
}
