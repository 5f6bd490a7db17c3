using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// Each weapon, equipped through the save as the primary (slot 0), used in Section1 as its first wave starts.
public class WeaponTests
{
    static ShipMain Ship => ShipMain.instance;
    /// <summary>
    /// The ship's current speed, in units per second.
    /// </summary>
    static float Speed => Ship.myRB.velocity.magnitude;

    static BaseWeapon Arena(string weapon = "standard")
    {
        // standardEquipped is false for any other weapon, so the tested one is the primary.
        // chapterDisplay false leaves out the title, so play is unpaused by 1.6 s.
        World.Fresh(false, "SaveData.es3", ("chapterDisplay", false), ("standardEquipped", weapon == "standard"), (weapon + "Equipped", true));
        World.Enter("Section1");
        Game.Wait(1.6f);
        Assert.False(GameChanger.instance.paused);
        Assert.Equal(weapon, Ship.activeWeapon.myName);
        return Ship.activeWeapon;
    }

    // A sheilder (20 hp, no grip, no stun) hatched at a point, facing `up`, held still (not yet active).
    internal static BaseEnemy Dummy(Vector3 at, Vector3 up)
    {
        // The hatched sheilder is taken as the last entry in enemiesOnScreenScripts.
        PoolManager.instance.GetEnemyOfType("sheilder", at, Quaternion.identity);
        BaseEnemy e = EnemyManager.instance.enemiesOnScreenScripts.Last();
        // Stopping its coroutines and velocity keeps it still and inactive.
        e.StopAllCoroutines();
        e.rbe.velocity = Vector2.zero;
        e.transform.up = up;
        return e;
    }

    static void Until(Func<bool> done, float seconds = 1) => Assert.True(World.Until(done, seconds));

    /// <summary>
    /// Single throws unless exactly one sound has that clip name.
    /// </summary>
    static bool Playing(string sound) => AudioManager.instance.sounds.Single(s => s.clip.name == sound).source.isPlaying;
    /// <summary>
    /// Matching on "name(Clone)" keeps "grenade" from also counting "grenadeShell" clones.
    /// </summary>
    static int Live(string name) => Engine.Objects.Count(o => o.activeInHierarchy && o.name.StartsWith(name + "(Clone)"));

    // Standard: a tap shoots toward the touch and pushes the ship there; click effect; ammo on the HUD; the bullet
    // hurts, freezes time, pushes back and pierces into a second enemy at half damage.
    [Fact]
    public void StandardTapShootsPiercesAndCountsAmmo()
    {
        BaseWeapon gun = Arena();
        // The second dummy is 1.6 units behind the first on the same line, in the pierced bullet's
        // path.
        BaseEnemy first = Dummy(new Vector3(5, 0), Vector3.up), second = Dummy(new Vector3(6.6f, 0), Vector3.up);
        Game.Command("tap 3 0");
        Assert.True(Ship.myRB.velocity.x > 25);
        Assert.Equal(1, Live("clicks"));
        Assert.Equal(11, gun.ammo);
        Assert.Contains("11", HUD_Manager.instance.ammoText.text);
        Until(() => first.health < 20);
        // Full damage 4 leaves 20 - 4 = 16; the pierced hit at half leaves 18.
        Assert.Equal(16, first.health);
        Assert.Equal(0, Time.timeScale);
        Assert.True(first.rbe.velocity.x > 5);
        Until(() => second.health < 20);
        Assert.Equal(18, second.health);
        Until(() => Time.timeScale > 0);
    }

    // Standard, its mistake: a tap with no ammo left dry-fires: no shot, no click, a small push.
    [Fact]
    public void TapWithNoAmmoDryFires()
    {
        BaseWeapon gun = Arena();
        gun.ammo = 0;
        Game.Command("tap 3 0");
        Assert.True(Playing("dryfire"));
        Assert.Equal(0, gun.ammo);
        Assert.Equal(0, Live("bullets") + Live("clicks"));
        // A dry-fire push of 5 to 7.1, against over 25 for a real shot.
        Assert.InRange(Speed, 5, 7.1f);
    }

    // Standard: a sheilder's shield (SHEILD) stops a bullet from the front: blockShot, no damage.
    [Fact]
    public void ShieldBlocksAShotFromTheFront()
    {
        Arena();
        BaseEnemy sheilder = Dummy(new Vector3(5, 0), Vector3.left);
        Game.Command("tap 3 0");
        Until(() => Playing("blockShot"));
        Assert.Equal(1, Live("sheildHit"));
        Game.Wait(0.6f);
        Assert.Equal(20, sheilder.health);
        Assert.Equal(0, Live("bullets"));

        // five hits within half a second of each other break the shield, and the next shot gets through
        Collider2D shield = sheilder.GetComponentInChildren<circSheild>().GetComponent<Collider2D>();
        // A -90° turn about z points the bullet's up along +x, from (3,0) toward the sheilder at x
        // 5.
        void Shot() => PoolManager.instance.pools["bullets"].GetObject(new Vector3(3, 0), Quaternion.Euler(0, 0, -90));
        // Shots come 0.15 s apart, each within half a second of the last.
        for (int i = 0; i < 5; i++) { Shot(); Game.Wait(0.15f); }
        Assert.False(shield.enabled);
        Shot();
        Until(() => sheilder.health < 20);
    }

    // Minigun: hold spins up, then fires at its rate with spread while the camera zooms; a release without firing dashes.
    [Fact]
    public void MinigunSpinsUpFiresAndDashes()
    {
        BaseWeapon gun = Arena("minigun");
        Game.Command("press 0 3 0.4");
        Assert.Equal(60, gun.ammo);
        Game.Wait(0.6f);
        // Spinning up and firing for 0.6 s takes the ammo from 60 to between 53 and 56.
        Assert.InRange(gun.ammo, 53, 56);
        // This maps 0..360 to -180..180, e.g. 355 becomes -5, so angles either side of straight up
        // compare by size.
        float[] angles = Engine.Objects.Where(o => o.activeInHierarchy && o.GetComponent<Bullet>()).Select(o => (o.transform.eulerAngles.z + 180) % 360 - 180).ToArray();
        Assert.True(angles.All(a => Mathf.Abs(a) <= 8) && angles.Distinct().Count() > 1);
        Game.Command("release");
        // A release after firing does not dash; only the later tap does.
        Assert.True(Speed < 1);
        Game.Command("tap 3 0");
        Assert.True(Ship.myRB.velocity.x > 25);
        Game.Command("press 0 3 0.7");
        Assert.True(Playing("MiniGun"));
        Assert.Equal(CamController.instance.defaultCamSize * 0.8f, CamController.instance.targetCamSize, 3);
        Game.Command("release");
        Assert.Equal(CamController.instance.defaultCamSize, CamController.instance.targetCamSize);
    }

    // Flamethrower: hold: the ship is pushed, flame colliders hurt an enemy it passes, ammo burns; release stops it.
    [Fact]
    public void FlamethrowerBurnsAmmoAndHurts()
    {
        BaseWeapon gun = Arena("flamethrower");
        BaseEnemy e = Dummy(new Vector3(2.5f, 0), Vector3.up);
        Game.Command("press 5 0 0.5");
        Assert.True(gun.ammo < 30);
        Until(() => e.health < 20);
        Game.Command("release");
        // Ammo read after release must hold over the next half second.
        int left = gun.ammo;
        Game.Wait(0.5f);
        Assert.Equal(left, gun.ammo);
        Assert.False(((ShipFlameThrower)gun).thrower.flame.isPlaying);
    }

    // Grenade launcher: a short hold fires nothing; over 0.5 s the shell shows and the release fires a grenade; it explodes on
    // an enemy, hurting it and stunning the ship close by.
    [Fact]
    public void GrenadeFiresAfterHalfASecondAndExplodes()
    {
        BaseWeapon gun = Arena("grenadelauncher");
        // A 0.3 s hold is under the 0.5 s threshold: no grenade, ammo still 3.
        Game.Command("hold 3 0 0.3");
        Assert.Equal(3, gun.ammo);
        Assert.Equal(0, Live("grenade"));
        Game.Command("press -9 0 0.6");
        Assert.Equal(1, Live("grenadeShell"));
        // 2.2 units ahead, close enough for the blast to stun the ship as well.
        BaseEnemy e = Dummy(Ship.transform.position + Ship.transform.up * 2.2f, Vector3.up);
        Game.Command("release");
        Assert.Equal(2, gun.ammo);
        Assert.Equal(0, Live("grenadeShell"));
        Until(() => Live("grenade-explosion") == 1);
        Until(() => e.health < 20);
        // 20 - 15 = 5 health left after the blast.
        Assert.Equal(5, e.health);
        Until(() => Ship.activeWeapon.myName == "stunned");
    }

    // Claymore: hold: blade out, time slows, fuel burns; a swing onto an enemy hits harder than the blade's damage; tap dashes.
    [Fact]
    public void ClaymoreSlowsTimeBurnsFuelAndSwings()
    {
        Arena("claymore");
        Claymore c = (Claymore)Ship.activeWeapon;
        Game.Command("press 3 0 0.4");
        Assert.True(c.bladeScript.blade.activeInHierarchy);
        Assert.Equal(0.3f, Time.timeScale, 3);
        Assert.True(FuelCounter.instance.transform.localScale.x < 1);
        BaseEnemy e = Dummy(Ship.transform.position + Vector3.up * 2, Vector3.up);
        Vector3 swing = Ship.transform.position + Vector3.up * 3;
        Game.Command(FormattableString.Invariant($"press {swing.x} {swing.y} 0.1"));
        Until(() => e.health < 20, 0.2f);
        // The swing must take more than the blade's own damage off 20.
        Assert.True(e.health < 20 - c.myStats.damage);
        Game.Command("release");
        Game.Wait(0.1f);
        Assert.False(c.bladeScript.blade.activeInHierarchy);
        Game.Command("tap -3 0");
        Assert.True(Ship.myRB.velocity.x < -8);
    }

    // Kamikaze: a tap dashes with the shell out; held over 0.5 s it is cocked and the release explodes and launches the ship.
    [Fact]
    public void KamikazeCocksThenExplodesAndLaunches()
    {
        BaseWeapon k = Arena("kamikaze");
        Game.Command("press 3 0 0.1");
        Assert.Equal(1, Live("kamikazeShell"));
        Game.Command("release");
        Assert.Equal(0, Live("kamikazeShell") + Live("kamikaze-explosion"));
        // Ammo is 2 after the short dash and 1 after the cocked release.
        Assert.Equal(2, k.ammo);
        Game.Command("press -3 0 0.6");
        BaseEnemy e = Dummy(Ship.transform.position + Ship.transform.up * 2, Vector3.up);
        Game.Command("release");
        Assert.Equal(1, k.ammo);
        Assert.Equal(1, Live("kamikaze-explosion"));
        Assert.True(Speed > 40);
        Until(() => !e.alive);
    }
}
