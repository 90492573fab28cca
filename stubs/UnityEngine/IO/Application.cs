// Stand-in for UnityEngine.Application, RuntimePlatform and Screen: an Android phone of 750 x 1334.
using System;
using System.IO;

namespace UnityEngine
{
    public enum RuntimePlatform
    {
        Android = 11,
        LinuxPlayer = 13
    }

    public static class Application
    {
        // The folder in GAME_DATA_DIR, else ./save.
        public static string persistentDataPath
        {
            get { return Path.GetFullPath(Environment.GetEnvironmentVariable("GAME_DATA_DIR") ?? "save"); }
        }

        // Packaged files: the Resources folder beside the game.
        public static string streamingAssetsPath
        {
            get { return Resources.Root; }
        }

        public static int targetFrameRate { get; set; } = -1;

        public static RuntimePlatform platform
        {
            get { return RuntimePlatform.Android; }
        }

        // A URL is never fetched: it is only logged.
        public static void OpenURL(string url)
        {
            Debug.Log("OpenURL " + url);
        }
    }

    public static class Screen
    {
        public static int width
        {
            get { return 750; }
        }

        public static int height
        {
            get { return 1334; }
        }
    }
}
