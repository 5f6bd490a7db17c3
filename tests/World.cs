using System;
using System.IO;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts the game afresh with its own save folder.
public static class World
{
    public static string Fresh(bool arcade = false, bool beta = false, string save = null)
    {
        save ??= Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
        UnityEngine.Random.InitState(1);
        Game.Start(save, arcade, beta);
        return save;
    }

    public static void Run(params string[] commands)
    {
        foreach (string c in commands) Game.Command(c);
    }
}
