// Stand-in for the Unity engine (UnityEngine): the frame loop, time, input, saved settings and
// scene loading. Host is not Unity's API: it lets the example and the tests play the engine's
// part (build a scene by name, run a frame, press a key).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Host
    {
        internal class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator steps;
            public float at;
            public string name;
        }

        /// <summary>The scenes in build order: a scene's buildIndex is its place here.</summary>
        public static string[] Scenes = { };
        /// <summary>Creates the objects of the named scene, with their fields set, as the scene file would.</summary>
        public static Action<string> Builder;
        internal static string scene, pending;
        internal static KeyCode? pressed;
        static bool building;
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Routine> routines = new List<Routine>();
        internal static readonly List<(float at, Object owner, Action act)> invokes = new List<(float, Object, Action)>(), destroys = new List<(float, Object, Action)>();

        /// <summary>Destroys every object of the current scene, builds the named one and wakes its active behaviours.</summary>
        public static void Load(string name)
        {
            foreach (var o in objects.ToArray()) o.Kill();
            invokes.Clear();
            destroys.Clear();
            pending = null;
            scene = name;
            building = true;
            Builder(name);
            building = false;
            Refresh();
        }

        public static void Press(KeyCode key) => pressed = key;

        /// <summary>Runs one frame of the given real seconds.</summary>
        public static void Frame(float seconds = 0.02f)
        {
            Time.deltaTime = seconds * Time.timeScale;
            Time.time += Time.deltaTime;
            foreach (var b in behaviours.ToArray().Where(b => b.live && !b.started))
            {
                b.started = true;
                b.Call("Start");
            }
            foreach (var b in behaviours.ToArray().Where(b => b.live && b.started)) b.Call("Update");
            foreach (var r in routines.ToArray().Where(r => r.at <= Time.time + 1e-4f)) Resume(r);
            Due(invokes);
            foreach (var b in behaviours.ToArray().Where(b => b.live && b.started)) b.Call("LateUpdate");
            Due(destroys);
            pressed = null;
            if (pending != null) Load(pending);
        }

        static void Due(List<(float at, Object owner, Action act)> list)
        {
            foreach (var t in list.ToArray().Where(t => t.at <= Time.time + 1e-4f))
            {
                list.Remove(t);
                if (t.owner) t.act();
            }
            Refresh();
        }

        internal static void Resume(Routine r)
        {
            routines.Remove(r);
            if (!r.owner.live || !r.steps.MoveNext()) return;
            r.at = Time.time + ((r.steps.Current as WaitForSeconds)?.seconds ?? 0);
            routines.Add(r);
        }

        /// <summary>Wakes behaviours whose objects have become active, and stops coroutines of destroyed or inactive ones.</summary>
        internal static void Refresh()
        {
            if (building) return;
            foreach (var b in behaviours.ToArray().Where(b => !b.awoken && b.live))
            {
                b.awoken = true;
                b.Call("Awake");
            }
            routines.RemoveAll(r => !r.owner.live);
        }
    }

    public class WaitForSeconds
    {
        internal float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public static class Time
    {
        public static float deltaTime, time, timeScale = 1, fixedDeltaTime = 0.02f;
    }

    public enum KeyCode { Escape }

    public static class Input
    {
        public static bool GetKeyDown(KeyCode key) => Host.pressed == key;
    }

    public static class PlayerPrefs
    {
        static readonly Dictionary<string, int> ints = new Dictionary<string, int>();
        public static int GetInt(string key, int defaultValue = 0) => ints.TryGetValue(key, out var v) ? v : defaultValue;
        public static void SetInt(string key, int value) => ints[key] = value;
        public static void DeleteAll() => ints.Clear();
    }

    public static class Application
    {
        public static void OpenURL(string url) => Console.WriteLine("Open URL: " + url);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name => Host.scene;
        public int buildIndex => Array.IndexOf(Host.Scenes, Host.scene);
    }

    public static class SceneManager
    {
        /// <summary>At the end of the frame, the current scene's objects are destroyed and the named scene is built.</summary>
        public static void LoadScene(string name) => Host.pending = name;
        public static void LoadScene(int buildIndex) => LoadScene(Host.Scenes[buildIndex]);
        public static Scene GetActiveScene() => new Scene();
        public static Scene GetSceneAt(int index) => new Scene();
    }
}
