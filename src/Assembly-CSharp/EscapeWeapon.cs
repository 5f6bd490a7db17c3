/*
 * Controls the ship while enemies grip it. On enable it sets the gripped and danger flags and
 * slows time. Each frame it drags the ship toward gripPoint and applies grip damage through
 * ShipMain. Each click pushes the ship toward the cursor with a force that grows by escapePower
 * per click. When gripCounter reaches zero it switches back to the previous weapon, and OnDisable
 * clears the flags.
 */
using UnityEngine;

public class EscapeWeapon : BaseWeapon
{
    public float escapeForce;
    private float escapePower;
    private float distance;

    public override void OnEnable()
    {
        escapePower = StatsHolder.instance.GetUpgradeStat("escape", 1);
        if (HUD_Manager.instance.selectPause) HUD_Manager.instance.selectPause = false;
        ShipMain.instance.inDanger = true;
        AudioManager.instance.Play("shock");
        AudioManager.instance.Play("screaming");
        TimeManager.instance.StartTimeOverride(0.3f, TimeManager.TimeOverrideAllowance.grappled);
        // The force restarts at zero each time the ship is gripped.
        escapeForce = 0f;
        ShipMain.instance.gripped = true;
    }

    private void OnDisable()
    {
        AudioManager.instance.StopPlaying("screaming");
        TimeManager.instance.EndTimeOverride(TimeManager.TimeOverrideAllowance.grappled);
        GameChanger.instance.SetCamSize(CamController.instance.defaultCamSize, 5f);
        ShipMain.instance.gripped = false;
        ShipMain.instance.inDanger = false;
    }

    public override void OnIdle()
    {
        ShipMain.instance.GrippedActions();
        // The pull speeds up with total grip: a gripCounter of 3 gives (6 + 6) = 12 units per
        // second.
        float moveAt = (6 + (ShipMain.instance.gripCounter * 2)) * Time.deltaTime;
        transform.position = Vector3.MoveTowards(transform.position, ShipMain.instance.gripPoint, moveAt);
        // Release happens only when the summed grip is exactly zero, as CalculateEnemyCloseness
        // rebuilds it each frame from extraGrip and the on-screen enemies.
        if (ShipMain.instance.gripCounter == 0)
        {
            SetVelocity(5f);
            ShipMain.instance.SwitchWeapons(ShipMain.instance.prevWeapon.myName);
        }
    }

    public override void GoodClick(Vector3 cursor)
    {
        rotateToMouse(cursor);
        // With escapePower 2, successive clicks give speeds 2, 4, 6 and so on.
        escapeForce += escapePower;
        SetVelocity(escapeForce);
    }
}
