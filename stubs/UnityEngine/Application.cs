// Stand-in for UnityEngine.Application, Screen and QualitySettings (Unity 4): runs as the editor's play mode (isEditor true); data paths, screen size and quality level are settable by the host.
using System;
using System.IO;

namespace UnityEngine
{
    public static class Application
    {
        private static string persistentPath;
        private static string streamingPath;

        /// <summary>True: the scripts take their editor paths (design.md).</summary>
        public static bool isEditor
        {
            get { return true; }
        }

        /// <summary>Where PlayerPrefs and downloaded bundles are kept: set by the host, else $MULTISLOT_DATA, else &lt;temp&gt;/MultiSlot. Setting it drops the PlayerPrefs cache.</summary>
        public static string persistentDataPath
        {
            get
            {
                if (string.IsNullOrEmpty(persistentPath))
                {
                    var fromEnvironment = Environment.GetEnvironmentVariable("MULTISLOT_DATA");
                    persistentPath = string.IsNullOrEmpty(fromEnvironment)
                        ? Path.Combine(Path.GetTempPath(), "MultiSlot")
                        : fromEnvironment;
                }
                Directory.CreateDirectory(persistentPath);
                return persistentPath;
            }
            set
            {
                persistentPath = value;
                PlayerPrefs.DropCache();
            }
        }

        /// <summary>Set by the host, else Assets/StreamingAssets beside the resources folder.</summary>
        public static string streamingAssetsPath
        {
            get
            {
                if (string.IsNullOrEmpty(streamingPath))
                {
                    var resources = Resources.Root;
                    streamingPath = resources != null
                        ? Path.Combine(Path.GetDirectoryName(Path.GetFullPath(resources).TrimEnd(Path.DirectorySeparatorChar)), "StreamingAssets")
                        : Path.Combine(persistentDataPath, "StreamingAssets");
                }
                return streamingPath;
            }
            set { streamingPath = value; }
        }

        /// <summary>Set when the game asked to quit (the host decides what to do).</summary>
        public static bool QuitRequested { get; set; }

        /// <summary>Saves PlayerPrefs (as Unity does on quit) and sets QuitRequested.</summary>
        public static void Quit()
        {
            PlayerPrefs.Save();
            QuitRequested = true;
        }
    }

    public static class Screen
    {
        private static int widthValue = 1280;
        private static int heightValue = 720;

        /// <summary>Screen width in pixels (settable by the host; default 1280).</summary>
        public static int width
        {
            get { return widthValue; }
            set { widthValue = value; }
        }

        /// <summary>Screen height in pixels (settable by the host; default 720).</summary>
        public static int height
        {
            get { return heightValue; }
            set { heightValue = value; }
        }
    }

    public static class QualitySettings
    {
        private static int level;

        public static void SetQualityLevel(int index)
        {
            level = index;
        }

        public static int GetQualityLevel()
        {
            return level;
        }

        internal static void ResetLevel()
        {
            level = 0;
        }
    }
}
