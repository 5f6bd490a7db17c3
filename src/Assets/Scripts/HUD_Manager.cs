/*
 * Singleton for the in-game weapon HUD. Start spawns an element for each equipped weapon into its
 * slot, and InActiveWeapon components add themselves to weapons. CalculateSlots, ChangeWeaponTo
 * and the text setters then keep that list and the labels in step with the ship. It also ends the
 * slowed weapon-selection mode and slides the HUD on and off screen.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class HUD_Manager : MonoBehaviour
{
    public static HUD_Manager instance;

    public bool selecting;
    public bool selectPause;

    public Transform returnSlot;
    public Transform[] weaponSlots;
    public List<InActiveWeapon> weapons;

    public SpriteRenderer activeButtonGraphic;

    public Text ammoText;
    public Text soulText;

    public Sprite innactiveSprite;
    public Sprite activeSprite;
    private Vector2 returnPos;

    public RectTransform HUD;

    private bool hidden = true;

    private void OnEnable()
    {
        // Saves the on-screen position that ToggleHide returns to.
        returnPos = HUD.anchoredPosition;
        instance = this;
    }

    void Start()
    {
        foreach (StatsHolder.weaponReference w in StatsHolder.instance.weaponRefs)
        {
            if (w.equipped)
            {
                AddWeapon(w.myHudElement, w.slot);
            }
        }

        HudPicker.instance.ChangeHud();
    }

    public void AddWeapon(GameObject weapon, int slot)
    {
        // The element is parented to this transform at the slot's world position, then shrunk to
        // 0.8.
        GameObject tmp = Instantiate(weapon, weaponSlots[slot].position, transform.rotation, transform);
        tmp.transform.localScale = new Vector2(0.8f, 0.8f);
    }

    public void SetAmmoText(int ammo, bool isActive)
    {
        if (isActive)
        {
            // Concatenating with string.Empty turns the number into text; an inactive weapon shows
            // a blank label.
            ammoText.text = ammo + string.Empty;
        }
        else
        { 
            ammoText.text = string.Empty;
        }
    }

    public void SetSoulText()
    {
        soulText.text = StatsHolder.instance.soulsBanked + string.Empty;
    }

    public void CalculateSlots()
    {
        // Only non-active weapons take slots, in list order: with A active and B and C inactive, B
        // gets slot 0 and C gets slot 1.
        int orderCounter = 0;
        foreach (InActiveWeapon w in weapons)
        {
            if (!w.active)
            {
                w.mySlot = weaponSlots[orderCounter];
                orderCounter += 1;
            }
        }
    }

    public void ChangeWeaponTo(string _name)
    {
        foreach (InActiveWeapon w in weapons)
        {
            Debug.Log(w.myName);
            if (w.myName == _name)
            {
                w.myGraphic.sprite = activeSprite;
            }
            else
            {
                w.myGraphic.sprite = innactiveSprite;
            }
        }
    }

    public void SetActiveWeaponGraphic(Sprite sprite)
    {
        activeButtonGraphic.sprite = sprite;
    }

    public void ExitWeaponSelection()
    {
        // Acts only when the selection was opened as a pause, restoring camera speed, zoom and
        // time scale 1.
        if (selectPause)
        {
            selecting=false;
            GameChanger.instance.camCont.flwSpeed = 10;
            ShipMain.instance.overrideTimeSheild = false;
            GameChanger.instance.SetCamSize(CamController.instance.defaultCamSize, 20);
            TimeManager.instance.targetTimeScale = 1;
        }
    }

    public void ToggleHide()
    { 
        // hidden starts true, so the first call shows the HUD; hiding moves it to anchored
        // position (0, 2000).
        if (hidden)
        {
            HUD.anchoredPosition = returnPos;
            hidden = false;
        } else
        {
            HUD.anchoredPosition = new Vector2(0, 2000);
            hidden = true;
        }
    }
}
