// The host program: starts the game on the engine stand-in and hands it the player's typed commands.
using System;
using System.IO;

static class Program
{
    /// <summary>
    /// The save folder defaults to "save" in the working directory.
    /// </summary>
    static int Main(string[] args)
    {
        string save = Path.Combine(Directory.GetCurrentDirectory(), "save");
        bool arcade = false, beta = false;
        for (int i = 0; i < args.Length; i++)
        {
            // A "--save" with no folder after it, or any unknown argument, ends with the usage
            // line and exit code 2.
            if (args[i] == "--save" && i + 1 < args.Length) save = args[++i];
            else if (args[i] == "--arcade") arcade = true;
            else if (args[i] == "--beta") beta = true;
            else if (args[i] == "--boss") Scenes.BossOnly = true;
            else { Console.Error.WriteLine("usage: example [--save DIR] [--arcade] [--beta] [--boss]"); return 2; }
        }
        Game.Start(save, arcade, beta);
        Console.WriteLine(Game.Status());
        string line;
        // Runs until the game sets Quit or input ends.
        while (!Game.Quit && (line = Console.ReadLine()) != null)
        {
            // Blank lines are neither echoed nor run.
            if (line.Trim() == "") continue;
            Console.WriteLine("> " + line.Trim());
            Console.WriteLine(Game.Command(line));
        }
        // When input ends without a quit command, quitting here still calls Application.Quit.
        if (!Game.Quit) Game.Command("quit");
        return 0;
    }
}
