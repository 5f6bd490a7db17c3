/*
 * Singleton that shows one HUD layout and applies the opacity setting. ChangeHud hides every
 * preset, shows the one matching StatsHolder.hudType, then calls SetOpacity, which sets the alpha
 * of the listed texts, images and registered sprites.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class HudPicker : MonoBehaviour
{
    public static HudPicker instance;

    public GameObject[] hudPresets;
    public Image[] images;
    public Text[] text;
    /// <summary>
    /// InActiveWeapon.Awake adds its sprites here.
    /// </summary>
    public List<SpriteRenderer> sprites = new List<SpriteRenderer>();

    void Awake()
    {
        instance = this;
    }

    public void ChangeHud()
    {
        string activePref = StatsHolder.instance.hudType;
        foreach (GameObject h in hudPresets)
        {
            h.SetActive(false);
        }
        Debug.Log(activePref);

        // Indexes 0 to 3 map to buttons, ambi, shuffle and cinematic; any other value leaves all
        // presets hidden.
        if (activePref == "buttons")
        {
            hudPresets[0].SetActive(true);
        }
        else if (activePref == "ambi")
        {
            hudPresets[1].SetActive(true);
        }
        else if (activePref == "shuffle")
        {
            hudPresets[2].SetActive(true);
        }
        else if (activePref == "cinematic")
        {
            hudPresets[3].SetActive(true);
        }

        SetOpacity();
    }

    public void SetOpacity()
    {
        float opa = StatsHolder.instance.hudOpacity;

        foreach (Text t in text)
        {
            // Only alpha changes; the existing colour channels are kept.
            t.color = new Color(t.color.r,t.color.g,t.color.b, opa);
        }

        foreach (Image i in images)
        {
            i.color = new Color(i.color.r,i.color.g,i.color.b, opa);
        }

        foreach (SpriteRenderer s in sprites)
        {
            s.color = new Color(s.color.r,s.color.g,s.color.b, opa);
        }
    }
}
