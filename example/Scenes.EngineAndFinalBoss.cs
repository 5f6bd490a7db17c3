// Section3 (the engine, then its third form) and Section4 (the final boss: marionette and demon, six forms,
// credits): each scene's chapter, waves and boss, as its scene file would hold them; clip events are Animator.AddEvent.
using System.Globalization;
using System.Linq;
using UnityEngine;

public static partial class Scenes
{
    /// <summary>
    /// Red is the engine's second-form colour, the marionette's second-form colour and the demon's
    /// second skin colour; BossStatus compares the engine's sprite colour with it exactly. Bone is
    /// the third-form colour, and Pink is only the demon's third pupil colour.
    /// </summary>
    static readonly Color Red = new Color(0.9f, 0.1f, 0.1f), Pink = new Color(1, 0.5f, 0.8f), Bone = new Color(0.95f, 0.95f, 0.9f);

    // ---- Section3: classic waves (a short list for now), then the engine ----

    static void Section3(Transform waves)
    {
        // Adds chapter 3's classic waves and its MultiPurposeWave: ChapterContent reads
        // ChapterWaves[3] and Multi[3 - 2], which is Multi[1], the 40 by 30 room.
        ChapterContent(3, waves);
        // The engine is the boss of a SnakeBoy wave. It is placed at (0, 4) and turned half a turn
        // about z.
        BossWave<SnakeBoy>(waves, w => { w.snakeBoy = TheEngineBoss(); w.position = new Vector3(0, 4, 0); w.rotation = Quaternion.Euler(0, 0, 180); });
        // The engine's vital hits turn red in form 2 ("red-hit").
        PoolManager pm = Built.Root.GetComponentInChildren<PoolManager>();
        // Append makes a new sequence and ToArray replaces the array, so the existing effect pools
        // stay in order and "red-hit" is added last.
        pm.effectPoolHolder = pm.effectPoolHolder.Append(Pool(pm.transform, "red-hit", 5, c => Particles(c))).ToArray();
    }

    // A boss's part that shots hit: a collider tagged ENEMY whose Damager passes vital hits to the health manager.
    static Damager Part(Transform parent, string name, float x, float y, float radius, bool vital, StandaloneHealthManager shm)
    {
        // Every part is a child of the boss, so parts move with it.
        GameObject go = B.Obj(name, parent, x, y);
        go.tag = "ENEMY";
        go.layer = LayerMask.NameToLayer("enemies");
        Art(go);
        Circle(go, radius);
        // Each part gets the caller's health manager, so a boss's parts share one health pool.
        // vitleOrgan chooses between the "spurt" and "burst" particles.
        return go.Add<Damager>(d => { d.vitleOrgan = vital; d.shm = shm; d.vitalParticles = "spurt"; d.nonVitalParticles = "burst"; });
    }

    /// <summary>
    /// Callers set MaxHealth to 60 for the engine and the marionette, and to 40 for the demon. The
    /// damage limit is 10 for each.
    /// </summary>
    static StandaloneHealthManager Health(GameObject go, float max) => go.Add<StandaloneHealthManager>(s => { s.MaxHealth = max; s.damageLimit = 10; });

    static GameObject Effect(string name, Transform parent = null)
    {
        // With a parent the effect becomes a child object; without one it is built as a prefab, as
        // engineBurst is.
        GameObject go = parent ? B.Obj(name, parent) : B.Prefab(name);
        Particles(go, 1);
        return go;
    }

    static GameObject TheEngineBoss()
    {
        GameObject go = B.Prefab("TheEngine");
        go.layer = LayerMask.NameToLayer("enemies");
        Transform t = go.transform;
        Transform Point(string name, float x, float y) => B.Obj(name, t, x, y).transform;
        StandaloneHealthManager shm = Health(go, 60);
        // The body is vital; the fists are armour. The guns and the saw hatch sit clear of the parts.
        Damager[] parts = { Part(t, "core", 0, 0, 1.4f, true, shm), Part(t, "leftFist", -1.8f, 1.2f, 0.6f, false, shm), Part(t, "rightFist", 1.8f, 1.2f, 0.6f, false, shm) };
        GameObject pink = B.Obj("pinkFlame", t), red = B.Obj("redFlame", t);
        pink.Add<ParticleSystem>(); red.Add<ParticleSystem>();
        // Only the pink flame runs at first. Both flames are handed to the engine below for the
        // morph.
        red.SetActive(false);
        go.Add<TheEngine>(e =>
        {
            e.rbe = go.Add<Rigidbody2D>();
            e.myRend = Art(go);
            // Each tuple is (clip, time, method). Every action clip ends in SetIdle, a little
            // after its last attack event; for example, whirl runs StartWhirl at 0.3, EndWhirl at
            // 1.5 and SetIdle at 1.7. The death clip has no SetIdle; it ends with EngineDeath at
            // 1.5.
            e.myAnim = Anim(go,
                ("spawn", 0.3f, "StartSpawnSaws"), ("spawn", 1, "SetIdle"),
                ("Lpunch", 0.6f, "SetIdle"), ("Rpunch", 0.6f, "SetIdle"),
                ("shoot", 0.3f, "ShootLeft"), ("shoot", 0.6f, "ShootRight"), ("shoot", 1, "SetIdle"),
                ("whirl", 0.3f, "StartWhirl"), ("whirl", 1.5f, "EndWhirl"), ("whirl", 1.7f, "SetIdle"),
                ("morph", 1, "TurnRed"), ("morph", 2, "SetIdle"),
                ("death", 1.5f, "EngineDeath"));
            // At 0.1 s each punch clip also calls SetTurnRate with 0.
            foreach (string punch in new[] { "Lpunch", "Rpunch" }) e.myAnim.AddEvent(punch, 0.1f, "SetTurnRate", 0f);   // the fist swings straight
            // MotorSound is called at the start of the clip with a float argument: 1.5 for whirl
            // and 0.8 for morph.
            e.myAnim.AddEvent("whirl", 0, "MotorSound", 1.5f);
            e.myAnim.AddEvent("morph", 0, "MotorSound", 0.8f);
            e.excitePlayer = go.Add<AudioSource>(); e.deathPlayer = go.Add<AudioSource>();
            e.enemyType = "engine"; e.maxHealth = e.health = shm.MaxHealth; e.turnRate = 1; e.excitementRange = 8; e.dangerFactor = 6;
            e.innactiveTime = 1; e.freezeTime = 0.05f;
            // The gun points and the saw hatch are plain transforms placed relative to the engine,
            // outside the parts' circles.
            e.leftGun = Point("leftGun", -1.8f, 2.6f); e.rightGun = Point("rightGun", 1.8f, 2.6f); e.SpawnPoint = Point("sawHatch", 0, -2.4f);
            e.shm = shm; e.damagers = parts;
            // The parts' renderers come first and the body's renderer comes last.
            e.rends = parts.Select(p => p.GetComponent<SpriteRenderer>()).Append(e.myRend).ToArray(); e.secondFormColor = Red;
            e.pinkFlame = pink; e.redFlame = red;
            e.motor = B.Clip("motor"); e.gunNoise = B.Clip("gun");
            e.deathBurst = Effect("engineBurst"); e.thirdForm = SpiderThirdForm();
        });
        return go;
    }

    // ---- Section4: the final boss, in the scene from the start; the run is its wave alone ----

    static void Section4(Transform waves)
    {
        // Section4 marks the startup as the final boss.
        Chapter(4, "CHAPTER 4", "Section 4");
        startup.finalBoss = true;
        // maxLength becomes 0 (Endless uses 6 to 10), and no classic waves are added; the
        // FinalBoss wave is the only wave.
        Built.WaveManager.maxLength = 0;
        BossWave<BaseWave>(waves, w => w.waveName = "FinalBoss");
        // The boss set is built straight under the root, in the scene from the start, and is not
        // spawned by the wave.
        FinalBossSet(Built.Root);
    }

    /// <summary>
    /// For example, MList(("runner", 3)) gives one Enemy with enemyName "runner" and chance 3.
    /// DList does the same for the demon's Enemy type.
    /// </summary>
    static MarionetScript.Enemy[] MList(params (string name, int chance)[] e) => e.Select(x => new MarionetScript.Enemy { enemyName = x.name, chance = x.chance }).ToArray();
    static FinalBoss.Enemy[] DList(params (string name, int chance)[] e) => e.Select(x => new FinalBoss.Enemy { enemyName = x.name, chance = x.chance }).ToArray();

    static void FinalBossSet(Transform root)
    {
        GameObject go = B.Obj("FinalBoss", root);
        // Every track loops, starts at volume 0 and plays at once. All five therefore start
        // together silent, and BossStatus reports their volumes.
        AudioSource Track(string name) => go.Add<AudioSource>(s => { s.clip = B.Clip(name); s.loop = true; s.volume = 0; s.Play(); });
        go.Add<FinalBossMusicManager>(m =>
        {
            m.CreepyDrums = Track("creepyDrums"); m.SlowDrums = Track("slowDrums"); m.Orchestra = Track("orchestra");
            m.Metal = Track("metal"); m.HeavyMetal = Track("heavyMetal");
        });
        // The screen fade between the demon and the marionette: black, then its clip's event NextForm, then clear.
        GameObject fade = B.Obj("ScreenFade", go.transform);
        SpriteRenderer black = Art(fade);
        black.enabled = false;
        FB_ScreenFade screen = fade.Add<FB_ScreenFade>();
        // The fade clip shows black at 0 s, calls NextForm at 1 s and clears at 2 s, so the form
        // change happens while the screen is black.
        Animator screenAnim = Anim(fade, ("fade", 1, "NextForm"));
        screenAnim.AddEvent("fade", 0, () => black.enabled = true);
        screenAnim.AddEvent("fade", 2, () => black.enabled = false);
        MarionetScript marionet = Marionet(go.transform);
        // The demon gets the fade animator so it can play the fade itself.
        FinalBoss demon = Demon(go.transform, screenAnim);
        go.Add<FinalBossManager>(m =>
        {
            // The manager starts at form 1 and holds both bosses' objects and scripts.
            m.startForm = 1; m.screen = screen;
            m.bigDemon = demon.gameObject; m.demonScript = demon; m.marionet = marionet.gameObject; m.marionetScript = marionet;
        });
    }

    // The marionette hangs from a bar by strings; its head and body are vital. Its "dead" clip ends in NextForm.
    static MarionetScript Marionet(Transform parent)
    {
        GameObject go = B.Obj("Marionet", parent);   // built at the origin, then hung at its place
        Transform t = go.transform;
        // The head and body are vital; the arms and legs are not.
        StandaloneHealthManager shm = Health(go, 60);
        Transform bar = B.Obj("bar", t, 0, 8).transform;
        Damager[] parts =
        {
            Part(t, "head", 0, 1.6f, 0.7f, true, shm), Part(t, "body", 0, 0, 1, true, shm),
            Part(t, "leftArm", -1.3f, 0.2f, 0.4f, false, shm), Part(t, "rightArm", 1.3f, 0.2f, 0.4f, false, shm),
            Part(t, "leftLeg", -0.6f, -1.6f, 0.4f, false, shm), Part(t, "rightLeg", 0.6f, -1.6f, 0.4f, false, shm),
        };
        SpriteRenderer[] outlines = parts.Select(p => Art(B.Obj("outline", p.transform, p.transform.position.x, p.transform.position.y))).ToArray();
        // Five strings (head, both arms, both legs) each run from the bar at y 8 to their part.
        // The body has no string.
        MarionetStringScript[] strings = parts.Where(p => p.name != "body").Select(p =>
        {
            GameObject s = B.Obj("string", t);
            return s.Add<MarionetStringScript>(m => { m.myLine = s.Add<LineRenderer>(); m.start = bar; m.end = p.transform; });
        }).ToArray();
        // The whole marionette is moved up to y 25 after its parts are built.
        t.position = new Vector3(0, 25, 0);
        return go.Add<MarionetScript>(m =>
        {
            m.myRB = go.Add<Rigidbody2D>(r => r.isKinematic = true);   // as BossBody's: it walks in from outside the walls (FinalBossManager)
            m.myAnim = Anim(go, ("spawn", 0.4f, "Spawn"), ("spawn", 1, "SetIdle"), ("run", 0.3f, "SetRun"), ("shake", 1, "SetIdle"), ("dead", 2, "NextForm"));
            // followPoint is parts[1], the body.
            m.shm = shm; m.followPoint = parts[1].transform;
            // Three enemy pools are set, with one (name, chance) list each.
            m.enemies1 = MList(("runner", 3), ("chaser", 2), ("stalker", 1));
            m.enemies2 = MList(("hunter", 2), ("stalker", 2), ("creeper", 1));
            m.enemies3 = MList(("nanobot", 1), ("hunter", 2), ("shooter", 1));
            // Each part's skeleton sprite is named after the part, for example "headBone".
            m.bodyParts = parts.Select(p => new MarionetScript.BodyPart { name = p.name, myRend = p.GetComponent<SpriteRenderer>(), skeletonSprite = B.Art(p.name + "Bone") }).ToArray();
            m.strings = strings; m.sprites = parts.Select(p => p.GetComponent<SpriteRenderer>()).ToArray(); m.outlines = outlines;
            // Both line gradients are left as new, empty Gradients.
            m.SecondFormColour = Red; m.ThirdFormColour = Bone; m.lineGradient2 = new Gradient(); m.lineGradient3 = new Gradient();
        });
    }

    // The demon rises in the background (untouchable); its headbutt brings it to the foreground, where its head is vital.
    static FinalBoss Demon(Transform parent, Animator screenAnim)
    {
        GameObject go = B.Obj("Demon", parent);   // built at the origin, then raised to its place
        Transform t = go.transform;
        StandaloneHealthManager shm = Health(go, 40);
        // The head is a radius 3 vital circle at the demon's centre; the horns sit 2.5 above it
        // and are not vital.
        Damager head = Part(t, "head", 0, 0, 3, true, shm), horns = Part(t, "horns", 0, 2.5f, 1, false, shm);
        GameObject eye = B.Obj("eye", t, 0, 0.5f), pupil = B.Obj("pupil", eye.transform, 0, 0.3f);
        // Each slot holds three colours, one per form; the hands' colour changers point back to
        // this script.
        FinalBossColours colours = go.Add<FinalBossColours>(c =>
        {
            c.skinSprites = new[] { head.GetComponent<SpriteRenderer>(), horns.GetComponent<SpriteRenderer>() };
            c.eyeSprite = Art(eye); c.pupilSprite = Art(pupil);
            c.skinColour1 = Color.gray; c.skinColour2 = Red; c.skinColour3 = Bone;
            c.eyeColour1 = Color.white; c.eyeColour2 = Color.yellow; c.eyeColour3 = Red;
            c.pupilColour1 = Color.black; c.pupilColour2 = Color.black; c.pupilColour3 = Pink;
        });
        FinalBossHand Hand(string name, float x)
        {
            // The anchor and the hand start at the same point, 3 below the demon.
            Transform anchor = B.Obj(name + "Anchor", t, x, -3).transform;
            GameObject h = B.Obj(name, t, x, -3);
            h.tag = "ENEMY";
            SpriteRenderer art = Art(h);
            CircleCollider2D grip = Circle(h, 1);
            // The grip collider starts off.
            grip.enabled = false;
            var paint = h.Add<GenericColourChanger>(g => { g.bossScript = colours; g.sprites = new[] { art }; g.colour1 = Color.gray; g.colour2 = Red; g.colour3 = Bone; });
            // The grab clip calls setForeground at 0.3 s and setBackground at 1.2 s.
            return h.Add<FinalBossHand>(f => { f.anchorPoint = anchor; f.myCollider = grip; f.colourScript = paint; f.myAnim = Anim(h, ("grab", 0.3f, "setForeground"), ("grab", 1.2f, "setBackground")); });
        }
        // The hands are mirrored at x -7 and x 7.
        FinalBossHand left = Hand("leftHand", -7), right = Hand("rightHand", 7);
        // The glass and the credits are children of the boss set, not of the demon, so
        // deactivating the demon at 302 does not reach them. Each is hidden on its own.
        GameObject glass = B.Obj("glassBreak", parent);
        Art(glass);
        glass.SetActive(false);
        // The credits roll; at their end the game breaks (GlitchManager.StartGameBreak).
        GameObject credits = B.Obj("credits", parent);
        Label("theEnd", credits.transform, "THE END");
        Label("thanks", credits.transform, "THANK YOU FOR PLAYING");
        // The credits' clip has no event except this one, at 12 s.
        Anim(credits).AddEvent("", 12, () => GlitchManager.instance.StartGameBreak());
        credits.SetActive(false);
        FinalBoss boss = go.Add<FinalBoss>(b =>
        {
            b.enemies1 = DList(("runner", 2), ("chaser", 2), ("charger", 1));
            b.enemies2 = DList(("stalker", 2), ("impaler", 1), ("shooter", 1));
            b.enemies3 = DList(("hunter", 2), ("nanobot", 1), ("impaler", 1));
            b.spawnPoint = B.Obj("mouth", t, 0, -3.5f).transform;
            b.shm = shm; b.screenAnim = screenAnim;
            b.myAnim = Anim(go, ("scream", 0.5f, "Spawn"), ("scream", 1.5f, "SetIdle"),
                ("headbutt", 0.3f, "moveToForeground"), ("headbutt", 2, "moveToBackground"), ("headbutt", 2.2f, "SetIdle"), ("death", 1, "EndGame"));
            b.colliders = new Collider2D[] { head.GetComponent<Collider2D>(), horns.GetComponent<Collider2D>() };
            b.scream = go.Add<AudioSource>(s => s.clip = B.Clip("demonScream")); b.deathScream = go.Add<AudioSource>(s => s.clip = B.Clip("demonDeath"));
            b.colourScript = colours; b.glassBreak = glass; b.credits = credits;
            b.FB_lHand = left; b.FB_rHand = right; b.pupil = pupil.transform;
        });
        // Both hands get the boss reference, which exists only once FinalBoss has been added.
        left.bossScript = right.bossScript = boss;
        // Its rise clip wakes it and its hands; its death clip holds its last frame (a trigger starts nothing new).
        boss.myAnim.AddEvent("", 2, () => boss.active = left.active = right.active = true);
        boss.myAnim.AddFinalState("death");
        // The demon is raised to y 6 after its parts are placed and then starts hidden.
        t.position = new Vector3(0, 6, 0);
        go.SetActive(false);
        return boss;
    }

    // ---- what `status` shows of these bosses ----

    public static string BossStatus()
    {
        string F(float v) => v.ToString("0.#", CultureInfo.InvariantCulture);
        string s = "";
        foreach (StandaloneHealthManager h in Object.FindObjectsOfType<StandaloneHealthManager>())
        {
            // Only active health managers that belong to the engine, the third form, the
            // marionette or the demon are reported.
            if (!h.gameObject.activeInHierarchy || !(h.GetComponent<TheEngine>() || h.GetComponent<SpideQueenThirdForm>() || h.GetComponent<MarionetScript>() || h.GetComponent<FinalBoss>())) continue;
            Vector3 p = h.transform.position;
            // "(Clone)" is stripped from the name, so spawned and placed bosses print alike.
            s += "\nboss " + h.name.Replace("(Clone)", "") + "@" + F(p.x) + "," + F(p.y) + " hp " + F(h.health) + "/" + F(h.MaxHealth)
                + (h.GetComponent<TheEngine>() is TheEngine e ? " colour " + (e.myRend.color == Red ? "red" : "pink") : "");
            if (h.GetComponent<FinalBoss>() is FinalBoss d)
                s += " colour form " + d.colourScript.form + (d.colliders[0].enabled ? " foreground" : " background") + (d.active ? "" : " inactive")
                    + " | hands " + string.Join(" ", new[] { d.FB_lHand, d.FB_rHand }.Select(x => F(x.transform.position.x) + "," + F(x.transform.position.y)));
            // The report lists the position of each vital part only.
            foreach (Damager part in h.GetComponentsInChildren<Damager>().Where(x => x.vitleOrgan))
                s += " | " + part.name + "@" + F(part.transform.position.x) + "," + F(part.transform.position.y);
        }
        FinalBossMusicManager m = FinalBossMusicManager.instance;
        if (m && m.gameObject.activeInHierarchy)
            s += "\nfinal boss music: creepy drums " + F(m.CreepyDrums.volume) + " slow drums " + F(m.SlowDrums.volume) + " orchestra " + F(m.Orchestra.volume)
                + " metal " + F(m.Metal.volume) + " heavy metal " + F(m.HeavyMetal.volume);
        GameObject credits = GameObject.Find("credits");
        // GameObject.Find returns only active objects, so this line appears only while the credits
        // are showing.
        if (credits) s += "\ncredits: THE END | chapter " + StatsHolder.instance.chapter + " completed " + StatsHolder.instance.completed;
        return s;
    }
}
