using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Object = UnityEngine.Object;

public class SnakeAndSpiderQueenTests
{
    // The chapter with its run cut to the boss wave (WaveManager.maxLength 0); waits for the boss.
    static T Boss<T>(string scene) where T : Component
    {
        World.Fresh();
        SceneManager.LoadScene(scene);
        // maxLength 0 is set right after the load, and the boss then has 15 seconds to appear.
        Scenes.Built.WaveManager.maxLength = 0;
        // The boss is looked up again once found; null on time out.
        return Play(15, () => Object.FindObjectOfType<T>() != null) ? Object.FindObjectOfType<T>() : null;
    }

    // Frames until `done`, the player tapping away from whatever grips the ship (20 taps a second: time runs at 0.3 while gripped); false on time out.
    static bool Play(float seconds, Func<bool> done)
    {
        for (float t = 0; t < seconds; t += Game.Frame)
        {
            if (done()) return true;
            ShipMain ship = ShipMain.instance;
            // Every third frame while gripped. The tap point is 3 units from the ship, directly
            // away from the gripper, then pulled 1 unit toward the origin. Ship (4,0) and gripper
            // (6,0) give (4,0) + (-3,0) - (1,0) = (0,0).
            if (Time.frameCount % 3 == 0 && ship.activeWeapon.myName == "escape" && ship.gripEnemy)
            {
                Vector3 p = ship.transform.position, away = p + (p - ship.gripEnemy.transform.position).normalized * 3 - p.normalized;
                // Invariant culture keeps a dot as the decimal mark in the command on any machine.
                Game.Command(string.Format(CultureInfo.InvariantCulture, "tap {0} {1}", away.x, away.y));
            }
            else Engine.Step(Game.Frame);
        }
        // One last check, so a condition met on the final frame still counts.
        return done();
    }

    // The snake comes with its tail; at low health it turns red (health drops), is skinned, dies along
    // its tail dropping souls, and the chapter is purified.
    [Fact]
    public void SnakeTurnsRedIsSkinnedAndDiesIntoPurification()
    {
        SnakeHead head = Boss<SnakeHead>("Section1");
        Assert.NotNull(head);
        // After one frame the tail hangs off the head: 13 segments, the last marked endOfTail, and
        // each one sits at its predecessor's childReturnPos.
        Engine.Step(Game.Frame);
        Assert.Equal(13, head.snake_tail.Count);
        Assert.True(head.endOfTail.endOfTail);
        Assert.Equal(head.snake_tail_scripts[4].childReturnPos.position, head.snake_tail[5].transform.position);

        // Half health brings phase 2: the head turns red and two health drops fall.
        head.health = head.maxHealth / 2;
        Assert.True(Play(3, () => head.myRend.color == Color.red));
        Assert.Equal(2, head.phase);
        Assert.Equal(2, Game.Count<HealthDrop>());
        // A tenth of health brings phase 3, skinned: the left fang is off.
        head.health = head.maxHealth / 10;
        Assert.True(Play(3, () => head.phase == 3));
        Assert.False(head.leftFang.enabled);
        // attackID is private and is read by reflection. The wait is for any attack other than
        // follow or still.
        var attack = typeof(SnakeHead).GetField("attackID", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
        Assert.True(Play(30, () => attack.GetValue(head) is not ("follow" or "still")));   // skinned, it still attacks
        head.health = 0;
        // Money is banked before the death so that picked-up souls count too. Coins lying about
        // plus money gained must reach 13 × head.coins, e.g. 65 for 5 coins each.
        int banked = GameChanger.instance.money;
        Assert.True(Play(8, () => head.phase == 4));
        Assert.True(Play(10, () => !head));
        Assert.All(head.snake_tail, t => Assert.False(t));
        Assert.True(Game.Count<CoinScript>() + GameChanger.instance.money - banked >= 13 * head.coins);
        // Killing the snake moves the chapter to 2; the queen moves it to 3.
        Assert.Equal(2, StatsHolder.instance.chapter);
        Assert.True(Play(15, () => ClickButton.OnScreen().Any(b => b.name == "nextChapter")));
    }

    // The queen molts red at half health; at 0, once she has charged off screen, the third form comes;
    // its health manager's Death explodes the head into souls and purifies the chapter.
    [Fact]
    public void SpiderQueenMoltsThenThirdFormDiesIntoPurification()
    {
        SpiderQueen queen = Boss<SpiderQueen>("Section2");
        Assert.NotNull(queen);
        ShipMain.instance.invinsible = true; // stands in for the skill of living through her ticks and creepers
        // Health 0 on the first form makes her grow past scale 1 and turn red before the molted
        // skin shows.
        queen.health = 0;
        Assert.True(Play(10, () => queen.transform.localScale.x > 1));
        Assert.Equal(Color.red, queen.myBod.color);
        Assert.True(Play(1, () => queen.transform.Find("moltedSkin").gameObject.activeSelf));
        // The molt brings at least four chasers.
        Assert.True(EnemyManager.instance.enemiesOnScreenScripts.Count(e => e.enemyType == "chaser") >= 4);
        // Up to a minute for her to charge off and be replaced by the third form; the first form
        // is then gone.
        Assert.True(Play(60, () => Object.FindObjectOfType<SpideQueenThirdForm>() != null));
        Assert.False(queen);

        StandaloneHealthManager shm = Object.FindObjectOfType<SpideQueenThirdForm>().GetComponent<StandaloneHealthManager>();
        // At health 1 a hit of 5 goes through Death. The head bursts into more than 20 coins
        // within 3 seconds.
        shm.health = 1;
        shm.AddDamage(5);
        Assert.True(Play(3, () => Game.Count<CoinScript>() > 20));
        Assert.True(Play(10, () => StatsHolder.instance.chapter == 3));
        Assert.True(Play(15, () => ClickButton.OnScreen().Any(b => b.name == "nextChapter")));
    }

    // Snake: a hit on the head (an enemy) and on a tail segment (CallOnHit) both build up the head's damage;
    // each half second at most 2.5 of it is taken from its health.
    [Fact]
    public void SnakeDamageBuildsUpThroughHeadAndTailAtMostTwoAndAHalfATick()
    {
        SnakeHead head = Boss<SnakeHead>("Section1");
        Engine.Step(Game.Frame);
        // HitEnemy takes the head as an enemy but not a tail segment. The segment is hurt through
        // CallOnHit instead, so 2 + 3 = 5 builds up.
        Assert.True(EnemyManager.instance.HitEnemy(head.gameObject, 2, 0, 0, Vector2.zero));
        GameObject tail = head.snake_tail[3];
        Assert.False(EnemyManager.instance.HitEnemy(tail, 2, 0, 0, Vector2.zero));
        tail.SendMessage("CallOnHit", 3f);
        Assert.Equal(5, head.damageBuildUp);
        // Up to 0.55 s, about one tick: of the 5 built up, only 2.5 reaches health.
        Play(0.55f, () => head.damageBuildUp == 0);
        Assert.Equal(head.maxHealth - 2.5f, head.health);
    }

    // Third form: shots on a hand do nothing, on the head they hurt; a ship up high is slapped on its side,
    // a ship down low is screamed at (creepers).
    [Fact]
    public void ThirdFormHurtsThroughTheHeadSlapsHighAndScreamsLow()
    {
        SpiderQueen queen = Boss<SpiderQueen>("Section2");
        // The third form is made at the origin and the queen destroyed, so only the form acts.
        var form = Object.Instantiate(queen.thirdForm, Vector3.zero, Quaternion.identity).GetComponent<SpideQueenThirdForm>();
        Object.Destroy(queen.gameObject);
        Engine.Step(Game.Frame);
        var shm = form.GetComponent<StandaloneHealthManager>();
        var parts = form.GetComponentsInChildren<Damager>();
        // A part that is not vitleOrgan (a hand) leaves health at MaxHealth after a tick.
        parts.First(d => !d.vitleOrgan).CallOnHit(5);
        Play(0.6f, () => false);
        Assert.Equal(shm.MaxHealth, shm.health);
        parts.First(d => d.vitleOrgan).CallOnHit(5);
        Play(0.6f, () => false);
        Assert.Equal(shm.MaxHealth - 2.5f, shm.health);

        ShipMain ship = ShipMain.instance;
        // Up high on the left (-5, 2), the ship gets the left slap and is stunned.
        ship.transform.position = new Vector3(-5, 2, 0);
        Assert.True(Play(3, () => ship.activeWeapon.myName == "stunned"));
        Assert.True(form.transform.Find("leftSlap").gameObject.activeSelf);
        Assert.False(form.transform.Find("rightSlap").gameObject.activeSelf);

        Play(1.5f, () => false);
        ship.transform.position = new Vector3(0, -10, 0);
        // Velocity is zeroed so the ship stays down at y -10 while the scream brings creepers.
        ship.myRB.velocity = Vector2.zero;
        Assert.True(Play(11, () => EnemyManager.instance.enemiesOnScreenScripts.Count(e => e.enemyType == "creeper") >= 8));
    }
}
