// Stand-in for Unity's player loop (not an API of Unity's): the scene's objects, the build list, the
// frames that call the scripts, coroutines, triggers, scene loads and the log. The example drives it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        public static float step = 1f / 30f;
        public static bool quit;
        public static readonly List<string> log = new List<string>();

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
        internal static int level;
        internal static string levelName;
        internal static object pending;

        static readonly Dictionary<int, KeyValuePair<string, Action>> scenes = new Dictionary<int, KeyValuePair<string, Action>>();
        static readonly List<Routine> routines = new List<Routine>();
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
        static float time;
        static int frame;

        class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public float until;
            public int frame;
        }

        // Puts a scene into the build list; build makes its objects.
        public static void AddScene(int index, string name, Action build)
        {
            scenes[index] = new KeyValuePair<string, Action>(name, build);
        }

        // Back to a first run: no scene, no saved settings, no log.
        public static void Reset()
        {
            Unload();
            scenes.Clear();
            PlayerPrefs.DeleteAll();
            log.Clear();
            keys.Clear();
            quit = false;
            pending = null;
            time = 0;
            Time.timeScale = 1;
        }

        static void Unload()
        {
            foreach (var o in objects)
            {
                o.destroyed = true;
            }
            objects.Clear();
            routines.Clear();
            touching.Clear();
        }

        // Loads a scene of the build list by index or name at once: every object goes.
        public static void Load(object scene)
        {
            pending = null;
            Unload();
            level = scene is int index ? index : scenes.First(s => s.Value.Key == (string)scene).Key;
            levelName = scenes[level].Key;
            Debug.Log("[scene] " + levelName);
            scenes[level].Value();
        }

        public static IEnumerable<GameObject> Active()
        {
            return objects.Where(o => o.activeInHierarchy);
        }

        public static IEnumerable<T> Components<T>() where T : Component
        {
            return Active().SelectMany(o => o.components).OfType<T>();
        }

        // Holds a key down for the next frame.
        public static void Press(KeyCode key)
        {
            keys.Add(key);
        }

        // Runs the frames of that many seconds, unscaled, or until the game quits.
        public static void Run(float seconds)
        {
            for (int i = 0; i < Math.Round(seconds / step) && !quit; i++)
            {
                Frame();
            }
        }

        public static void Frame()
        {
            var scripts = objects.SelectMany(o => o.components).OfType<MonoBehaviour>().ToList();
            foreach (var s in scripts.Where(s => !s.awoken))
            {
                if (s.gameObject.activeInHierarchy)
                {
                    s.awoken = true;
                    Invoke(s, "Awake", null);
                }
            }
            foreach (var s in scripts.Where(s => !s.started))
            {
                if (Runs(s))
                {
                    s.started = true;
                    Invoke(s, "Start", null);
                }
            }
            Triggers();
            foreach (var s in scripts.Where(s => s.started))
            {
                if (Runs(s))
                {
                    Invoke(s, "Update", null);
                }
            }
            foreach (var r in routines.ToList())
            {
                if (!r.owner.gameObject.activeInHierarchy)
                {
                    routines.Remove(r);
                }
                else if (r.frame < frame && time >= r.until)
                {
                    routines.Remove(r);
                    Resume(r);
                }
            }
            foreach (var s in scripts.Where(s => s.started))
            {
                if (Runs(s))
                {
                    Invoke(s, "LateUpdate", null);
                }
            }
            time += Time.deltaTime;
            frame++;
            keys.Clear();
            // A scene loaded at the end of a frame runs its first frame at once, so that what a frame
            // leaves shown is never a scene that has not started.
            if (pending != null)
            {
                Load(pending);
                Frame();
            }
        }

        static bool Runs(MonoBehaviour s)
        {
            return s.enabled && s.gameObject.activeInHierarchy;
        }

        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator body)
        {
            Resume(new Routine { owner = owner, body = body });
        }

        // Runs a coroutine up to its next yield; WaitForSeconds counts scaled game time.
        static void Resume(Routine r)
        {
            if (r.body.MoveNext())
            {
                var wait = r.body.Current as WaitForSeconds;
                r.until = time + (wait != null ? wait.seconds : 0);
                r.frame = frame;
                routines.Add(r);
            }
        }

        // OnTriggerEnter and OnTriggerExit when two colliders, one of them a trigger, begin or end to overlap.
        static void Triggers()
        {
            var colliders = Components<Collider>().Where(c => c.enabled).ToList();
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider a = colliders[i], b = colliders[j];
                    if (a.gameObject != b.gameObject && (a.isTrigger || b.isTrigger)
                        && Vector3.Distance(a.transform.position, b.transform.position) < a.radius + b.radius)
                    {
                        now.Add((a, b));
                    }
                }
            }
            foreach (var p in now.Except(touching))
            {
                Send(p.Item1.gameObject, "OnTriggerEnter", new object[] { p.Item2 }, false);
                Send(p.Item2.gameObject, "OnTriggerEnter", new object[] { p.Item1 }, false);
            }
            foreach (var p in touching.Except(now))
            {
                if (p.Item1.gameObject.activeInHierarchy)
                {
                    Send(p.Item1.gameObject, "OnTriggerExit", new object[] { p.Item2 }, false);
                }
                if (p.Item2.gameObject.activeInHierarchy)
                {
                    Send(p.Item2.gameObject, "OnTriggerExit", new object[] { p.Item1 }, false);
                }
            }
            touching = now;
        }

        // Calls the method of that name on each script of the object that has it; a message that
        // nobody receives is logged. A script's exception is not swallowed.
        internal static void Send(GameObject target, string methodName, object[] args, bool logUnreceived)
        {
            bool received = false;
            foreach (var s in target.components.OfType<MonoBehaviour>().ToList())
            {
                received |= Invoke(s, methodName, args);
            }
            if (!received && logUnreceived)
            {
                Debug.Log("SendMessage " + methodName + " has no receiver!");
            }
        }

        static bool Invoke(MonoBehaviour s, string methodName, object[] args)
        {
            MethodInfo m = s.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (m == null)
            {
                return false;
            }
            m.Invoke(s, BindingFlags.DoNotWrapExceptions, null, m.GetParameters().Length == 0 ? null : args, null);
            return true;
        }
    }
}
