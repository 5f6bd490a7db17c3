/*
 * Plays a fresh start of Section1 with no save keys. The chapter title and black screen hold the
 * game paused at wave 0, wave 1 begins once they clear, and its first enemy hatches from a growth
 * placed off to the side.
 */
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class PlayTests
{
    // The chapter title shows once per chapter; the fade; then the first wave's growths hatch enemies.
    [Fact]
    public void ChapterStartShowsTitleOnceThenFirstWaveHatches()
    {
        World.Fresh();
        World.Enter("Section1");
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
        // The growth sits more than 14 units from the centre and has no enemy yet. A second later,
        // one enemy of its type is on screen.
        Assert.True(Mathf.Abs(growth.transform.position.x) > 14);
        Assert.Empty(EnemyManager.instance.enemiesOnScreen);
        Game.Wait(1);
        Assert.Equal(growth.enemyType, EnemyManager.instance.enemiesOnScreenScripts.Single().enemyType);

        // Entering again in the same world skips the title, and wave 1 starts within 2 seconds.
        World.Enter("Section1");
        Game.Wait(1);
        Assert.False(Object.FindObjectOfType<ChapterStartup>().chapterTitle.activeSelf);
        Game.Wait(1);
        Assert.Equal(1, EventController.instance.waveNumber);
    }
}
