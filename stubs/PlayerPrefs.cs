// Stand-in for Unity's UnityEngine (not Unity itself): PlayerPrefs, kept in a JSON file whose
// path is the setting PLAYER_PREFS_FILE (playerprefs.json in the working folder by default).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public class PlayerPrefs
    {
        private static string path_;
        private static Dictionary<string, string> values_;

        /// <summary>The values of the file the setting names now, read once a path.</summary>
        private static Dictionary<string, string> values
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("PLAYER_PREFS_FILE") ?? "playerprefs.json";
                if (path != path_)
                {
                    path_ = path;
                    values_ = File.Exists(path) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(path)) : new Dictionary<string, string>();
                }
                return values_;
            }
        }

        /// <summary>
        /// Each set rewrites the whole file, whereas Unity holds changes in memory until
        /// PlayerPrefs.Save or quit.
        /// </summary>
        private static void Set(string key, string value)
        {
            values[key] = value;
            File.WriteAllText(path_, JsonSerializer.Serialize(values_));
        }

        public static string GetString(string key, string defaultValue)
        {
            string value;
            return values.TryGetValue(key, out value) ? value : defaultValue;
        }

        public static void SetString(string key, string value)
        {
            Set(key, value);
        }

        public static int GetInt(string key, int defaultValue)
        {
            int value;
            // Text saved with SetString reads back here as a number when it parses; Unity keeps
            // the types apart.
            return int.TryParse(GetString(key, null), NumberStyles.Integer, CultureInfo.InvariantCulture, out value) ? value : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            Set(key, value.ToString(CultureInfo.InvariantCulture));
        }

        public static float GetFloat(string key, float defaultValue)
        {
            float value;
            return float.TryParse(GetString(key, null), NumberStyles.Float, CultureInfo.InvariantCulture, out value) ? value : defaultValue;
        }

        public static void SetFloat(string key, float value)
        {
            Set(key, value.ToString("R", CultureInfo.InvariantCulture));
        }
    }
}
