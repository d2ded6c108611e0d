// Stand-in for Unity's player loop, scenes, time, logging and PlayerPrefs (Unity's engine, which
// does not run here). Host is the host side that the example and the tests drive.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Host
    {
        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<Coroutine> coroutines = new List<Coroutine>();
        static Dictionary<string, Action> builders = new Dictionary<string, Action>();
        static AsyncOperation loading;
        static string loadingName;

        public static bool quit;
        public static bool Busy => coroutines.Count > 0 || loading != null;
        public static IEnumerable<GameObject> SceneObjects => objects.Where(found => found.Live).ToList();

        public static void Register(string sceneName, Action builder) => builders[sceneName] = builder;

        public static void Load(string sceneName)
        {
            foreach (var old in objects.ToList()) Object.Destroy(old);
            coroutines.Clear();
            loading = null;
            quit = false;
            builders[sceneName]();
            Console.WriteLine("scene loaded: " + sceneName);
        }

        internal static AsyncOperation LoadAsync(string sceneName)
        {
            loadingName = sceneName;
            return loading = new AsyncOperation();
        }

        public static GameObject Prefab(string name) => new GameObject(name) { prefab = true };

        public static void Frame(float deltaTime)
        {
            Time.deltaTime = deltaTime;
            var waiting = coroutines.ToList();
            foreach (var behaviour in SceneObjects.SelectMany(found => found.components.OfType<MonoBehaviour>()).ToList())
            {
                if (!behaviour) continue;
                if (!behaviour.started)
                {
                    behaviour.started = true;
                    Call(behaviour, "Start");
                }
                Call(behaviour, "Update");
            }
            foreach (var coroutine in waiting.Where(coroutine => !coroutine.Waiting)) coroutine.Step();
            if (loading != null && (loading.progress += 0.25f) >= 1)
            {
                loading.isDone = true;
                Load(loadingName);
            }
        }

        internal static void Call(MonoBehaviour behaviour, string method) =>
            behaviour.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes)?.Invoke(behaviour, null);
    }

    public class AsyncOperation
    {
        public bool isDone;
        public float progress;
    }

    public static class Time
    {
        /// <summary>
        /// A plain settable field here, set by Host.Frame; in Unity deltaTime is a read-only
        /// property filled by the engine.
        /// </summary>
        public static float deltaTime;
    }

    public static class Application
    {
        public static void Quit()
        {
            Console.WriteLine("quit");
            Host.quit = true;
        }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogError(object message) => Console.WriteLine("error: " + message);
        public static void LogErrorFormat(string format, params object[] args) => LogError(string.Format(format, args));
    }

    public static class PlayerPrefs
    {
        static string FileName => Environment.GetEnvironmentVariable("PLAYERPREFS_FILE") ?? "PlayerPrefs.txt";

        static Dictionary<string, string> Read() => File.Exists(FileName)
            ? File.ReadAllLines(FileName).Select(line => line.Split('=', 2)).ToDictionary(pair => pair[0], pair => pair[1])
            : new Dictionary<string, string>();

        /// <summary>
        /// Every set or delete reads and rewrites the whole file at once, whereas Unity keeps
        /// changes in memory until PlayerPrefs.Save or the application quits.
        /// </summary>
        static void Change(Action<Dictionary<string, string>> change)
        {
            var values = Read();
            change(values);
            File.WriteAllLines(FileName, values.Select(pair => pair.Key + "=" + pair.Value));
        }

        /// <summary>
        /// Parses whatever string is stored under the key, so a digit string written with SetString
        /// reads as a number; Unity keeps each value's type and returns the default instead.
        /// </summary>
        public static int GetInt(string key, int defaultValue = 0) => Read().TryGetValue(key, out var value) ? int.Parse(value) : defaultValue;
        public static string GetString(string key, string defaultValue = "") => Read().TryGetValue(key, out var value) ? value : defaultValue;
        public static bool HasKey(string key) => Read().ContainsKey(key);
        public static void SetInt(string key, int value) => Change(values => values[key] = value.ToString());
        public static void SetString(string key, string value) => Change(values => values[key] = value);
        public static void DeleteKey(string key) => Change(values => values.Remove(key));
        public static void DeleteAll() => Change(values => values.Clear());
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static AsyncOperation LoadSceneAsync(string sceneName) => Host.LoadAsync(sceneName);
    }
}
