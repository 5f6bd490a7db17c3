/*
 * Drives a fresh game in Section1 by stepping the engine and checks what a player would see. The
 * Play helpers start the arena, spawn pooled enemies and look for on-screen buttons. Each
 * ArenaTests case moves the ship or calls a manager, waits game time, then asserts on health,
 * souls, curse, time scale, music, camera and power-ups.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public static class Play
{
    // A fresh game entering Section1: with its title (8 s before the first wave) or without (1.5 s).
    public static void Enter(bool title = true)
    {
        World.Fresh();
        StatsHolder.instance.chapterDisplay = title;
        // Loaded from outside a step, so the scene stub builds it at once; the single Game.Frame
        // step then runs its first frame.
        SceneManager.LoadScene("Section1");
        Engine.Step(Game.Frame);
    }

    // An arena without waves: the chapter's start held back after its fade, before its first wave.
    public static void Quiet()
    {
        Enter(title: false);
        // Stopping ChapterStartup's coroutines halts the chapter start where it stands; the two
        // GameChanger flags are then set false by hand.
        Object.FindObjectOfType<ChapterStartup>().StopAllCoroutines();
        GameChanger.instance.paused = GameChanger.instance.overrideMusicSwitcher = false;
    }

    /// <summary>
    /// Takes the enemy from the pool keyed by name, placed at (x, y) and turned angle degrees about
    /// z.
    /// </summary>
    public static BaseEnemy Spawn(string name, float x, float y, float angle = 0) =>
        PoolManager.instance.enemyPools[name].GetObject(new Vector3(x, y, 0), Quaternion.Euler(0, 0, angle)).GetComponent<BaseEnemy>();

    public static bool On(string button) => ClickButton.OnScreen().Any(b => b.name == button);
}

// Health and death, clearing a chapter, pause, music, camera, shop and power-ups.
public class ArenaTests
{
    /// <summary>
    /// The health bar's x scale, so 1 is full; a 4-damage hit leaves 0.8, and the same hit while
    /// invinsible leaves it there.
    /// </summary>
    static float Health => HealthBar.instance.transform.localScale.x;
    static MusicManager Music => MusicManager.instance;

    [Fact]
    public void HitsLowerTheBarThenDeathScreenGraveAndRetry()
    {
        Play.Enter();
        ShipMain ship = ShipMain.instance;
        ship.InflictDamage(Vector2.right, 4);
        Assert.Equal(0.8f, Health, 3);
        ship.invinsible = true;
        ship.InflictDamage(Vector2.right, 4);
        Assert.Equal(0.8f, Health, 3);
        ship.invinsible = false;

        BaseEnemy runner = Play.Spawn("runner", 4, -3);
        GameChanger.instance.money = 7;
        // The 100 hit kills the ship; the runner placed beforehand must have lost exactly 0.5
        // health, and the 7 money set here must appear on the grave.
        ship.InflictDamage(Vector2.right, 100);
        Game.Wait(1);
        Assert.True(ShipMain.dead);
        Assert.Equal(runner.maxHealth - 0.5f, runner.health);
        Assert.NotNull(DeathManager.instance.GetComponentInChildren<ParticleHelper>());
        Game.Wait(8);
        Assert.True(DeathManager.instance.youDied.activeSelf);
        Assert.Equal("> " + StatsHolder.instance.soulsBanked + " SOULS AVAILABLE", DeathManager.instance.soulsCollected.text);
        Assert.Equal("7 souls recovered", Object.FindObjectOfType<GraveStone>().soulsText.text);
        Assert.Equal(new[] { "retry", "menu", "restart", "shop" }, DeathManager.instance.buttons.GetComponentsInChildren<ClickButton>().Select(b => b.name));

        Game.Click("retry");
        Assert.False(ShipMain.dead);
        Assert.Equal(1, Health);
        Assert.NotSame(ship, ShipMain.instance);
    }

    /// <summary>
    /// At wave 3 a curse of 1 falls to 0, at wave 4 a curse of 10 stays 10, and at wave 5 a curse
    /// of 99 stops at 100.
    /// </summary>
    [Theory]
    [InlineData(3, 1, 0)]
    [InlineData(4, 10, 10)]
    [InlineData(5, 99, 100)]
    public void CurseAtDeathFallsBeforeWaveFourAndRisesAfterWithin0To100(int wave, int curse, int expected)
    {
        Play.Enter();
        EventController.instance.waveNumber = wave;
        StatsHolder.instance.curse = curse;
        DeathManager.instance.CallDeath();
        Game.Wait(6.1f);
        Assert.Equal(expected, StatsHolder.instance.curse);
    }

    [Fact]
    public void PurifiedChapterBanksSoulsAndItsButtonLoadsTheNext()
    {
        Play.Enter();
        int souls = StatsHolder.instance.soulsBanked;
        // Half a second after CallPurify(1), time runs at 0.2 and the chapter already reads 2, but
        // the next-chapter button is not up; after 10 s more, 1000 souls are banked and the ship
        // is hidden.
        PurificationManager.instance.CallPurify(1);
        Game.Wait(0.5f);
        Assert.Equal(0.2f, Time.timeScale, 3);
        Assert.True(ShipMain.instance.invinsible);
        Assert.Equal(2, StatsHolder.instance.chapter);
        Assert.False(Play.On("nextChapter"));
        Game.Wait(10);
        Assert.Equal(souls + 1000, StatsHolder.instance.soulsBanked);
        Assert.False(ShipMain.instance.gameObject.activeSelf);
        Game.Click("nextChapter");
        Assert.Equal("LoadingScreen", SceneManager.GetActiveScene().name);
        Game.Wait(1);
        Assert.Equal("Section2", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void PauseButtonOrEscapeStopsTimeResumeRestoresIt()
    {
        Play.Enter(title: false);
        Game.Wait(2);
        // Escape while the button's pause is on leaves time stopped; after resume, escape alone
        // pauses again and brings back the resume button.
        Game.Click("pause");
        Game.Command("key escape");
        Assert.Equal(0, Time.timeScale);
        Assert.True(GameChanger.instance.paused);
        Game.Click("resume");
        Game.Wait(0.1f);
        Assert.True(Time.timeScale > 0);
        Assert.False(Play.On("resume"));
        Game.Command("key escape");
        Assert.Equal(0, Time.timeScale);
        Assert.True(Play.On("resume"));
    }

    [Fact]
    public void MusicTurnsIntenseWhileGrippedAndCalmAfter_SoundsByName()
    {
        // With no waves, the only enemy is the runner placed at (-8, 0) facing -90, which grips
        // the ship within 2 s.
        Play.Quiet();
        Game.Wait(2);
        Assert.Equal(0, Music.metalTrackVolume);
        IsoSound scream = AudioManager.instance.sounds.Single(s => s.clip.name == "screaming");
        BaseEnemy runner = Play.Spawn("runner", -8, 0, -90);
        Game.Wait(2);
        Assert.True(ShipMain.instance.gripped);
        Assert.True(scream.source.isPlaying);
        // The four volumes, in bass, melody, metal, choir order, equal mI while gripped and mQ 5.5
        // s after the runner dies.
        Assert.Equal(GameChanger.instance.mI, new[] { Music.bassTrackVolume, Music.melodyTrackVolume, Music.metalTrackVolume, Music.choirTrackVolume });
        EnemyManager.instance.HitEnemy(runner.gameObject, 100, 0, 0, Vector2.zero);
        Game.Wait(2);
        Assert.False(scream.source.isPlaying);
        Assert.Equal(1, Music.metalTrackVolume);
        Game.Wait(3.5f);
        Assert.Equal(GameChanger.instance.mQ, new[] { Music.bassTrackVolume, Music.melodyTrackVolume, Music.metalTrackVolume, Music.choirTrackVolume });
    }

    [Fact]
    public void CameraFollowsTheShipWithinTheWallsParallaxShakeAndGlitch()
    {
        Play.Enter();
        Transform cam = CamController.instance.transform, ship = ShipMain.instance.transform;
        GameChanger.instance.SetCamSize(3, 20);
        ship.position = new Vector3(2, 1, 0);
        Game.Wait(1);
        Assert.Equal(3, Camera.main.orthographicSize, 1);
        Assert.Equal(2, cam.position.x, 1);
        Assert.Equal(1, cam.position.y, 1);
        ship.position = new Vector3(9, -5, 0);
        Game.Wait(1);
        // At (9, -5) the camera stays inside the walls: its half width is 3 × 16 / 9 ≈ 5.33, so x
        // stops at 10.5 − 5.33 ≈ 5.17, and half height 3 puts y at −6 + 3 = −3.
        Assert.Equal(10.5f - 3 * 16 / 9f, cam.position.x, 1);
        Assert.Equal(-6 + 3, cam.position.y, 1);
        Assert.Equal(-cam.position.x * 0.8f, GameObject.Find("farBackground").transform.position.x, 2);

        GameChanger.instance.camShaker.StartShake(0.5f, 0.3f);
        Engine.Step(Game.Frame);
        Assert.NotEqual(new Vector3(0, 0, -10), CamShake.instance.transform.localPosition);
        Game.Wait(0.6f);
        Assert.Equal(new Vector3(0, 0, -10), CamShake.instance.transform.localPosition);

        GlitchManager.instance.StartGlitch(1, 0.9f);
        Engine.Step(Game.Frame);
        Assert.True(GlitchManager.instance.glitch.enabled);
        Game.Wait(1);
        Assert.False(GlitchManager.instance.glitch.enabled);
    }

    [Fact]
    public void ShopFromTheDeathScreenSwitchesCameraAndFadesTheMusic()
    {
        Play.Enter();
        // The shop button shows only after death; clicking it switches to ShopCamera and silences
        // all four tracks.
        Assert.False(Play.On("shop"));
        ShipMain.instance.InflictDamage(Vector2.right, 100);
        Game.Wait(9);
        Game.Click("shop");
        Assert.Equal("ShopCamera", Camera.main.name);
        Assert.True(Play.On("retry"));
        Assert.False(DeathManager.instance.gameObject.activeSelf);
        Assert.True(GameChanger.instance.overrideMusicSwitcher);
        Assert.Equal(0, Music.bassTrackVolume + Music.melodyTrackVolume + Music.metalTrackVolume + Music.choirTrackVolume);
    }

    [Fact]
    public void PowerUpsComeAndGoAfter6sOrOnTouch_SceneryDrifts()
    {
        Play.Quiet();
        Transform clouds = GameObject.Find("clouds").transform;
        // Steps frame by frame until a Powerup exists or 17 s pass, then returns it, or null if
        // none came.
        Powerup Next()
        {
            for (float t = 0; t < 17 && !Object.FindObjectOfType<Powerup>(); t += Game.Frame) Engine.Step(Game.Frame);
            return Object.FindObjectOfType<Powerup>();
        }
        ShipMain.instance.transform.position = new Vector3(8, 4, 0);
        Powerup p = Next();
        ShipMain.instance.transform.position = p.transform.position;
        Engine.Step(Game.Frame);
        Engine.Step(Game.Frame);
        // The ship placed on the power-up removes it within two frames.
        Assert.False(p);

        ShipMain.instance.transform.position = new Vector3(8, 4, 0);
        p = Next();
        // The power-up lies within x −6..5 and y −3..2, is still there at 5.8 s and gone by 6.1 s.
        Assert.InRange(p.transform.position.x, -6, 5);
        Assert.InRange(p.transform.position.y, -3, 2);
        Game.Wait(5.8f);
        Assert.True(p);
        Game.Wait(0.3f);
        Assert.False(p);
        Assert.True(clouds.position.x < -2);
    }
}
