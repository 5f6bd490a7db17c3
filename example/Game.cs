// The host's side of the game: frame loop, typed input and what the player sees.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Commands go through here: each one feeds input to the engine and steps frames, and Status reads
/// the singletons and objects that the game's own components left behind.
/// </summary>
public static class Game
{
    /// <summary>
    /// One frame at 60 Hz. Every Engine.Step here advances time by this amount, so all waits are
    /// counted in whole frames.
    /// </summary>
    public const float Frame = 1f / 60f;
    public static bool Arcade, Beta, Quit;

    /// <summary>
    /// Clears everything the last run left: engine state, any held touch and Quit. It routes the
    /// app's quit request into Quit, registers the scene builders and loads MainMenu, then steps
    /// one frame before Program prints the first Status.
    /// </summary>
    public static void Start(string save, bool arcade, bool beta)
    {
        Engine.Reset();
        finger = null;
        Arcade = arcade;
        Beta = beta;
        Quit = false;
        Application.persistentDataPath = save;
        Application.quitRequested = () => Quit = true;
        Application.urlOpened = url => Console.WriteLine("opened " + url);
        Scenes.Register();
        SceneManager.LoadScene("MainMenu");
        Engine.Step(Frame);
    }

    /// <summary>
    /// Kept in world coordinates and turned into a screen point on every frame, so the touch
    /// follows the camera.
    /// </summary>
    static Vector2? finger; // a touch kept down (press) through the next commands until release; a new touch slides it

    public static void Wait(float seconds)
    {
        // Stops half a frame short so float drift adds no extra frame. Wait(0.5) steps 30 frames,
        // since t = 29/60 ≈ 0.483 is still below 0.492 but 30/60 is not. A zero or negative time
        // steps none, and once Quit is set no more frames run.
        for (float t = 0; t < seconds - Frame / 2 && !Quit; t += Frame)
        {
            // While a finger is down, every frame gets a Stationary touch, as a real held touch
            // would.
            if (finger is Vector2 f) Input.AddTouch(Screen(f.x, f.y), TouchPhase.Stationary);
            Engine.Step(Frame);
        }
    }

    /// <summary>
    /// Needs a Camera.main, so it works only in a scene whose camera carries the MainCamera tag.
    /// </summary>
    static Vector2 Screen(float x, float y) => Camera.main.WorldToScreenPoint(new Vector3(x, y, 0));

    public static void Hold(float x, float y, float seconds, bool release = true)
    {
        // The first frame is Began, or Moved when a finger is already down. The finger is recorded
        // only after that step, so the first frame gets no Stationary touch as well.
        Input.AddTouch(Screen(x, y), finger == null ? TouchPhase.Began : TouchPhase.Moved);
        Engine.Step(Frame);
        finger = new Vector2(x, y);
        // Together with the first frame this totals seconds. Hold(x, y, 1) gives 1 Began frame and
        // 59 Stationary frames, then 1 Ended frame. A tap (Frame) gives just Began and then Ended.
        Wait(seconds - Frame);
        if (release) Release();
    }

    public static void Release()
    {
        // Does nothing when no finger is down. Otherwise the finger is cleared first and then ends
        // at the point where it was last held.
        if (!(finger is Vector2 f)) return;
        finger = null;
        Input.AddTouch(Screen(f.x, f.y), TouchPhase.Ended);
        Engine.Step(Frame);
    }

    public static string Click(string name, string arg = null)
    {
        // Only buttons on active objects count. If several share the name, the first in
        // Engine.Objects order runs, which matters where two windows both have "yes".
        ClickButton button = ClickButton.OnScreen().FirstOrDefault(b => b.name == name);
        if (button == null) return "no button " + name + " on screen";
        // Calls the handler directly with arg, which may be null, and then steps one frame so the
        // handler's effects show.
        button.onClick(arg);
        Engine.Step(Frame);
        return "clicked " + name;
    }

    public static string Command(string line)
    {
        string[] w = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // Parses in the invariant culture so "0.5" reads the same on every locale. A missing word
        // throws IndexOutOfRangeException and a non-number throws FormatException, and the catch
        // turns both into "bad command". Extra words are ignored.
        float F(int i) => float.Parse(w[i], CultureInfo.InvariantCulture);
        try
        {
            // An empty line has no w[0], so it also ends as "bad command".
            switch (w[0])
            {
                case "wait": Wait(F(1)); return "waited " + w[1] + " s";
                case "tap": Hold(F(1), F(2), Frame); return "tapped " + w[1] + " " + w[2];
                case "hold": Hold(F(1), F(2), F(3)); return "held " + w[1] + " " + w[2] + " for " + w[3] + " s";
                // Like hold, but the finger stays down for the commands that follow, until release
                // or another touch.
                case "press": Hold(F(1), F(2), F(3), false); return "pressed " + w[1] + " " + w[2] + " for " + w[3] + " s, still down";
                case "release": Release(); return "released";
                case "key":
                    // Escape is the only key known here.
                    if (w[1] != "escape") return "unknown key " + w[1];
                    Input.PressKey(KeyCode.Escape);
                    Engine.Step(Frame);
                    return "pressed escape";
                case "click": return Click(w[1], w.Length > 2 ? w[2] : null);
                case "buttons": return "buttons: " + string.Join(" ", ClickButton.OnScreen().Select(b => b.name));
                case "status": return Status();
                case "background": Background(); return "went to the background and came back";
                // Sets Quit itself as well, so the Program loop and any later Wait stop.
                case "quit": Application.Quit(); Quit = true; return "bye";
            }
        }
        catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException)
        {
            return "bad command: " + line;
        }
        // Reached only when no case matched.
        return "unknown command: " + w[0] + " (wait, tap, hold, press, release, key, click, buttons, status, background, quit)";
    }

    // The app leaves the screen (a phone's home button): OnApplicationPause(true) to every active behaviour that has it.
    static void Background()
    {
        // The list is copied first because handlers may add or remove objects. Only objects with a
        // behaviour that declares OnApplicationPause, at any visibility, get the message, and only
        // the true value is sent.
        foreach (GameObject o in Engine.Objects.Where(o => o.activeInHierarchy).ToArray())
            if (o.GetComponents<MonoBehaviour>().Any(m => m.GetType().GetMethod("OnApplicationPause", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic) != null))
                o.SendMessage("OnApplicationPause", true);
        Engine.Step(Frame);
    }

    /// <summary>
    /// Formats x and y to one decimal in the invariant culture. (2, -3.46) gives "2.0,-3.5".
    /// </summary>
    static string P(Vector3 v) => v.x.ToString("0.0", CultureInfo.InvariantCulture) + "," + v.y.ToString("0.0", CultureInfo.InvariantCulture);

    /// <summary>
    /// Counts objects, not components. An active object with two Ts counts once.
    /// </summary>
    public static int Count<T>() where T : Component => Engine.Objects.Count(o => o.activeInHierarchy && o.GetComponent<T>() != null);

    /// <summary>
    /// Each section appears only when its singleton exists, so the same call serves both the menu
    /// and the arena.
    /// </summary>
    public static string Status()
    {
        var s = new StringBuilder();
        s.Append("scene " + SceneManager.GetActiveScene().name);
        if (StatsHolder.instance) s.Append(" | chapter " + StatsHolder.instance.chapter + " souls " + StatsHolder.instance.soulsBanked + " curse " + StatsHolder.instance.curse);
        s.Append(" | time scale " + Time.timeScale.ToString("0.00", CultureInfo.InvariantCulture));
        // Growths, souls, ammo and health are counts of active objects holding those components.
        if (EventController.instance) s.Append("\nwave " + EventController.instance.waveNumber + " | growths " + Count<spawnSignal>()
            + " | drops: souls " + Count<CoinScript>() + " ammo " + Count<AmmoDrop>() + " health " + Count<HealthDrop>());
        if (EnemyManager.instance)
            s.Append(" | enemies " + EnemyManager.instance.enemiesOnScreen.Count + ": " + string.Join(" ", EnemyManager.instance.enemiesOnScreenScripts.Select(e => e.name.Replace("(Clone)", "") + "@" + P(e.transform.position) + " hp " + e.health.ToString("0.#", CultureInfo.InvariantCulture))));
        // The ship part needs an active weapon as well as the ship.
        if (ShipMain.instance && ShipMain.instance.activeWeapon)
        {
            ShipMain ship = ShipMain.instance;
            // Health is the health bar's x scale, and fuel is the product of the fuel gauge's x
            // and y scales.
            s.Append("\nship @" + P(ship.transform.position) + (ShipMain.dead ? " dead" : "") + " health " + HealthBar.instance.transform.localScale.x.ToString("0.00", CultureInfo.InvariantCulture)
                + " | weapon " + ship.activeWeapon.myName + " ammo " + HUD_Manager.instance.ammoText.text + " | fuel " + (FuelCounter.instance.transform.localScale.x * FuelCounter.instance.transform.localScale.y).ToString("0.00", CultureInfo.InvariantCulture));
            // Null or destroyed HUD slots are skipped. A "*" marks the slot whose graphic shows
            // the active sprite.
            s.Append("\nHUD: " + string.Join(" ", HUD_Manager.instance.weapons.Where(i => i).Select(i => i.myName + "@" + P(i.transform.position) + (i.myGraphic.sprite == HUD_Manager.instance.activeSprite ? "*" : ""))) + " souls " + HUD_Manager.instance.soulText.text);
            s.Append(Scenes.WeaponStatus());
        }
        // The Scenes parts add their own lines and may add nothing.
        s.Append(Scenes.ChapterBossStatus());
        s.Append(Scenes.BossStatus());
        s.Append(Scenes.MenuStatus());
        s.Append(Scenes.ModeStatus());
        s.Append(Scenes.ArenaStatus());
        s.Append("\nbuttons: " + string.Join(" ", ClickButton.OnScreen().Select(b => b.name)));
        return s.ToString();
    }
}

// A UI button: on screen while its object is active; `click NAME` calls its handler.
public class ClickButton : MonoBehaviour
{
    /// <summary>
    /// Takes the optional word after the name in `click NAME ARG`, or null when there is none.
    /// </summary>
    public Action<string> onClick;

    /// <summary>
    /// A button under an inactive parent, such as a hidden window, is not on screen.
    /// </summary>
    public static ClickButton[] OnScreen() =>
        Engine.Objects.Where(o => o.activeInHierarchy).SelectMany(o => o.GetComponents<ClickButton>()).ToArray();
}
