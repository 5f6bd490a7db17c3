/*
 * World.Fresh opens the game and returns its save folder. Passing that folder back as save reopens
 * the game on it, so a test can check what the previous session wrote to disk. Buttons are pressed
 * by name through Game.Click, which returns a message string. Scene changes are awaited with
 * Scenes.ZoomLength plus 0.5 s.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The menu, driven as the player would through the MainMenu scene.
public class MenuTests
{
    static string Scene => SceneManager.GetActiveScene().name;
    static StatsHolder Stats => StatsHolder.instance;
    static T Find<T>() where T : UnityEngine.Object => UnityEngine.Object.FindObjectOfType<T>();
    /// <summary>
    /// Reads the names of the buttons currently on screen again on each use.
    /// </summary>
    static string[] Buttons => ClickButton.OnScreen().Select(b => b.name).ToArray();

    [Fact]
    public void IntroIsSkippedByHoldingThenTheScreenZooms()
    {
        World.Fresh();
        OpeningScene opening = Find<OpeningScene>();
        Game.Click("screen");
        Game.Wait(2);
        Assert.Equal("MainMenu", Scene);
        // Holding for 0.5 s shows the skip text. A further full second hides it, meaning the intro
        // was skipped.
        Game.Hold(0, 0, 0.5f);
        Assert.True(opening.skiptext.activeSelf);
        Game.Hold(0, 0, 1);
        Assert.False(opening.skiptext.activeSelf);
        Game.Wait(0.5f);
        Game.Click("screen");
        Game.Wait(Scenes.ZoomLength + 0.5f);
        Assert.Equal("Section1", Scene);
    }

    [Fact]
    public void NewGameOnAStartedSaveWarnsNoClosesYesDeletes()
    {
        string save = World.Fresh();
        Stats.started = true;
        Stats.chapter = 3;
        // Quitting saves, so the reopened game still sees chapter 3 and the started flag.
        Game.Command("quit");
        World.Fresh(save: save);
        Assert.Equal(3, Stats.chapter);
        Game.Click("newgame");
        // The yes/no prompt appears only because the save is marked started.
        Assert.Contains("yes", Buttons);
        Game.Click("no");
        Assert.DoesNotContain("yes", Buttons);
        Assert.Equal("MainMenu", Scene);
        Game.Click("newgame");
        Game.Click("yes");
        Assert.False(File.Exists(Path.Combine(save, "SaveData.es3")));
        // Yes deletes SaveData.es3 and resets chapter and souls to 1 and 0, but started stays
        // true.
        Assert.Equal((1, 0), (Stats.chapter, Stats.soulsBanked));
        Assert.True(Stats.started);
        Game.Wait(Scenes.ZoomLength + 0.5f);
        Assert.Equal("Section1", Scene);
    }

    [Fact]
    public void ContinueLoadsTheSavedChapterOrEndless()
    {
        World.Fresh();
        Stats.chapter = 3;
        Game.Click("continue");
        Game.Wait(Scenes.ZoomLength + 0.5f);
        Assert.Equal("Section3", Scene);
        World.Fresh();
        Stats.chapter = 5;
        Game.Click("classic");
        Game.Click("continue");
        // Endless is asserted after only 0.2 s, where the chapter-3 case above needed the full
        // zoom wait.
        Game.Wait(0.2f);
        Assert.Equal("Endless", Scene);
    }

    [Fact]
    public void ClassicScreenReturnsByButtonOrEscapeAndEscapeOnTheCabinetQuits()
    {
        World.Fresh();
        Game.Click("classic");
        // The classic screen leaves no OpeningScene object, so Find returns null, which reads as
        // false.
        Assert.False(Find<OpeningScene>());
        Assert.Contains("return", Buttons);
        // Escape on the classic screen goes back to the main screen without quitting. Escape on
        // the main screen (at 534) quits.
        Game.Command("key escape");
        Assert.False(Game.Quit);
        Assert.Contains("classic", Buttons);
        Game.Click("classic");
        Game.Click("return");
        Assert.Contains("classic", Buttons);
        Game.Command("key escape");
        Assert.True(Game.Quit);
    }

    [Fact]
    public void BetaBuildSelectsChaptersAndHonoursTheSceneOverride()
    {
        World.Fresh(beta: true);
        Assert.Equal(100000, Stats.soulsBanked);
        // A missing button is reported in the returned string instead of being thrown.
        Assert.Equal("no button continue on screen", Game.Click("continue"));
        Assert.Contains("endless", Buttons);
        Game.Click("chapter", "2");
        Game.Wait(0.2f);
        Assert.Equal("Section2", Scene);
        World.Fresh(beta: true);
        // The override to 4 wins over the chapter 1 choice and is reset to 0 once used.
        Game.Click("override", "4");
        Game.Click("chapter", "1");
        Game.Wait(0.2f);
        Assert.Equal("Section4", Scene);
        Assert.Equal(0, Stats.sceneOverride);
    }

    [Fact]
    public void SettingsApplyToMixerEffectsAndHudAndAreKept()
    {
        string save = World.Fresh();
        Game.Click("settings");
        SettingsManager settings = SettingsManager.instance;
        Assert.Equal(-5, settings.musicSlider.value);
        Game.Click("music", "-30");
        Game.Click("applysound");
        Stats.mixer.GetFloat("music", out float music);
        // A slider value of -30, once applied, shows up as -200 in the mixer's music parameter.
        Assert.Equal(-200, music);
        Game.Click("panel", "graphics");
        Assert.False(settings.panels[0].activeSelf);
        Game.Click("medium");
        Assert.False(settings.high.isOn);
        Game.Click("applygraphics");
        PostProcessingManager effects = PostProcessingManager.instance;
        // The medium preset enables crt and fastBloom and leaves bloom off.
        Assert.True(effects.crt.enabled && effects.fastBloom.enabled && !effects.bloom.enabled);
        Game.Click("panel", "hud");
        Game.Click("ambi");
        Game.Click("opacity", "0.3");
        Game.Click("applyhud");
        Assert.True(HudPicker.instance.hudPresets[1].activeSelf);
        // Precision 3: the first HUD text's alpha must match 0.3 to three decimal places.
        Assert.Equal(0.3f, HudPicker.instance.text[0].color.a, 3);
        Game.Click("defaulthud");
        Assert.True(settings.buttons.isOn);
        Game.Click("back");
        Game.Click("lowsettings");
        Assert.False(effects.crt.enabled);
        World.Fresh(save: save);
        // After reopening, the graphics, HUD type and music values are read back from the save.
        Assert.Equal(("medium", "ambi", -20f), (Stats.graphics, Stats.hudType, Stats.music));
    }

    [Fact]
    public void ProgressIsSavedWhenTheAppLeavesTheScreenAndLoadedAtStart()
    {
        string save = World.Fresh();
        Stats.chapter = 2; Stats.soulsBanked = 1234; Stats.curse = 3; Stats.started = true; Stats.completed = true; Stats.highScore = 777;
        StatsHolder.weaponReference shotgun = Stats.weaponsDict["shotgun"];
        shotgun.equipped = true; shotgun.slot = 1; shotgun.level = 2;
        Stats.upgradeDict["damage"].level = 2;
        // The background command stands for the app leaving the screen, which saves every value
        // checked after the reload.
        Game.Command("background");
        World.Fresh(save: save);
        Assert.Equal((2, 1234, 3, true, true, 777), (Stats.chapter, Stats.soulsBanked, Stats.curse, Stats.started, Stats.completed, Stats.highScore));
        shotgun = Stats.weaponsDict["shotgun"];
        Assert.Equal((true, 1, 2), (shotgun.equipped, shotgun.slot, shotgun.level));
        Assert.Equal(2, Stats.upgradeDict["damage"].level);
    }

    [Fact]
    public void ExitQuitsAndSavesWebsitePrintsItsAddress()
    {
        string save = World.Fresh();
        var output = new StringWriter();
        TextWriter console = Console.Out;
        // Console output is captured to read what the website button prints; finally restores it
        // even if the click throws, so later output is not lost to the StringWriter.
        Console.SetOut(output);
        try { Game.Click("website"); }
        finally { Console.SetOut(console); }
        Assert.Contains("opened " + Scenes.Website, output.ToString());
        Stats.soulsBanked = 42;
        // Exit both quits and saves, so the 42 souls survive the reopen.
        Game.Click("exit");
        Assert.True(Game.Quit);
        World.Fresh(save: save);
        Assert.Equal(42, Stats.soulsBanked);
    }
}
