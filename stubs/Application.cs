// Stand-in for the Unity engine: the player's settings, and the one entry of the player that the host
// and tests drive: Run, which plays frames for a given time.
using System;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
    public static class Application
    {
        /// <summary>The time of one frame that Run plays.</summary>
        public const float frameTime = 1f / 30f;

        public static event Action quitting;

        /// <summary>The save folder: the PERSISTENT_DATA_PATH environment variable, else a folder under the user's data.</summary>
        public static string persistentDataPath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH");
                if (string.IsNullOrEmpty(path))
                    path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Assembly-CSharp");
                Directory.CreateDirectory(path);
                return path;
            }
        }

        /// <summary>The language of the machine's locale.</summary>
        public static SystemLanguage systemLanguage
        {
            get
            {
                CultureInfo culture = CultureInfo.CurrentUICulture;
                string name = culture.Name;
                switch (culture.TwoLetterISOLanguageName)
                {
                    case "ko": return SystemLanguage.Korean;
                    case "en": return SystemLanguage.English;
                    case "zh":
                        if (name.Contains("Hant") || name.EndsWith("TW") || name.EndsWith("HK") || name.EndsWith("MO")) return SystemLanguage.ChineseTraditional;
                        return SystemLanguage.ChineseSimplified;
                    default: return SystemLanguage.Unknown;
                }
            }
        }

        public static void Quit()
        {
            if (quitting != null) quitting();
        }

        /// <summary>Plays frames of frameTime each until that many seconds have passed.</summary>
        public static void Run(float seconds)
        {
            int frames = (int)Math.Round(seconds / frameTime);
            for (int i = 0; i < frames; i++) Engine.Frame(frameTime);
        }
    }
}
