// Stands in for the engine's value types (Vector2/3/4, Color, Rect), enums, attributes and static services:
// Application, Screen, Time, QualitySettings, Mathf, Random, Debug, Resources and PlayerPrefs.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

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

        public void Scale(Vector2 scale)
        {
            x *= scale.x;
            y *= scale.y;
        }

        public static Vector2 operator +(Vector2 a, Vector2 b)
        {
            return new Vector2(a.x + b.x, a.y + b.y);
        }

        public static Vector2 operator -(Vector2 a, Vector2 b)
        {
            return new Vector2(a.x - b.x, a.y - b.y);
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

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }
    }

    public struct Vector4
    {
        public float x;
        public float y;
        public float z;
        public float w;

        public Vector4(float x, float y, float z, float w)
        {
            this.x = x;
            this.y = y;
            this.z = z;
            this.w = w;
        }
    }

    public struct Color
    {
        public float r;
        public float g;
        public float b;
        public float a;

        public Color(float r, float g, float b) : this(r, g, b, 1f)
        {
        }

        public Color(float r, float g, float b, float a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public static Color black => new Color(0, 0, 0, 1);

        public static Color clear => new Color(0, 0, 0, 0);

        public static Color red => new Color(1, 0, 0, 1);

        public static Color white => new Color(1, 1, 1, 1);

        public static implicit operator Color(Vector4 v)
        {
            return new Color(v.x, v.y, v.z, v.w);
        }
    }

    public struct Rect
    {
        internal float x;
        internal float y;
        internal float width;
        internal float height;

        public Rect(float x, float y, float width, float height)
        {
            this.x = x;
            this.y = y;
            this.width = width;
            this.height = height;
        }
    }

    public enum NetworkReachability
    {
        NotReachable = 0,
        ReachableViaLocalAreaNetwork = 2
    }

    public enum SystemLanguage
    {
        English = 10,
        Japanese = 22
    }

    public enum TextureFormat
    {
        RGB24 = 3
    }

    public sealed class SerializeField : Attribute
    {
    }

    public sealed class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header)
        {
        }
    }

    public static class Application
    {
        // -1 (the engine's default) means the stand-in's 45 frames a second.
        public static int targetFrameRate { get; set; } = -1;

        public static string persistentDataPath { get; set; }

        public static string streamingAssetsPath { get; set; }

        /// <summary>
        /// This stub starts at Japanese unless it is set; Unity reports the device's language.
        /// </summary>
        public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.Japanese;

        /// <summary>
        /// This stub always reports a local-network connection; Unity reports the device's actual
        /// reachability.
        /// </summary>
        public static NetworkReachability internetReachability => NetworkReachability.ReachableViaLocalAreaNetwork;

        public static void OpenURL(string url)
        {
            // This stub prints the address instead of opening it as Unity does.
            Engine.Print("[open] " + url);
        }
    }

    public static class Screen
    {
        /// <summary>
        /// This stub fixes the size at 750 by 1334; Unity gives the real screen or window size.
        /// </summary>
        public static int width => 750;

        public static int height => 1334;
    }

    public static class Time
    {
        public static float time { get; internal set; }

        public static float deltaTime { get; internal set; }
    }

    public static class QualitySettings
    {
        public static int vSyncCount { get; set; }
    }

    public static class Mathf
    {
        public static float Abs(float f)
        {
            return Math.Abs(f);
        }

        public static float Sin(float f)
        {
            return (float)Math.Sin(f);
        }

        public static float Clamp01(float value)
        {
            return value < 0f ? 0f : value > 1f ? 1f : value;
        }
    }

    public static class Random
    {
        static System.Random rng = new System.Random();

        public static void InitState(int seed)
        {
            rng = new System.Random(seed);
        }

        public static int Range(int minInclusive, int maxExclusive)
        {
            return minInclusive >= maxExclusive ? minInclusive : rng.Next(minInclusive, maxExclusive);
        }

        /// <summary>
        /// This stub never returns maxInclusive exactly, since NextDouble stays below 1, whereas
        /// Unity's float Range can return it.
        /// </summary>
        public static float Range(float minInclusive, float maxInclusive)
        {
            return minInclusive + (float)rng.NextDouble() * (maxInclusive - minInclusive);
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Engine.Print(message?.ToString() ?? "Null");
        }

        /// <summary>
        /// This stub logs at the same level as Log; Unity marks the message as an error.
        /// </summary>
        public static void LogError(object message)
        {
            Log(message);
        }
    }

    public static class Resources
    {
        internal static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();

        // Sprite: <ResourcesPath>/path.png, AudioClip: path.wav, GameObject: a registered prefab; else null.
        public static T Load<T>(string path) where T : Object
        {
            if (typeof(T) == typeof(GameObject))
            {
                return Engine.prefabs.TryGetValue(path, out var prefab) ? prefab as T : null;
            }
            // Types other than Sprite, AudioClip and GameObject give null in this stub, whereas
            // Unity can load any asset type under Resources.
            string file = (typeof(T) == typeof(Sprite) ? ".png" : typeof(T) == typeof(AudioClip) ? ".wav" : null);
            if (file == null || Engine.ResourcesPath == null)
            {
                return null;
            }
            file = path + file;
            if (!assets.TryGetValue(file, out var asset) && File.Exists(Path.Combine(Engine.ResourcesPath, file)))
            {
                asset = typeof(T) == typeof(Sprite) ? new Sprite() : (Object)new AudioClip();
                asset.name = Path.GetFileName(path);
                assets[file] = asset;
            }
            return asset as T;
        }

        /// <summary>
        /// This stub does nothing here; Unity frees unreferenced assets and returns an
        /// AsyncOperation.
        /// </summary>
        public static void UnloadUnusedAssets()
        {
        }
    }

    // Saved in persistentDataPath/PlayerPrefs.txt as key=value lines, on every change.
    public static class PlayerPrefs
    {
        internal static Dictionary<string, string> values;

        static string FilePath => Application.persistentDataPath + "/PlayerPrefs.txt";

        static Dictionary<string, string> Values
        {
            get
            {
                if (values == null)
                {
                    values = new Dictionary<string, string>();
                    if (File.Exists(FilePath))
                    {
                        foreach (var line in File.ReadAllLines(FilePath))
                        {
                            int eq = line.IndexOf('=');
                            values[line.Substring(0, eq)] = line.Substring(eq + 1);
                        }
                    }
                }
                return values;
            }
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            return Values.TryGetValue(key, out var v) && int.TryParse(v, out int i) ? i : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            Values[key] = value.ToString();
            File.WriteAllLines(FilePath, values.Select(kv => kv.Key + "=" + kv.Value));
        }
    }
}
