using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The engine and its third form (Section3); the final boss (Section4).
public class EngineAndFinalBossTests
{
    static T Find<T>() where T : Object => Object.FindObjectOfType<T>();

    // Enters a section whose run is its boss wave alone; the chapter title is skipped (seen before).
    static void EnterBoss(string scene, System.Action before = null)
    {
        // The second argument is false here, as in PlayJobsTests.Play.
        World.Fresh(false, "SaveData.es3", ("standardLevel", 2));   // a late-game ship: 16 shots
        SceneManager.LoadScene(scene);
        // These are set between the load and the first step, so that step is the first frame to
        // run with them.
        Scenes.Built.WaveManager.maxLength = 0;
        StatsHolder.instance.chapterDisplay = false;
        // Runs after the settings above and before the first frame.
        // StartFormFastForwardsToTheLastForm sets startForm here.
        before?.Invoke();
        Engine.Step(Game.Frame);
    }


    // The player's shots at a part until its boss's health manager has taken a hit: taps when it is in reach, closes in (a tap glides
    // the ship about 10 units toward the touch), waits out stuns (the adds that grip it are struck down).
    // Toward a part in the background (the demon's) it glides from 7..13 away to end beside it; nearer, first sideways.
    static void Shoot(Component part, StandaloneHealthManager shm, int taps = 5)
    {
        float before = shm.health;
        // Ends after 300 rounds, when taps run out, or as soon as health moves. Each round waits
        // at least 0.5 s, so up to about 150 s of game time.
        for (int i = 0; i < 300 && taps > 0 && shm.health == before; i++)
        {
            ShipMain ship = ShipMain.instance;
            Vector3 p = part.transform.position, s = ship.transform.position;
            float d = (p - s).magnitude;
            // A part whose collider is off cannot be struck. Within 7 units the ship taps 10 to
            // the side it already sits on, gliding sideways; within 3 it just waits. Only taps at
            // the part count against taps.
            bool solid = part.GetComponent<Collider2D>().enabled;
            if (ship.activeWeapon.myName == "escape") EnemyManager.instance.KillAll();   // the boss's adds are not under test
            else if (ship.activeWeapon.myName == "stunned" || (!solid && d < 3)) Game.Wait(0.2f);
            else if (!solid && d < 7) World.Tap(s + new Vector3(s.x >= p.x ? 10 : -10, 0));
            else { World.Tap(p); taps--; }
            Game.Wait(0.5f);
        }
    }

    [Fact]
    public void EngineMorphsRedThenDiesIntoItsThirdFormWhoseDeathPurifies()
    {
        EnterBoss("Section3");
        Game.Wait(3);
        TheEngine engine = Find<TheEngine>();
        ShipMain.instance.invinsible = true;   // the boss's path is under test, not the player's skill
        Assert.Contains(engine, EnemyManager.instance.enemiesOnScreenScripts);
        Damager core = engine.damagers.First(d => d.vitleOrgan);
        StandaloneHealthManager shm = engine.shm;
        Shoot(engine.damagers[1], shm, 2);
        // Two taps at a fist leave the health full.
        Assert.Equal(shm.MaxHealth, shm.health);          // a fist is armour
        // One over 0.6 of the maximum, so a single core hit takes it past that mark and brings the
        // red form.
        shm.health = shm.MaxHealth * 0.6f + 1;
        Shoot(core, shm);
        World.Until(() => engine.redFlame.activeSelf);
        Assert.Equal(engine.secondFormColor, engine.myRend.color);
        Assert.True(engine.redFlame.activeSelf);
        Assert.Equal("red-hit", core.vitalParticles);

        // Health 1: the next core hit ends the engine.
        shm.health = 1;
        Shoot(core, shm);
        // A destroyed Unity object compares as false, so this waits for the engine to be gone.
        World.Until(() => !engine);
        Assert.False(engine);
        SpideQueenThirdForm third = Find<SpideQueenThirdForm>();
        Assert.True(Engine.Objects.Count(o => o.GetComponent<CoinScript>()) > 100);   // it burst into souls
        StandaloneHealthManager queen = third.GetComponent<StandaloneHealthManager>();
        queen.health = 1;
        Shoot(third.GetComponentsInChildren<Damager>().First(d => d.vitleOrgan), queen);
        World.Until(() => ClickButton.OnScreen().Any(b => b.name == "nextChapter"), 25);
        Assert.Equal(4, StatsHolder.instance.chapter);
        Assert.Contains("nextChapter", ClickButton.OnScreen().Select(b => b.name));
        Game.Wait(1);   // its death has no way out: no slap, no scream of creepers after it
        // Until returning false means neither appeared in 12 seconds.
        Assert.False(World.Until(() => third.GetComponentsInChildren<CollisionActivator>().Length + Game.Count<CreeperEnemy>() > 0, 12));
    }

    // Marionette and demon take turns through six forms (lowered health, each struck down by the player's shots);
    // the demon's first two deaths go through the screen fade, its last plays EndGame: credits, chapter 5, completed.
    [Fact]
    public void FinalBossRunsSixFormsToTheCredits()
    {
        EnterBoss("Section4");
        FinalBossManager fb = Find<FinalBossManager>();
        Game.Wait(4);
        ShipMain.instance.invinsible = true;   // the boss's path is under test, not the player's skill
        for (int form = 1; form <= 6; form++)
        {
            // Forms 1, 3 and 5 are the marionette; 2, 4 and 6 are the demon.
            bool marionette = form % 2 == 1;
            StandaloneHealthManager shm = marionette ? fb.marionetScript.shm : fb.demonScript.shm;
            World.Until(() => shm.gameObject.activeInHierarchy);   // the last form's "dead" clip or the fade
            Assert.True(shm.gameObject.activeInHierarchy);
            // The big demon shows exactly on the demon's turns.
            Assert.NotEqual(marionette, fb.bigDemon.activeSelf);
            // The demon must be active before it is shot. The marionette needs no wait.
            World.Until(() => marionette || fb.demonScript.active);
            shm.health = 1;
            Damager vital = shm.GetComponentsInChildren<Damager>().First(d => d.vitleOrgan);
            Shoot(vital, shm, 12);
            Assert.True(shm.health <= 0);
        }
        World.Until(() => fb.demonScript.credits.activeSelf);
        Assert.True(fb.demonScript.credits.activeSelf);
        Assert.False(ShipMain.instance.gameObject.activeSelf);
        Assert.Equal(5, StatsHolder.instance.chapter);
        Assert.True(StatsHolder.instance.completed);
        // At the credits' end the game breaks: glitches, the error screen, and the game quits (saving the ending).
        Game.Wait(30);
        Assert.True(GlitchManager.instance.errorScreen.activeSelf);
        Assert.True(Game.Quit);
        Assert.True(ES3.Load("completed", "SaveData.es3", false));
    }

    // A run check and a spawn check in one frame: the spawn clip's end brings it back to idle with "run" still on,
    // and its next run check runs it again (a bool that stays true keeps its way into the state open).
    [Fact]
    public void MarionetteRunsAgainAfterARunAndASpawnInOneFrame()
    {
        EnterBoss("Section4");
        MarionetScript m = Find<FinalBossManager>().marionetScript;
        ShipMain.instance.invinsible = true;
        // Private fields are read by name, so these strings must match MarionetScript's field
        // names.
        FieldInfo Field(string name) => typeof(MarionetScript).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance);
        string State() => Field("state").GetValue(m).ToString();
        World.Until(() => State() == "idle");
        // Both timers are pushed at once so the run check and the spawn check fall in the same
        // frame.
        Field("runStartTimer").SetValue(m, 6f);
        Field("spawnTimer").SetValue(m, 8f);
        Game.Wait(1.2f);
        Assert.Equal("idle", State());
        // The spawn clip's end leaves "run" set, which is what lets the next check run again.
        Assert.True(m.myAnim.GetBool("run"));
        Field("runStartTimer").SetValue(m, 6f);   // its next run check
        Assert.True(World.Until(() => State() == "running", 1));
    }

    // FinalBossManager.startForm fast-forwards through NextForm: 6 starts at the white demon, with its music.
    [Fact]
    public void StartFormFastForwardsToTheLastForm()
    {
        // startForm must be set before the first frame, hence the before action of EnterBoss.
        EnterBoss("Section4", () => Find<FinalBossManager>().startForm = 6);
        FinalBossManager fb = Find<FinalBossManager>();
        Game.Wait(1);
        Assert.False(fb.marionet.activeSelf);
        Assert.True(fb.bigDemon.activeSelf);
        Assert.Equal(3, fb.demonScript.colourScript.form);
        Assert.Equal(0.5f, FinalBossMusicManager.instance.HeavyMetalVolume);
        MarionetScript.BodyPart part = fb.marionetScript.bodyParts[0];
        Assert.Equal(part.skeletonSprite, part.myRend.sprite);   // the marionette went by red to white
    }
}
