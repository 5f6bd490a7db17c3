// The play scenes (Section1..4, Endless): one arena, built as its scene file would hold it, with each
// scene's waves and boss. Prefabs live under B.Prefabs; clip events are Animator.AddEvent.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    // What the arena builder made, for the scenes' own parts (waves, bosses) to wire to.
    public static class Built
    {
        /// <summary>
        /// Both are set by Arena before SceneContent runs: Root is the "Arena" object everything
        /// else hangs from, and Waves is the "Waves" object that holds the WaveManager, the
        /// EventController and, as children, every wave component.
        /// </summary>
        public static Transform Root, Waves;
        /// <summary>
        /// ClassicWaves appends to its waves list and BossWave replaces its bossWave, so these
        /// helpers work only after Arena has assigned this field.
        /// </summary>
        public static WaveManager WaveManager;
        public static EventController Events;
        /// <summary>
        /// Set in Arena before Hud and the EventController are built, because both read its
        /// ShipMain (Hud hands it the health bar).
        /// </summary>
        public static GameObject Ship;
    }

    // A scene's own part, built last: chapter, title, classic waves (type, min and max difficulty, chance),
    // boss wave, and the scene's bosses or mutators. Other scenes add a case; until then they play Section1's.
    static void SceneContent(string scene, Transform waves)
    {
        // Any name not listed here, including "Section1", falls through to the default branch.
        switch (scene)
        {
            case "Endless": Endless(waves); break;
            // Section2 takes its chapter and classic waves from ChapterContent, then adds a boss
            // wave placed at (0, 20) and turned 180 degrees about z.
            case "Section2":
                ChapterContent(2, waves);
                BossWave<SnakeBoy>(waves, w => { w.snakeBoy = Queen(); w.position = new Vector3(0, 20, 0); w.rotation = Quaternion.Euler(0, 0, 180); });
                break;
            case "Section3": Section3(waves); break;
            case "Section4": Section4(waves); break;
            default:
                // Chapter writes through startup and changer, which Screens and Walls fill in;
                // Arena calls SceneContent after both, so they are never null here.
                Chapter(1, "CHAPTER 1", "Section 1");
                // Each tuple is (wave type, min difficulty, max difficulty, chance). For example,
                // RunnerToTheSide may be picked between difficulty 0 and 3 with chance 3, and
                // RunnerCorridor only between 2 and 8 with chance 1.
                ClassicWaves(waves, (typeof(RunnerToTheSide), 0, 3, 3), (typeof(ChaserToTheSide), 1, 4, 2), (typeof(RunnerParty), 1, 5, 3),
                    (typeof(CreeperParty), 1, 5, 2), (typeof(MixedParty), 2, 8, 2), (typeof(RunnerCorridor), 2, 8, 1));
                BossWave<SnakeBoy>(waves, w => { w.snakeBoy = Snake(); w.position = new Vector3(0, 10, 0); w.rotation = Quaternion.identity; });
                break;
        }
        // This runs after the switch so that it wins over any maxLength the branch set, as well as
        // Arena's default of 7.
        if (BossOnly) Built.WaveManager.maxLength = 0;   // after the scene's own run length (Endless sets one)
    }

    // name, class, health, souls, minCurse (EnemySpawner lets it in when minCurse < difficulty), collider radius.
    static readonly (string name, Type type, float health, int coins, float minCurse, float radius)[] EnemyKinds =
    {
        ("runner", typeof(RunnerEnemy), 4, 2, -1, 0.5f),
        ("chaser", typeof(ChaserEnemy), 8, 2, -1, 0.5f),
        ("creeper", typeof(CreeperEnemy), 10, 2, 0, 1.6f),
        ("hunter", typeof(HunterEnemy), 12, 3, 2, 0.5f),
        ("stalker", typeof(StalkerEnemy), 10, 2, 1, 0.5f),
        ("nanobot", typeof(NanoBot), 4, 1, 3, 3f),
        ("tick", typeof(TickEnemy), 3, 1, 1, 0.4f),
        ("charger", typeof(ChargerEnemy), 10, 3, 0, 0.6f),
        ("impaler", typeof(Impaler), 30, 6, 4, 0.8f),
        ("saw", typeof(SawEnemy), 6, 1, 2, 0.4f),
        ("mace", typeof(MaceEnemy), 1000, 0, 100, 0.8f),
        ("shooter", typeof(ShooterEnemy), 12, 3, 2, 0.6f),
        ("sheilder", typeof(Sheilder), 20, 4, 3, 0.7f),
    };

    /// <summary>
    /// Filled in by Screens during Arena and read later by Chapter.
    /// </summary>
    static ChapterStartup startup;
    /// <summary>
    /// The GameChanger returned by Walls; Chapter writes the chapter number into it.
    /// </summary>
    static GameChanger changer;

    /// <summary>
    /// Writes the same chapter number into both the wall changer and the startup screen. The title
    /// and subtitle go into the Text on the label objects that Screens created inactive, so this
    /// sets their text without showing them.
    /// </summary>
    static void Chapter(int chapter, string title, string subtitle)
    {
        changer.thisChapter = chapter;
        startup.thisChapter = chapter;
        startup.chapterTitle.GetComponent<Text>().text = title;
        startup.subtitle.GetComponent<Text>().text = subtitle;
    }

    /// <summary>
    /// Adds one child object per tuple, named after the wave class, and appends its wave to the
    /// manager's list in argument order. A type that is not a BaseWave fails at the cast with an
    /// InvalidCastException.
    /// </summary>
    static void ClassicWaves(Transform parent, params (Type type, int min, int max, int chance)[] waves)
    {
        foreach (var w in waves)
        {
            // AddComponent(Type) returns a plain Component, so the cast gives access to the
            // BaseWave fields set below.
            var wave = (BaseWave)B.Obj(w.type.Name, parent).AddComponent(w.type);
            wave.waveName = w.type.Name; wave.type = "classic";
            wave.difficultyCapMin = w.min; wave.difficultyCapMax = w.max; wave.chance = w.chance;
            Built.WaveManager.waves.Add(wave);
        }
    }

    /// <summary>
    /// The init callback runs after waveName and type are set, so it may override them. Each call
    /// replaces the manager's bossWave, so if a scene calls this twice, only the last wave is kept.
    /// </summary>
    static T BossWave<T>(Transform parent, Action<T> init) where T : BaseWave
    {
        T wave = B.Obj(typeof(T).Name, parent).Add<T>(w => { w.waveName = typeof(T).Name; w.type = "boss"; init(w); });
        Built.WaveManager.bossWave = wave;
        return wave;
    }

    /// <summary>
    /// The order of these calls matters. Walls must run before SceneContent, which uses changer.
    /// Ship must run before Hud and the EventController, which read Built.Ship. Screens must run
    /// before SceneContent, whose Chapter uses startup. The manager and the event controller must
    /// both exist before the scene's waves are wired to them.
    /// </summary>
    static void Arena(string scene)
    {
        Stats();
        Sounds();
        var root = Built.Root = B.Obj("Arena").transform;
        GameObject managers = B.Obj("Managers", root);
        managers.Add<TimeManager>();
        managers.Add<EnemyManager>();
        managers.Add<FrameCounter>();
        // Starts with an empty mutator array; a scene's own part can fill it.
        managers.Add<MutatorManager>(m => m.mutators = new BaseMutator[0]);
        // The spawner receives only each kind's name and minCurse, in table order. The pools get
        // the full rows through Pools.
        managers.Add<EnemySpawner>(s => s.enemies = EnemyKinds.Select(k => new EnemySpawner.enemyType { name = k.name, minCurse = k.minCurse }).ToArray());
        Music(managers);
        Pools(B.Obj("Pools", root));
        changer = Walls(root);
        var cam = CameraRig(root);
        Built.Ship = Ship(root);
        // The camera sits under Shake, which sits under CameraRig, so parent.parent is the rig.
        // The HUD therefore moves with the rig, but the shake offset on its sibling does not apply
        // to it.
        Hud(cam.transform.parent.parent);
        Screens(root);

        // Waves is created after the ship and screens so that the EventController's init can read
        // Built.Ship.
        GameObject waves = B.Obj("Waves", root);
        Built.Waves = waves.transform;
        // The difficulty curve is a straight line from 0 at time 0 to 4 at time 8, so time 4 gives
        // 2. The run length starts between 4 and 7 until a scene or BossOnly changes maxLength.
        var wm = Built.WaveManager = waves.Add<WaveManager>(m => { m.difCurve = AnimationCurve.Linear(0, 0, 8, 4); m.minLength = 4; m.maxLength = 7; });
        var ec = Built.Events = waves.Add<EventController>(e =>
        {
            // Each arena gets a new, empty glitch material.
            e.wm = wm; e.baseShip = Built.Ship.GetComponent<ShipMain>(); e.shipGlitch = new Material();
            // Both labels are visible children of the Waves object.
            e.waveText = Label("wave", waves.transform); e.flavourText = Label("flavour", waves.transform);
        });
        // The link back to the controller is made only after it exists, because it cannot be set
        // inside the manager's own init.
        wm.ec = ec;
        SceneContent(scene, waves.transform);
        Extras();
    }

    // ---- small shapes ----

    static Text Label(string name, Transform parent, string text = "", bool active = true)
    {
        // The text is set while the object is still active, and only then is it hidden if active
        // is false.
        GameObject go = B.Obj(name, parent);
        Text t = go.Add<Text>(x => x.text = text);
        go.SetActive(active);
        return t;
    }

    /// <summary>
    /// With no art name, the sprite is named after the object, so "runner" gets a sprite named
    /// "runner".
    /// </summary>
    static SpriteRenderer Art(GameObject go, string art = null) => go.Add<SpriteRenderer>(r => r.sprite = B.Art(art ?? go.name));

    /// <summary>
    /// Each tuple registers one clip event: the state name, the time within it, and the method to
    /// call. Calling it with no tuples gives a bare Animator.
    /// </summary>
    static Animator Anim(GameObject go, params (string state, float time, string function)[] events)
    {
        Animator a = go.Add<Animator>();
        foreach (var e in events) a.AddEvent(e.state, e.time, e.function);
        return a;
    }

    /// <summary>
    /// Reuses the object's RectTransform if it has one, and otherwise adds one.
    /// </summary>
    static RectTransform Rect(GameObject go) => go.GetComponent<RectTransform>() ?? go.Add<RectTransform>();

    /// <summary>
    /// A solid collider by default; trigger is set for pick-up magnets, flames, blasts and shots.
    /// </summary>
    static CircleCollider2D Circle(GameObject go, float radius, bool trigger = false) =>
        go.Add<CircleCollider2D>(c => { c.radius = radius; c.isTrigger = trigger; });

    /// <summary>
    /// Adapts a parameterless action to B.Button's string callback, dropping the string.
    /// </summary>
    static GameObject Button(string name, Transform parent, Action onClick, bool active = true) => B.Button(name, parent, _ => onClick(), active);

    /// <summary>
    /// One ParticleSystem on the same object, listed as the helper's only system; the lifespan
    /// defaults to half a second.
    /// </summary>
    static ParticleHelper Particles(GameObject go, float life = 0.5f) =>
        go.Add<ParticleHelper>(p => { p.lifespan = life; p.particles = new[] { go.Add<ParticleSystem>() }; });

    // A pooled prefab: inactive itself, so the pool's clones wake when handed out.
    static GameObject Pooled(string name, Action<GameObject> build)
    {
        // B.Prefab puts the object under the inactive Prefabs root, so nothing on it runs while it
        // is built.
        GameObject go = B.Prefab(name);
        build(go);
        // The prefab is switched off only after build has finished.
        go.SetActive(false);
        return go;
    }

    /// <summary>
    /// Builds the prefab, then a GenericPool of the same name under parent, marked resizable, with
    /// size as its pool size. The enemy pools pass 0 for size.
    /// </summary>
    static PoolManager.poolStats Pool(Transform parent, string name, int size, Action<GameObject> build)
    {
        GameObject prefab = Pooled(name, build);
        GenericPool pool = B.Obj(name, parent).Add<GenericPool>(p => { p.pooledObject = prefab; p.poolSize = size; p.canResize = true; });
        return new PoolManager.poolStats { name = name, pool = pool };
    }

    // ---- pools and their prefabs ----

    static void Pools(GameObject go)
    {
        Transform t = go.transform;
        go.Add<PoolManager>(pm =>
        {
            // Every Pool call here runs inside the PoolManager's init, so all prefabs and pool
            // objects are created during this Add.
            pm.objPoolHolder = new[]
            {
                Pool(t, "bullets", 20, Bullet),
                Pool(t, "clicks", 5, c => { Art(c); c.Add<DestroyAnim>(); Anim(c, ("", 0.3f, "death")); }),
                Pool(t, "coins", 20, c => Drop<CoinScript>(c, 0.25f, s => { s.penny = new Color(0.8f, 0.5f, 0.2f); s.nickel = Color.gray; s.dime = Color.white; })),
                Pool(t, "ammo", 5, c => Drop<AmmoDrop>(c, 0.3f)),
                Pool(t, "health", 5, c => Drop<HealthDrop>(c, 0.3f)),
                Pool(t, "growths", 10, Growth),
                Pool(t, "flame", 20, c => { Circle(c, 0.5f, true); c.Add<Rigidbody2D>(); c.Add<FlameCollider>(f => { f.startSize = new Vector2(0.5f, 0.5f); f.endSize = new Vector2(2, 2); f.lifetime = 0.5f; }); }),
                Pool(t, "grenade", 3, c => { Art(c); Circle(c, 0.2f); c.Add<Grenade>(g => g.myRB = c.Add<Rigidbody2D>()); }),
                Pool(t, "grenade-explosion", 3, c => Blast(c, 1.5f, 15)),
                Pool(t, "kamikaze-explosion", 2, c => { c.Add<AudioSource>(s => s.clip = B.Clip("kamikaze")); Blast(c, 1, 0); }),
                Pool(t, "spit", 10, c => { c.layer = LayerMask.NameToLayer("enemyShots"); Shot(c, 10, 2, 2, 0.3f); }),
            };
            // Three of these effects are bare particle objects; "boom" is a blast with radius 1.2
            // and damage 5.
            pm.effectPoolHolder = new[]
            {
                Pool(t, "explosion", 10, c => Particles(c)),
                Pool(t, "burst", 10, c => Particles(c)),
                Pool(t, "spurt", 5, c => Particles(c)),
                Pool(t, "boom", 3, c => Blast(c, 1.2f, 5)),
            };
            // One pool per EnemyKinds row, in table order, each with size 0. Enemy receives the
            // whole row, so the name, class, health, souls and radius all come from the table.
            pm.enemyPoolHolder = EnemyKinds.Select(k => Pool(t, k.name, 0, c => Enemy(c, k))).ToArray();
            // The projectile pool is stored as the GenericPool alone. Its shot flies at speed 15
            // over range 2, deals 5 damage and stuns for 1.
            pm.projectilePool = Pool(t, "projectiles", 10, c => Shot(c, 15, 2, 5, 1)).pool;
        });
    }

    static void Bullet(GameObject c)
    {
        // Tagged "BULLET"; it is a trigger box of 1 by 2 that removes itself 0.1 into its
        // "explode" clip.
        c.tag = "BULLET";
        Art(c);
        c.Add<Bullet>(b =>
        {
            b.rbe = c.Add<Rigidbody2D>();
            b.myCollide = c.Add<BoxCollider2D>(x => { x.size = new Vector2(1, 2); x.isTrigger = true; });
            b.myAnim = Anim(c, ("explode", 0.1f, "DestroyBullet"));
            // Bullet runs once, for the pool's prefab, so a single hit-effect prefab is made, and
            // enemyHit shares it with sheildHit.
            b.sheildHit = B.Prefab("sheildHit");
            Art(b.sheildHit).gameObject.Add<DestroyAnim>();
            Anim(b.sheildHit, ("", 0.3f, "death"));
            b.enemyHit = b.sheildHit;
        });
    }

    // An enemy's shot (and the snake's spit): flies, stuns the ship, explodes.
    static void Shot(GameObject c, float speed, float range, float damage, float stun) =>
        c.Add<Projectile>(p =>
        {
            // The shot's collider is a trigger circle of radius 0.2, and the shot removes itself
            // 0.2 into "explode".
            p.myRb = c.Add<Rigidbody2D>(); p.myRend = Art(c); Circle(c, 0.2f, true);
            p.myAnim = Anim(c, ("explode", 0.2f, "DestroyBullet"));
            // For the snake's spit these are 10, 2, 2 and 0.3; the spit also goes on the
            // "enemyShots" layer.
            p.speed = speed; p.range = range; p.damage = damage; p.stunLength = stun;
        });

    // An explosion: the pooled root plays out and turns off; its child hurts enemies and stuns the ship.
    static void Blast(GameObject c, float radius, float damage)
    {
        // The root animator calls "death" 0.4 into its default clip. The damage lives on the
        // child, so the radius and damage belong to the child's trigger.
        c.Add<DestroyAnim>();
        Anim(c, ("", 0.4f, "death"));
        GameObject hit = B.Obj("explosion", c.transform);
        Art(hit);
        Circle(hit, radius, true);
        // Worked values: a grenade blast is radius 1.5 with damage 15, a kamikaze blast radius 1
        // with damage 0, and a boom radius 1.2 with damage 5. All three use knockback 20.
        hit.Add<Explosion>(e => { e.maxDamage = damage; e.damageMod = 1; e.knockback = 20; });
    }

    static void Drop<T>(GameObject c, float radius, Action<T> init = null) where T : BaseCollectable
    {
        // A drop carries two CircleCollider2Ds: this solid one at the given radius, and a trigger
        // magnet of radius 1 added below and kept as d.magnet.
        Circle(c, radius);
        c.Add<T>(d =>
        {
            // Drag 6 slows a dropped item quickly; it lasts 6 seconds, and init runs last so it
            // can override these values, as the coin's colours do.
            d.myRB = c.Add<Rigidbody2D>(r => r.drag = 6); d.mySR = Art(c); d.magnet = Circle(c, 1, true);
            d.magnetSize = 1; d.lifeTime = 6;
            init?.Invoke(d);
        });
    }

    static void Growth(GameObject c)
    {
        // The runner appears 0.6 above the growth.
        GameObject spawn = B.Obj("spawnPos", c.transform, 0, 0.6f);
        c.Add<spawnSignal>(s => { s.spawnPos = spawn.transform; s.myRend = Art(c); s.burstColour = Color.red; s.enemyType = "runner"; });
        // spawnEnemy fires at 0.6 and destroyThis at 0.8, so the runner is spawned before the
        // growth removes itself.
        Anim(c, ("", 0.6f, "spawnEnemy"), ("", 0.8f, "destroyThis"));
    }

    static void Enemy(GameObject go, (string name, Type type, float health, int coins, float minCurse, float radius) k)
    {
        GameObject body = go;
        // For the mace, everything below goes on the head that Mace returns, while the prefab root
        // keeps MaceSetup and the animator.
        if (k.name == "mace") body = Mace(go);
        body.tag = "ENEMY";
        body.layer = LayerMask.NameToLayer("enemies");
        Circle(body, k.radius);
        // Mace has already put a MaceEnemy on the head, so that component is reused; every other
        // kind gets its class added here. A class that is not a BaseEnemy gives null from the
        // lookup and then fails at the cast.
        var e = body.GetComponent(k.type) as BaseEnemy ?? (BaseEnemy)body.AddComponent(k.type);
        e.rbe = body.Add<Rigidbody2D>();
        e.myRend = Art(body, k.name);
        // Other enemies turn their collider on when entering a clip, off at the start of "dead",
        // and are destroyed 0.5 into "dead"; ClipCurves supplies the two collider methods.
        e.myAnim = k.name == "mace" ? go.GetComponent<Animator>() : Anim(body, ("", 0, "ColliderOn"), ("dead", 0, "ColliderOff"), ("dead", 0.5f, "DestroyEnemy"));
        body.Add<ClipCurves>();
        e.excitePlayer = body.Add<AudioSource>();
        e.deathPlayer = body.Add<AudioSource>();
        // Health starts full at the table value, so a runner has 4 of 4 health and drops 2 souls.
        e.enemyType = k.name; e.maxHealth = e.health = k.health; e.coins = k.coins;
        // These are shared defaults; the switch below overrides turnRate for chasers and creepers.
        e.turnRate = 3; e.excitementRange = 5; e.dangerFactor = 1; e.innactiveTime = 0.3f; e.freezeTime = 0.05f;
        e.gripStrength = 1; e.gripFollowSpeed = 6; e.gripDamage = 1; e.gripRange = 3;
        // Clip names are built from the kind name, for example "runner-death" and
        // "runner-excited".
        e.deathSounds = new[] { B.Clip(k.name + "-death") };
        e.excitedSounds = new[] { B.Clip(k.name + "-excited") };
        e.angleToTarget = Quaternion.identity;
        GameObject eye = B.Obj("eye", body.transform, 0, 0.2f);
        e.myEyes = new[] { eye };
        e.myEyeScripts = new[] { eye.Add<EyeScript>(s => { s.myEyeAnim = Anim(eye); s.myRend = Art(eye); s.isBlinker = true; s.blinkLength = 0.2f; s.minBlinkTime = 2; s.maxBlinkTime = 5; s.lookRate = 5; }) };
        Transform Child(string name, float x, float y) => B.Obj(name, body.transform, x, y).transform;
        // The cases are tried in order against the enemy's runtime class, and only the first match
        // applies.
        switch (e)
        {
            case ChaserEnemy: e.turnRate = 10; break;
            case CreeperEnemy c: e.turnRate = 12; c.sizeScaler = AnimationCurve.Linear(0, 0.2f, 1, 0.3f); c.runSound = B.Clip("step"); c.runPlayer = body.Add<AudioSource>(); break;
            case HunterEnemy h: h.runSound = B.Clip("step"); h.runPlayer = body.Add<AudioSource>(); break;
            case NanoBot n:
                n.sizeScaler = AnimationCurve.Linear(0, 0.1f, 1, 0.14f);
                n.leftSpawner = Child("left", -0.1f, 0); n.rightSpawner = Child("right", 0.1f, 0);
                // Reproduce fires at 0.1 into "dead", before the shared DestroyEnemy event at 0.5.
                e.myAnim.AddEvent("dead", 0.1f, "Reproduce");
                break;
            case TickEnemy tk: tk.wetExplosion = B.Clip("wet"); e.myAnim.AddEvent("explosion", 0.5f, "OnDeath"); break;
            case Impaler i:
                i.chargerSpawn = Child("chargerSpawn", 0, 1); i.spawnPoints = new[] { i.chargerSpawn };
                // The impaler's separate health manager holds 25, with a damage limit of 10.
                i.shm = body.Add<StandaloneHealthManager>(s => { s.MaxHealth = 25; s.damageLimit = 10; });
                // The heart has its own "ENEMY"-tagged solid circle, 0.6 below the body.
                GameObject heart = B.Obj("heart", body.transform, 0, -0.6f); // hits on its heart wear its health manager down
                heart.tag = "ENEMY";
                Circle(heart, 0.3f);
                heart.Add<Damager>(d => { d.vitleOrgan = true; d.shm = i.shm; d.vitalParticles = "spurt"; d.nonVitalParticles = "burst"; });
                // The death burst is a separate prefab with its own particle helper.
                i.deathBurst = B.Prefab("impalerBurst"); Particles(i.deathBurst);
                i.stunLength = 0.6f; i.stunDamage = 3;
                e.myAnim.AddEvent("spawn", 0.5f, "SpawnCharger");
                // This event also passes the charging state as an argument to SetState.
                e.myAnim.AddEvent("charge", 0.5f, "SetState", Impaler.state.charging);
                e.myAnim.AddEvent("dead", 0.3f, "Explosion");
                break;
            case ChargerEnemy ch: ch.stunLength = 0.5f; ch.stunDamage = 2; ch.chargeTime = 2; break;
            case MaceEnemy: e.trap = true; e.rbe.isKinematic = true; break;   // not counted in a wave (EnemyManager's traps); swung by its chain
            // The two guns sit 0.4 either side and 0.5 ahead; SpawnBullets fires halfway into
            // "shoot".
            case ShooterEnemy s:
                s.leftGun = Child("leftGun", -0.4f, 0.5f); s.rightGun = Child("rightGun", 0.4f, 0.5f); s.gunNoise = B.Clip("gun");
                e.myAnim.AddEvent("shoot", 0.5f, "SpawnBullets");
                break;
            // The spawn point sits at 1.2 and the shield just beyond it at 1.4, as a 1.6 by 0.3
            // box tagged "SHEILD".
            case Sheilder sh:
                sh.spawnPoint = Child("spawnPoint", 0, 1.2f);
                GameObject shield = B.Obj("shield", body.transform, 0, 1.4f);
                shield.tag = "SHEILD";
                Art(shield);
                shield.Add<BoxCollider2D>(b => b.size = new Vector2(1.6f, 0.3f));
                shield.Add<circSheild>();
                break;
        }
    }

    // The mace: a bolt with a swinging chain and head (MaceSetup keeps the head at the chain's end).
    static GameObject Mace(GameObject go)
    {
        // Builds the hierarchy root, main, then bolt, chain and head. B.Obj sets world positions,
        // and the prefab root is at the origin, so the head lands 3 units below it.
        GameObject main = B.Obj("main", go.transform);
        GameObject bolt = B.Obj("bolt", main.transform);
        GameObject chain = B.Obj("chain", main.transform);
        GameObject head = B.Obj("head", main.transform, 0, -3);
        var setup = go.Add<MaceSetup>(m =>
        {
            m.bolt = bolt.transform; m.chain = chain.transform; m.head = head.transform; m.chainRend = Art(chain);
            // 31 chain sprites, numbered 0 to 30, each 0.5 taller than the last, so "chain10" is 5
            // units long.
            m.chainImages = Enumerable.Range(0, 31).Select(i => new Sprite { name = "chain" + i, size = new Vector3(0.2f, 0.5f * i, 0) }).ToArray();
            m.chainLinks = 3;
        });
        Anim(go, ("dead", 0.5f, "Deactivate"));
        // The head's MaceEnemy is added here, and Enemy later finds and reuses it.
        head.Add<MaceEnemy>(m => { m.main = main; m.bolt = bolt.transform; m.speed = 60; });
        // MaceSetup's init ran before the head had its script, so the link is set afterwards.
        setup.script = head.GetComponent<MaceEnemy>();
        return head;
    }

    // ---- music ----

    static void Music(GameObject go)
    {
        // Every track loops and starts playing at volume 0.
        AudioSource Track(string name) => go.Add<AudioSource>(s => { s.clip = B.Clip(name); s.loop = true; s.volume = 0; s.Play(); });
        go.Add<MusicManager>(m =>
        {
            m.bassTrack = Track("bass"); m.melodyTrack = Track("melody"); m.metalTrack = Track("metal"); m.choirTrack = Track("choir");
            m.SetTrackFade(0.5f, 0.5f, 0.2f, 0.5f);
        });
    }

    // ---- the battleground ----

    static GameChanger Walls(Transform root)
    {
        // Each wall is a child of the GameChanger object.
        GameObject go = B.Obj("GameChanger", root);
        Transform Wall(string name, float x, float y, float w, float h)
        {
            GameObject wall = B.Obj(name, go.transform, x, y);
            wall.tag = "WALL";
            Art(wall);
            // The offset pushes the box outward by (w - 1) / 2. For the left wall at x = -10.5
            // with width 3, the sign is -1 and the offset is -1, so the box spans -13 to -10. A
            // wall at 0 on an axis gets no offset on that axis.
            wall.Add<BoxCollider2D>(b => { b.size = new Vector2(w, h); b.offset = new Vector2(Math.Sign(x) * (w - 1) / 2, Math.Sign(y) * (h - 1) / 2); });
            return wall.transform;
        }
        return go.Add<GameChanger>(g =>
        {
            // A wall's position is on the bound and its inner face half a unit inside it; it is 3 thick, growing outward,
            // so that no body (the kamikaze's launch is the fastest, 50 a second) crosses its middle in a frame.
            // The battleground is only sized (it touches nothing).
            g.battleGround = go.Add<BoxCollider2D>(b => { b.isTrigger = true; b.enabled = false; });
            // The top and bottom walls are 200 wide; the side walls are 200 tall.
            g.topWall = Wall("topWall", 0, 6, 200, 3); g.botWall = Wall("botWall", 0, -6, 200, 3);
            g.leftWall = Wall("leftWall", -10.5f, 0, 3, 200); g.rightWall = Wall("rightWall", 10.5f, 0, 3, 200);
            g.wallMoveSpeed = 10;
            g.mQ = new[] { 1f, 1f, 0f, 0f }; g.mI = new[] { 1f, 1f, 1f, 0.5f };
        });
    }

    // ---- camera rig: follows the ship inside the walls, shakes, zooms; image effects; parallax ----

    static Camera CameraRig(Transform root)
    {
        // The rig holds Shake at z = -10, and the camera sits exactly on Shake.
        GameObject rig = B.Obj("CameraRig", root);
        GameObject shake = B.Obj("Shake", rig.transform);
        shake.transform.localPosition = new Vector3(0, 0, -10);
        shake.Add<CamShake>();
        GameObject camGo = B.Obj("MainCamera", shake.transform);
        camGo.transform.localPosition = Vector3.zero;
        camGo.tag = "MainCamera";
        // The orthographic size of 7 matches the controller's default, current and target sizes
        // set on the next line.
        Camera cam = camGo.Add<Camera>(c => c.orthographicSize = 7);
        rig.Add<CamController>(c => { c.mainCam = cam; c.flwSpeed = 10; c.defaultCamSize = c.currentCamSize = c.targetCamSize = 7; c.zoomSpeed = 3; c.lockToShip = true; });
        var crt = camGo.Add<CRTEffect>();
        // The glitch effect starts disabled; the GlitchManager receives it along with a hidden
        // "FATAL ERROR" label.
        var glitch = camGo.Add<MobileGlitchCameraShader>(g => g.enabled = false);
        var bloom = camGo.Add<BloomEffect>();
        var fastBloom = camGo.Add<FastBloomEffect>();
        rig.Add<GlitchManager>(g => { g.glitch = glitch; g.errorScreen = Label("errorScreen", rig.transform, "FATAL ERROR", false).gameObject; });
        rig.Add<PostProcessingManager>(p => { p.crt = crt; p.bloom = bloom; p.fastBloom = fastBloom; });
        // Two parallax backgrounds hang directly from the arena root, at distances 8 and 4.
        foreach (var (name, distance) in new[] { ("farBackground", 8f), ("nearBackground", 4f) })
        {
            GameObject bg = B.Obj(name, root);
            Art(bg);
            bg.Add<Paralax>(p => p.distance = distance);
        }
        return cam;
    }

    // ---- the ship ----

    static GameObject Ship(Transform root)
    {
        // Tagged "PLAYER" and on the "player" layer; the children below are made relative to it.
        GameObject go = B.Obj("Ship", root);
        go.tag = "PLAYER";
        go.layer = LayerMask.NameToLayer("player");
        Transform Child(string name, float y) => B.Obj(name, go.transform, 0, y).transform;
        // Each burst is a prefab whose particles live for 1 second.
        GameObject Burst(string name) { GameObject b = B.Prefab(name); Particles(b, 1); return b; }
        // Escape and Stunned start disabled, and they are the first two entries in the ship's
        // weapon list.
        var escape = go.Add<EscapeWeapon>(w => { w.myName = "escape"; w.enabled = false; });
        var stunned = go.Add<Stunned>(w => { w.myName = "stunned"; w.enabled = false; });
        GameObject shield = B.Obj("TimeSheild", go.transform);
        GameObject vignette = B.Obj("vignette", shield.transform);
        Art(vignette);
        // The vignette starts hidden and is handed to the time shield.
        vignette.SetActive(false);
        GameObject muzzle = Child("muzzleFlash", 0.7f).gameObject;
        Art(muzzle);
        go.Add<ShipMain>(s =>
        {
            s.myRB = go.Add<Rigidbody2D>(r => r.drag = 3);
            s.myColl = Circle(go, 0.4f);
            s.mySR = Art(go);
            s.myAnim = Anim(go);
            s.muzzleFlash_Anim = Anim(muzzle);
            // The spawn point is 0.6 ahead of the ship, just short of the muzzle flash at 0.7.
            s.spawnPoint = Child("spawnPoint", 0.6f);
            s.bloodSpawn = Child("bloodSpawn", 0);
            s.escape = escape; s.stunned = stunned;
            s.weaponsList = new List<BaseWeapon> { escape, stunned };
            s.timeSheild = shield.Add<ShipTimeSheild>(t => t.vignette = vignette);
            s.bloodBurst = Burst("bloodBurst"); s.deathBurst = Burst("deathBurst"); s.screenPieces = Burst("screenPieces");
        });
        // The weapons' add-ons, made by the weapons that need them.
        GameObject addOns = B.Obj("AddOns", root);
        addOns.Add<AddOns>(a =>
        {
            // Every add-on is a prefab, so it stays inert under the inactive Prefabs root.
            a.sniperSight = B.Prefab("sniperSight");
            a.flameThrower = B.Prefab("flameThrower");
            a.flameThrower.Add<FlameThrower>(f => { f.flame = a.flameThrower.Add<ParticleSystem>(); f.smoke = B.Obj("smoke", a.flameThrower.transform).Add<ParticleSystem>(); f.collisions = B.Obj("collisions", a.flameThrower.transform).Add<ParticleSystem>(); });   // one particle system an object, as in Unity
            a.grenadeLauncher = B.Prefab("grenadeShell");
            Art(a.grenadeLauncher);
            a.grenadeLauncher.SetActive(false);
            a.claymore = B.Prefab("claymore");
            Anim(a.claymore);
            B.Obj("sparks", a.claymore.transform).Add<ParticleSystem>();
            GameObject blade = B.Obj("blade", a.claymore.transform);
            GameObject edge = B.Obj("edge", blade.transform, 0, 1);
            Art(edge);
            edge.Add<BoxCollider2D>(b => b.size = new Vector2(0.3f, 2));
            // The blade gets its own Rigidbody2D, and its edge is a 0.3 by 2 box one unit out.
            blade.Add<BladeScript>(b => { b.rb = blade.Add<Rigidbody2D>(); b.blade = edge; });
            BladeOut(a.claymore, edge);
            a.kamikaze = B.Prefab("kamikazeShell");
            Art(a.kamikaze);
            a.kamikaze.Add<KamikazeShell>(k => { k.power = 1; k.maxSize = 3; });
            a.kamikaze.SetActive(false);
        });
        return go;
    }

    // ---- HUD: weapon icons, cycle and active-weapon buttons, shuffle HUD, health and fuel bars, ammo and souls ----

    static void Hud(Transform rig)
    {
        // HUD presets hang under the picker; the pause button, slots, bars and labels hang
        // straight under the HUD.
        GameObject hud = B.Obj("HUD", rig);
        RectTransform hudRect = Rect(hud);
        GameObject picker = B.Obj("HudPicker", hud.transform);
        GameObject Preset(string name) => B.Obj(name, picker.transform);
        // These four presets are handed to HudPicker in this order.
        GameObject buttons = Preset("buttons"), ambi = Preset("ambi"), shuffle = Preset("shuffle"), cinematic = Preset("cinematic");
        var hm = hud.Add<HUD_Manager>();
        // In the buttons preset the cycle arrows sit at 5.5 and 8.5, either side of the active
        // weapon at 7.
        HudButton("cycleLeft", buttons.transform, 5.5f, -4.5f).Add<CycleButton>(c => c.forward = false);
        HudButton("cycleRight", buttons.transform, 8.5f, -4.5f).Add<CycleButton>(c => c.forward = true);
        GameObject active = HudButton("activeWeapon", buttons.transform, 7, -4.5f);
        active.Add<ActiveWeapon>(a => a.h_m = hm);
        // The ambi preset mirrors the arrows onto the left, at -8.5 and -5.5.
        HudButton("cycleLeft", ambi.transform, -8.5f, -4.5f).Add<CycleButton>(c => c.forward = false);
        HudButton("cycleRight", ambi.transform, -5.5f, -4.5f).Add<CycleButton>(c => c.forward = true);
        var shuffleImage = B.Obj("weapon", shuffle.transform).Add<Image>();
        shuffle.Add<ShuffleHud>(s => { s.shuffle = true; s.weaponImage = shuffleImage; });
        HudButton("shuffle", shuffle.transform, 7, -4.5f).Add<CycleButton>(c => c.forward = true);
        Label("cinematic", cinematic.transform);
        GameObject pause = HudButton("pause", hud.transform, 8, 4.5f);
        // The pause menu is built inside the PauseButton's init, so its resume button can call
        // back into that button.
        pause.Add<PauseButton>(p => p.pauseMenu = PauseMenu(p, hud.transform));
        // This button is parented to the rig, not under the HUD object it toggles.
        Button("hideHud", rig, () => hm.ToggleHide());
        hm.HUD = hudRect;
        hm.returnSlot = B.Obj("returnSlot", hud.transform, 7, -4.5f).transform;
        // Seven slots spaced 1.3 apart: slot0 at x = -8 and slot6 at -0.2.
        hm.weaponSlots = Enumerable.Range(0, 7).Select(i => B.Obj("slot" + i, hud.transform, -8 + 1.3f * i, -4.5f).transform).ToArray();
        hm.activeButtonGraphic = Art(active);
        hm.ammoText = Label("ammo", hud.transform);
        hm.soulText = Label("souls", hud.transform);
        hm.innactiveSprite = B.Art("inactive");
        hm.activeSprite = B.Art("active");
        HealthBar health = null;
        FuelCounter fuel = null;
        // Bar calls its callback before returning, so health and fuel are assigned before the next
        // lines read them.
        Bar("healthBar", hud.transform, "health", 4.5f, fill => health = fill.Add<HealthBar>());
        Bar("fuelBar", hud.transform, "fuel", 3.8f, fill => fuel = fill.Add<FuelCounter>(f => f.recharge = true));
        // The fill is a child of the bar object that holds the BarScaler, so the parent lookup
        // finds it.
        health.bs = health.transform.parent.GetComponent<BarScaler>();
        fuel.bs = fuel.transform.parent.GetComponent<BarScaler>();
        Built.Ship.GetComponent<ShipMain>().healthBar = health.transform;
        picker.Add<HudPicker>(p =>
        {
            p.hudPresets = new[] { buttons, ambi, shuffle, cinematic };
            p.images = new[] { shuffleImage };
            p.text = new[] { hm.ammoText, hm.soulText };
        });
        // The score bar and the arcade pause exist only in arcade mode.
        if (Game.Arcade)
        {
            GameObject score = B.Obj("ScoreBar", hud.transform);
            score.Add<ScoreBar>(s => { s.bar = B.Obj("juice", score.transform).transform; s.scoreText = Label("score", score.transform, "0"); });
            B.Obj("ArcadePause", hud.transform).Add<ArcadePause>(a => a.panel = Label("getReady", hud.transform, "GET READY", false).gameObject);
        }
        B.Obj("Input", hud.transform).Add<InputManager>(i => i.hud = hud);
    }

    static void Bar(string name, Transform parent, string stat, float y, Action<GameObject> fill)
    {
        // The bar and its parts all sit at (-8, y), because B.Obj sets world positions, so the
        // black, outline and fill parts coincide with the bar.
        GameObject bar = B.Obj(name, parent, -8, y);
        RectTransform Part(string part) => Rect(B.Obj(part, bar.transform, -8, y));
        bar.Add<BarScaler>(b => { b.stat = stat; b.black = Part("black"); b.outline = Part("outline"); b.fill = Part("fill"); });
        // The fill object is read back from the scaler that was just built and passed to the
        // callback.
        fill(bar.GetComponent<BarScaler>().fill.gameObject);
    }

    /// <summary>
    /// The menu starts inactive. Its "menu" button looks up ReurnScript only when clicked, so that
    /// component can be added after the button.
    /// </summary>
    static GameObject PauseMenu(PauseButton pause, Transform parent)
    {
        GameObject menu = B.Obj("PauseMenu", parent);
        Label("paused", menu.transform, "PAUSED");
        Button("resume", menu.transform, () => pause.Unpause());
        Button("menu", menu.transform, () => menu.GetComponent<ReurnScript>().Return());
        menu.Add<ReurnScript>();
        menu.SetActive(false);
        return menu;
    }

    // ---- chapter start, death and purification screens ----

    static void Screens(Transform root)
    {
        // The black screen's clips fade its sprite out ("fadeIn") and back in ("fadeOut").
        GameObject black = B.Obj("BlackScreen", root);
        // This single animator is shared as the black screen of the chapter start, death and
        // purification screens.
        SpriteRenderer blackArt = Art(black);
        Animator fade = Anim(black);
        // Each event fires 1 into its clip: the sprite is hidden at the end of "fadeIn" and shown
        // at the end of "fadeOut".
        fade.AddEvent("fadeIn", 1, () => blackArt.enabled = false);
        fade.AddEvent("fadeOut", 1, () => blackArt.enabled = true);
        GameObject go = B.Obj("ChapterStartup", root);
        startup = go.Add<ChapterStartup>(c =>
        {
            c.blackScreen = fade;
            // The title and subtitle start hidden; Chapter fills in their text.
            c.chapterTitle = Label("title", go.transform, "", false).gameObject;
            c.subtitle = Label("subtitle", go.transform, "", false).gameObject;
        });

        GameObject death = B.Obj("DeathManager", root);
        death.Add<DeathManager>(d =>
        {
            // Death reuses the same fade animator.
            d.deathScreen = fade;
            d.youDied = Label("youDied", death.transform, "YOU DIED", false).gameObject;
            d.soulsCollected = Label("soulsCollected", death.transform);
            d.soulsC = d.soulsCollected.gameObject;
            // The souls count starts hidden, as do the death buttons and the arcade screen below.
            d.soulsC.SetActive(false);
            d.buttons = B.Obj("deathButtons", death.transform);
            d.buttons.Add<ReurnScript>();
            // Both retry buttons call resetScene on this DeathManager.
            Button("retry", d.buttons.transform, () => d.resetScene());
            Button("menu", d.buttons.transform, () => d.buttons.GetComponent<ReurnScript>().Return());
            d.buttons.SetActive(false);
            d.arcadeScreen = B.Obj("arcadeScreen", death.transform);
            Label("gameOver", d.arcadeScreen.transform, "GAME OVER");
            Button("again", d.arcadeScreen.transform, () => d.resetScene());
            d.arcadeScreen.SetActive(false);
        });

        GameObject purify = B.Obj("PurificationManager", root);
        purify.Add<PurificationManager>(p =>
        {
            p.deathScreen = fade;
            p.youDied = Label("purified", purify.transform, "PURIFIED", false).gameObject;
            p.soulsCollected = Label("soulsCollected", purify.transform);
            p.soulsC = p.soulsCollected.gameObject;
            p.soulsC.SetActive(false);
            // Here buttons is the single "nextChapter" button, created inactive.
            p.buttons = Button("nextChapter", purify.transform, () => p.NextChapter(), false);
        });
    }
}

// Stands in for clip curves on an object's own fields: an enemy's death clip turns its collider off, its entry on.
public class ClipCurves : MonoBehaviour
{
    /// <summary>
    /// Called by name from the enemy clip events set up in Enemy. The body's only Collider2D is the
    /// circle from Circle, because the heart and shield colliders are on children.
    /// </summary>
    void ColliderOn() => GetComponent<Collider2D>().enabled = true;
    void ColliderOff() => GetComponent<Collider2D>().enabled = false;
}

// Stand-ins for the camera's bloom image effects that PostProcessingManager switches (nothing is drawn).
public class BloomEffect : MonoBehaviour { }
/// <summary>
/// An empty component; CameraRig adds it to the camera and hands it to the PostProcessingManager.
/// </summary>
public class FastBloomEffect : MonoBehaviour { }
