// Stand-in for Unity's small services (PlayerPrefs, Application, Screen, Mathf, Debug, audio,
// camera, attributes): PlayerPrefs keep ints in a text file; nothing is heard or drawn.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    // Ints, read at the first use from key=value lines in PlayerPrefs.txt (or the file that the
    // environment variable PLAYERPREFS names), written back by Save.
    public static class PlayerPrefs
    {
        static Dictionary<string, int> prefs;

        static string FilePath
        {
            get { return Environment.GetEnvironmentVariable("PLAYERPREFS") ?? "PlayerPrefs.txt"; }
        }

        internal static Dictionary<string, int> All
        {
            get
            {
                if (prefs == null)
                {
                    prefs = new Dictionary<string, int>();
                    if (File.Exists(FilePath))
                    {
                        foreach (string[] pair in File.ReadAllLines(FilePath).Select(l => l.Split('=')).Where(p => p.Length == 2))
                        {
                            prefs[pair[0].Trim()] = int.Parse(pair[1].Trim());
                        }
                    }
                }
                return prefs;
            }
        }

        // The next use reads the file again.
        internal static void Reload()
        {
            prefs = null;
        }

        public static int GetInt(string key)
        {
            return All.TryGetValue(key, out int value) ? value : 0;
        }

        public static void SetInt(string key, int value)
        {
            All[key] = value;
        }

        public static void Save()
        {
            File.WriteAllLines(FilePath, All.Select(p => p.Key + "=" + p.Value));
        }
    }

    public enum RuntimePlatform
    {
        WindowsEditor,
        IPhonePlayer,
        Android
    }

    public static class Application
    {
        // Set by the host, as the build target sets it in Unity.
        public static RuntimePlatform platform { get; set; } = RuntimePlatform.WindowsEditor;

        public static void OpenURL(string url)
        {
            Console.WriteLine("Open URL: " + url);
        }
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
    }

    public static class Screen
    {
        public static int sleepTimeout { get; set; }
    }

    public static class Mathf
    {
        public static float Floor(float f)
        {
            return (float)Math.Floor(f);
        }

        public static float Clamp(float value, float min, float max)
        {
            return Math.Min(max, Math.Max(min, value));
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }
    }

    public class AudioClip : Object
    {
    }

    // No sound is made.
    public class AudioSource : Behaviour
    {
        public float pitch = 1f;

        public void Play()
        {
        }

        public void PlayOneShot(AudioClip clip)
        {
        }
    }

    public struct LayerMask
    {
        int mask;

        public static implicit operator int(LayerMask layerMask)
        {
            return layerMask.mask;
        }

        public static implicit operator LayerMask(int intVal)
        {
            return new LayerMask { mask = intVal };
        }
    }

    public class Camera : Behaviour
    {
        public int cullingMask = -1;
    }

    public class HideInInspector : Attribute
    {
    }

    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header)
        {
        }
    }
}
