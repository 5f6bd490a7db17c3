/*
 * HUD weapon button: on Awake it registers its sprites with HudPicker for opacity and itself with
 * HUD_Manager's list, and a click asks the ship to switch to the weapon named myName.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class InActiveWeapon : MonoBehaviour
{
    public string myName;

    public bool active;
    public HUD_Manager h_m;

    public Transform returnSlot;
    public Transform mySlot;

    public CircleCollider2D myCollider;
    public SpriteRenderer myGraphic;

    public SpriteRenderer CircleGraphic; 
    public SpriteRenderer WeaponGraphic;

    public void Awake()
    {
        // HudPicker.instance and HUD_Manager.instance must already be set when this runs.
        HudPicker.instance.sprites.Add(CircleGraphic);
        HudPicker.instance.sprites.Add(WeaponGraphic);
        HUD_Manager.instance.weapons.Add(this);
    }

    private void clicked()
    {
        ShipMain.instance.SwitchWeapons(myName);
    }

    void StopSlowdown()
    {
        HUD_Manager.instance.ExitWeaponSelection();
    }
}
