/*
 * Keeps the player's progress and settings in one object that survives scene loads and is reached
 * through the static instance. Awake indexes weapons and upgrades by name, picks the save file
 * from the Arcade flag and loads it with LoadData; SaveData writes the same keys back when the
 * application pauses or quits. Progress keys go to the file named by statsTag, while the high
 * score and the audio, graphics and HUD settings always go to Stats.es3, so both modes share them.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Audio;

public class StatsHolder : MonoBehaviour
{
    public static StatsHolder instance;

    [System.Serializable]
    public class weaponStats
    {
        public int price;

        public bool hasAmmo;
        public int maxAmmo;

        public float range;
        public float rateOfFire;

        public float damage;
        public float piercing;

        public float accuracy;
        public float spread;

        public float shotSpeed;
        public float knockback;


        public float timeStop;

        public float miscOne;
        public float miscTwo;
        public float miscThree;

        public Vector3 defaultSize;
        public Vector3 explosionSize;
        public string description;

    }

    /// <summary>
    /// Holds one weapon's saved state. Its level, slot and equipped flag are loaded and saved under
    /// the weapon name plus "Level", "Slot" and "Equipped".
    /// </summary>
    [System.Serializable]
    public class weaponReference
    {
        public string name;
        public bool equipped;
        public bool unlocked;
        public int slot;
        public int level;
        public float length;
        public weaponStats[] stats;
        public string type;
        public GameObject weaponSelectorIcon;
        public GameObject myHudElement;
        public Sprite weaponSprite;
    }


    [System.Serializable]
    public class upgradeStats
    {
        public int price;
        public float valueOne;
        public float valueTwo;
        public float valueThree;
        public string nextText;
    }


    /// <summary>
    /// Holds one upgrade. GetUpgradeStat reads stats[level], so stats needs an entry for every
    /// level the upgrade can reach.
    /// </summary>
    [System.Serializable]
    public class upgradeReference
    {
        public string name;
        public int level;
        public int length;
        public Sprite myGraphic;
        public upgradeStats[] stats;
    }

    public Dictionary<string, weaponReference> weaponsDict = new Dictionary<string, weaponReference>();

    public weaponReference[] weaponRefs;


    public Dictionary<string, upgradeReference> upgradeDict = new Dictionary<string, upgradeReference>();

    public upgradeReference[] upgrades;

    public bool betaBuild;

    public int soulsBanked;

    /// <summary>
    /// statsTag is the save file name picked in Awake, either "Arcade.es3" or "SaveData.es3".
    /// </summary>
    public bool Arcade; public string statsTag;

    public int chapter;

    public int soulsToAdd;
    public bool chapterDisplay;

    public int curse;

    public int lowestPrice;

    public bool panic;

    public bool loadEndless;

    public bool completed;
    public bool started;

    public int sceneOverride;

    public int highScore;

    [Header("Sound Settings")]
    //Sound and oher settings
    public AudioMixer mixer;
    public float music;
    public float sfx;
    public float voice;
    public float musicDefault = -5;
    public float sfxDefault = -10;
    public float voiceDefault = -10;
    public string graphics;
    public string hudType;

    public float hudOpacity;

    

    void Awake()
    {
        for(int i =0; i < weaponRefs.Length; i++)
        {
            // Add throws on a repeated name, so weapon names and upgrade names must each be
            // unique.
            weaponsDict.Add(weaponRefs[i].name, weaponRefs[i]);
        }

        for (int i = 0; i < upgrades.Length; i++)
        {
            upgradeDict.Add(upgrades[i].name, upgrades[i]);
        }

        // The first instance is kept across scene loads, and any later copy destroys its own
        // GameObject.
        if (instance == null)
        {
            instance = this;
            DontDestroyOnLoad(this.gameObject);
        }

        else if (instance != this)
        {
            Destroy(gameObject);
        }


        if(Arcade)
        {
            statsTag = "Arcade.es3";
        }

        else
        {
            statsTag = "SaveData.es3";
        }

        LoadData(statsTag);

        // Applied after loading, so it replaces the saved souls value.
        if (betaBuild)
        {
            soulsBanked = 100000;
        }
    }

    private void Start()
    {
        UpdateAudioSettings();
    }

    public float GetUpgradeStat(string name, int value)
    {
        // An unknown name throws KeyNotFoundException.
        upgradeReference refer = upgradeDict[name];
        
            // A value of 1, 2 or 3 picks the matching field of the current level's entry, and any
            // other value returns 0. At level 0 it reads stats[0].
            if(value == 1)
            {
            return refer.stats[refer.level].valueOne;
            }

            if (value == 2)
            {
            return refer.stats[refer.level].valueTwo;
            }

        if (value == 3)
        {
            return refer.stats[refer.level].valueThree;
        }
        return 0;
    }

    public void DeleteSave()
    {
        // Only the story file is deleted. When statsTag names that file, the reload then fills
        // every progress field from its default.
        ES3.DeleteFile("SaveData.es3");
        LoadData(statsTag);
    }
    private void OnApplicationPause() 
    {
        // Progress is saved first and the arcade file is then deleted, so arcade progress is not
        // kept on disk.
        SaveData(statsTag);
    if(Arcade == true)
        {
            ES3.DeleteFile("Arcade.es3");
        }
    }

    private void OnApplicationQuit()
    {
        SaveData(statsTag);
        if (Arcade == true)
        {
            ES3.DeleteFile("Arcade.es3");
        }
    }

    public void LoadData(string tag)
    {
        // Each load falls back to its default when the key is missing, so a new save starts at
        // chapter 1 with a lowestPrice of 25.
        chapter = ES3.Load("chapter", tag, 1);

        completed = ES3.Load("completed", tag, false);
        started = ES3.Load("started", tag, false);

        chapterDisplay = ES3.Load("chapterDisplay", tag, true);

        soulsBanked = ES3.Load("soulsBanked", tag, 0);

        lowestPrice = ES3.Load("lowestPrice", tag, 25);

        // The key is "Curse" with a capital C both here and in SaveData, and the two must match.
        curse = ES3.Load("Curse", tag, 0);

        highScore = ES3.Load("highScore", "Stats.es3", 0);


        foreach (weaponReference wr in weaponRefs)
        {
            // The "standard" weapon starts at level 1 and equipped, while every other weapon
            // starts at level 0 and unequipped. All weapons start in slot 0.
            if(wr.name == "standard")
            {
                wr.level = ES3.Load(wr.name + "Level", tag, 1);
                wr.equipped = ES3.Load(wr.name + "Equipped", tag, true);
            }

            else
            {
                wr.level = ES3.Load(wr.name + "Level", tag, 0);
                wr.equipped = ES3.Load(wr.name + "Equipped", tag, false);
            }
            wr.slot = ES3.Load(wr.name + "Slot", tag, 0);
        }

        foreach (upgradeReference up in upgrades)
        {
            up.level = ES3.Load(up.name + "Level", tag, 0);
        }

        music = ES3.Load("music", "Stats.es3", musicDefault);
        sfx = ES3.Load("sfx", "Stats.es3", sfxDefault);
        voice = ES3.Load("voice", "Stats.es3", voiceDefault);

        // A missing graphics key is written as "high" and then read back, so the setting exists in
        // Stats.es3 from the first run. hudType does the same with "buttons".
        if(ES3.KeyExists("graphics", "Stats.es3"))
        { graphics = ES3.Load<string>("graphics", "Stats.es3"); }
        else
        {
            ES3.Save<string>("graphics", "high", "Stats.es3");
            graphics = ES3.Load<string>("graphics", "Stats.es3");
        }

        if (ES3.KeyExists("hudType", "Stats.es3"))
        { hudType = ES3.Load<string>("hudType", "Stats.es3"); }
        else
        {
            ES3.Save<string>("hudType", "buttons", "Stats.es3");
            hudType = ES3.Load<string>("hudType", "Stats.es3");
        }

        hudOpacity = ES3.Load<float>("hudOpacity", "Stats.es3", 1);

        // A stored opacity of 0 or less is replaced with 1.
        if (hudOpacity <= 0)
        {

            hudOpacity = 1;

        }

        UpdateAudioSettings();
    }

    /// <summary>
    /// Keys and files must match LoadData exactly, or the saved value is never read back.
    /// </summary>
    void SaveData(string tag)
    {
        ES3.Save<int>("chapter", chapter, tag);
        ES3.Save<bool>("completed", completed, tag);
        ES3.Save<bool>("started", started, tag);
        ES3.Save<bool>("chapterDisplay", chapterDisplay, tag);

        ES3.Save<int>("lowestPrice", lowestPrice, tag);

        ES3.Save<int>("soulsBanked", soulsBanked, tag);

        ES3.Save<int>("Curse", curse, tag);

        ES3.Save<int>("highScore", highScore, "Stats.es3");

        foreach (weaponReference wr in weaponRefs)
        {
            ES3.Save(wr.name + "Level", wr.level, tag);
            ES3.Save(wr.name + "Slot", wr.slot, tag);
            ES3.Save(wr.name + "Equipped", wr.equipped, tag);
        }

        foreach (upgradeReference up in upgrades)
        {
            ES3.Save(up.name + "Level", up.level, tag);
        }

        SaveSettings();
    }

    public void SaveSettings()
    {
        ES3.Save<float>("music", music, "Stats.es3");
        ES3.Save<float>("sfx", sfx, "Stats.es3");
        ES3.Save<float>("voice", voice, "Stats.es3");
        ES3.Save<string>("graphics", graphics, "Stats.es3");
        ES3.Save<string>("hudType", hudType, "Stats.es3");
        ES3.Save<float>("hudOpacity", hudOpacity, "Stats.es3");
    }

    public void UpdateAudioSettings()
    {
        mixer.SetFloat("music", music);
        mixer.SetFloat("sfx", sfx);
        mixer.SetFloat("voice", voice);

        // An exact -20 is sent to the mixer as -200 instead, and other values pass through
        // unchanged.
        if (music == -20)
        {
            mixer.SetFloat("music", -200);
        }

        if (sfx == -20)
        {
            mixer.SetFloat("sfx", -200);
        }

        if (voice == -20)
        {
            mixer.SetFloat("voice", -200);
        }
    }
}
