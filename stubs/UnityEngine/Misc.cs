// Stand-in for UnityEngine's LayerMask, Application, PlayerPrefs, TextAsset and Resources (not the engine's
// code): only what the project calls. PlayerPrefs live in a text file under Application.persistentDataPath;
// Resources load text files shipped in a Resources folder next to the running assembly.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public struct LayerMask
    {
        static readonly Dictionary<string, int> _layers = new Dictionary<string, int>();
        static int _next = 8;

        /// <summary>Each name gets the next free layer from 8 on, kept for the run.</summary>
        public static int NameToLayer(string layerName)
        {
            if (string.IsNullOrEmpty(layerName)) return -1;
            lock (_layers)
            {
                int layer;
                if (_layers.TryGetValue(layerName, out layer)) return layer;
                // Unlike Unity, which returns -1 for any name not set up in the project's layer
                // settings, this stub hands any new name the next layer up to 31 and gives -1 only
                // after that.
                if (_next > 31) return -1;
                _layers[layerName] = _next;
                return _next++;
            }
        }
    }

    public static class Application
    {
        static string _dataPath;

        /// <summary>
        /// Always false in this stub; Unity returns true when the game runs inside the editor.
        /// </summary>
        public static bool isEditor { get { return false; } }
        /// <summary>Settable in the stand-in.</summary>
        public static string bundleIdentifier { get; set; } = "com.example.game";
        /// <summary>Stand-in: the URL last given to OpenURL.</summary>
        public static string lastOpenedURL { get; set; }

        /// <summary>Settable in the stand-in; by default $GAME_DATA_PATH, else LocalApplicationData/game-data. Created on use.</summary>
        public static string persistentDataPath
        {
            get
            {
                if (string.IsNullOrEmpty(_dataPath))
                {
                    var env = Environment.GetEnvironmentVariable("GAME_DATA_PATH");
                    _dataPath = !string.IsNullOrEmpty(env) ? env
                        : Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "game-data");
                }
                Directory.CreateDirectory(_dataPath);
                return _dataPath;
            }
            set { _dataPath = value; }
        }

        public static void OpenURL(string url)
        {
            // Unity hands the URL to the system to open; this stub only stores it and logs it.
            lastOpenedURL = url;
            Debug.Log("OpenURL: " + url);
        }
    }

    /// <summary>Values live in memory and are written to PlayerPrefs.txt in persistentDataPath by Save.</summary>
    public static class PlayerPrefs
    {
        const string FileName = "PlayerPrefs.txt";
        static Dictionary<string, object> _values;

        static string FilePath { get { return Path.Combine(Application.persistentDataPath, FileName); } }

        static Dictionary<string, object> Values
        {
            get
            {
                if (_values == null) Load();
                return _values;
            }
        }

        public static int GetInt(string key, int defaultValue = 0) { object v; return Values.TryGetValue(key, out v) && v is int i ? i : defaultValue; }
        public static string GetString(string key, string defaultValue = "") { object v; return Values.TryGetValue(key, out v) && v is string s ? s : defaultValue; }
        public static void SetInt(string key, int value) { Values[key] = value; }
        public static void SetString(string key, string value) { Values[key] = value ?? ""; }
        public static bool HasKey(string key) { return Values.ContainsKey(key); }

        /// <summary>
        /// Unity also writes the values when the application quits; here they reach the file only
        /// through this call.
        /// </summary>
        public static void Save()
        {
            var sb = new StringBuilder();
            foreach (var kv in Values)
            {
                string type, text;
                if (kv.Value is int i) { type = "int"; text = i.ToString(CultureInfo.InvariantCulture); }
                else { type = "string"; text = (string)kv.Value; }
                sb.Append(Escape(kv.Key)).Append('\t').Append(type).Append('\t').Append(Escape(text)).Append('\n');
            }
            File.WriteAllText(FilePath, sb.ToString(), new UTF8Encoding(false));
        }

        /// <summary>Stand-in: forgets the values in memory (unsaved changes too) and rereads the file, as a new start of the program.</summary>
        public static void Reload() { _values = null; }

        static void Load()
        {
            _values = new Dictionary<string, object>();
            var path = FilePath;
            if (!File.Exists(path)) return;
            foreach (var line in File.ReadAllLines(path, Encoding.UTF8))
            {
                var parts = line.Split('\t');
                if (parts.Length != 3) continue;
                var key = Unescape(parts[0]);
                var text = Unescape(parts[2]);
                int i;
                if (parts[1] == "int" && int.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out i)) _values[key] = i;
                else if (parts[1] == "string") _values[key] = text;
            }
        }

        static string Escape(string s)
        {
            return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");
        }

        static string Unescape(string s)
        {
            var sb = new StringBuilder(s.Length);
            for (int i = 0; i < s.Length; i++)
            {
                char c = s[i];
                if (c != '\\' || i + 1 >= s.Length) { sb.Append(c); continue; }
                char n = s[++i];
                sb.Append(n == 't' ? '\t' : n == 'n' ? '\n' : n == 'r' ? '\r' : n);
            }
            return sb.ToString();
        }
    }

    public class TextAsset : Object
    {
        string _text;

        internal TextAsset(byte[] bytes)
        {
            using (var reader = new StreamReader(new MemoryStream(bytes), Encoding.UTF8, true)) _text = reader.ReadToEnd();
        }

        public string text { get { return _text; } }
    }

    public static class Resources
    {
        static readonly Dictionary<string, TextAsset> _loaded = new Dictionary<string, TextAsset>();

        /// <summary>Loads Resources/&lt;path&gt;.* next to the running assembly as a TextAsset; null when missing or T isn't one.</summary>
        public static T Load<T>(string path) where T : Object
        {
            if (path == null || !typeof(T).IsAssignableFrom(typeof(TextAsset))) return null;
            TextAsset asset;
            if (_loaded.TryGetValue(path, out asset) && asset) return (T)(Object)asset;
            var full = Path.Combine(AppContext.BaseDirectory, "Resources", path.Replace('/', Path.DirectorySeparatorChar));
            var dir = Path.GetDirectoryName(full);
            var name = Path.GetFileName(full);
            if (!Directory.Exists(dir) || name.Length == 0) return null;
            var files = new List<string>();
            foreach (var f in Directory.GetFiles(dir))
                if (Path.GetFileNameWithoutExtension(f) == name && Path.GetExtension(f) != ".meta") files.Add(f);
            if (files.Count == 0) return null;
            files.Sort(StringComparer.Ordinal);
            asset = new TextAsset(File.ReadAllBytes(files[0])) { name = name };
            _loaded[path] = asset;
            return (T)(Object)asset;
        }
    }
}
