// The weapons' side of the arena: what `status` shows of them (shots, add-ons, camera, sounds), and the
// claymore clip's curve (its "out" bool shows the blade).
using System.Globalization;
using System.Linq;
using UnityEngine;

public static partial class Scenes
{
    static bool Shown(string addOn) => ShipMain.instance.GetComponentsInChildren<Transform>().Any(t => t.gameObject.activeInHierarchy && t.name.StartsWith(addOn));

    public static string WeaponStatus()
    {
        ShipMain ship = ShipMain.instance;
        if (!ship || !ship.activeWeapon || !AudioManager.instance) return "";
        string F(float v) => v.ToString("0.##", CultureInfo.InvariantCulture);
        BladeScript blade = Object.FindObjectOfType<BladeScript>();
        string[] sounds = AudioManager.instance.sounds.Where(s => s.source.isPlaying).Select(s => s.clip.name).ToArray();
        return "\nweapons: " + string.Join(" ", ship.weaponsList.Where(w => w.myStats != null && w.myStats.hasAmmo).Select(w => w.myName + " " + w.ammo))
            + " | speed " + F(ship.myRB.velocity.magnitude) + " facing " + F(ship.transform.eulerAngles.z)
            + " | bullets " + Game.Count<Bullet>() + " clicks " + Engine.Objects.Count(o => o.activeInHierarchy && o.name.StartsWith("clicks(")) + " flames " + Game.Count<FlameCollider>() + " grenades " + Game.Count<Grenade>() + " blasts " + Game.Count<Explosion>()
            + (Shown("grenadeShell") ? " | shell" : "") + (Shown("kamikazeShell") ? " | kamikaze shell" : "") + (blade && blade.blade.activeInHierarchy ? " | blade out" : "")
            + " | camera " + F(Camera.main.orthographicSize) + " | sounds: " + string.Join(" ", sounds);
    }

    // The claymore's "out" clip: the blade's edge is out (and cuts) while the animator's bool is on.
    static void BladeOut(GameObject claymore, GameObject edge)
    {
        edge.SetActive(false);
        claymore.Add<ClipBool>(c => { c.anim = claymore.GetComponent<Animator>(); c.state = "out"; c.shows = edge; });
    }
}

// Stands in for a clip that shows an object while an animator's bool is on.
public class ClipBool : MonoBehaviour
{
    public Animator anim;
    public string state;
    public GameObject shows;

    void Update() => shows.SetActive(anim.GetBool(state));
}
