/*
 * The tests run the game in simulated time: Engine.Step advances one Game.Frame, and Game.Wait
 * advances a span. Enemies are spawned through EnemySpawner or Play.Spawn and read back from
 * EnemyManager's on-screen scripts. Most checks step in a loop until a condition holds or a time
 * cap runs out, then assert, so a cap reached without the condition shows up as the following
 * assert failing.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// The enemies, hatched from growths on the walls of Section1 while its title shows (no wave yet).
public class EnemyTests
{
    /// <summary>
    /// A property, so each use reads the list again and sees spawns and removals since the last
    /// step.
    /// </summary>
    static List<BaseEnemy> Enemies => EnemyManager.instance.enemiesOnScreenScripts;
    static string Weapon => ShipMain.instance.activeWeapon.myName;
    /// <summary>
    /// Measured in 2D, so depth (z) never counts toward the distance.
    /// </summary>
    static float Dist(BaseEnemy e) => Vector2.Distance(e.transform.position, ShipMain.instance.transform.position);

    [Fact]
    public void GripEnemiesCloseInAndGripTheShipThenFleeWhenItDies()
    {
        Play.Enter();
        string[] kinds = { "runner", "chaser", "creeper", "hunter", "stalker" };
        // The five kinds are spread along x at -7.5, -4.5, -1.5, 1.5 and 4.5, with the third
        // argument alternating 1, 2, 1, 2, 1.
        for (int i = 0; i < kinds.Length; i++) EnemySpawner.instance.SpawnSpecificEnemy(kinds[i], -7.5f + 3 * i, 1 + i % 2);
        var gripped = new HashSet<string>();
        // Capped at 30 simulated seconds; the loop ends early once every kind has gripped at least
        // once.
        for (float t = 0; t < 30 && gripped.Count < kinds.Length; t += Game.Frame)
        {
            Engine.Step(Game.Frame);
            // The set records kinds, so an enemy that grips and then lets go still counts.
            gripped.UnionWith(Enemies.Where(e => e.grip > 0).Select(e => e.enemyType));
        }
        // Filtering kinds through the set keeps their order, so a failure lists exactly the kinds
        // that did grip.
        Assert.Equal(kinds, kinds.Where(gripped.Contains));
        Assert.Equal("escape", Weapon);

        ShipMain.instance.InflictDamage(Vector2.zero, 100);
        Game.Wait(0.5f);   // then a second of flight, before the walls stop them
        // These distances are paired by index with the second read, so the list must hold the same
        // enemies in the same order across the wait.
        float[] before = Enemies.Select(Dist).ToArray();
        Game.Wait(1);
        Assert.All(Enemies.Select((e, i) => Dist(e) - before[i]), d => Assert.True(d > 0.5f));
    }

    // A nanobot splits into two at 0.8 of its size while bigger than 0.06.
    [Fact]
    public void NanobotSplitsOnlyWhileBigEnough()
    {
        Play.Enter();
        NanoBot Nano(float size)
        {
            var n = Play.Spawn("nanobot", 5, 3).GetComponent<NanoBot>();
            n.SetSize(size);
            EnemyManager.instance.HitEnemy(n.gameObject, 100, 0, 0, Vector2.zero);
            Game.Wait(0.6f);
            return n;
        }
        Nano(0.14f);
        // 0.14 × 0.8 = 0.112; rounding to three places absorbs float error. Only the two halves
        // remain, so the hit bot itself is gone.
        Assert.Equal(new[] { 0.112f, 0.112f }, Enemies.Select(e => (float)System.Math.Round(e.transform.localScale.x, 3)));
        Nano(0.06f);
        // 0.06 is not bigger than 0.06, so this bot dies without splitting and the count stays at
        // the two halves from before.
        Assert.Equal(2, Enemies.Count);
    }

    [Fact]
    public void MaceSwingsOnItsChainAndStunningEnemiesStunTheShip()
    {
        Play.Quiet();
        EnemySpawner.instance.SpawnMace(new Vector3(-7, -4, 0), 0, 4, 90, true);
        MaceSetup mace = Object.FindObjectOfType<MaceSetup>();
        Vector3 head = mace.head.position;
        // Precision 2 compares to two decimal places: the chain from bolt to head is 2 units long.
        Assert.Equal(2, Vector3.Distance(mace.bolt.position, head), 2);
        Game.Wait(1);
        Assert.Equal(2, Vector3.Distance(mace.bolt.position, mace.head.position), 2);
        // The head moved more than 1 unit while the chain length held, so it swung around the
        // bolt.
        Assert.True(Vector3.Distance(head, mace.head.position) > 1);

        // A charger hatches, charges the ship and stuns it; a shooter's shots stun it from afar.
        EnemySpawner.instance.SpawnSpecificEnemy("charger", 0, 2);
        for (float t = 0; t < 5 && Weapon != "stunned"; t += Game.Frame) Engine.Step(Game.Frame);
        Assert.Equal("stunned", Weapon);
        // A health-bar x scale below 1 shows the ship took damage from the charge.
        Assert.True(HealthBar.instance.transform.localScale.x < 1);
        BaseEnemy charger = Enemies.Single(e => e.enemyType == "charger");
        // Being within 1.5 units shows the charger reached the ship, unlike the shooter checked at
        // 274.
        Assert.True(Dist(charger) < 1.5f);
        EnemyManager.instance.HitEnemy(charger.gameObject, 100, 0, 0, Vector2.zero);
        Game.Wait(2);
        Assert.Equal("standard", Weapon);

        // Parks the ship in a corner far from the shooter spawned at x = -8, so only a shot can
        // reach it.
        ShipMain.instance.transform.position = new Vector3(8.5f, 4.5f, 0);
        BaseEnemy shooter = Play.Spawn("shooter", -8, 0, -90);
        for (float t = 0; t < 8 && Weapon != "stunned"; t += Game.Frame) Engine.Step(Game.Frame);
        Assert.Equal("stunned", Weapon);
        Assert.True(Dist(shooter) > 1.5f);
        // A projectile within 1 unit of the ship ties the stun to a shot.
        Assert.Contains(Object.FindObjectsOfType<Projectile>(), p => Vector2.Distance(p.transform.position, ShipMain.instance.transform.position) < 1);

        // The mace is a trap: when it goes (a wave change ends it), the wave's count of enemies stays.
        int count = EnemyManager.instance.enemyCounter;
        // OnDeath is called directly, with no hit, so enemyCounter is compared without any kill
        // counting toward it.
        Object.FindObjectOfType<MaceEnemy>().OnDeath();
        Assert.True(World.Until(() => !mace.gameObject.activeInHierarchy, 5));
        Assert.Equal(count, EnemyManager.instance.enemyCounter);
    }

    [Fact]
    public void TickRunsAtTheShipAndExplodesDroppingItsSouls()
    {
        Play.Enter();
        EnemySpawner.instance.SpawnSpecificEnemy("tick", 8, 2);
        Game.Wait(1);
        var tick = (TickEnemy)Enemies.Single();
        // Waits up to 8 s for the charge to begin, then checks that the tick is already within 1
        // unit.
        for (float t = 0; t < 8 && !tick.charging; t += Game.Frame) Engine.Step(Game.Frame);
        Assert.True(Dist(tick) < 1);
        for (float t = 0; t < 2 && tick.gameObject.activeSelf; t += Game.Frame) Engine.Step(Game.Frame);
        Assert.False(tick.gameObject.activeSelf);
        // Every coin on screen is taken to come from the tick, so its coins value must equal the
        // CoinScript count.
        Assert.Equal(tick.coins, Object.FindObjectsOfType<CoinScript>().Length);
        Assert.True(Object.FindObjectsOfType<Explosion>().Any() || Weapon == "stunned");
    }
}
