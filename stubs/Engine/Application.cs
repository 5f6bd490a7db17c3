// Stand-in for Unity's engine API (UnityEngine): Application (quit, URLs, the save folder).
using System;
using System.IO;

namespace UnityEngine
{
    public enum RuntimePlatform { WindowsPlayer = 2, LinuxPlayer = 13, Android = 11, IPhonePlayer = 8 }

    public static class Application
    {
        static string dataPath = Path.Combine(Directory.GetCurrentDirectory(), "save");

        // (host) Where save files go; settable by the host.
        public static string persistentDataPath { get => dataPath; set => dataPath = value; }
        // (host) Set once Quit ran.
        public static bool isQuitting { get; internal set; }
        // (host) Raised by Quit after every script's OnApplicationQuit, so the host ends.
        public static Action quitRequested;
        // (host) Raised by OpenURL; without a handler the address is printed.
        public static Action<string> urlOpened;

        public static RuntimePlatform platform => RuntimePlatform.LinuxPlayer;
        public static bool isEditor => false;
        public static bool isPlaying => true;
        public static int targetFrameRate { get; set; } = -1;

        public static void Quit()
        {
            World.Quit();
            isQuitting = true;
            quitRequested?.Invoke();
        }

        public static void OpenURL(string url)
        {
            if (urlOpened != null) urlOpened(url);
            else Console.WriteLine("open URL: " + url);
        }
    }
}
