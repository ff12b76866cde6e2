// Stand-in for Unity's PlayerPrefs (kept in playerprefs.json under Application.persistentDataPath).
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        private const string FileName = "playerprefs.json";
        private static readonly object _lock = new object();
        private static Dictionary<string, string> _values;
        private static string _loadedFrom;

        /// <summary>The stored string, or "" when the key was never set.</summary>
        public static string GetString(string key)
        {
            lock (_lock)
            {
                string value;
                return Values().TryGetValue(key, out value) ? value : string.Empty;
            }
        }

        /// <summary>Stores the string and writes the file at once.</summary>
        public static void SetString(string key, string value)
        {
            lock (_lock)
            {
                Values()[key] = value;
                File.WriteAllText(_loadedFrom, JsonConvert.SerializeObject(_values, Formatting.Indented));
            }
        }

        /// <summary>Reads the file on first use, and again whenever persistentDataPath points elsewhere.</summary>
        private static Dictionary<string, string> Values()
        {
            string path = Path.Combine(Application.persistentDataPath, FileName);
            if (_values == null || path != _loadedFrom)
            {
                _values = null;
                if (File.Exists(path))
                {
                    _values = JsonConvert.DeserializeObject<Dictionary<string, string>>(File.ReadAllText(path));
                }
                if (_values == null)
                {
                    _values = new Dictionary<string, string>();
                }
                _loadedFrom = path;
            }
            return _values;
        }
    }
}
