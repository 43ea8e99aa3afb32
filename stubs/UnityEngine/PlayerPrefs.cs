// Stands in for UnityEngine.PlayerPrefs: kept in PlayerPrefs.json in Application.persistentDataPath.
using System.IO;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        private const string FILE_NAME = "PlayerPrefs.json";

        private static JObject _prefs;
        private static string _loadedFolder;

        /// <summary>Loads the file of the current persistentDataPath, again whenever that path changes.</summary>
        private static JObject Prefs
        {
            get
            {
                string folder = Application.persistentDataPath;
                if (_prefs == null || _loadedFolder != folder)
                {
                    string path = Path.Combine(folder, FILE_NAME);
                    _prefs = File.Exists(path) ? JObject.Parse(File.ReadAllText(path)) : new JObject();
                    _loadedFolder = folder;
                }
                return _prefs;
            }
        }

        public static int GetInt(string key, int defaultValue = 0)
            => Prefs[key] is JValue { Type: JTokenType.Integer } value ? (int)value : defaultValue;

        public static void SetInt(string key, int value) => Set(key, new JValue(value));

        public static void DeleteAll()
        {
            Prefs.RemoveAll();
            Save();
        }

        public static void Save()
        {
            string text = Prefs.ToString();
            Directory.CreateDirectory(_loadedFolder);
            File.WriteAllText(Path.Combine(_loadedFolder, FILE_NAME), text);
        }

        /// <summary>
        /// Every set writes the file at once, as DeleteAll does, unlike Unity, which keeps changes
        /// in memory until Save or application quit.
        /// </summary>
        private static void Set(string key, JValue value)
        {
            Prefs[key] = value;
            Save();
        }
    }
}
