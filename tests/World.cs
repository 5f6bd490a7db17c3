using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts the game afresh with its own save folder; these are the player's hands.
public static class World
{
    public static string Fresh(bool arcade = false, bool beta = false, string save = null)
    {
        // A new temp folder for each test keeps saves from leaking between tests.
        save ??= Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
        // A fixed seed makes spawns and spread repeat from run to run.
        UnityEngine.Random.InitState(1);
        Scenes.BossOnly = false;
        Game.Start(save, arcade, beta);
        return save;
    }

    // A fresh world whose save file already holds these keys.
    public static string Fresh(bool arcade, string file, params (string key, object value)[] keys)
    {
        // persistentDataPath is set before ES3.Save so the keys land in the new folder. That
        // folder is then the save.
        Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
        foreach (var (key, value) in keys) ES3.Save(key, value, file);
        return Fresh(arcade, save: Application.persistentDataPath);
    }

    public static void Enter(string scene)
    {
        SceneManager.LoadScene(scene);
        Engine.Step(Game.Frame);
    }

    // Frames until `done` or the time is up; whether it came.
    public static bool Until(Func<bool> done, float seconds = 10)
    {
        // done is checked before each step; zero seconds steps no frame.
        for (float t = 0; t < seconds && !done(); t += Game.Frame) Engine.Step(Game.Frame);
        return done();
    }

    /// <summary>
    /// Invariant culture keeps dot decimals in the command.
    /// </summary>
    public static void Tap(Vector3 p) => Game.Command(string.Format(CultureInfo.InvariantCulture, "tap {0} {1}", p.x, p.y));
}
