// Stand-in of Unity's platform services (PlayerPrefs, Debug, Application, Screen, SystemLanguage,
// ScreenOrientation) and of the inspector attributes the game's scripts carry.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace UnityEngine
{
    // Keys to strings, kept in a JSON file: PLAYERPREFS, or playerprefs.json in the working folder.
    public static class PlayerPrefs
    {
        private static Dictionary<string, string> s_values;

        private static string FilePath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("PLAYERPREFS");
                return string.IsNullOrEmpty(path) ? "playerprefs.json" : path;
            }
        }

        private static Dictionary<string, string> Values
        {
            get
            {
                if (s_values == null)
                {
                    s_values = new Dictionary<string, string>();
                    string path = FilePath;
                    if (File.Exists(path))
                    {
                        try
                        {
                            Dictionary<string, string> read = JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(path));
                            if (read != null)
                            {
                                s_values = read;
                            }
                        }
                        catch (Exception e)
                        {
                            Console.Error.WriteLine("PlayerPrefs: cannot read " + path + ": " + e.Message);
                        }
                    }
                }
                return s_values;
            }
        }

        public static string GetString(string key)
        {
            return GetString(key, "");
        }

        public static string GetString(string key, string defaultValue)
        {
            string value;
            return Values.TryGetValue(key, out value) ? value : defaultValue;
        }

        public static void SetString(string key, string value)
        {
            Values[key] = value;
        }

        public static void DeleteKey(string key)
        {
            Values.Remove(key);
        }

        public static void Save()
        {
            string path = FilePath;
            string folder = Path.GetDirectoryName(Path.GetFullPath(path));
            if (!string.IsNullOrEmpty(folder))
            {
                Directory.CreateDirectory(folder);
            }
            File.WriteAllText(path, JsonSerializer.Serialize(Values, new JsonSerializerOptions { WriteIndented = true, Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping }));
        }

        // Forgets the in-memory copy; the next use reads the file named by PLAYERPREFS again.
        internal static void Reset()
        {
            s_values = null;
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.Error.WriteLine(message == null ? "Null" : message.ToString());
        }

        public static void LogError(object message)
        {
            Console.Error.WriteLine("Error: " + (message == null ? "Null" : message.ToString()));
        }
    }

    public static class Application
    {
        private static int s_targetFrameRate = -1;

        public static int targetFrameRate
        {
            get { return s_targetFrameRate; }
            set { s_targetFrameRate = value; }
        }

        // SYSTEM_LANGUAGE names a SystemLanguage (e.g. English); Japanese when unset or unknown.
        public static SystemLanguage systemLanguage
        {
            get
            {
                SystemLanguage language;
                string text = Environment.GetEnvironmentVariable("SYSTEM_LANGUAGE");
                if (!string.IsNullOrEmpty(text)
                    && Enum.TryParse<SystemLanguage>(text.Trim(), true, out language)
                    && Enum.IsDefined(typeof(SystemLanguage), language))
                {
                    return language;
                }
                return SystemLanguage.Japanese;
            }
        }

        /// <summary>
        /// Only prints "OpenURL" and the URL to standard output, whereas Unity hands the URL to the
        /// system to open.
        /// </summary>
        public static void OpenURL(string url)
        {
            Console.WriteLine("OpenURL " + url);
        }
    }

    public enum SystemLanguage
    {
        Chinese = 6,
        English = 10,
        French = 14,
        German = 15,
        Japanese = 22,
        Korean = 23,
        Spanish = 34,
        ChineseSimplified = 40,
        ChineseTraditional = 41,
        Unknown = 42
    }

    public static class Screen
    {
        private static ScreenOrientation s_orientation = ScreenOrientation.Portrait;

        public static ScreenOrientation orientation
        {
            get { return s_orientation; }
            set { s_orientation = value; }
        }
    }

    public enum ScreenOrientation
    {
        Portrait = 1,
        PortraitUpsideDown = 2,
        LandscapeLeft = 3,
        Landscape = 3,
        LandscapeRight = 4,
        AutoRotation = 5
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class MultilineAttribute : Attribute
    {
        public readonly int lines;

        public MultilineAttribute()
        {
            lines = 3;
        }

        public MultilineAttribute(int lines)
        {
            this.lines = lines;
        }
    }
}
