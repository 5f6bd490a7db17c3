// The arena's further parts: the death screen's grave, restart and shop buttons, the shop
// with its camera, the pause menu's restart, power-ups and drifting scenery; and what `status` shows of them.
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    static void Extras()
    {
        Transform root = Built.Root;
        // Passing true also finds inactive children, so the hidden death screen and pause menu are
        // still found.
        DeathManager death = root.gameObject.GetComponentInChildren<DeathManager>(true);
        GameObject pauseMenu = root.gameObject.GetComponentInChildren<PauseButton>(true).pauseMenu;

        // Restart with a fade, from the death screen or the pause menu.
        var changer = death.gameObject.Add<SceneChanger>(c => c.blackScreen = death.deathScreen);
        Button("restart", death.buttons.transform, () => changer.StartLoadNewScene());
        Button("restart", pauseMenu.transform, () => changer.StartLoadNewScene());

        // The grave lands a second after "you died" shows, with the souls this run picked up.
        GameObject grave = B.Obj("grave", death.youDied.transform);
        Art(grave);
        grave.Add<GraveStone>(g =>
        {
            g.landSound = grave.Add<AudioSource>(a => a.clip = B.Clip("graveLand"));
            g.deathText = Label("rip", grave.transform, "R.I.P.");
            g.soulsText = Label("recovered", grave.transform);
            g.deathText.enabled = g.soulsText.enabled = false;
        });
        Anim(grave, ("", 1, "OnLanding"));

        // The shop: its own camera over its own room; entering it hides the death console and fades the music.
        GameObject shop = B.Obj("Shop", root, 100, 0);
        GameObject shopCamGo = B.Obj("ShopCamera", shop.transform, 100, 0);
        // Placed at z -10, in front of the shop room at z 0.
        shopCamGo.transform.position = new Vector3(100, 0, -10);
        // With the MainCamera tag, Camera.main can return this camera whenever it is the enabled
        // one. It starts disabled.
        shopCamGo.tag = "MainCamera";
        Camera shopCam = shopCamGo.Add<Camera>(c => { c.orthographicSize = 5; c.enabled = false; });
        Label("title", shop.transform, "SHOP");
        Button("retry", shop.transform, () => shop.GetComponent<RetryScript>().resetScene());
        Button("menu", shop.transform, () => shop.GetComponent<ReurnScript>().Return());
        shop.Add<RetryScript>();
        shop.Add<ReurnScript>();
        shop.SetActive(false);
        root.gameObject.Add<CamSwitcher>(c => { c.mainCam = root.GetComponentInChildren<CamController>().mainCam; c.shopCam = shopCam; c.shop = shop; c.bfConsole = death.gameObject; });
        var enter = death.buttons.Add<EnterShop>();
        Button("shop", death.buttons.transform, () => enter.OpenShop());

        // Power-ups: one every 8 to 15 s somewhere in the middle; each goes after 6 s or when the ship touches it.
        GameObject PowerUp(string name)
        {
            GameObject p = B.Prefab(name);
            Art(p);
            Circle(p, 0.5f, true);
            p.Add<Powerup>();
            return p;
        }
        B.Obj("PowerUpSpawner", root).Add<PowerUpSpawner>(s => { s.powerUps = new[] { PowerUp("powerUpA"), PowerUp("powerUpB") }; s.minTime = 8; s.maxTime = 16; });

        // Scenery drifting behind the battle.
        GameObject clouds = B.Obj("clouds", root, 0, 4);
        Art(clouds);
        clouds.Add<MoveScript>(m => { m.moveDir = "left"; m.moveSpd = 0.5f; });
    }

    // What the arena shows beyond the ship (for Game.Status): camera, music, power-ups and the screens' texts.
    public static string ArenaStatus()
    {
        // Returns empty until both the ship and the music manager exist.
        if (!ShipMain.instance || !MusicManager.instance) return "";
        // Here values keep up to two decimals, for example 1.256 gives "1.26".
        string F(float v) => v.ToString("0.##", CultureInfo.InvariantCulture);
        string P(Vector3 v) => F(v.x) + "," + F(v.y);
        MusicManager m = MusicManager.instance;
        Camera cam = Camera.main;
        string s = "\ncamera " + cam.name + " @" + P(cam.transform.position) + " size " + F(cam.orthographicSize)
            + (CamShake.instance.shaking ? " shaking" : "") + (GlitchManager.instance.glitch.enabled ? " glitching" : "")
            + " | walls x " + F(GameChanger.instance.leftWall.position.x) + ".." + F(GameChanger.instance.rightWall.position.x)
            + " y " + F(GameChanger.instance.botWall.position.y) + ".." + F(GameChanger.instance.topWall.position.y)
            + " | music bass " + F(m.bassTrack.volume) + " melody " + F(m.melodyTrack.volume) + " metal " + F(m.metalTrack.volume) + " choir " + F(m.choirTrack.volume)
            + " | power-ups: " + string.Join(" ", Object.FindObjectsOfType<Powerup>().Select(p => "@" + P(p.transform.position)));
        if (PauseButton.instance && PauseButton.instance.paused) s += " | PAUSED";
        // Texts that are disabled, empty, or whose parent holds a HUD_Manager are left out.
        string[] texts = Object.FindObjectsOfType<Text>().Where(t => t.enabled && t.text != "" && t.transform.parent.GetComponent<HUD_Manager>() == null)
            .Select(t => t.text).ToArray();
        return texts.Length > 0 ? s + "\ntext: " + string.Join(" | ", texts) : s;
    }
}
