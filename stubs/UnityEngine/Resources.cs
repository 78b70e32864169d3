// Stand-in for Unity's Resources, TextAsset, Sprite, Texture2D, RuntimeAnimatorController and
// PlayerPrefs. Resources.Load reads Engine.Root/Resources/<path>.<any extension>; prefabs come
// from Engine.Prefab. PlayerPrefs live in Engine.Root/PlayerPrefs.txt, saved on each change.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using UnityEngine.Audio;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        internal TextAsset(string name, string text)
        {
            this.name = name;
            this.text = text;
        }

        public string text { get; }
    }

    public class Sprite : Object
    {
        internal Sprite(string name, Rect rect)
        {
            this.name = name;
            this.rect = rect;
        }

        public Rect rect { get; }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            // The texture and pivot are dropped and the name is empty, so the sprite keeps only
            // the rect. A Unity sprite also holds its texture and pivot.
            return new Sprite("", rect);
        }
    }

    // Only a size: the player makes blank sprites from one.
    public class Texture2D : Object
    {
        public Texture2D(int width, int height)
        {
        }
    }

    public class RuntimeAnimatorController : Object
    {
        internal RuntimeAnimatorController(string name)
        {
            this.name = name;
        }
    }

    public static class Resources
    {
        // As in Unity, loading the same asset twice gives the same object.
        private static readonly Dictionary<(Type, string), Object> loaded = new Dictionary<(Type, string), Object>();

        public static T Load<T>(string path) where T : Object
        {
            if (typeof(T) == typeof(GameObject))
            {
                return Engine.FindPrefab(path) as T;
            }
            if (!loaded.TryGetValue((typeof(T), path), out Object asset))
            {
                asset = Read(typeof(T), path);
                if (asset != null)
                {
                    loaded[(typeof(T), path)] = asset;
                }
            }
            return asset as T;
        }

        internal static void Reset()
        {
            loaded.Clear();
        }

        private static Object Read(Type type, string path)
        {
            string full = Path.Combine(Engine.Root, "Resources", path);
            string dir = Path.GetDirectoryName(full);
            string name = Path.GetFileName(full);
            if (!Directory.Exists(dir))
            {
                return null;
            }
            string[] files = Directory.GetFiles(dir);
            Array.Sort(files, StringComparer.Ordinal);
            foreach (string file in files)
            {
                // A file matches by its name with or without the extension. Unity's Resources.Load
                // takes the path without one and finds nothing when an extension is given.
                if (Path.GetFileNameWithoutExtension(file) != name && Path.GetFileName(file) != name)
                {
                    continue;
                }
                string ext = Path.GetExtension(file).ToLowerInvariant();
                // Any extension but .png and .wav loads as text here, while Unity makes a
                // TextAsset only from known text types such as .txt, .json, .bytes or .csv.
                if (type == typeof(TextAsset) && ext != ".png" && ext != ".wav")
                {
                    return new TextAsset(name, File.ReadAllText(file));
                }
                if (type == typeof(Sprite) && ext == ".png")
                {
                    return ReadSprite(name, file);
                }
                if (type == typeof(AudioClip) && ext == ".wav")
                {
                    return ReadClip(name, file);
                }
                // A controller or mixer is made from any file with the name, whatever its
                // extension or contents. Unity loads only a saved asset of that type.
                if (type == typeof(RuntimeAnimatorController))
                {
                    return new RuntimeAnimatorController(name);
                }
                if (type == typeof(AudioMixer))
                {
                    return new AudioMixer(name);
                }
            }
            return null;
        }

        // The PNG header's IHDR chunk holds width and height, big-endian, at bytes 16 and 20.
        private static Sprite ReadSprite(string name, string file)
        {
            byte[] head = new byte[24];
            using (FileStream stream = File.OpenRead(file))
            {
                stream.ReadExactly(head, 0, head.Length);
            }
            int width = (head[16] << 24) | (head[17] << 16) | (head[18] << 8) | head[19];
            int height = (head[20] << 24) | (head[21] << 16) | (head[22] << 8) | head[23];
            return new Sprite(name, new Rect(0, 0, width, height));
        }

        // A RIFF/WAVE file: the length is the data chunk's size over the fmt chunk's byte rate.
        private static AudioClip ReadClip(string name, string file)
        {
            byte[] bytes = File.ReadAllBytes(file);
            int byteRate = 0;
            int dataSize = 0;
            int at = 12;
            while (at + 8 <= bytes.Length)
            {
                string id = Encoding.ASCII.GetString(bytes, at, 4);
                int size = BitConverter.ToInt32(bytes, at + 4);
                if (id == "fmt " && at + 20 <= bytes.Length)
                {
                    byteRate = BitConverter.ToInt32(bytes, at + 16);
                }
                else if (id == "data")
                {
                    dataSize = size;
                }
                if (size < 0)
                {
                    break;
                }
                at += 8 + size + (size & 1);
            }
            return new AudioClip(name, byteRate > 0 ? dataSize / (float)byteRate : 0);
        }
    }

    public static class PlayerPrefs
    {
        private static readonly Dictionary<string, object> values = new Dictionary<string, object>();

        static PlayerPrefs()
        {
            Load();
        }

        private static string FilePath => Path.Combine(Engine.Root, "PlayerPrefs.txt");

        public static int GetInt(string key, int defaultValue = 0)
        {
            return values.TryGetValue(key, out object value) && value is int i ? i : defaultValue;
        }

        public static float GetFloat(string key, float defaultValue = 0)
        {
            return values.TryGetValue(key, out object value) && value is float f ? f : defaultValue;
        }

        public static string GetString(string key, string defaultValue = "")
        {
            return values.TryGetValue(key, out object value) && value is string s ? s : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            values[key] = value;
            Save();
        }

        public static void SetFloat(string key, float value)
        {
            values[key] = value;
            Save();
        }

        public static void SetString(string key, string value)
        {
            values[key] = value;
            Save();
        }

        public static void DeleteAll()
        {
            values.Clear();
            Save();
        }

        // One entry a line: type (i, f or s), key and value, tab-separated and escaped.
        internal static void Load()
        {
            values.Clear();
            if (!File.Exists(FilePath))
            {
                return;
            }
            foreach (string line in File.ReadAllLines(FilePath))
            {
                string[] parts = line.Split('\t');
                if (parts.Length != 3)
                {
                    continue;
                }
                string key = Unescape(parts[1]);
                string text = Unescape(parts[2]);
                switch (parts[0])
                {
                    case "i":
                        values[key] = int.Parse(text, CultureInfo.InvariantCulture);
                        break;
                    case "f":
                        values[key] = float.Parse(text, CultureInfo.InvariantCulture);
                        break;
                    case "s":
                        values[key] = text;
                        break;
                }
            }
        }

        private static void Save()
        {
            StringBuilder builder = new StringBuilder();
            foreach (KeyValuePair<string, object> entry in values)
            {
                string type = entry.Value is int ? "i" : entry.Value is float ? "f" : "s";
                string text = entry.Value is float f ? f.ToString("R", CultureInfo.InvariantCulture) : Convert.ToString(entry.Value, CultureInfo.InvariantCulture);
                builder.Append(type).Append('\t').Append(Escape(entry.Key)).Append('\t').Append(Escape(text)).Append('\n');
            }
            File.WriteAllText(FilePath, builder.ToString());
        }

        private static string Escape(string s)
        {
            return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");
        }

        private static string Unescape(string s)
        {
            StringBuilder builder = new StringBuilder();
            for (int i = 0; i < s.Length; i++)
            {
                if (s[i] == '\\' && i + 1 < s.Length)
                {
                    i++;
                    builder.Append(s[i] == 't' ? '\t' : s[i] == 'n' ? '\n' : s[i] == 'r' ? '\r' : s[i]);
                }
                else
                {
                    builder.Append(s[i]);
                }
            }
            return builder.ToString();
        }
    }
}
