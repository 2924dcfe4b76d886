// Stand-in for the Unity engine: value types, assets and the static services (Time, Random, PlayerPrefs,
// Resources, Application) that the game's scripts call.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x;
        public float y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        public static implicit operator Vector3(Vector2 v)
        {
            return new Vector3(v.x, v.y, 0);
        }

        public static implicit operator Vector2(Vector3 v)
        {
            return new Vector2(v.x, v.y);
        }
    }

    public struct Vector3
    {
        public float x;
        public float y;
        public float z;

        public Vector3(float x, float y) : this(x, y, 0)
        {
        }

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 zero
        {
            get { return new Vector3(0, 0, 0); }
        }

        public static Vector3 one
        {
            get { return new Vector3(1, 1, 1); }
        }

        public static Vector3 operator +(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        }

        public static Vector3 operator -(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        }

        public static Vector3 LerpUnclamped(Vector3 a, Vector3 b, float t)
        {
            return new Vector3(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.z + (b.z - a.z) * t);
        }
    }

    public struct Color
    {
        public float r;
        public float g;
        public float b;
        public float a;

        public Color(float r, float g, float b) : this(r, g, b, 1)
        {
        }

        public Color(float r, float g, float b, float a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public static Color red { get { return new Color(1, 0, 0); } }
        public static Color blue { get { return new Color(0, 0, 1); } }
        public static Color yellow { get { return new Color(1, 0.92f, 0.016f); } }
        public static Color gray { get { return new Color(0.5f, 0.5f, 0.5f); } }
        public static Color black { get { return new Color(0, 0, 0); } }
        public static Color magenta { get { return new Color(1, 0, 1); } }
        public static Color white { get { return new Color(1, 1, 1); } }
    }

    // 美术资源只有名字的空白占位图
    public class Sprite : Object
    {
    }

    public class TextAsset : Object
    {
        public TextAsset(string text)
        {
            this.text = text;
        }

        public string text { get; }
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
    }

    public static class Random
    {
        private static System.Random random = new System.Random();

        public static float value
        {
            get { return (float)random.NextDouble(); }
        }

        // 整数版本不含上限
        public static int Range(int min, int max)
        {
            return max <= min ? min : random.Next(min, max);
        }

        public static void InitState(int seed)
        {
            // Seeds System.Random, so a given seed gives a different sequence here than Unity's
            // generator does for the same seed.
            random = new System.Random(seed);
        }
    }

    // 存在程序旁边的文件里，每行 key=value
    public static class PlayerPrefs
    {
        private static string FilePath
        {
            get { return Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.txt"); }
        }

        private static Dictionary<string, string> Read()
        {
            Dictionary<string, string> prefs = new Dictionary<string, string>();
            if (File.Exists(FilePath))
            {
                foreach (string line in File.ReadAllLines(FilePath))
                {
                    int at = line.IndexOf('=');
                    if (at > 0)
                    {
                        prefs[line.Substring(0, at)] = line.Substring(at + 1);
                    }
                }
            }
            return prefs;
        }

        public static bool HasKey(string key)
        {
            return Read().ContainsKey(key);
        }

        public static int GetInt(string key)
        {
            return Read().TryGetValue(key, out string value) ? int.Parse(value) : 0;
        }

        public static void SetInt(string key, int value)
        {
            // Each SetInt rewrites the file at once, whereas Unity keeps changes in memory until
            // PlayerPrefs.Save or quit.
            Dictionary<string, string> prefs = Read();
            prefs[key] = value.ToString();
            List<string> lines = new List<string>();
            foreach (KeyValuePair<string, string> pair in prefs)
            {
                lines.Add(pair.Key + "=" + pair.Value);
            }
            File.WriteAllLines(FilePath, lines);
        }
    }

    // 读取程序旁边的 Resources/名字.json
    public static class Resources
    {
        public static T Load<T>(string path) where T : Object
        {
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".json");
            // Only a TextAsset can come back: for any other T the as cast gives null, whereas
            // Unity loads an asset of that type.
            return File.Exists(file) ? new TextAsset(File.ReadAllText(file)) as T : null;
        }
    }

    public static class Application
    {
        public static event Action quitting;

        public static void Quit()
        {
            // Only raises quitting, whereas Unity's player would also shut down.
            quitting?.Invoke();
        }

        internal static void ClearQuitting()
        {
            quitting = null;
        }
    }
}
