// The scenes, built in code from the game's own components; one builder per scene name.
using UnityEngine;
using UnityEngine.SceneManagement;

public static partial class Scenes
{
    public static void Register()
    {
        SceneManager.Register("MainMenu", () => { B.Prefabs = null; MainMenu(); });
        SceneManager.Register("LoadingScreen", () => { B.Prefabs = null; LoadingScreen(); });
        foreach (string name in new[] { "Section1", "Section2", "Section3", "Section4", "Endless" })
            SceneManager.Register(name, () => { B.Prefabs = null; Arena(name); });
    }
}
