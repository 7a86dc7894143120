// Stand-in for the Unity engine (headless host): time, logging, prefs, resources, scenes, navigation, attributes.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class Time
    {
        internal static double now, unscaled;
        internal static bool inFixed;
        static float delta = 0.02f, scale = 1f, fixedStep = 0.02f;
        static int frames;

        public static float deltaTime { get { return inFixed ? fixedStep : delta; } }
        public static float fixedDeltaTime { get { return fixedStep; } set { fixedStep = value; } }
        public static float timeScale { get { return scale; } set { scale = Math.Max(0f, value); } }
        public static float time { get { return (float)now; } }
        public static int frameCount { get { return frames; } }

        internal static void BeginFrame(float frameTime)
        {
            unscaled += frameTime;
            delta = frameTime * scale;
            now += delta;
            frames++;
        }

        internal static void Restart()
        {
            now = unscaled = 0;
            frames = 0;
            scale = 1f;
            fixedStep = 0.02f;
            delta = Host.FrameTime;
            inFixed = false;
        }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(Text(message)); }
        public static void LogWarning(object message) { Console.WriteLine("Warning: " + Text(message)); }
        public static void LogError(object message) { Console.WriteLine("Error: " + Text(message)); }
        static string Text(object message) { return message == null ? "Null" : message.ToString(); }
    }

    public static class PlayerPrefs
    {
        // Values are kept as "i:5", "f:1.5" or "s:text"; the file is a JSON object of those strings.
        static readonly Dictionary<string, string> values = new Dictionary<string, string>();
        static string filePath;
        static bool loaded;

        public static string FilePath { get { return filePath; } set { filePath = value; loaded = false; } }

        public static int GetInt(string key) { return GetInt(key, 0); }
        public static int GetInt(string key, int defaultValue)
        {
            string v = Get(key, 'i');
            return v != null && int.TryParse(v, NumberStyles.Integer, CultureInfo.InvariantCulture, out int i) ? i : defaultValue;
        }

        public static void SetInt(string key, int value) { Set(key, "i:" + value.ToString(CultureInfo.InvariantCulture)); }

        public static bool HasKey(string key) { Load(); return values.ContainsKey(key); }
        public static void DeleteKey(string key) { Load(); values.Remove(key); Save(); }

        public static void Save()
        {
            // Without a FilePath nothing is ever read or written, so values last only in memory
            // until Restart clears them; Unity always persists them.
            if (filePath == null) return;
            Load();
            File.WriteAllText(filePath, JsonSerializer.Serialize(values));
        }

        static string Get(string key, char type)
        {
            Load();
            return values.TryGetValue(key, out string v) && v.Length >= 2 && v[0] == type ? v.Substring(2) : null;
        }

        static void Set(string key, string encoded)
        {
            Load();
            values[key] = encoded;
            // Each change is written to the file at once when FilePath is set, while Unity keeps
            // changes in memory until Save is called or the application quits.
            Save();
        }

        static void Load()
        {
            if (loaded || filePath == null) return;
            loaded = true;
            if (!File.Exists(filePath)) return;
            values.Clear();
            try
            {
                var stored = JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(filePath));
                if (stored != null) foreach (var pair in stored) values[pair.Key] = pair.Value;
            }
            catch (JsonException e) { Debug.LogWarning("PlayerPrefs: unreadable file " + filePath + ": " + e.Message); }
        }

        internal static void Restart()
        {
            values.Clear();
            filePath = null;
            loaded = false;
        }
    }

    public static class Resources
    {
        public static Object Load(string path)
        {
            if (Host.prefabs.TryGetValue(path, out GameObject prefab) && !prefab.destroyed) return prefab;
            // Unity returns null here without logging; this stub also warns, and it finds only
            // GameObjects registered with the host, skipping destroyed ones.
            Debug.LogWarning("Resources.Load: nothing registered as '" + path + "'");
            return null;
        }

        public static T Load<T>(string path) where T : Object
        {
            Object found = Load(path);
            if (found is T match) return match;
            if (found is GameObject go && typeof(Component).IsAssignableFrom(typeof(T))) return (T)(Object)go.GetComponent(typeof(T));
            return null;
        }
    }

    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

    public static class Application
    {
        public static readonly List<string> OpenedURLs = new List<string>();
        public static string identifier { get; set; } = "com.game.app";
        // Host setting: the device's network, reachable unless the host says otherwise.
        public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;

        public static void OpenURL(string url)
        {
            // The URL is only printed and recorded in OpenedURLs; Unity hands it to the system to
            // open.
            Console.WriteLine("OpenURL: " + url);
            OpenedURLs.Add(url);
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    public sealed class TooltipAttribute : Attribute
    {
        public readonly string tooltip;
        public TooltipAttribute(string tooltip) { this.tooltip = tooltip; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class SharedBetweenAnimatorsAttribute : Attribute { }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public readonly Type requiredType;
        public RequireComponent(Type requiredComponent) { requiredType = requiredComponent; }
    }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public sealed class HeaderAttribute : Attribute
    {
        public readonly string header;
        public HeaderAttribute(string header) { this.header = header; }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class RangeAttribute : Attribute
    {
        public readonly float min, max;
        public RangeAttribute(float min, float max) { this.min = min; this.max = max; }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; }
        internal Scene(string name) { this.name = name; }
    }

    public enum LoadSceneMode { Single, Additive }

    public static class SceneManager
    {
        // Raised once a loaded scene's objects have woken, before their Start.
        public static event Action<Scene, LoadSceneMode> sceneLoaded;
        static SceneManager() { Host.OnReset += () => sceneLoaded = null; }

        public static void LoadScene(string sceneName) { Host.pendingScene = sceneName; }
        public static Scene GetActiveScene() { return new Scene(Host.sceneName); }
        internal static void RaiseSceneLoaded() { sceneLoaded?.Invoke(GetActiveScene(), LoadSceneMode.Single); }
    }
}

namespace UnityEngine.AI
{
    public sealed class NavMeshPath
    {
        public Vector3[] corners { get; set; } = new Vector3[0];
    }

    public static class NavMesh
    {
        public static bool CalculatePath(Vector3 sourcePosition, Vector3 targetPosition, int areaMask, NavMeshPath path)
        {
            // The path is always a straight two-corner line and the result is always true, with
            // areaMask ignored; Unity's returns false when the navmesh gives no route.
            path.corners = new[] { sourcePosition, targetPosition };
            return true;
        }
    }
}
