// The menu scenes, as their scene files would hold them: MainMenu (the arcade cabinet with its intro,
// menu, new-game warning, settings and the classic-mode screen) and LoadingScreen. Clip events are
// Animator.AddEvent; UI buttons are ClickButtons named for what they do.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    /// <summary>
    /// The link the "website" button hands to OpenUrl.
    /// </summary>
    public const string Website = "https://example.org/game";
    /// <summary>
    /// These are seconds of scaled time on the cabinet's animator. EndCinematic comes 10 s after it
    /// becomes active, or 0.3 s after "skip", and StartLoad comes 1.5 s after "zoom".
    /// </summary>
    public const float IntroLength = 10, SkipLength = 0.3f, ZoomLength = 1.5f;

    /// <summary>
    /// A missing argument is parsed as "" and throws FormatException. Game.Command turns that into
    /// "bad command", so `click chapter` with no number changes nothing.
    /// </summary>
    static float Num(string arg) => float.Parse(arg ?? "", CultureInfo.InvariantCulture);

    /// <summary>
    /// z = -10 puts the camera in front of the scene at z = 0. The tag makes it Camera.main, which
    /// Game.Screen uses to place touches. A size of 5 shows 10 world units of height.
    /// </summary>
    static Camera MenuCamera(Transform root)
    {
        GameObject go = B.Obj("MainCamera", root);
        go.transform.position = new Vector3(0, 0, -10);
        go.tag = "MainCamera";
        return go.Add<Camera>(c => c.orthographicSize = 5);
    }

    /// <summary>
    /// Hidden until something activates it. Until then the buttons under it are not on screen for
    /// `click`.
    /// </summary>
    static GameObject Window(string name, Transform parent, string text)
    {
        GameObject go = B.Obj(name, parent);
        Label("text", go.transform, text);
        go.SetActive(false);
        return go;
    }

    static void MainMenu()
    {
        Stats();
        Transform root = B.Obj("MainMenu").transform;
        Camera cam = MenuCamera(root);
        // Fast bloom starts disabled. The manager gets all three effects so it can switch between
        // them.
        var crt = cam.gameObject.Add<CRTEffect>();
        var bloom = cam.gameObject.Add<BloomEffect>();
        var fastBloom = cam.gameObject.Add<FastBloomEffect>(f => f.enabled = false);
        cam.gameObject.Add<PostProcessingManager>(p => { p.crt = crt; p.bloom = bloom; p.fastBloom = fastBloom; });

        // Built before the cabinet so OpenSettings can be handed the window.
        GameObject settings = Settings(root);

        // The cabinet: its animator plays the intro (EndCinematic at its end, or soon after "skip"), and
        // the zoom into the screen that starts the load (StartLoad); "zoomOut" comes back from the classic screen.
        GameObject cabinet = B.Obj("Cabinet", root);
        Animator zoom = cabinet.Add<Animator>();
        // State "" fires when the animator becomes enabled, that is, as the scene starts.
        zoom.AddEvent("", IntroLength, "EndCinematic");
        zoom.AddEvent("skip", SkipLength, "EndCinematic");
        zoom.AddEvent("zoom", ZoomLength, "StartLoad");
        // Each source sits on its own child named for the clip, and the clip is made by that name.
        AudioSource Source(string clip, bool loop) => B.Obj(clip, cabinet.transform).Add<AudioSource>(a => { a.clip = B.Clip(clip); a.loop = loop; });
        AudioSource music = Source("menuMusic", true), stinger = Source("stinger", false);
        // The menu music starts as soon as the scene is built.
        music.Play();
        GameObject classic = B.Obj("ClassicMode", root);
        // The classic-mode screen stays hidden until EnterMachine shows it.
        classic.SetActive(false);
        // This text and its yes/no are shared by name with the classic screen's warning. Which
        // handler `click yes` reaches depends on which warning is active.
        GameObject warning = Window("NewGameWarning", cabinet.transform, "Start a new game? Your saved progress will be lost.");
        var opening = cabinet.Add<OpeningScene>(o =>
        {
            o.zoomAnim = zoom;
            o.music = music;
            o.stinger = stinger;
            o.skiptext = Label("skipText", cabinet.transform, "hold to skip", false).gameObject;
            o.newGameWarning = warning;
            o.arcadeScreen = classic;
        });
        Button("yes", warning.transform, () => opening.NewGame());
        Button("no", warning.transform, () => opening.CloseWarning());
        cabinet.Add<AndroidExit>();
        var open = cabinet.Add<OpenSettings>(o => o.settings = settings);
        var url = cabinet.Add<OpenUrl>();
        var low = cabinet.Add<LowSettingsButton>();
        Button("screen", cabinet.transform, () => opening.ZoomToScreen());
        Button("newgame", cabinet.transform, () => opening.OpenWarning());
        // Kept on the opening scene so ActivateBetaButtons can be handed the same button.
        opening.continueButton = Button("continue", cabinet.transform, () => opening.Continue());
        Button("settings", cabinet.transform, () => open.OpenMenu());
        Button("classic", cabinet.transform, () => opening.EnterMachine());
        Button("lowsettings", cabinet.transform, () => low.SetLowSettings());
        Button("website", cabinet.transform, () => url.OpenWebsite(Website));
        Button("exit", cabinet.transform, () => opening.Exit());
        // Watch the intro again: the scene fades out and is loaded anew.
        GameObject black = B.Obj("BlackScreen", root);
        // The black screen's animator sits on the same object that SceneChanger uses for the fade.
        var changer = black.Add<SceneChanger>(c => c.blackScreen = black.Add<Animator>());
        Button("replay", cabinet.transform, () => changer.StartLoadNewScene());

        // Beta build: chapter select and endless in place of continue.
        GameObject beta = B.Obj("BetaButtons", cabinet.transform);
        var champ = beta.Add<ChampButtons>();
        // `click chapter 3` loads chapter 3. A fractional number is truncated, so 2.7 gives 2.
        B.Button("chapter", beta.transform, n => champ.LoadChapter((int)Num(n)));
        Button("endless", beta.transform, () => champ.LoadEndless());
        // The holder's sceneOverride is an inspector field; in the beta build the host lets the player set it.
        B.Button("override", beta.transform, n => StatsHolder.instance.sceneOverride = (int)Num(n));
        // Given both the continue button and the beta group, so the choice between them is made
        // there.
        cabinet.Add<ActivateBetaButtons>(a => { a.continueButton = opening.continueButton; a.betaButtons = beta; });

        // The classic-mode screen: a plain menu inside the machine; Escape or "return" goes back.
        classic.Add<ReturnToCabinet>(r => { r.cabinetScene = cabinet; r.sceneAnim = zoom; r.classicMode = classic; });
        var accept = classic.Add<NewGame>();
        var cont = classic.Add<Continue>();
        GameObject classicWarning = Window("NewGameWarning", classic.transform, "Start a new game? Your saved progress will be lost.");
        // This warning closes through CloseWindow, while the cabinet's warning closes through
        // OpeningScene.
        var close = classicWarning.Add<CloseWindow>(c => c.window = classicWarning);
        Button("yes", classicWarning.transform, () => accept.Accept());
        Button("no", classicWarning.transform, () => close.Close());
        // Opens the classic warning directly, with no component in between.
        Button("newgame", classic.transform, () => classicWarning.SetActive(true));
        Button("continue", classic.transform, () => cont.ContinueButton());
        Button("settings", classic.transform, () => open.OpenMenu());
        // The component is looked up at click time, on the same object the Add above set up.
        Button("return", classic.transform, () => classic.GetComponent<ReturnToCabinet>().Return());
    }

    // The settings window: sound, graphics and HUD panels, each applied to the holder (and kept in Stats.es3).
    static GameObject Settings(Transform root)
    {
        // Three panels sit under one window, and SetPanel picks which one shows.
        GameObject go = B.Obj("Settings", root);
        GameObject sound = B.Obj("SoundPanel", go.transform), graphics = B.Obj("GraphicsPanel", go.transform), hud = B.Obj("HudPanel", go.transform);
        // Makes a slider named NAME + "Slider" and a button NAME that sets its value from the
        // click's argument. `click music -10` sets the music slider to -10.
        Slider Slide(string name, Transform parent, float min, float max)
        {
            Slider s = B.Obj(name + "Slider", parent).Add<Slider>(x => { x.minValue = min; x.maxValue = max; });
            B.Button(name, parent, v => s.value = Num(v));
            return s;
        }
        // Makes a toggle in the panel's group and a button NAME that only turns it on.
        Toggle Tick(string name, Transform parent, ToggleGroup group)
        {
            Toggle t = B.Obj(name + "Toggle", parent).Add<Toggle>(x => x.group = group);
            Button(name, parent, () => t.isOn = true);
            return t;
        }
        // The apply buttons run the manager's method and then save, so the applied values are
        // stored.
        void Apply(string name, Transform parent, Action apply) => Button(name, parent, () => { apply(); StatsHolder.instance.SaveSettings(); });
        ToggleGroup graphicsGroup = graphics.Add<ToggleGroup>(), hudGroup = hud.Add<ToggleGroup>();

        // A preview of the HUD layouts in the HUD panel, which HudPicker switches and fades.
        GameObject preview = B.Obj("HudPreview", hud.transform);
        // The layout previews come in this order and all start hidden. HudPicker decides which one
        // shows.
        GameObject[] presets = { B.Obj("buttons", preview.transform), B.Obj("ambi", preview.transform), B.Obj("shuffle", preview.transform), B.Obj("cinematic", preview.transform) };
        foreach (GameObject p in presets) p.SetActive(false);
        go.Add<HudPicker>(p =>
        {
            p.hudPresets = presets;
            p.images = new[] { B.Obj("weapon", preview.transform).Add<Image>() };
            p.text = new[] { Label("ammo", preview.transform, "10") };
            p.sprites.Add(B.Obj("icon", preview.transform).Add<SpriteRenderer>(r => r.sprite = B.Art("standard")));
        });

        // Music, sfx and voice run from -20 to 0, and opacity from 0 to 1.
        var m = go.Add<SettingsManager>(s =>
        {
            s.panels = new[] { sound, graphics, hud };
            s.musicSlider = Slide("music", sound.transform, -20, 0);
            s.sfxSlider = Slide("sfx", sound.transform, -20, 0);
            s.voiceSlider = Slide("voice", sound.transform, -20, 0);
            s.high = Tick("high", graphics.transform, graphicsGroup);
            s.medium = Tick("medium", graphics.transform, graphicsGroup);
            s.low = Tick("low", graphics.transform, graphicsGroup);
            s.veryLow = Tick("verylow", graphics.transform, graphicsGroup);
            s.buttons = Tick("buttons", hud.transform, hudGroup);
            s.ambi = Tick("ambi", hud.transform, hudGroup);
            s.shuffle = Tick("shuffle", hud.transform, hudGroup);
            s.opacitySlider = Slide("opacity", hud.transform, 0, 1);
            s.sparks = B.Obj("sparks", go.transform);
        });
        Apply("applysound", sound.transform, m.ApplySound);
        Apply("applygraphics", graphics.transform, m.ApplyGraphics);
        Apply("applyhud", hud.transform, m.ApplyHud);
        // The default buttons call only the manager's method, with no SaveSettings here.
        Button("defaultsound", sound.transform, m.DefaultMusic);
        Button("defaultgraphics", graphics.transform, m.DefaultGraphics);
        Button("defaulthud", hud.transform, m.DefaultHud);
        // "graphics" and "hud" pick their panels. Any other argument, or none, picks sound.
        B.Button("panel", go.transform, p => m.SetPanel(p == "graphics" ? graphics : p == "hud" ? hud : sound));
        Button("back", go.transform, m.Exit);
        // The window starts hidden until OpenSettings opens it.
        go.SetActive(false);
        return go;
    }

    // What the menu shows (for Game.Status): its texts, the settings window's values and the save's progress.
    public static string MenuStatus()
    {
        StatsHolder h = StatsHolder.instance;
        // Returns nothing once a ship exists, so arena status carries no menu lines, and also when
        // there is no holder.
        if (ShipMain.instance || !h) return "";
        string F(float v) => v.ToString("0.##", CultureInfo.InvariantCulture);
        string On(Behaviour b) => b.enabled ? "on" : "off";
        // Lists the ticked toggles by name without "Toggle". "highToggle" shows as "high".
        string Ticked(params Toggle[] t) => string.Join(" ", t.Where(x => x.isOn).Select(x => x.name.Replace("Toggle", "")));
        // Collects non-empty Text from every active object, not only the menu's.
        string[] texts = Engine.Objects.Where(o => o.activeInHierarchy).SelectMany(o => o.GetComponents<Text>()).Select(t => t.text).Where(t => t != "").ToArray();
        string s = texts.Length > 0 ? "\ntext: " + string.Join(" | ", texts) : "";
        SettingsManager m = SettingsManager.instance;
        // The settings line appears only while the window is showing. It names the first panel
        // that is active itself.
        if (m && m.gameObject.activeInHierarchy)
            s += "\nsettings: " + m.panels.First(p => p.activeSelf).name + " | music " + F(m.musicSlider.value) + " sfx " + F(m.sfxSlider.value) + " voice " + F(m.voiceSlider.value)
                + " | graphics " + Ticked(m.high, m.medium, m.low, m.veryLow) + " | hud " + Ticked(m.buttons, m.ambi, m.shuffle) + " opacity " + F(m.opacitySlider.value);
        // A mixer name that was never set reads as 0 in the stub's GetFloat.
        h.mixer.GetFloat("music", out float music);
        h.mixer.GetFloat("sfx", out float sfx);
        h.mixer.GetFloat("voice", out float voice);
        s += "\nmixer: music " + F(music) + " sfx " + F(sfx) + " voice " + F(voice) + " | graphics " + h.graphics + " hud " + h.hudType + " " + F(h.hudOpacity);
        PostProcessingManager p = PostProcessingManager.instance;
        if (p) s += " | crt " + On(p.crt) + " bloom " + On((Behaviour)p.bloom) + " fast bloom " + On((Behaviour)p.fastBloom);
        // Lists only equipped weapons and only upgrades above level 0.
        s += "\nsave: started " + h.started + " completed " + h.completed + " high score " + h.highScore
            + " | equipped: " + string.Join(" ", h.weaponRefs.Where(w => w.equipped).Select(w => w.name + " (level " + w.level + ", slot " + w.slot + ")"))
            + " | upgrades: " + string.Join(" ", h.upgrades.Where(u => u.level > 0).Select(u => u.name + " " + u.level));
        return s;
    }

    /// <summary>
    /// The global:: prefix below is needed because this method's name hides the LoadingScreen
    /// component class inside Scenes.
    /// </summary>
    static void LoadingScreen()
    {
        Stats();
        Transform root = B.Obj("LoadingScreen").transform;
        MenuCamera(root);
        Label("loading", root, "LOADING");
        root.gameObject.Add<global::LoadingScreen>();
    }
}
