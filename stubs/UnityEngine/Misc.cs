// Stand-in for Unity's engine: Time, Application, Resources, TextAsset, PlayerPrefs and Debug.
using System;
using System.Buffers.Binary;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;

namespace UnityEngine
{
    public static class Time
    {
        internal static double now;
        internal static int frame;
        public static float time => (float)now;
        public static float deltaTime => EngineHost.FrameLength;
    }

    public static class Application
    {
        public static void LoadLevel(string name) => EngineHost.loads.Add((name, null));

        public static AsyncOperation LoadLevelAsync(string levelName)
        {
            var op = new AsyncOperation();
            EngineHost.loads.Add((levelName, op));
            return op;
        }

        // Unity writes the preferences on quitting.
        public static void Quit()
        {
            if (PlayerPrefs.prefs != null) PlayerPrefs.Save();
            EngineHost.QuitRequested = true;
        }
    }

    // The scene is ready at once; it replaces the current one at the end of a frame in which activation is allowed.
    public class AsyncOperation
    {
        public bool allowSceneActivation { get; set; } = true;
        public bool isDone { get; internal set; }
        public float progress => isDone ? 1f : 0.9f;
    }

    public class TextAsset : Object
    {
        public TextAsset(string text) { this.text = text; }
        public string text { get; }
    }

    public static class Resources
    {
        static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();
        static readonly (string ext, Type type)[] kinds =
            { (".txt", typeof(TextAsset)), (".xml", typeof(TextAsset)), (".wav", typeof(AudioClip)), (".png", typeof(Texture2D)) };

        public static Object Load(string path) => Load(path, typeof(Object));

        public static Object Load(string path, Type systemTypeInstance)
        {
            foreach (var (ext, type) in kinds)
            {
                string file = Path.Combine(EngineHost.ResourcesPath, path + ext);
                if (!systemTypeInstance.IsAssignableFrom(type) || !File.Exists(file)) continue;
                if (loaded.TryGetValue(file, out Object o) && o != null) return o;
                return loaded[file] = Read(file, ext, Path.GetFileName(path));
            }
            return null;
        }

        static Object Read(string file, string ext, string name)
        {
            if (ext == ".txt" || ext == ".xml") return new TextAsset(File.ReadAllText(file)) { name = name };
            byte[] d = File.ReadAllBytes(file);
            // Only the width and height are read from the PNG header and no pixels are loaded,
            // unlike Unity, which imports the image.
            if (ext == ".png") return new Texture2D(BinaryPrimitives.ReadInt32BigEndian(d.AsSpan(16)), BinaryPrimitives.ReadInt32BigEndian(d.AsSpan(20))) { name = name };
            int channels = 1, frequency = 44100, block = 2, samples = 0;
            for (int i = 12; i + 8 <= d.Length;)
            {
                string id = Encoding.ASCII.GetString(d, i, 4);
                int size = BitConverter.ToInt32(d, i + 4);
                if (id == "fmt ")
                {
                    channels = BitConverter.ToInt16(d, i + 10);
                    frequency = BitConverter.ToInt32(d, i + 12);
                    block = Math.Max((int)BitConverter.ToInt16(d, i + 20), 1);
                }
                else if (id == "data") samples = Math.Min(size, d.Length - i - 8) / block;
                i += 8 + size + (size & 1);
            }
            // The clip takes its length, channels and frequency from the WAV chunks but none of
            // the sample data, unlike Unity, which imports the audio.
            return AudioClip.Create(name, samples, channels, frequency, false);
        }

        public static void UnloadAsset(Object assetToUnload)
        {
            foreach (string key in loaded.Where(p => ReferenceEquals(p.Value, assetToUnload)).Select(p => p.Key).ToList()) loaded.Remove(key);
        }

        internal static void Clear() => loaded.Clear();
    }

    // Kept in a text file, a line per key: type (i or s), key and value, escaped.
    public static class PlayerPrefs
    {
        internal static Dictionary<string, object> prefs;
        static string loadedFrom;

        static Dictionary<string, object> All
        {
            get
            {
                if (prefs != null && loadedFrom == EngineHost.PlayerPrefsPath) return prefs;
                loadedFrom = EngineHost.PlayerPrefsPath;
                prefs = new Dictionary<string, object>();
                if (File.Exists(loadedFrom))
                    foreach (string[] p in File.ReadAllLines(loadedFrom).Select(l => l.Split(' ')).Where(p => p.Length == 3))
                    {
                        string value = Uri.UnescapeDataString(p[2]);
                        prefs[Uri.UnescapeDataString(p[1])] = p[0] == "i" ? int.Parse(value, CultureInfo.InvariantCulture) : (object)value;
                    }
                return prefs;
            }
        }

        public static int GetInt(string key, int defaultValue = 0) => All.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
        public static void SetInt(string key, int value) => All[key] = value;
        public static string GetString(string key, string defaultValue = "") => All.TryGetValue(key, out object v) && v is string s ? s : defaultValue;
        public static void SetString(string key, string value) => All[key] = value;
        public static bool HasKey(string key) => All.ContainsKey(key);

        public static void Save()
        {
            string dir = Path.GetDirectoryName(Path.GetFullPath(EngineHost.PlayerPrefsPath));
            Directory.CreateDirectory(dir);
            File.WriteAllLines(EngineHost.PlayerPrefsPath, All.Select(p => (p.Value is int ? "i " : "s ")
                + Uri.EscapeDataString(p.Key) + " " + Uri.EscapeDataString(Convert.ToString(p.Value, CultureInfo.InvariantCulture))));
        }
    }

    // The log goes to standard output.
    public static class Debug
    {
        public static void Log(object message) => Console.Out.WriteLine(message);
        public static void LogWarning(object message) => Console.Out.WriteLine("Warning: " + message);
        public static void LogError(object message) => Console.Out.WriteLine("Error: " + message);
        /// <summary>
        /// Draws nothing, whereas Unity draws the line in the Scene view.
        /// </summary>
        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
    }
}
