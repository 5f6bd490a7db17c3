/*
 * Plays the arena scenes end to end through the test harness. Play builds a fresh world from the
 * given save keys, enters a scene and lets time run. Each test then taps, clicks or deals damage
 * as a player would, and asserts on the game's singletons: ship, HUD, time scale, fuel, health and
 * waves. Play and Ship are public so PlayRulesTests can reuse them through a static import, and
 * WeaponTests.Dummy supplies a still target. Ship re-reads the singleton on every use, so it
 * follows the ship of whichever scene was entered last.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The arena's play as a player drives it.
public class PlayJobsTests
{
    // A fresh world whose save holds these keys, in this scene; `wave` waits for the first wave.
    public static void Play(string scene, bool wave = true, params (string key, object value)[] save)
    {
        World.Fresh(false, "SaveData.es3", save);
        World.Enter(scene);
        // With wave set, the wait is 9 seconds, which the first test shows is enough for wave 1 to
        // have begun. Without it only 1 second passes, so the scene is loaded but its first wave
        // is still ahead.
        Game.Wait(wave ? 9 : 1);
    }

    public static ShipMain Ship => ShipMain.instance;
    /// <summary>
    /// Taps at a point in world units, with z left at 0.
    /// </summary>
    static void Tap(float x, float y) => World.Tap(new Vector3(x, y));

    [Fact]
    public void EveryClassicWaveIsInAChapterAndTheRunGoesWaveByWave()
    {
        // Loads each chapter in turn and reads its wave list while that scene is live. SelectMany
        // drains each inner sequence before moving on to the next scene, and ToHashSet forces the
        // whole pass. Section1 comes last, so everything after this runs in Section1.
        var types = new[] { "Section4", "Section3", "Section2", "Section1" }.SelectMany(s =>
        {
            Play(s, wave: false);
            return Scenes.Built.WaveManager.waves.Select(w => w.GetType().Name);
        }).ToHashSet();
        // Superset passes when each listed wave class sits in at least one chapter; extra classes
        // found in chapters do not fail it.
        Assert.Superset(new[] { "ChargerToTheSide", "ChaserToTheSide", "CreeperParty", "MixedParty", "MultiPurposeWave", "RunnerCorridor",
            "RunnerParty", "RunnerToTheSide", "SawParty", "SheilderWave", "TickCreeperParty", "TickParty" }.ToHashSet(), types);

        WaveManager wm = Scenes.Built.WaveManager;
        // The planned run ends with the boss, and the waves before it number between minLength and
        // maxLength + 1.
        Assert.Equal("boss", wm.thisRun.Last().myWave.type);
        Assert.InRange(wm.thisRun.Count - 1, wm.minLength, wm.maxLength + 1);
        // Play with wave: false waited 1 second, and 9 more bring wave 1.
        Game.Wait(9);
        Assert.Equal(1, EventController.instance.waveNumber);
        // A precision of 1 compares to one decimal place. Here the right wall sits at half the
        // arena width and the camera at its default size.
        Assert.Equal(GameChanger.instance.width / 2, GameChanger.instance.rightWall.position.x, 1);
        Assert.Equal(CamController.instance.defaultCamSize, Camera.main.orthographicSize, 1);
        Assert.True(World.Until(() => EnemyManager.instance.enemiesOnScreen.Count > 0));
        // Deals 99 damage to every live enemy until the wave number moves on. The ToArray snapshot
        // keeps the foreach off the live list. The loop also stops if no live enemy shows up
        // within World.Until's wait.
        while (EventController.instance.waveNumber == 1 && World.Until(() => EnemyManager.instance.enemiesOnScreenScripts.Any(e => e.alive)))
            foreach (BaseEnemy e in EnemyManager.instance.enemiesOnScreenScripts.Where(e => e.alive).ToArray()) e.InflictDamage(99, 0, 0, e.transform.position);
        Assert.Equal(2, EventController.instance.waveNumber);
    }

    [Fact]
    public void IconsCycleButtonsAndTheSlowedChoiceEndedByATouch()
    {
        // Slots 1 and 2 place shotgun and minigun after the standard weapon in the HUD list, as
        // the next line checks.
        Play("Section1", true, ("shotgunEquipped", true), ("shotgunSlot", 1), ("minigunEquipped", true), ("minigunSlot", 2));
        HUD_Manager hud = HUD_Manager.instance;
        Assert.Equal(new[] { "standard", "shotgun", "minigun" }, hud.weapons.Select(w => w.myName));
        // Clicking the active icon opens the choice and slows time to 0.05. Picking or cycling
        // weapons keeps it slow, as the check further on shows.
        Game.Click("activeWeapon");
        Game.Wait(0.1f);
        Assert.Equal(0.05f, Time.timeScale);
        Game.Click("shotgun");
        Assert.Equal("shotgun", Ship.activeWeapon.myName);
        Assert.Equal(hud.activeSprite, hud.weapons[1].myGraphic.sprite);
        Assert.Equal("shotgun", ShuffleHud.instance.weaponImage.sprite.name);
        Game.Click("shotgun");   // the weapon already in hand: nothing changes
        // From shotgun, right goes to minigun, and right then left lands back on minigun.
        Game.Click("cycleRight");
        Assert.Equal("minigun", Ship.activeWeapon.myName);
        Game.Click("cycleRight");
        Game.Click("cycleLeft");
        Assert.Equal("minigun", Ship.activeWeapon.myName);
        Assert.Equal(0.05f, Time.timeScale);
        // A touch in the arena is what ends the slowed choice.
        Tap(0, 3);
        Game.Wait(0.1f);
        Assert.Equal(1, Time.timeScale);
        // After two hideHud clicks the HUD's anchored y reads 2000.
        Game.Click("hideHud");
        Game.Click("hideHud");
        Assert.Equal(2000, hud.HUD.anchoredPosition.y);
    }

    [Fact]
    public void TimeSlowsNearAnEnemyWhileFuelBurnsAndBarsScaleByUpgrades()
    {
        Play("Section1", true, ("fuelLevel", 1), ("healthLevel", 2));
        // Upgrade levels set the bars' black widths: fuelLevel 1 gives 380 and healthLevel 2 gives
        // 460.
        Assert.Equal(380, FuelCounter.instance.bs.black.sizeDelta.x);
        Assert.Equal(460, HealthBar.instance.bs.black.sizeDelta.x);
        // Waits for the slow-down to 0.3, then checks that fuel falls by more than 0.05 of the bar
        // within 0.3 seconds.
        Assert.True(World.Until(() => Time.timeScale == 0.3f));
        float fuel = FuelCounter.instance.transform.localScale.x;
        Game.Wait(0.3f);
        Assert.True(FuelCounter.instance.transform.localScale.x < fuel - 0.05f);
        // Single also asserts that exactly one enemy is on screen. Tapping it lifts the slow-down,
        // and fuel recovers past its earlier level.
        BaseEnemy runner = EnemyManager.instance.enemiesOnScreenScripts.Single();
        Tap(runner.transform.position.x, runner.transform.position.y);
        Game.Wait(1);
        Assert.Equal(1, Time.timeScale);
        Assert.True(FuelCounter.instance.transform.localScale.x > fuel);

        // the shield reaches as far as its upgrade: 4 at level 3
        Play("Section1", false, ("chapterDisplay", false), ("timesheildLevel", 3));
        // The dummy goes 3.5 to the ship's right, inside the reach of 4, and must bring time down
        // to 0.3 within half a second.
        Game.Wait(0.6f);
        WeaponTests.Dummy(Ship.transform.position + new Vector3(3.5f, 0), Vector3.up);
        Assert.True(World.Until(() => Time.timeScale == 0.3f, 0.5f));
    }

    [Fact]
    public void AGripHoldsTheShipUntilTapsPushItAway()
    {
        Play("Section1");
        // Waits for a grip. While it lasts, the ship holds the escape weapon and the screaming
        // clip plays.
        Assert.True(World.Until(() => Ship.gripped));
        Assert.Equal("escape", Ship.activeWeapon.myName);
        Assert.True(AudioManager.instance.GetComponents<AudioSource>().Single(s => s.clip.name == "screaming").isPlaying);
        Game.Wait(0.5f);
        // Half a second into the grip, health has dropped.
        Assert.True(HealthBar.instance.transform.localScale.x < 1);
        Assert.Equal(0.3f, Time.timeScale);   // the escape weapon's slow-down, past the grip's freeze frame
        Vector3 e = Ship.gripEnemy.transform.position;
        // Taps the point that mirrors the gripping enemy through the origin, ten times farther
        // out. It taps at most 10 times, 0.1 seconds apart, and stops early once free. e is read
        // once, so every tap aims at the same point.
        for (int i = 0; i < 10 && Ship.gripped; i++) { Tap(-e.x * 10, -e.y * 10); Game.Wait(0.1f); }
        Assert.True(World.Until(() => !Ship.gripped, 3));
        // Once freed, the ship is back on the standard weapon.
        Assert.Equal("standard", Ship.activeWeapon.myName);
    }

    [Fact]
    public void AWallStunsTheShipThenControlReturns()
    {
        Play("Section1");
        // Keeps the standard weapon itself, since activeWeapon will soon point at the stunned one.
        BaseWeapon standard = Ship.activeWeapon;
        // Each tap aims at the right wall at the ship's height. It tries up to 4 times, each time
        // waiting half a second for the stun.
        for (int i = 0; i < 4 && Ship.activeWeapon.myName != "stunned"; i++)
        {
            Tap(GameChanger.instance.rightWall.position.x, Ship.transform.position.y);
            World.Until(() => Ship.activeWeapon.myName == "stunned", 0.5f);
        }
        Assert.Equal("stunned", Ship.activeWeapon.myName);
        int ammo = standard.ammo;
        Tap(0, 0);   // no control while stunned: no shot
        Assert.Equal(ammo, standard.ammo);
        // At 0.8 seconds the ship is still stunned; by 1.2 seconds control is back.
        Game.Wait(0.8f);
        Assert.Equal("stunned", Ship.activeWeapon.myName);
        Game.Wait(0.4f);
        Assert.Equal("standard", Ship.activeWeapon.myName);
        // Flung at the wall at the game's top speed (a blow of 50 from the left), its centre goes past the inner face within a frame:
        // the wall puts it back and bounces it inside.
        float face = GameChanger.instance.rightWall.position.x - 0.5f;
        // Starts 1.2 inside the face, which is taken as 0.5 in from the wall's centre. The stun's
        // origin, one unit to the ship's left, sends it right.
        Ship.transform.position = new Vector3(face - 1.2f, 0, 0);
        Ship.Stun(Ship.transform.position + Vector3.left, 0.5f, 50, 0);
        Game.Wait(1);
        // A second later the ship is back inside the face and moving left.
        Assert.True(Ship.transform.position.x < face && Ship.myRB.velocity.x < 0);
    }

    [Fact]
    public void DropsRefillBankAndVanish()
    {
        // Magnet, ammo-potency and health-potency levels shape the pickups below, and wave: false
        // keeps enemies out of the way.
        Play("Section1", false, ("magnetLevel", 3), ("ammoPotencyLevel", 2), ("healthPotencyLevel", 1));
        GameObject Drop(string pool, float x, float y)
        {
            GameObject d = PoolManager.instance.pools[pool].GetObject(new Vector3(x, y, 0), Quaternion.identity);
            // Zeroes the spawned velocity so the drop stays where it was placed.
            d.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
            return d;
        }
        Ship.activeWeapon.ammo = 4;
        Ship.InflictDamage(Vector2.up, 8);
        Drop("ammo", 0, 0);
        Drop("health", 0, 0);
        // One frame with both drops at the origin is enough. Ammo 4 becomes 10, and health after 8
        // damage shows 0.9 of the bar.
        Engine.Step(Game.Frame);
        Assert.Equal(10, Ship.activeWeapon.ammo);
        Assert.Equal(0.9f, HealthBar.instance.transform.localScale.x, 3);

        int souls = StatsHolder.instance.soulsBanked;
        // A coin one unit away is pulled in within a second. Its value goes to the banked souls,
        // to money (from 0 in this fresh world) and to the HUD text.
        CoinScript near = Drop("coins", 1, 0).GetComponent<CoinScript>();
        GameObject far = Drop("coins", 4, 4);
        Assert.True(World.Until(() => !near.gameObject.activeSelf, 1));
        Assert.Equal(souls + near.value, StatsHolder.instance.soulsBanked);
        Assert.Equal(near.value, GameChanger.instance.money);
        Assert.Equal(StatsHolder.instance.soulsBanked.ToString(), HUD_Manager.instance.soulText.text);
        // A coin at (4, 4) is not collected. Its sprite turns off within 7 seconds while the
        // object stays active, and 2.1 seconds later the object is inactive too.
        Assert.True(World.Until(() => !far.GetComponent<SpriteRenderer>().enabled, 7));
        Assert.True(far.activeSelf);
        Game.Wait(2.1f);
        Assert.False(far.activeSelf);
    }
}
