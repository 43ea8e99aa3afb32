// Stand-in for UnityEngine.Application, Screen, Cursor and Debug.
using System;
using System.IO;

namespace UnityEngine
{
    public static class Application
    {
        private static string _persistentDataPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "TownGame");

        /// <summary>The save folder (a setting of the start); created when read.</summary>
        public static string persistentDataPath
        {
            get
            {
                Directory.CreateDirectory(_persistentDataPath);
                return _persistentDataPath;
            }
            set => _persistentDataPath = value;
        }

        public static void Quit() => Engine.QuitRequested = true;

        /// <summary>
        /// Only prints the URL to the console, while the engine hands it to the system to open.
        /// </summary>
        public static void OpenURL(string url) => Console.WriteLine("OpenURL " + url);
    }

    public static class Screen
    {
        public static int width { get; private set; } = 1920;
        public static int height { get; private set; } = 1080;
        public static bool fullScreen { get; set; } = true;
        /// <summary>
        /// Fixed at 1920 by 1080 whatever SetResolution chose, while the engine reports the
        /// display's actual mode.
        /// </summary>
        public static Resolution currentResolution => Make(1920, 1080);
        public static Resolution[] resolutions => new[] { Make(1024, 768), Make(1280, 720), Make(1920, 1080), Make(2560, 1440) };

        public static void SetResolution(int width, int height, bool fullscreen)
        {
            Screen.width = width;
            Screen.height = height;
            fullScreen = fullscreen;
        }

        private static Resolution Make(int width, int height) => new Resolution { width = width, height = height };
    }

    public static class Cursor
    {
        public static bool visible { get; set; } = true;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.Error.WriteLine("Log: " + message);
        public static void LogWarning(object message) => Console.Error.WriteLine("Warning: " + message);
        public static void LogError(object message) => Console.Error.WriteLine("Error: " + message);
        public static void LogException(Exception exception) => Console.Error.WriteLine("Exception: " + exception);
    }
}
