// The classic waves of chapters 2 and 3 (Section1's are in SceneContent; Section4 is the final boss alone), and MultiPurposeWave's data:
// the waves that bring the enemies no wave class names (hunter, stalker, impaler, shooter, nanobot).
using System;
using UnityEngine;
using static MultiPurposeWave;

public static partial class Scenes
{
    // Per chapter: (type, min and max difficulty, chance). A wave whose pool could be empty starts above its enemies' minCurse.
    static readonly (Type type, int min, int max, int chance)[][] ChapterWaves =
    {
        null, null,
        new[] { (typeof(RunnerToTheSide), 0, 3, 2), (typeof(ChaserToTheSide), 0, 5, 2), (typeof(TickParty), 1, 6, 2),
            (typeof(ChargerToTheSide), 1, 8, 2), (typeof(TickCreeperParty), 2, 99, 2), (typeof(MixedParty), 2, 99, 1) },
        new[] { (typeof(ChargerToTheSide), 0, 6, 3), (typeof(SawParty), 1, 8, 2), (typeof(RunnerCorridor), 0, 99, 1),
            (typeof(TickCreeperParty), 2, 99, 2), (typeof(SheilderWave), 3, 99, 1) },
    };

    // A MultiPurposeWave per chapter 2 and 3: room, camera size, and its spawn routines (name, enemies, chances, sides).
    static readonly (int min, int max, float width, float height, float cam, (string[] names, int[] chances, Direction[] sides)[] routines)[] Multi =
    {
        (1, 99, 30, 20, 7, new[] { (new[] { "runner", "hunter", "stalker" }, new[] { 3, 1, 1 }, new[] { Direction.left, Direction.right }) }),
        (1, 99, 40, 30, 8, new[] { (new[] { "chaser", "shooter", "impaler" }, new[] { 3, 1, 1 }, new[] { Direction.up, Direction.down }),
            (new[] { "runner", "stalker", "nanobot" }, new[] { 2, 1, 1 }, new[] { Direction.left }) }),
    };

    static void ChapterContent(int chapter, Transform waves)
    {
        Chapter(chapter, "CHAPTER " + chapter, "Section " + chapter);
        ClassicWaves(waves, ChapterWaves[chapter]);
        var m = Multi[chapter - 2];
        var wave = B.Obj("MultiPurposeWave", waves).Add<MultiPurposeWave>(w =>
        {
            w.waveName = "MultiPurposeWave"; w.type = "classic"; w.difficultyCapMin = m.min; w.difficultyCapMax = m.max; w.chance = 2;
            w.roomWidth = m.width; w.roomHeight = m.height; w.camSize = m.cam;
            w.spawnRoutines = Array.ConvertAll(m.routines, r => new SpawnRoutine
            {
                myname = r.names[1], i_base = 2, i_mod = 0.5f, t_base = 2, t_mod = 0.1f, amountToSpawn = 1, spawnSide = r.sides,
                waveType = WaveType.mixed, spawnPosMin = -0.4f, spawnPosMax = 0.4f, enemyNames = r.names, enemyChances = r.chances,
            });
        });
        Built.WaveManager.waves.Add(wave);
    }
}
