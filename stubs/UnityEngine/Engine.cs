// Stand-in for the Unity engine: runs the frames that Unity runs, for the example and the tests. Not Unity itself.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// One frame: pending Awake and Start calls, FixedUpdate, trigger checks, Update, coroutines,
    /// sound, then a pending level load. The host registers a builder for each scene by name.
    /// </summary>
    public static class Engine
    {
        public static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        public static List<GameObject> objects = new List<GameObject>();
        internal static string level;

        private class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator steps;
            public double resumeAt;
        }

        private static double clock;
        private static List<Routine> routines = new List<Routine>();
        private static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        // Prefabs live outside the scene: they get no messages and no tag finds them.
        public static GameObject Prefab(string name)
        {
            return new GameObject(name, false);
        }

        public static void Run(float seconds)
        {
            for (int n = Mathf.RoundToInt(seconds / Time.deltaTime); n > 0; n--)
            {
                Frame();
            }
        }

        public static void Frame()
        {
            clock += Time.deltaTime;

            foreach (MonoBehaviour script in Scripts().Where(s => !s.awoken))
            {
                script.awoken = Call(script, "Awake");
            }
            foreach (MonoBehaviour script in Scripts().Where(s => s.awoken && !s.started))
            {
                script.started = Call(script, "Start");
            }
            foreach (MonoBehaviour script in Scripts().Where(s => s.started))
            {
                Call(script, "FixedUpdate");
            }

            List<Collider> colliders = objects.Where(o => o.activeInHierarchy).SelectMany(o => o.GetComponents<Collider>()).ToList();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider a = colliders[i], b = colliders[j];
                    if ((a.transform.position - b.transform.position).magnitude > a.radius + b.radius)
                    {
                        touching.Remove((a, b));
                    }
                    else if (touching.Add((a, b)))
                    {
                        a.gameObject.SendMessage("OnTriggerEnter", b);
                        b.gameObject.SendMessage("OnTriggerEnter", a);
                    }
                }
            }

            foreach (MonoBehaviour script in Scripts().Where(s => s.started))
            {
                Call(script, "Update");
            }

            foreach (Routine routine in routines.ToList())
            {
                if (!routine.owner || !routine.owner.gameObject.activeInHierarchy)
                {
                    routines.Remove(routine);
                }
                else if (routine.resumeAt <= clock + 0.0001)
                {
                    Step(routine);
                }
            }

            foreach (AudioSource source in objects.SelectMany(o => o.GetComponents<AudioSource>()))
            {
                source.Advance(Time.deltaTime);
            }
            Input.before = new HashSet<KeyCode>(Input.held);

            if (level != null)
            {
                // Every live object not kept by DontDestroyOnLoad goes, then the new scene is built.
                foreach (GameObject o in objects.Where(o => !objects.Any(k => k.kept && o.transform.IsChildOf(k.transform))).ToList())
                {
                    Object.Destroy(o);
                }
                Application.loadedLevelName = level;
                level = null;
                scenes[Application.loadedLevelName]();
            }
        }

        /// <summary>
        /// Clears every object, kept ones too, to start afresh.
        /// </summary>
        public static void Reset()
        {
            foreach (GameObject o in objects.ToList())
            {
                Object.Destroy(o);
            }
            routines.Clear();
            touching.Clear();
            Input.held.Clear();
            level = null;
        }

        // Runs the coroutine up to its first yield, as Unity does.
        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator steps)
        {
            Routine routine = new Routine { owner = owner, steps = steps };
            routines.Add(routine);
            Step(routine);
        }

        private static void Step(Routine routine)
        {
            if (routine.steps.MoveNext())
            {
                WaitForSeconds wait = routine.steps.Current as WaitForSeconds;
                routine.resumeAt = clock + (wait == null ? 0.0f : wait.seconds);
            }
            else
            {
                routines.Remove(routine);
            }
        }

        // A destroyed or inactive object gets no messages; true when the script could take it.
        internal static bool Call(MonoBehaviour script, string message, object value = null)
        {
            if (!script || !script.gameObject.activeInHierarchy)
            {
                return false;
            }
            MethodInfo method = script.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (method != null)
            {
                method.Invoke(script, BindingFlags.DoNotWrapExceptions, null, method.GetParameters().Length == 0 ? null : new[] { value }, null);
            }
            return true;
        }

        internal static List<GameObject> Family(GameObject root)
        {
            return objects.Where(o => o.transform.IsChildOf(root.transform)).Append(root).Distinct().ToList();
        }

        private static List<MonoBehaviour> Scripts()
        {
            return objects.SelectMany(o => o.GetComponents<MonoBehaviour>()).ToList();
        }
    }
}
