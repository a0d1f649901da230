// Stand-in for the Unity engine's time, input, saved preferences and devices, not its source.
// Sounds, addresses opened and scene loads are printed, one line each; the host sets the input.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime;
    }

    public enum KeyCode
    {
        Escape
    }

    // Keys pressed this frame, axes held and the pointer, as the host sets them.
    public static class Input
    {
        public static Vector3 mousePosition;
        public static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        public static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

        public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);
        /// <summary>
        /// An axis missing from the map reads 0 in this stub, unlike Unity, which throws for an
        /// axis that is not set up.
        /// </summary>
        public static float GetAxis(string axisName) => axes.GetValueOrDefault(axisName);
    }

    // Kept in a key=value file named by the PLAYERPREFS environment variable, in memory without it.
    public static class PlayerPrefs
    {
        static readonly string file = Environment.GetEnvironmentVariable("PLAYERPREFS");
        static readonly Dictionary<string, string> values = file != null && File.Exists(file)
            ? File.ReadAllLines(file).Select(l => l.Split('=', 2)).ToDictionary(p => p[0], p => p[1])
            : new Dictionary<string, string>();

        public static int GetInt(string key, int defaultValue = 0) => values.TryGetValue(key, out string v) ? int.Parse(v, CultureInfo.InvariantCulture) : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0) => values.TryGetValue(key, out string v) ? float.Parse(v, CultureInfo.InvariantCulture) : defaultValue;
        public static void SetInt(string key, int value) => Set(key, value.ToString(CultureInfo.InvariantCulture));
        public static void SetFloat(string key, float value) => Set(key, value.ToString(CultureInfo.InvariantCulture));

        public static void DeleteAll()
        {
            values.Clear();
            Save();
        }

        static void Set(string key, string value)
        {
            values[key] = value;
            // Every set writes the whole file at once in this stub, while Unity writes preferences
            // on quit or Save.
            Save();
        }

        static void Save()
        {
            if (file != null)
                File.WriteAllLines(file, values.Select(p => p.Key + "=" + p.Value));
        }
    }

    public class AudioClip : Object
    {
        public AudioClip(string name) { this.name = name; }
    }

    public class Sprite : Object
    {
        public Sprite(string name) { this.name = name; }
    }

    public class AudioSource : Component
    {
        public void PlayOneShot(AudioClip clip) => Console.WriteLine("sound " + clip.name);
    }

    public static class AudioListener
    {
        public static float volume;
    }

    public static class Application
    {
        public static void OpenURL(string url) => Console.WriteLine("open " + url);
    }

    public static class RectTransformUtility
    {
        // An orthographic projection onto an 800x600 screen, 100 pixels a unit, centred on the camera.
        public static Vector2 WorldToScreenPoint(Camera cam, Vector3 worldPoint)
        {
            Vector3 offset = worldPoint - cam.transform.position;
            return new Vector2(400 + offset.x * 100, 300 + offset.y * 100);
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        // The host builds the scene named here.
        public static Action<string> sceneRequested;

        public static void LoadScene(string sceneName)
        {
            Console.WriteLine("load scene " + sceneName);
            Engine.Clear();
            sceneRequested?.Invoke(sceneName);
        }
    }
}
