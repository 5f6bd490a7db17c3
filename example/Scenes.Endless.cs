// Endless: RandomWave rooms with spawn pools by curse, the mutators by curse (a middle mace, four
// corner maces, webs), and EndlessEnd, which purifies at the end of the run. Arcade: what status shows.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

public static partial class Scenes
{
    // RandomWave's pool: name, base chance, chance per difficulty, danger (spawn points it costs), minDif (in when minDif < difficulty).
    static readonly (string name, int chance, float factor, int danger, int minDif)[] RandomEnemies =
    {
        ("runner", 4, 0, 1, -1), ("chaser", 2, 0.2f, 1, 0), ("creeper", 1, 0.2f, 2, 1), ("tick", 1, 0.3f, 1, 1),
        ("charger", 1, 0.3f, 2, 2), ("saw", 1, 0.3f, 1, 2), ("hunter", 1, 0.3f, 2, 2), ("stalker", 1, 0.3f, 2, 2),
        ("shooter", 0, 0.3f, 2, 3), ("sheilder", 0, 0.3f, 3, 4), ("nanobot", 0, 0.2f, 3, 5), ("impaler", 0, 0.2f, 4, 6),
    };

    // The mutators: class, min and max difficulty, chance.
    static readonly (Type type, int min, int max, int chance)[] Mutators =
    {
        (typeof(MiddleMace), 2, 1000, 2), (typeof(WebMutator), 4, 1000, 2), (typeof(FourCornersMaces), 6, 1000, 1),
    };

    /// <summary>
    /// Builds the endless scene: one RandomWave that never ends, the EndlessEnd boss wave, and one
    /// component per Mutators entry under a "Mutators" object.
    /// </summary>
    static void Endless(Transform waves)
    {
        Chapter(5, "ENDLESS", "The run goes on");
        Built.WaveManager.minLength = 6; Built.WaveManager.maxLength = 10;
        Built.WaveManager.waves.Add(B.Obj("RandomWave", waves).Add<RandomWave>(w =>
        {
            w.waveName = "RandomWave"; w.type = "classic"; w.difficultyCapMin = 0; w.difficultyCapMax = 1000; w.chance = 1; w.Endless = true;
            // Each tuple becomes a RandomWave.Enemy with its fields copied one for one, in the
            // table's order.
            w.enemies = RandomEnemies.Select(e => new RandomWave.Enemy { name = e.name, baseChance = e.chance, difficultyFactor = e.factor, danger = e.danger, minDif = e.minDif }).ToArray();
        }));
        BossWave<EndlessEnd>(waves, e => { });

        GameObject go = B.Obj("Mutators", Built.Root);
        GameObject web = Web();
        Built.Root.Find("Managers").GetComponent<MutatorManager>().mutators = Mutators.Select(m =>
        {
            // The cast throws InvalidCastException if a type in Mutators does not derive from
            // BaseMutator.
            var mutator = (BaseMutator)go.AddComponent(m.type);
            mutator.difficultyCapMin = m.min; mutator.difficultyCapMax = m.max; mutator.chance = m.chance;
            if (mutator is WebMutator w) w.web = web;
            return mutator;
        }).ToArray();
    }

    // A web: a three-point line between two walls whose middle grips the ship; its two ends are shot to break it.
    static GameObject Web()
    {
        GameObject go = B.Prefab("web");
        Web web = go.Add<Web>(w => w.web = go.Add<LineRenderer>(l => l.positionCount = 3));
        WebConnectors End(string name, bool end)
        {
            GameObject c = B.Obj(name, go.transform);
            c.tag = "ENEMY";
            c.layer = LayerMask.NameToLayer("enemies");
            Circle(c, 0.5f);
            c.SetActive(false);
            return c.Add<WebConnectors>(x => { x.myWeb = web; x.end = end; x.myRend = Art(c); });
        }
        web.startConnect = End("startConnect", false);
        web.endConnect = End("endConnect", true);
        return go;
    }

    // Status lines for the endless room and webs, and the arcade's score bar and pause.
    public static string ModeStatus()
    {
        string s = "";
        // InvariantCulture keeps the decimal mark a dot, so the comma between x and y stays
        // unambiguous. "0.#" keeps at most one decimal: 2.46 gives "2.5" and 3.0 gives "3".
        string F(float v) => v.ToString("0.#", CultureInfo.InvariantCulture);
        string P(Vector3 v) => F(v.x) + "," + F(v.y);
        // The endless lines appear only while a ship exists and the active scene is named
        // "Endless".
        if (ShipMain.instance && SceneManagerName() == "Endless")
        {
            GameChanger g = GameChanger.instance;
            s += "\nroom " + F(g.width) + "x" + F(g.height) + " camera " + F(CamController.instance.defaultCamSize) + " | mutator pool: "
                + string.Join(" ", MutatorManager.instance.MutatorPool.Select(m => m.GetType().Name).Distinct());
            // GetComponent returns null for objects without a Web, and the `w => w` filter drops
            // them.
            Web[] webs = Engine.Objects.Where(o => o.activeInHierarchy).Select(o => o.GetComponent<Web>()).Where(w => w).ToArray();
            if (webs.Length > 0)
                s += "\nwebs: " + string.Join(" | ", webs.Select(w => (w.dead ? "broken " : "") + "ends " + string.Join(" ",
                    new[] { w.startConnect, w.endConnect }.Where(c => c.gameObject.activeSelf).Select(c => P(c.transform.position) + " hp " + F(c.myHealth)))))
                    + (ShipMain.instance.extraGrip > 0 ? " | ship stuck in " + ShipMain.instance.extraGrip + " web" : "");
        }
        if (ScoreBar.instance)
            s += "\nscore " + ScoreBar.instance.score + " high " + StatsHolder.instance.highScore + " | juice " + F(ScoreBar.instance.juice)
                + (ArcadePause.instance && ArcadePause.instance.panel.activeSelf ? " | GET READY" : "");
        // Empty when nothing applies. Every part starts with "\n", so callers can append it
        // directly.
        return s;
    }

    static string SceneManagerName() => UnityEngine.SceneManagement.SceneManager.GetActiveScene().name;
}
