/*
 * Calls the game's rule methods directly on live singletons in a fresh Section1, loaded by Play
 * with wave: false so that no wave has begun. It checks upgrade lookups, wave planning and pools,
 * enemy bookkeeping, time-scale priorities, fuel, coin values and the end of a stun. Play and Ship
 * come from PlayJobsTests through the static import. Get takes a pooled object at a point, (5, 3)
 * unless told otherwise.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using static PlayJobsTests;

// The rules the arena's play rests on; each in a fresh Section1 before its first wave.
public class PlayRulesTests
{
    static GameObject Get(GenericPool pool, float x = 5, float y = 3) => pool.GetObject(new Vector3(x, y, 0), Quaternion.identity);

    [Fact]
    public void UpgradeStatsReadTheSavedLevel()
    {
        Play("Section1", false, ("luckLevel", 2), ("fuelLevel", 3));
        StatsHolder s = StatsHolder.instance;
        // The saved level picks the stat row: luck at level 2 and fuel at level 3 return 60 and
        // 540. Damage, with no saved level, returns 1, and fuel with a second argument of 4
        // returns 0. An unknown name throws KeyNotFoundException, so the lookup indexes a
        // dictionary.
        Assert.Equal(60, s.GetUpgradeStat("luck", 1));
        Assert.Equal(540, s.GetUpgradeStat("fuel", 2));
        Assert.Equal(1, s.GetUpgradeStat("damage", 1));
        Assert.Equal(0, s.GetUpgradeStat("fuel", 4));
        Assert.Throws<KeyNotFoundException>(() => s.GetUpgradeStat("speed", 1));
    }

    [Fact]
    public void WaveManagerPlansByCurveAndCursePoolsByCapsAndChanceAndOnlyRaisesEnemyCaps()
    {
        Play("Section1", false, ("Curse", 2));
        WaveManager wm = Scenes.Built.WaveManager;
        // Leaves out the boss, which is the run's last entry, and pairs each remaining wave with
        // its index.
        var run = wm.thisRun.Take(wm.thisRun.Count - 1).Select((w, i) => (w, i)).ToList();
        // With Curse 2 saved, wave i's difficulty is 2 plus the curve at i, rounded; for example,
        // a curve value of 1.4 at index 3 gives 3. Each difficulty also lies within its wave
        // type's caps.
        Assert.All(run, r => Assert.Equal(2 + Mathf.RoundToInt(wm.difCurve.Evaluate(r.i)), r.w.myDifficulty));
        Assert.All(run, r => Assert.InRange(r.w.myDifficulty, r.w.myWave.difficultyCapMin, r.w.myWave.difficultyCapMax));

        // Puts the boss into the candidate list with a cap of 99, so the pool checks below cover
        // it too.
        wm.waves.Add(wm.bossWave);
        wm.bossWave.difficultyCapMax = 99;
        // Sets the difficulty, rebuilds the standard pool and writes each wave name with its count
        // in order of first appearance. Three entries of one wave read as RunnerToTheSide3.
        string Pool(int d)
        {
            wm.difficulty = d;
            wm.calculateEventProbability();
            return string.Join(" ", wm.standardWavePool.GroupBy(w => w.waveName).Select(g => g.Key + g.Count()));
        }
        Assert.Equal("RunnerToTheSide3", Pool(0));
        Assert.Equal("ChaserToTheSide2 RunnerParty3 CreeperParty2 MixedParty2 RunnerCorridor1", Pool(4));
        // At difficulty 9 the pool is empty, and the boss is not in it either.
        Assert.Equal("", Pool(9));

        // Computes caps for a tick party at difficulty 6 and then at 2. The tick pool still has
        // size 4 after the lower call, so a lower difficulty does not shrink it.
        TickParty party = new GameObject().AddComponent<TickParty>();
        Pool(6);
        wm.CalculateEnemyCaps(party);
        Pool(2);
        wm.CalculateEnemyCaps(party);
        Assert.Equal(4, PoolManager.instance.enemyPools["tick"].poolSize);
    }

    [Fact]
    public void SpawnerPoolsLetInEnemiesBelowTheDifficultyByChance()
    {
        Play("Section1", false);
        // The second array gives each type's number of entries. At difficulty 1 only the two
        // runners enter, at 2 the three ticks join them, and at 5 all 6 entries are present.
        List<string> Pool(int difficulty) => EnemySpawner.instance.CreatePool(new[] { "runner", "tick", "impaler" }, new[] { 2, 3, 1 }, difficulty);
        Assert.Equal("runner runner", string.Join(" ", Pool(1)));
        Assert.Equal("runner runner tick tick tick", string.Join(" ", Pool(2)));
        Assert.Equal(6, Pool(5).Count);
        // An enemy type the spawner does not know throws KeyNotFoundException.
        Assert.Throws<KeyNotFoundException>(() => EnemySpawner.instance.CreatePool(new[] { "dragon" }, new[] { 1 }, 9));

        // a MultiPurposeWave routine of the constant type spawns one enemy of its pool, every time
        MultiPurposeWave wave = new GameObject().AddComponent<MultiPurposeWave>();
        // Runs the spawn routine on the difficulty-5 pool. It must raise six spawn signals within
        // 3 seconds, all of one enemy type.
        wave.StartCoroutine(wave.EnemySpawn(6, 0, 0.1f, 0, new[] { MultiPurposeWave.Direction.left }, MultiPurposeWave.WaveType.constant, 0, 0, Pool(5), 1));
        Assert.True(World.Until(() => Object.FindObjectsOfType<spawnSignal>().Length == 6, 3));
        Assert.Single(Object.FindObjectsOfType<spawnSignal>().Select(s => s.enemyType).Distinct());
    }

    [Fact]
    public void EnemyManagerHitsListedEnemiesAndStartsTheNextWaveWhenTheCountedAreGone()
    {
        Play("Section1", false, ("damageLevel", 2));
        EnemyManager em = EnemyManager.instance;
        GenericPool runners = PoolManager.instance.enemyPools["runner"];
        GameObject a = Get(runners), b = Get(runners, -5), c = Get(runners, 0, -4);
        Engine.Step(Game.Frame);
        // HitEnemy returns false for an object that is not a listed enemy, such as the ship, and
        // true for a runner. With damageLevel 2 saved, a hit of 2 leaves the runner at 1.
        Assert.False(em.HitEnemy(Ship.gameObject, 2, 0, 0, Vector2.zero));
        Assert.True(em.HitEnemy(a, 2, 0, 0, Vector2.zero));
        Assert.Equal(1, a.GetComponent<BaseEnemy>().health);

        // A trapped enemy leaving does not count down the counter. The counted one leaving does,
        // and the wave number moves from 0 to 1, starting the next wave.
        em.enemyCounter = 1;
        b.GetComponent<BaseEnemy>().trap = true;
        b.SetActive(false);
        Assert.Equal(1, em.enemyCounter);
        a.SetActive(false);
        Assert.Equal(1, EventController.instance.waveNumber);

        // With the ship dead, the same removal starts nothing: the wave stays at 1 and no enemy is
        // left listed.
        ShipMain.dead = true;
        em.enemyCounter = 1;
        c.SetActive(false);
        Assert.Equal(1, EventController.instance.waveNumber);
        Assert.Empty(em.enemiesOnScreen);
    }

    [Fact]
    public void TimeOverridesGoByPriority()
    {
        Play("Section1", false);
        TimeManager tm = TimeManager.instance;
        // An override of higher priority wins. A lower one (player below grappled) is refused, and
        // ending that unheld player override leaves 0.5 in force.
        Assert.True(tm.StartTimeOverride(0.3f, 0));
        Assert.True(tm.StartTimeOverride(0.5f, TimeManager.TimeOverrideAllowance.grappled));
        Assert.False(tm.StartTimeOverride(0.2f, TimeManager.TimeOverrideAllowance.player));
        tm.EndTimeOverride(TimeManager.TimeOverrideAllowance.player);
        Engine.Step(Game.Frame);
        Assert.Equal(0.5f, Time.timeScale);
        tm.EndTimeOverride(TimeManager.TimeOverrideAllowance.grappled);
        // A freeze frame stops time for its 0.1 seconds, and then the scale returns to 1.
        tm.StartFreezeFrame(0.1f);
        Assert.Equal(0, Time.timeScale);
        Game.Wait(0.2f);
        Assert.Equal(1, Time.timeScale);
        // Here the freeze frame comes before the override, and once the freeze ends the slow-down
        // is the scale that holds.
        tm.StartFreezeFrame(0.1f);   // a grip's order: its freeze frame, then the escape weapon's slow-down, which outlasts it
        Assert.True(tm.StartTimeOverride(0.3f, TimeManager.TimeOverrideAllowance.grappled));
        Game.Wait(0.2f);
        Assert.Equal(0.3f, Time.timeScale);
        tm.EndTimeOverride(TimeManager.TimeOverrideAllowance.grappled);
        // With no override held, targetTimeScale takes effect on the next frame.
        tm.targetTimeScale = 0.05f;
        Engine.Step(Game.Frame);
        Assert.Equal(0.05f, Time.timeScale);
        // An override at priority 100 holds time at 0 even after a freeze frame ends.
        Assert.True(tm.StartTimeOverride(0, 100));
        tm.StartFreezeFrame(0.1f);
        Game.Wait(0.2f);
        Assert.Equal(0, Time.timeScale);
    }

    [Fact]
    public void FuelBurnsUntilEmptyThenRechargesToItsUpgrade()
    {
        Play("Section1", false, ("fuelLevel", 1));
        FuelCounter f = FuelCounter.instance;
        // fuelLevel 1 gives a maximum of 3. With recharge off, two uses of 61 succeed and the
        // third is refused, and a frame later the bar's y scale reads 0.
        Assert.Equal(3, f.maxFuel);
        f.recharge = false;
        Assert.True(f.UseFuel(61));
        Assert.True(f.UseFuel(61));
        Assert.False(f.UseFuel(61));
        Engine.Step(Game.Frame);
        Assert.Equal(0, f.transform.localScale.y);
        // Recharge refills about half the bar in 1.5 seconds and all of it 2 seconds later.
        f.recharge = true;
        Game.Wait(1.5f);
        Assert.Equal(0.5f, f.transform.localScale.x, 1);
        Game.Wait(2);
        Assert.Equal(new Vector3(1, 1, 1), f.transform.localScale);
    }

    [Fact]
    public void CoinsGrowPastLuckFromPennyToDime()
    {
        Play("Section1", false);
        StatsHolder.upgradeStats luck = StatsHolder.instance.upgradeDict["luck"].stats[0];
        GenericPool coins = PoolManager.instance.pools["coins"];
        // The coin's value follows luck's first value: 100 gives a coin worth 3, and -1 gives a
        // coin worth 20 at half scale.
        luck.valueOne = 100;
        Assert.Equal(3, Get(coins).GetComponent<CoinScript>().value);
        luck.valueOne = -1;
        GameObject dime = Get(coins);
        Assert.Equal(20, dime.GetComponent<CoinScript>().value);
        Assert.Equal(0.5f, dime.transform.localScale.x);
    }

    [Fact]
    public void AStunGivesControlBackOnlyIfStillStunned()
    {
        Play("Section1", false);
        // A stun of 0.5 swaps in the stunned weapon and gives the standard weapon back by 0.7
        // seconds.
        Ship.Stun(Vector2.right, 0.5f, 0, 0);
        Assert.Equal("stunned", Ship.activeWeapon.myName);
        Game.Wait(0.7f);
        Assert.Equal("standard", Ship.activeWeapon.myName);
        // If another weapon takes over during the stun, the stun's end leaves that weapon in
        // place.
        Ship.Stun(Vector2.right, 0.5f, 0, 0);
        Ship.SwitchWeapons("escape");
        Game.Wait(0.7f);
        Assert.Equal("escape", Ship.activeWeapon.myName);
    }
}
