/*
 * Click handler that cycles the ship's weapons in the direction set by forward.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class CycleButton : MonoBehaviour
{
    public bool forward;
    private void clicked()
    {
        ShipMain.instance.CycleWeapons(forward);
    }
}
