// The bosses of chapters 1 and 2, as their prefabs would hold them: the snake (SnakeHead and its snakeTail
// segments) and the spider queen (SpiderQueen, then SpideQueenThirdForm). Clip events are Animator.AddEvent.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

public static partial class Scenes
{
    // (host) --boss: the run is the boss wave alone (WaveManager.maxLength 0, a path the code has).
    public static bool BossOnly;

    // A boss's body: an enemy as BaseEnemy wants it, with eyes whose pupils follow the ship. It is kinematic: the code sends the snake
    // and the queen through the walls (the snake leaves the arena and comes back, CheckOffScreen; the queen charges in from outside).
    static T BossBody<T>(GameObject go, string type, float health, int coins, float radius, string layer) where T : BaseEnemy
    {
        // Builds the common boss body shared by the snake and the queen.
        go.tag = "ENEMY";
        go.layer = LayerMask.NameToLayer(layer);
        Circle(go, radius);
        // The eye sits 0.4 radius above the centre and the pupil another 0.4 above the eye. For a
        // radius of 0.8 that is 0.32 each.
        GameObject eye = B.Obj("eye", go.transform, 0, radius * 0.4f);
        GameObject pupil = B.Obj("pupil", eye.transform, 0, radius * 0.4f);
        // The pupil may stray at most 0.15 from the eye's centre.
        Art(pupil).gameObject.Add<PupilScript>(p => { p.center = eye.transform; p.maxRadius = 0.15f; });
        return go.Add<T>(e =>
        {
            e.rbe = go.Add<Rigidbody2D>(r => r.isKinematic = true); e.myRend = Art(go); e.myAnim = go.Add<Animator>();
            e.excitePlayer = go.Add<AudioSource>(); e.deathPlayer = go.Add<AudioSource>();
            e.enemyType = type; e.maxHealth = e.health = health; e.coins = coins;
            e.turnRate = 2; e.excitementRange = 6; e.dangerFactor = 6; e.innactiveTime = 0.5f; e.freezeTime = 0.05f;
            e.gripStrength = 2; e.gripFollowSpeed = 6; e.gripDamage = 1; e.gripRange = 3;
            // Sound names come from the type, for example "snake-death" and "snake-excited".
            e.deathSounds = new[] { B.Clip(type + "-death") }; e.excitedSounds = new[] { B.Clip(type + "-excited") };
            e.myEyes = new[] { eye };
            e.myEyeScripts = new[] { eye.Add<EyeScript>(s => { s.myEyeAnim = Anim(eye); s.myRend = Art(eye); s.isBlinker = true; s.blinkLength = 0.2f; s.minBlinkTime = 2; s.maxBlinkTime = 5; s.lookRate = 5; }) };
        });
    }

    static void Loop(GameObject go, string state, float period, string function) =>
        go.Add<ClipLoop>(l => { l.state = state; l.period = period; l.function = function; });

    // ---- the snake: a head that leads 13 shrinking segments ----

    static GameObject Snake()
    {
        GameObject go = B.Prefab("SnakeBoss");
        // IgnoreLayerCollision is a global physics setting. It stays in force for the snakeboss
        // and enemyShots layers after the snake is gone.
        Physics2D.IgnoreLayerCollision(LayerMask.NameToLayer("snakeboss"), LayerMask.NameToLayer("enemyShots"));
        GameObject tail = B.Prefab("snakeTail");
        tail.tag = "ENEMY";
        tail.layer = LayerMask.NameToLayer("snakeboss");
        Circle(tail, 3);
        GameObject tailReturn = B.Obj("childReturnPos", tail.transform, 0, -4);
        tail.Add<snakeTail>(t => { t.myRend = Art(tail); t.myAnim = Anim(tail, ("dead", 0.3f, "Death")); t.childReturnPos = tailReturn.transform; t.RotationSpeed = 5; });
        BoxCollider2D Fang(float x)
        {
            GameObject fang = B.Obj("fang", go.transform, x, 0.9f);
            fang.layer = go.layer;
            return fang.Add<BoxCollider2D>(b => b.size = new Vector2(0.3f, 0.6f));
        }
        var head = BossBody<SnakeHead>(go, "snake", 40, 2, 0.8f, "snakeboss");
        head.myAnim.AddEvent("dead", 0.5f, "Death");
        Loop(go, "lilSpit", 0.25f, "LilSpit");
        // Clip names are numbered from 0: Clips("yak", 3) gives yak0, yak1 and yak2.
        AudioClip[] Clips(string name, int n) => Enumerable.Range(0, n).Select(i => B.Clip(name + i)).ToArray();
        head.boostSpeed = 60; head.fSpeed = 4; head.straightenSpeed = 4; head.offset = 30;
        head.snake_tail_prefab = tail; head.number_of_segments = 12;
        head.childReturnPos = B.Obj("childReturnPos", go.transform, 0, -1).transform;
        // Called after BossBody has set the head's layer, so the fangs take "snakeboss".
        head.leftFang = Fang(-0.4f); head.rightFang = Fang(0.4f);
        head.headAnim = head.myAnim; head.tailAnim = tail.GetComponent<Animator>();
        head.scream = go.Add<AudioSource>(); head.splat = go.Add<AudioSource>();
        head.phaseOneColour = new Color(0.3f, 0.6f, 0.3f); head.phaseTwoColour = Color.red; head.phaseThreeColour = Color.white;
        head.screechSound = B.Clip("screech"); head.chargeSound = B.Clip("charge"); head.bigYakSound = B.Clip("bigYak");
        head.yakSounds = Clips("yak", 3); head.skeletonSounds = Clips("skeleton", 2);
        return go;
    }

    // ---- the spider queen: charges while seen, shakes out creepers, spits ticks, molts red, then the third form ----

    static GameObject Queen()
    {
        GameObject go = B.Prefab("SpiderQueen");
        SpriteRenderer Part(string name, float y) => Art(B.Obj(name, go.transform, 0, y));
        var q = BossBody<SpiderQueen>(go, "spiderQueen", 16, 10, 1.5f, "enemies");
        q.rbe.drag = 2;
        q.myBod = Part("body", 0);
        q.bodyParts = new[] { q.myBod, Part("head", 1.2f), Part("legs", 0) };
        q.runPlayer = go.Add<AudioSource>();
        q.runSound = B.Clip("step"); q.chargeSound = B.Clip("queenCharge"); q.moltStartSound = B.Clip("moltStart"); q.moltEndSound = B.Clip("moltEnd");
        // ChapterBossStatus reports the queen as "red" when her body colour equals this value.
        q.SecondFormColour = Color.red; q.secondFormSize = new Vector2(1.3f, 1.3f);
        q.thirdForm = SpiderThirdForm();
        // Three SpawnTick events fire 0.3 s apart before EndTicks at 1.2 s.
        foreach (var (state, time, function) in new[] { ("shake", 0.6f, "ShakeSpawn"), ("shake", 1.2f, "EndShake"), ("ticks", 0.3f, "SpawnTick"),
            ("ticks", 0.6f, "SpawnTick"), ("ticks", 0.9f, "SpawnTick"), ("ticks", 1.2f, "EndTicks") })
            q.myAnim.AddEvent(state, time, function);
        // Her molt bursts the egg sacks on her back (chasers) and leaves her old skin behind.
        go.Add<SackScript>(k => { k.leftSack = B.Obj("leftSack", go.transform, -1, -1); k.rightSack = B.Obj("rightSack", go.transform, 1, -1); });
        GameObject skin = B.Obj("moltedSkin", go.transform);
        Art(skin);
        skin.SetActive(false);
        go.Add<ActivateGameObject>();
        q.myAnim.AddEvent("red", 0.5f, "Burst");
        // Fires at the same 0.5 s as Burst, so the sacks burst and the skin appears together.
        q.myAnim.AddEvent("red", 0.5f, "Activate", skin);
        Loop(go, "run", 0.25f, "Step");
        return go;
    }

    // The queen's (and the engine's) third form: a giant at the top of the arena. Slaps the upper half where the ship is,
    // screams creepers out when the ship is low; hit through its head (vital) and hands; its health manager's Death ends it.
    // parent null: a prefab.
    public static GameObject SpiderThirdForm(Transform parent = null, Vector3 position = default)
    {
        GameObject go = parent == null ? B.Prefab("SpiderQueenThirdForm") : B.Obj("SpiderQueenThirdForm", parent);
        // Parts and slaps are placed at `position` plus their offset, so the whole form is built
        // around it.
        go.transform.position = position;
        void Part(string name, float x, float y, float radius, bool vital)
        {
            GameObject part = B.Obj(name, go.transform, position.x + x, position.y + y);
            part.tag = "ENEMY";
            Art(part);
            Circle(part, radius);
            part.Add<Damager>(d => { d.vitleOrgan = vital; d.shm = go.GetComponent<StandaloneHealthManager>(); d.vitalParticles = "burst"; d.nonVitalParticles = "spurt"; });
        }
        GameObject Slap(string name, float x)
        {
            GameObject slap = B.Obj(name, go.transform, position.x + x, position.y + 4.5f);
            GameObject hand = B.Obj("hand", slap.transform, position.x + x, position.y + 4.5f);
            hand.tag = "WALL";
            // The slapping hand is a 21 by 15 box tagged WALL.
            hand.Add<BoxCollider2D>(b => b.size = new Vector2(21, 15));
            slap.Add<CollisionActivator>(c => c.col = hand);
            slap.SetActive(false);
            return slap;
        }
        // Must be added before the Part calls below, because each Damager fetches this health
        // manager when it is added.
        go.Add<StandaloneHealthManager>(s => { s.MaxHealth = 12; s.damageLimit = 2.5f; });
        Part("head", 0, 7, 2.5f, true);
        Part("leftHand", -8, 6, 1.5f, false);
        Part("rightHand", 8, 6, 1.5f, false);
        GameObject exploder = B.Obj("headExploder", go.transform, position.x, position.y + 7);
        Particles(exploder, 5);
        exploder.SetActive(false);
        go.Add<ActivateGameObject>();
        Animator anim = Anim(go, ("scream", 0.5f, "ScreamSpawn"), ("death", 1, "ExplodeHead"));
        anim.AddFinalState("death");   // after it, Update's slap and scream triggers start nothing
        foreach (var (state, slap) in new[] { ("leftslap", Slap("leftSlap", -10.5f)), ("rightslap", Slap("rightSlap", 10.5f)) })
        {
            // Each slap is active from 0.5 s to 0.9 s of its clip.
            anim.AddEvent(state, 0.5f, "Activate", slap);
            anim.AddEvent(state, 0.9f, "DeActivate", slap);
        }
        go.Add<SpideQueenThirdForm>(t =>
        {
            t.myAnim = anim; t.headExploder = exploder;
            t.scream = go.Add<AudioSource>(a => a.clip = B.Clip("scream")); t.death = go.Add<AudioSource>(a => a.clip = B.Clip("queenDeath"));
        });
        return go;
    }

    // What a player sees of the bosses on screen, for `status`.
    public static string ChapterBossStatus()
    {
        string F(float v) => v.ToString("0.#", CultureInfo.InvariantCulture);
        // `Count(t => t)` counts only segments not yet destroyed, since a destroyed Unity object
        // tests as false.
        var parts = Engine.Objects.Where(o => o.activeInHierarchy).SelectMany(o => o.GetComponents<MonoBehaviour>()).Select(m => m switch
        {
            SnakeHead h => "snake phase " + h.phase + " hp " + F(h.health) + " segments " + h.snake_tail.Count(t => t),
            SpiderQueen q => "spider queen hp " + F(q.health) + (q.myBod.color == q.SecondFormColour ? " red" : ""),
            _ => null,
        }).Where(p => p != null).ToArray();
        return parts.Length > 0 ? "\nboss: " + string.Join(" | ", parts) : "";
    }
}

// Stands in for a looping clip: while the animator's bool `state` is on, its event `function` comes every `period` s.
public class ClipLoop : MonoBehaviour
{
    public string state, function;
    public float period;
    float t;

    void Update()
    {
        // The timer resets whenever the bool is off, so every run fires its first event a full
        // period after it starts.
        if (!GetComponent<Animator>().GetBool(state)) { t = 0; return; }
        t += Time.deltaTime;
        // Subtracting carries the leftover time forward. With a period of 0.25 s and 0.1 s frames,
        // it fires at 0.3 s (leaving 0.05), then at 0.6 s. It fires at most once per frame.
        if (t >= period) { t -= period; SendMessage(function); }
    }
}
