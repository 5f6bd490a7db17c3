/*
 * Settings screen singleton that moves values between StatsHolder and the UI. On enable it loads
 * stored values into the sliders and toggles. The Default methods only reset the controls, while
 * the Apply methods read the controls back, store them on StatsHolder and refresh audio,
 * post-processing or the HUD. Graphics and HUD choices are held as strings, and the Set and Get
 * methods convert between those strings and the toggles.
 */
using UnityEngine;
using UnityEngine.UI;

public class SettingsManager : MonoBehaviour
{
    public static SettingsManager instance;

    public Slider musicSlider, sfxSlider, voiceSlider;
    public Toggle high, medium, low, veryLow, buttons, ambi, shuffle;
    public Slider opacitySlider;
    public GameObject[] panels;

    public string graphics;
    public string hud;
    public float hudOpacity;

    public GameObject sparks;

    private void Awake()
    {
        instance = this;
    }

    private void OnEnable()
    {
        SetSettings();
        // The screen always opens on the first panel, so at least three panels are needed.
        panels[0].SetActive(true);
        panels[1].SetActive(false);
        panels[2].SetActive(false);
    }

    public void SetSettings()
    {
        musicSlider.value = StatsHolder.instance.music;
        sfxSlider.value = StatsHolder.instance.sfx;
        voiceSlider.value = StatsHolder.instance.voice;

        graphics = StatsHolder.instance.graphics;
        hud = StatsHolder.instance.hudType;
        opacitySlider.value = StatsHolder.instance.hudOpacity;
        SetGraphics();
        SetHud();
    }

    public void DefaultMusic()
    {
        // Only the sliders change; nothing is stored until ApplySound.
        musicSlider.value= StatsHolder.instance.musicDefault;
        sfxSlider.value = StatsHolder.instance.sfxDefault;
        voiceSlider.value = StatsHolder.instance.voiceDefault;
    }

    public void DefaultGraphics()
    {
        graphics = "high";
        SetGraphics();
    }

    public void DefaultHud()
    {
        hud = "buttons";
        opacitySlider.value = 0.5f;
        SetHud();
    }

    public void ApplySound()
    {
        // Turning sparks off and on again restarts the effect on every apply.
        sparks.SetActive(false);
        sparks.SetActive(true);
        StatsHolder.instance.music = musicSlider.value;
        StatsHolder.instance.sfx = sfxSlider.value;
        StatsHolder.instance.voice = voiceSlider.value;
        StatsHolder.instance.UpdateAudioSettings();
    }

    public void ApplyGraphics()
    {
        sparks.SetActive(false);
        sparks.SetActive(true);
        GetGraphics();
        StatsHolder.instance.graphics = graphics;

        // Unity objects compare false when absent, so a scene without the manager skips the
        // refresh.
        if (PostProcessingManager.instance)
        {
            PostProcessingManager.instance.SetEffects();
        }
    }

    public void ApplyHud()
    {
        sparks.SetActive(false);
        sparks.SetActive(true);
        GetHud();
        StatsHolder.instance.hudType = hud;
        StatsHolder.instance.hudOpacity = hudOpacity;

        if (HudPicker.instance)
        {
            HudPicker.instance.ChangeHud();
        }
    }

    public void GetGraphics()
    {
        // The checks run in order, so if several toggles are on the last one wins, and with none
        // on the previous value stays.
        if (high.isOn)
        {
            graphics = "high";
        }
        if (medium.isOn)
        {
            graphics = "medium";
        }
        if (low.isOn)
        {
            graphics = "low";
        }
        if (veryLow.isOn)
        {
            graphics = "verylow";
        }
    }

    public void SetGraphics()
    {
        // An unknown string turns on no toggle.
        if (graphics == "high")
        {
            high.isOn = true;
        }
        if (graphics == "medium")
        {
            medium.isOn = true;
        }
        if (graphics == "low")
        {
            low.isOn = true;
        }
        if (graphics == "verylow")
        {
            veryLow.isOn = true;
        }
    }

    public void GetHud()
    { 
        if (buttons.isOn)
        {
            hud = "buttons";
        }
        if (ambi.isOn)
        {
            hud = "ambi";
        }
        if (shuffle.isOn)
        {
            hud = "shuffle";
        }

        // Opacity is read here, so ApplyHud stores the slider value along with the style.
        hudOpacity = opacitySlider.value;
    }

    public void SetHud()
    { 
        if(hud == "buttons")
        {
            buttons.isOn = true;
        }
        if (hud=="ambi")
        {
            ambi.isOn = true;
        }
        if (hud=="shuffle")
        {
            shuffle.isOn = true;
        }
    }

    public void Exit()
    {
        this.gameObject.SetActive(false);
    }

    public void SetPanel(GameObject activePanel)
    {
        // Hides every listed panel, then shows the chosen one, so only it stays visible among
        // them.
        foreach(GameObject p in panels)
        {
            p.SetActive(false);
        }
        activePanel.SetActive(true);
    }
}
