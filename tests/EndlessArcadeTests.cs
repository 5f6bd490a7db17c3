using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class EndlessArcadeTests
{
    // Enters a scene with the chapter title already seen: play starts after the 1.5 s fade.
    static void Enter(string scene)
    {
        StatsHolder.instance.chapterDisplay = false;
        World.Enter(scene);
    }

    static T Mutator<T>() where T : BaseMutator => MutatorManager.instance.mutators.OfType<T>().Single();


    // Chapter 5 continues into Endless; each random wave sets a room and camera; at a high curse a
    // mutator starts with it; the run's last wave, EndlessEnd, purifies and leads to the next endless run.
    [Fact]
    public void ChapterFiveContinuesIntoEndlessRoomsWithMutatorsUntilTheEndPurifies()
    {
        // The seeded save is at chapter 5 with curse 30 and an already started game, so continue
        // goes into Endless.
        World.Fresh(false, "SaveData.es3", ("chapter", 5), ("Curse", 30), ("started", true));
        Game.Command("click continue");
        Game.Wait(14);
        Assert.Equal("Endless", SceneManager.GetActiveScene().name);
        Assert.Equal(1, EventController.instance.waveNumber);
        float cam = CamController.instance.defaultCamSize;
        // The room follows the camera: width is 3 to 6 camera sizes and height 2 to 6.
        Assert.InRange(cam, 6, 9);
        Assert.InRange(GameChanger.instance.width, cam * 3, cam * 6);
        Assert.InRange(GameChanger.instance.height, cam * 2, cam * 6);
        // At curse 30 a mutator always starts with the wave, so maces or webs are present.
        Assert.True(Game.Count<MaceEnemy>() + Game.Count<Web>() > 0);

        WaveManager wm = Object.FindObjectOfType<WaveManager>();
        Assert.IsType<EndlessEnd>(wm.thisRun.Last().myWave);
        // Setting the wave number to Count − 1 makes the skip land on the run's last wave,
        // EndlessEnd.
        EventController.instance.waveNumber = wm.thisRun.Count - 1;
        EventController.instance.SkipToNextWave();
        Game.Wait(12);
        Assert.Equal(6, StatsHolder.instance.chapter);
        Scenes.BossOnly = true;   // --boss: the next run is EndlessEnd alone, which purifies at once
        var souls = StatsHolder.instance.soulsBanked;
        Assert.Equal("clicked nextChapter", Game.Command("click nextChapter"));
        Game.Wait(1);
        Assert.Equal("Endless", SceneManager.GetActiveScene().name);
        // This waits up to 20 s for the purified run's button.
        Assert.True(World.Until(() => ClickButton.OnScreen().Any(b => b.name == "nextChapter"), 20));
        Assert.Equal(souls + 1000, StatsHolder.instance.soulsBanked);
    }

    // Arcade: no chapter title; a kill fills the juice; the next wave opens with the arcade pause; on death the
    // arcade save is deleted and reloaded and the arcade screen's button starts again.
    [Fact]
    public void ArcadeSkipsTheTitlePausesBetweenWavesAndDeathResetsTheArcadeSave()
    {
        string dir = World.Fresh(true, "Arcade.es3", ("standardLevel", 2));
        // The seeded arcade save raises the standard weapon to level 2 before play.
        Assert.Equal(2, StatsHolder.instance.weaponsDict["standard"].level);
        Game.Command("click newgame");
        Game.Wait(3.5f);
        Assert.False(Object.FindObjectOfType<ChapterStartup>().chapterTitle.activeSelf);
        Assert.Equal(1, EventController.instance.waveNumber);

        float juice = 0;
        // The loop is capped at 900 frames. It taps the first live enemy until wave 1 ends, and
        // keeps the highest juice seen.
        for (int i = 0; i < 900 && EventController.instance.waveNumber == 1; i++)
        {
            juice = Mathf.Max(juice, ScoreBar.instance.juice);
            if (EnemyManager.instance.enemiesOnScreenScripts.FirstOrDefault(e => e.alive) is BaseEnemy enemy) { World.Tap(enemy.transform.position); Game.Wait(0.2f); }
            Engine.Step(Game.Frame);
        }
        Assert.True(juice > 0);
        Assert.Equal(2, EventController.instance.waveNumber);
        Assert.True(ArcadePause.instance.panel.activeSelf);
        // The arcade pause stops time and gives it back after about 3 s.
        Assert.Equal(0, Time.timeScale);
        Game.Wait(3.1f);
        Assert.False(ArcadePause.instance.panel.activeSelf);
        Assert.NotEqual(0, Time.timeScale);

        ShipMain.instance.InflictDamage(Vector2.zero, 1000);
        Game.Wait(8);
        Assert.False(File.Exists(Path.Combine(dir, "Arcade.es3")));
        // Deleting Arcade.es3 and reloading brings the standard weapon back to level 1.
        Assert.Equal(1, StatsHolder.instance.weaponsDict["standard"].level);
        Assert.Equal("clicked again", Game.Command("click again"));
        Assert.False(ShipMain.dead);
        Assert.Equal(0, ScoreBar.instance.score);
    }

    // Souls score more the fuller the juice bar; the bar holds, then drains, and never leaves 0..max;
    // a new high score is kept in Stats.es3, where an arcade death reloads it from.
    [Fact]
    public void ScoreBarScalesSoulsByJuiceAndDrainsAfterItsHold()
    {
        World.Fresh(arcade: true);
        Enter("Section1");
        ScoreBar bar = ScoreBar.instance;
        bar.AddScore(10);
        Assert.Equal(10, bar.score);
        bar.AddJuice(50, 1);
        bar.AddScore(10);
        // The first 10 at no juice scores 10. The second, at juice 50 of 100, scores 10 × (1 + 0.5
        // × 9) = 55, for 65 in all.
        Assert.Equal(65, bar.score);
        Game.Wait(0.5f);
        // The 1 s hold keeps juice at 50 at 0.5 s. A further 0.5 s of draining at 10/s leaves
        // about 45.
        Assert.Equal(50, bar.juice);
        Game.Wait(1);
        Assert.InRange(bar.juice, 40, 49);
        bar.RemoveJuice(100);
        Assert.Equal(0, bar.juice);
        // Juice is clamped to 0..maxJuice, so 500 gives 100.
        bar.AddJuice(500, 0);
        Assert.Equal(100, bar.juice);
        Assert.Equal(65, StatsHolder.instance.highScore);
        // The new high score is already on disk in Stats.es3.
        Assert.Equal(65, ES3.Load("highScore", "Stats.es3", 0));
    }

    // The random wave's pool: an enemy is in when its minDif is under the difficulty, baseChance +
    // difficultyFactor x difficulty (rounded) times.
    [Fact]
    public void RandomWavePoolGrowsWithTheCurse()
    {
        World.Fresh();
        Enter("Endless");
        RandomWave wave = Object.FindObjectOfType<RandomWave>();
        // CreateEnemyPool is found by name through reflection, so renaming that private method
        // breaks this test.
        MethodInfo pool = typeof(RandomWave).GetMethod("CreateEnemyPool", BindingFlags.NonPublic | BindingFlags.Instance);
        int Count(int difficulty, string name)
        {
            wave.myDifficulty = difficulty;
            return ((System.Collections.Generic.List<RandomWave.Enemy>)pool.Invoke(wave, null)).Count(e => e.name == name);
        }
        // Runner counts 4 at both 0 and 10, so its share does not grow with difficulty.
        Assert.Equal(4, Count(0, "runner"));
        Assert.Equal(0, Count(0, "chaser"));
        Assert.Equal(2, Count(1, "chaser"));
        // The impaler is in at 7 but not at 6, because its minDif must be under the difficulty.
        Assert.Equal(0, Count(6, "impaler"));
        Assert.Equal(1, Count(7, "impaler"));
        Assert.Equal(4, Count(10, "runner"));
    }

    // Mutators by curse: each is in the pool between its caps, chance times; a roll under the
    // difficulty starts one of them (at 30, always): its maces or webs come 2 s later.
    [Fact]
    public void MutatorManagerChoosesByCurse()
    {
        World.Fresh();
        Enter("Endless");
        MutatorManager mm = MutatorManager.instance;
        mm.CalculateMutatorPool(1);
        Assert.Empty(mm.MutatorPool);
        mm.CalculateMutatorPool(4);
        // At curse 4 the pool holds each of two mutators twice, in list order.
        Assert.Equal(new BaseMutator[] { Mutator<MiddleMace>(), Mutator<MiddleMace>(), Mutator<WebMutator>(), Mutator<WebMutator>() }, mm.MutatorPool);
        mm.CalculateMutatorPool(6);
        Assert.Single(mm.MutatorPool, m => m is FourCornersMaces);

        mm.GetMutator(1);
        Game.Wait(1.5f);
        Assert.Equal(0, Game.Count<MaceEnemy>());
        mm.GetMutator(30);
        // The wait runs past the mutator's 2 s delay before its maces or webs come.
        Game.Wait(2.5f);
        Assert.True(Game.Count<MaceEnemy>() + Game.Count<Web>() > 0);
    }

    // A web set across the ship grips it (the escape weapon) until taps pull it 4 away; shooting one
    // of the web's ends breaks it and it draws back and goes.
    [Fact]
    public void WebGripsTheShipAndShootingItsEndBreaksIt()
    {
        World.Fresh();
        Enter("Endless");
        // 1.6 s is just past the 1.5 s fade, so the arena is live.
        Game.Wait(1.6f);
        Web web = Object.Instantiate(Mutator<WebMutator>().web, Vector3.zero, Quaternion.identity).GetComponent<Web>();
        web.StartSetup(new Vector2(-8, 0), new Vector3(8, 0));
        Game.Wait(1.5f);
        Assert.Equal("escape", ShipMain.instance.activeWeapon.myName);
        Assert.Equal(1, ShipMain.instance.extraGrip);
        // Up to 8 downward taps are made to pull the ship the 4 units that free it.
        for (int i = 0; i < 8 && ShipMain.instance.extraGrip > 0; i++) { Game.Command("tap 0 -20"); Game.Wait(0.2f); }
        Assert.Equal(0, ShipMain.instance.extraGrip);
        Game.Wait(0.5f);
        Assert.Equal("standard", ShipMain.instance.activeWeapon.myName);

        for (int i = 0; i < 4 && !web.dead; i++) { World.Tap(web.startConnect.transform.position); Game.Wait(0.3f); }
        Assert.True(web.dead);
        Game.Wait(2);
        Assert.False(web.gameObject.activeSelf);

        // a web whose end is broken while it holds the ship lets go of it
        web = Object.Instantiate(Mutator<WebMutator>().web, Vector3.zero, Quaternion.identity).GetComponent<Web>();
        Vector3 ship = ShipMain.instance.transform.position;
        web.StartSetup(new Vector2(ship.x - 8, ship.y), new Vector3(ship.x + 8, ship.y));
        Game.Wait(1.5f);
        Assert.Equal(1, ShipMain.instance.extraGrip);
        // SendMessage finds CallOnHit by name, so that method name on the web's end must stay as
        // it is.
        web.endConnect.SendMessage("CallOnHit", 4f);
        Game.Wait(0.5f);
        Assert.Equal(0, ShipMain.instance.extraGrip);
        Assert.Equal("standard", ShipMain.instance.activeWeapon.myName);
    }
}
