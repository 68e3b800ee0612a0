// Stand-in for Unity's engine (UnityEngine): time, input, the application, resources, the log,
// inspector attributes and the plain parts, which keep their state and draw or play nothing.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Time
    {
        internal static double now;
        /// <summary>
        /// A settable field fixed at 0.02 here, whereas Unity's is read-only and measured each
        /// frame.
        /// </summary>
        public static float deltaTime = 0.02f;
        public static float timeScale = 1f;
        public static float time { get { return (float)now; } }
    }

    public enum KeyCode { None, Space, Return, Escape, A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z }

    /// <summary>Holds the state that the host sets.</summary>
    public static class Input
    {
        static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        static readonly HashSet<string> buttons = new HashSet<string>();
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        public static Vector3 mousePosition;

        public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }
        public static bool GetButton(string buttonName) { return buttons.Contains(buttonName); }
        /// <summary>
        /// An unset axis reads 0 here, whereas Unity throws for an axis its input settings lack.
        /// </summary>
        public static float GetAxisRaw(string axisName) { return axes.TryGetValue(axisName, out float v) ? v : 0f; }

        public static void PressKey(KeyCode key) { keysDown.Add(key); }
        public static void SetButton(string buttonName, bool held) { if (held) buttons.Add(buttonName); else buttons.Remove(buttonName); }
        public static void SetAxis(string axisName, float value) { axes[axisName] = value; }
        internal static void EndFrame() { keysDown.Clear(); }
    }

    public static class Application
    {
        public static string persistentDataPath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH");
                if (string.IsNullOrEmpty(path)) path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "ScalapendraShooter");
                Directory.CreateDirectory(path);
                return path;
            }
        }

        public static void LoadLevel(string name) { Engine.pendingScene = name; }
        public static void LoadLevel(int index) { Engine.pendingScene = Engine.SceneAt(index); }
        public static void Quit() { Engine.quit = true; }
    }

    public class TextAsset : Object
    {
        public string text;
    }

    public static class Resources
    {
        /// <summary>A text asset read from Resources/PATH.txt beside the program, or null.</summary>
        public static Object Load(string path)
        {
            // Only .txt files load, always as TextAsset, whereas Unity loads any asset type from
            // Resources folders.
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".txt");
            return File.Exists(file) ? new TextAsset { name = path, text = File.ReadAllText(file) } : null;
        }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }

    [AttributeUsage(AttributeTargets.Field)]
    public class TextAreaAttribute : Attribute { public TextAreaAttribute(int minLines, int maxLines) { } }

    public class Animator : Behaviour
    {
        public float speed = 1f;
        public readonly HashSet<string> triggers = new HashSet<string>();
        public readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        public string state;

        /// <summary>
        /// Triggers stay in the set for good here, whereas Unity resets a trigger once a transition
        /// consumes it.
        /// </summary>
        public void SetTrigger(string name) { triggers.Add(name); }
        public void SetBool(string name, bool value) { bools[name] = value; }
        public void Play(string stateName) { state = stateName; }
    }

    public class AudioClip : Object
    {
        public AudioClip(string name) { this.name = name; }
    }

    public class Sprite : Object
    {
        public Sprite(string name) { this.name = name; }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool isPlaying { get; private set; }

        public void Play() { isPlaying = clip != null; }
        public void Stop() { isPlaying = false; }
        /// <summary>
        /// Plays nothing and leaves isPlaying unchanged, unlike Unity, which plays the clip.
        /// </summary>
        public void PlayOneShot(AudioClip oneShot) { }
    }

    public class Light : Behaviour { }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
    }

    public class ParticleEmitter : Component
    {
        public bool emit;
    }

    public class TextMesh : Component
    {
        public string text;
    }
}
