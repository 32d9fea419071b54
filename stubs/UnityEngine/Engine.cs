// Stand-in for the Unity engine: the frame loop that Unity runs, driven by the host (the example or
// a test) one call at a time. No physics and no rendering; what a screen would show is logged.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        /// <summary>Whether changes are written with Debug.Log, as the screen would show them.</summary>
        public static bool Shows;
        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<Routine> routines = new List<Routine>();
        internal static List<(Object obj, double at)> doomed = new List<(Object, double)>();
        static HashSet<MonoBehaviour> awoken = new HashSet<MonoBehaviour>(), started = new HashSet<MonoBehaviour>();
        internal static Dictionary<string, object> prefs = new Dictionary<string, object>();
        internal static Dictionary<KeyCode, int> keys = new Dictionary<KeyCode, int>();
        internal static System.Random random;
        internal static double time;
        internal static float delta, scale;
        internal static int frame, scene;
        internal static int? nextScene;

        static Engine() => Reset();

        public static IEnumerable<GameObject> Objects => objects.ToList();

        /// <summary>No objects, time 0, timeScale 1, no prefs, no keys held, scene 0.</summary>
        public static void Reset()
        {
            Unload();
            awoken.Clear();
            started.Clear();
            prefs.Clear();
            keys.Clear();
            random = new System.Random(0);
            time = delta = frame = scene = 0;
            scale = 1;
            nextScene = null;
        }

        /// <summary>Holds the key down from the next frame on, or releases it.</summary>
        public static void Hold(KeyCode key, bool down)
        {
            if (down) keys[key] = frame + 1;
            else keys.Remove(key);
        }

        /// <summary>Runs frames of 1/60 s for the given seconds, one frame at least.</summary>
        public static void Step(float seconds)
        {
            for (int n = Math.Max(1, (int)Math.Round(seconds * 60)); n > 0; n--)
            {
                frame++;
                delta = scale / 60f;
                time += delta;
                Call("Awake", awoken);
                Call("Start", started);
                Call("Update", null);
                foreach (var r in routines.ToList())
                    if (routines.Contains(r) && r.frame < frame && r.at <= time) r.Resume();
                Call("LateUpdate", null);
                foreach (var d in doomed.Where(d => d.at <= time).ToList())
                {
                    doomed.Remove(d);
                    d.obj.Kill();
                }
                if (nextScene != null)
                {
                    scene = nextScene.Value;
                    nextScene = null;
                    Unload();
                    Show("scene " + scene + " loaded");
                }
            }
        }

        static void Unload()
        {
            objects.ForEach(o => o.destroyed = true);
            objects.Clear();
            routines.Clear();
            doomed.Clear();
        }

        static void Call(string method, HashSet<MonoBehaviour> once)
        {
            foreach (var b in objects.SelectMany(o => o.components).OfType<MonoBehaviour>().ToList())
                if (b.gameObject.activeInHierarchy && (once == null ? started.Contains(b) : once.Add(b)))
                    Send(b, method, null);
        }

        internal static void Send(Component c, string method, object value)
        {
            var m = c.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            m?.Invoke(c, BindingFlags.DoNotWrapExceptions, null, m.GetParameters().Length == 0 ? null : new[] { value }, null);
        }

        /// <summary>Writes a change the screen would show, after the time, while Shows is on.</summary>
        public static void Show(string what)
        {
            if (Shows) Debug.Log($"{time:0.00} {what}");
        }
    }

    /// <summary>A coroutine: due again once its frame has passed and its wait in scaled time is over.</summary>
    class Routine
    {
        internal MonoBehaviour owner;
        internal IEnumerator body;
        internal double at;
        internal int frame;

        internal void Resume()
        {
            if (!owner.gameObject.activeInHierarchy || !body.MoveNext())
            {
                Engine.routines.Remove(this);
                return;
            }
            at = Engine.time + (body.Current is WaitForSeconds wait ? wait.seconds : 0);
            frame = Engine.frame;
        }
    }
}
