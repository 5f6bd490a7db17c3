using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class PlayTests
{
    static void Enter(string scene)
    {
        SceneManager.LoadScene(scene);
        Engine.Step(Game.Frame);
    }

    static int Active<T>() where T : Component => Engine.Objects.Count(o => o.activeInHierarchy && o.GetComponent<T>() != null);

    // J9: the chapter title shows once per chapter; the fade; then the first wave's growths hatch enemies.
    [Fact]
    public void ChapterStartShowsTitleOnceThenFirstWaveHatches()
    {
        World.Fresh();
        Enter("Section1");
        Game.Wait(1);
        GameObject title = Object.FindObjectOfType<ChapterStartup>().chapterTitle;
        Assert.True(title.activeSelf);
        Assert.True(GameChanger.instance.paused);
        Assert.Equal(0, EventController.instance.waveNumber);

        SpriteRenderer black = GameObject.Find("BlackScreen").GetComponent<SpriteRenderer>();
        Assert.True(black.enabled);
        Game.Wait(8);
        Assert.False(title.activeSelf);
        Assert.False(black.enabled);
        Assert.Equal(1, EventController.instance.waveNumber);
        Game.Wait(2.2f);
        spawnSignal growth = Object.FindObjectOfType<spawnSignal>();
        Assert.True(Mathf.Abs(growth.transform.position.x) > 14);
        Assert.Empty(EnemyManager.instance.enemiesOnScreen);
        Game.Wait(1);
        Assert.Equal(growth.enemyType, EnemyManager.instance.enemiesOnScreenScripts.Single().enemyType);

        Enter("Section1");
        Game.Wait(1);
        Assert.False(Object.FindObjectOfType<ChapterStartup>().chapterTitle.activeSelf);
        Game.Wait(1);
        Assert.Equal(1, EventController.instance.waveNumber);
    }

    // J11 at its simplest: a tap toward the first runner shoots it dead and it drops souls.
    [Fact]
    public void FirstShotKillsARunnerThatDropsSouls()
    {
        World.Fresh();
        Enter("Section1");
        Game.Wait(12.2f);
        BaseEnemy runner = EnemyManager.instance.enemiesOnScreenScripts.First();
        Assert.Equal("runner", runner.enemyType);
        Vector3 p = runner.transform.position;
        Game.Command(string.Format(CultureInfo.InvariantCulture, "tap {0} {1}", p.x, p.y));
        for (int i = 0; i < 30 && runner.alive; i++) Engine.Step(Game.Frame);
        Assert.False(runner.alive);
        Assert.True(runner.health <= 0);
        Assert.Equal(runner.coins, Active<CoinScript>());
    }
}
