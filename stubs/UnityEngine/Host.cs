// A plain stand-in for the Unity engine: frames, time, input, resources and scene loading.
// Host holds the stand-in's own calls, the ones that only the engine makes: step a frame, build a
// scene, register a prefab, hold or press a key.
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
            public int frame;
            public float until;

            public void Advance()
            {
                if (!steps.MoveNext()) { routines.Remove(this); return; }
                frame = Host.frame;
                until = steps.Current is WaitForSeconds wait ? Time.time + wait.seconds : 0;
            }
        }

        /// <summary>
        /// The scene builders by build index; each makes its objects in code.
        /// </summary>
        public static readonly Dictionary<int, Action> scenes = new Dictionary<int, Action>();
        internal static readonly Dictionary<string, Object> resources = new Dictionary<string, Object>();
        internal static readonly List<Routine> routines = new List<Routine>();
        internal static readonly List<Object> destroyQueue = new List<Object>();
        internal static bool loading;
        static int frame;

        /// <summary>
        /// Registers a prefab under a Resources path; it leaves the scene and never wakes. With no
        /// path it only leaves the scene, for a prefab that a field refers to.
        /// </summary>
        public static void Prefab(string path, GameObject prefab)
        {
            GameObject.scene.Remove(prefab);
            foreach (GameObject child in prefab.children) Prefab(null, child);
            if (path != null) resources[path] = prefab;
        }

        public static void Hold(string key, int frames)
        {
            Input.held[key] = frames;
        }

        public static void Press(KeyCode key)
        {
            Input.pressed.Add(key);
        }

        /// <summary>
        /// One frame: Start where due, Update, the coroutines whose wait is over, then the
        /// destroyed objects leave.
        /// </summary>
        public static void Frame(float seconds = 1 / 60f)
        {
            frame++;
            Time.deltaTime = seconds * Time.timeScale;
            Time.time += Time.deltaTime;
            List<MonoBehaviour> live = GameObject.scene.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<MonoBehaviour>()).Where(mb => mb.live).ToList();
            foreach (MonoBehaviour mb in live)
                if (mb.live && !mb.started) { mb.started = true; mb.Message("Start", null); }
            foreach (MonoBehaviour mb in live)
                if (mb.live && mb.started && mb.enabled) mb.Message("Update", null);
            foreach (Routine r in routines.ToList())
                if (r.frame < frame && Time.time >= r.until && routines.Contains(r)) r.Advance();
            foreach (string key in Input.held.Keys.ToList()) Input.held[key]--;
            Input.pressed.Clear();
            while (destroyQueue.Count > 0)
            {
                Object o = destroyQueue[0];
                destroyQueue.RemoveAt(0);
                o.DestroyNow();
            }
        }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
        public static float timeScale = 1;
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public enum KeyCode { Space, LeftShift }

    public static class Input
    {
        internal static readonly Dictionary<string, int> held = new Dictionary<string, int>();
        internal static readonly HashSet<KeyCode> pressed = new HashSet<KeyCode>();

        public static bool GetKey(string name) { return held.TryGetValue(name, out int frames) && frames > 0; }

        public static bool GetKeyDown(KeyCode key) { return pressed.Contains(key); }
    }

    public static class Resources
    {
        public static Object Load(string path) { return Host.resources.TryGetValue(path, out Object o) ? o : null; }

        public static T Load<T>(string path) where T : Object { return Load(path) as T; }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>
        /// Destroys the scene's objects, builds the scene registered under that build index, then
        /// wakes its objects once all are made.
        /// </summary>
        public static void LoadScene(int sceneBuildIndex)
        {
            foreach (GameObject g in GameObject.scene.Where(g => g.parent == null).ToList()) g.DestroyNow();
            Host.loading = true;
            try { Host.scenes[sceneBuildIndex](); }
            finally { Host.loading = false; }
            foreach (GameObject g in GameObject.scene.Where(g => g.parent == null && g.activeSelf).ToList()) g.Notify(true);
        }
    }
}
