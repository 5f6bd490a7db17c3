/*
 * A placeholder weapon that does nothing when enabled. After ReinableIn's delay it returns the
 * ship to its previous weapon, but only if it is still the active one.
 */
using System.Collections;
using UnityEngine;

public class Stunned : BaseWeapon
{
    public override void OnEnable()
    {
    }

    public override void ReinableIn(float time)
    {
        StopAllCoroutines();
        StartCoroutine(Reinable(time));
    }

    IEnumerator Reinable(float time)
    {
        yield return new WaitForSeconds(time);
        if (ShipMain.instance.activeWeapon == this) ShipMain.instance.SwitchWeapons(ShipMain.instance.prevWeapon.myName);
    }
}
