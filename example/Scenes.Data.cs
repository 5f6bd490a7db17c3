// The game's data, as the StatsHolder and AudioManager objects of the scene files hold it: weapons,
// upgrades and sounds, in plain tables.
using System.Linq;
using UnityEngine;
using UnityEngine.Audio;

public static partial class Scenes
{
    /// <summary>
    /// hasAmmo follows from ammo, so 0 (the claymore) means no ammo. explosionSize is double the
    /// size, so the default 0.3 gives 0.6. Every weapon level costs 100.
    /// </summary>
    static StatsHolder.weaponStats S(int ammo, float damage, float piercing = 1, float spread = 1, float range = 0.6f,
        float shotSpeed = 30, float knockback = 10, float timeStop = 0.03f, float rate = 0, float one = 0, float two = 0, float three = 0, float size = 0.3f) =>
        new StatsHolder.weaponStats
        {
            price = 100, hasAmmo = ammo > 0, maxAmmo = ammo, damage = damage, piercing = piercing, spread = spread, range = range,
            shotSpeed = shotSpeed, knockback = knockback, timeStop = timeStop, rateOfFire = rate, accuracy = 1,
            miscOne = one, miscTwo = two, miscThree = three,
            defaultSize = new Vector3(size, size, 1), explosionSize = new Vector3(size * 2, size * 2, 1), description = "",
        };

    // name, weapon class (ShipMain.AddWeaponScript's Type.GetType), stats for levels 0, 1, 2.
    static readonly (string name, string type, StatsHolder.weaponStats[] levels)[] Weapons =
    {
        ("standard", "ShipShotgun", new[] { S(10, 3), S(12, 4, piercing: 2), S(16, 5, piercing: 3) }),
        ("shotgun", "ShipShotgun", new[] { S(6, 2, spread: 5, range: 0.4f), S(8, 2.5f, spread: 6, range: 0.4f), S(10, 3, spread: 7, range: 0.5f) }),
        ("minigun", "ShipMinigun", new[] { S(60, 1, spread: 8, rate: 0.1f, one: 0.5f, size: 0.2f), S(90, 1.5f, spread: 7, rate: 0.08f, one: 0.4f, size: 0.2f), S(120, 2, spread: 6, rate: 0.06f, one: 0.3f, size: 0.2f) }),
        ("flamethrower", "ShipFlameThrower", new[] { S(30, 1), S(40, 1.5f), S(50, 2) }),
        ("grenadelauncher", "GrenadeLauncher", new[] { S(3, 10), S(4, 12), S(5, 15) }),
        ("claymore", "Claymore", new[] { S(0, 4, one: 1.5f, two: 20, three: 0.5f), S(0, 5, one: 1.8f, two: 25, three: 0.4f), S(0, 6, one: 2.1f, two: 30, three: 0.3f) }),
        ("kamikaze", "Kamikaze", new[] { S(2, 20), S(3, 25), S(4, 30) }),
    };

    // name, then (valueOne, valueTwo) for levels 0..3; valueTwo is a bar's width where BarScaler reads it.
    static readonly (string name, float[,] values)[] Upgrades =
    {
        ("damage", new float[,] { { 1, 0 }, { 1.25f, 0 }, { 1.5f, 0 }, { 2, 0 } }),                  // damage multiplier
        ("health", new float[,] { { 10, 300 }, { 14, 380 }, { 18, 460 }, { 24, 540 } }),             // max health, bar width
        ("fuel", new float[,] { { 2, 300 }, { 3, 380 }, { 4, 460 }, { 5, 540 } }),                   // seconds of fuel, bar width
        ("timesheild", new float[,] { { 2.5f, 1 }, { 3, 0.8f }, { 3.5f, 0.65f }, { 4, 0.5f } }),     // reach, fuel burnt a second
        ("escape", new float[,] { { 6, 0 }, { 8, 0 }, { 10, 0 }, { 12, 0 } }),                       // push per tap while gripped
        ("magnet", new float[,] { { 1, 0 }, { 1.5f, 0 }, { 2, 0 }, { 2.5f, 0 } }),                   // pick-up radius
        ("luck", new float[,] { { 80, 0 }, { 70, 0 }, { 60, 0 }, { 50, 0 } }),                       // a coin grows past a roll over this
        ("ammoDrop", new float[,] { { 85, 0 }, { 80, 0 }, { 75, 0 }, { 70, 0 } }),                   // drops on a roll (1..100) over this
        ("healthDrop", new float[,] { { 90, 0 }, { 86, 0 }, { 82, 0 }, { 78, 0 } }),
        ("soulDrop", new float[,] { { 0, 0 }, { 1, 0 }, { 2, 0 }, { 3, 0 } }),                       // extra souls an enemy drops
        ("ammoPotency", new float[,] { { 0.25f, 0 }, { 0.35f, 0 }, { 0.5f, 0 }, { 0.75f, 0 } }),     // share of max ammo refilled
        ("healthPotency", new float[,] { { 2, 0 }, { 3, 0 }, { 4, 0 }, { 5, 0 } }),                  // health refilled
    };

    public static StatsHolder Stats()
    {
        GameObject go = B.Obj("StatsHolder");
        // The HUD icons are assets: kept under the (DontDestroyOnLoad) holder, inactive.
        GameObject icons = B.Obj("Icons", go.transform);
        icons.SetActive(false);
        return go.Add<StatsHolder>(s =>
        {
            s.Arcade = Game.Arcade;
            s.betaBuild = Game.Beta;
            s.mixer = new AudioMixer { name = "Mixer" };
            // "standard" and "shotgun" share one weapon class and differ only in their stats.
            // length always equals the number of levels given.
            s.weaponRefs = Weapons.Select(w => new StatsHolder.weaponReference
            {
                name = w.name, type = w.type, unlocked = true, length = w.levels.Length, stats = w.levels,
                weaponSprite = B.Art(w.name), myHudElement = HudIcon(w.name, icons.transform),
            }).ToArray();
            // Level l costs 100 × (l + 1), so the four rows cost 100, 200, 300 and 400. Its text
            // reads like "damage 1" for level 0. length is the row count.
            s.upgrades = Upgrades.Select(u => new StatsHolder.upgradeReference
            {
                name = u.name, length = u.values.GetLength(0), myGraphic = B.Art(u.name),
                stats = Enumerable.Range(0, u.values.GetLength(0)).Select(l => new StatsHolder.upgradeStats
                { price = 100 * (l + 1), valueOne = u.values[l, 0], valueTwo = u.values[l, 1], nextText = u.name + " " + (l + 1) }).ToArray(),
            }).ToArray();
        });
    }

    // A weapon's HUD icon: a touchable circle (layer "hud") that switches to the weapon when clicked.
    static GameObject HudIcon(string weapon, Transform parent)
    {
        GameObject go = HudButton(weapon, parent);
        SpriteRenderer Sprite(string name) => B.Obj(name, go.transform).Add<SpriteRenderer>(r => r.sprite = B.Art(name));
        go.Add<InActiveWeapon>(w =>
        {
            w.myName = weapon;
            // The CircleCollider2D that HudButton added is the only one on the icon.
            w.myCollider = go.GetComponent<CircleCollider2D>();
            w.myGraphic = go.Add<SpriteRenderer>(r => r.sprite = B.Art("inactive"));
            w.CircleGraphic = Sprite("circle");
            w.WeaponGraphic = Sprite(weapon);
        });
        return go;
    }

    // A HUD button as Unity has it (a collider on layer "hud" that InputManager sends "clicked"), and a ClickButton doing the same.
    public static GameObject HudButton(string name, Transform parent, float x = 0, float y = 0, float radius = 0.6f)
    {
        GameObject go = B.Obj(name, parent, x, y);
        go.Add<HudClick>();
        go.layer = LayerMask.NameToLayer("hud");
        go.Add<CircleCollider2D>(c => { c.radius = radius; c.isTrigger = true; });
        return go;
    }

    static readonly string[] SoundNames =
    {
        "lilBlast", "dryfire", "screaming", "MiniGun", "spin", "TimeSlow", "FlameThrower", "shock", "grenadeLauncher",
        "drink", "death", "cock", "burst", "bigBlast", "ShotGun", "Ding", "Crunch", "blockShot",
    };
    /// <summary>
    /// Each name here must also be in SoundNames; a name found only here makes no sound loop.
    /// </summary>
    static readonly string[] LoopingSounds = { "screaming", "MiniGun", "spin", "TimeSlow", "FlameThrower" };

    /// <summary>
    /// One IsoSound per name, in SoundNames order.
    /// </summary>
    public static AudioManager Sounds() =>
        B.Obj("AudioManager").Add<AudioManager>(a => a.sounds = SoundNames
            .Select(n => new IsoSound { clip = B.Clip(n), loop = LoopingSounds.Contains(n) }).ToArray());
}

// A HUD button's `click`: what a touch on its collider does (its clone sends to itself, so no closure).
public class HudClick : ClickButton
{
    void Awake()
    {
        // Strips one "(Clone)" suffix so a clone keeps its source's name: "minigun(Clone)" becomes
        // "minigun".
        if (name.EndsWith("(Clone)")) name = name.Substring(0, name.Length - "(Clone)".Length);
        // SendMessage reaches every component on this object that has a "clicked" method. By
        // default Unity logs an error when none has one.
        onClick = _ => gameObject.SendMessage("clicked");
    }
}
