// Plain stand-in of Unity's player loop, scenes, input and prefs for this game's code; not Unity.
// Host is the host program's side of it: it registers the build's scenes, runs frames and feeds input.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UnityEngine
{
    public static class Host
    {
        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<Object> destroying = new List<Object>();
        internal static List<Routine> routines = new List<Routine>();
        internal static List<(MonoBehaviour owner, string method, double due)> invokes = new List<(MonoBehaviour, string, double)>();
        internal static HashSet<string> held = new HashSet<string>(), down = new HashSet<string>();
        internal static Dictionary<string, float> axes = new Dictionary<string, float>();
        internal static double scaledTime;
        static readonly List<(string name, Action make)> scenes = new List<(string, Action)>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static List<(Collider2D, Collider2D)> touching = new List<(Collider2D, Collider2D)>();
        static int frame, pendingLoad = -1;
        static bool loading;

        public static float time;               // unscaled seconds of the frames run
        public static bool quit;                // set by Application.Quit
        public static Action<int, string> loaded;

        public static void AddScene(string name, Action make) => scenes.Add((name, make));

        // Forgets every object, scene, key and pref: a new start.
        public static void Reset()
        {
            foreach (GameObject g in objects.ToList())
                Kill(g);
            scenes.Clear();
            destroying.Clear();
            routines.Clear();
            invokes.Clear();
            held.Clear();
            down.Clear();
            axes.Clear();
            touching.Clear();
            PlayerPrefs.floats.Clear();
            EventSystem.current = null;
            Application.platform = RuntimePlatform.LinuxPlayer;
            Time.timeScale = 1;
            time = 0;
            scaledTime = 0;
            quit = false;
            pendingLoad = -1;
        }

        // Loads a scene now: every object not kept is destroyed, the scene's objects are made, then woken.
        public static void Load(int index)
        {
            pendingLoad = -1;
            foreach (GameObject g in objects.Where(g => g.transform.parent == null && !g.kept).ToList())
                Kill(g);
            Application.loadedLevel = index;
            loading = true;
            scenes[index].make();
            loading = false;
            loaded?.Invoke(index, scenes[index].name);
            foreach (GameObject g in objects.Where(g => g.transform.parent == null).ToList())
                Wake(g);
        }

        public static void Frame()
        {
            frame++;
            time += 0.02f;
            scaledTime += Time.deltaTime;
            // While a request is in flight a frame takes its real time, so the network keeps pace with the game.
            if (WWW.pending > 0)
                Thread.Sleep(20);
            // FixedUpdate runs exactly once per frame in this stub, even at timeScale 0. Unity may
            // run it zero or several times a frame and skips it while time is stopped.
            foreach (Behaviour b in Live())
                if (b.started && Alive(b))
                    Send(b, "FixedUpdate");
            Physics();
            Resume(true);
            List<Behaviour> live = Live();
            foreach (Behaviour b in live)
                if (!b.started && Alive(b))
                {
                    b.started = true;
                    Send(b, "Start");
                }
            foreach (Behaviour b in live)
                if (b.started && Alive(b))
                    Send(b, "Update");
            Resume(false);
            foreach (var i in invokes.Where(i => i.due <= scaledTime + 1e-6).ToList())
            {
                invokes.Remove(i);
                if (i.owner != null)
                    Send(i.owner, i.method);
            }
            foreach (Object o in destroying.ToList())
                Kill(o);
            destroying.Clear();
            down.Clear();
            if (pendingLoad >= 0)
                Load(pendingLoad);
        }

        public static void Run(float seconds)
        {
            for (float end = time + seconds - 0.001f; time < end && !quit;)
                Frame();
        }

        public static void SetKey(string key, bool isHeld)
        {
            if (isHeld && held.Add(key))
                down.Add(key);
            if (!isHeld)
                held.Remove(key);
        }

        public static void SetAxis(string axis, float value) => axes[axis] = value;

        // Clicks the active button of that name; only while an EventSystem's object is active.
        public static bool Click(string name)
        {
            Button button = Object.FindObjectsOfType<Button>().FirstOrDefault(b => b.name == name);
            if (button == null || EventSystem.current == null || !EventSystem.current.gameObject.activeInHierarchy)
                return false;
            EventSystem.current.SetSelectedGameObject(button.gameObject);
            try
            {
                button.onClick.Invoke();
            }
            catch (Exception e)
            {
                Report(e);
            }
            return true;
        }

        // Once the state has played for seconds, the method is called on the animator's object.
        public static void AnimationEvent(Animator animator, string state, float seconds, string method) => animator.events[state] = (seconds, method);

        // A prefab is an asset: kept across loads, never updated or found.
        public static GameObject MakePrefab(GameObject g)
        {
            List<GameObject> tree = g.Tree().ToList();
            objects.RemoveAll(tree.Contains);
            return g;
        }

        internal static IEnumerable<GameObject> Active() => objects.Where(g => g.activeInHierarchy);
        internal static string SceneName(int index) => scenes[index].name;
        internal static int SceneCount => scenes.Count;

        internal static void LoadAtEndOfFrame(int index)
        {
            if (index < 0 || index >= scenes.Count)
                Debug.LogError("no scene " + index + " in the build");
            else
                pendingLoad = index;
        }

        internal static int SceneIndex(string name) => scenes.FindIndex(s => s.name == name);

        static List<Behaviour> Live() => Active().SelectMany(g => g.components).OfType<Behaviour>().Where(b => b.awoken).ToList();
        static bool Alive(Behaviour b) => !b.destroyed && b.enabled && b.gameObject.activeInHierarchy;

        // Awake for each component not yet woken, on active objects in the scene.
        internal static void Wake(GameObject root)
        {
            if (loading || !objects.Contains(root))
                return;
            foreach (GameObject g in root.Tree().ToList())
                foreach (Component c in g.components.ToList())
                    if (!c.awoken && g.activeInHierarchy)
                    {
                        c.awoken = true;
                        Send(c, "Awake");
                    }
        }

        internal static GameObject Copy(GameObject original, Transform parent)
        {
            GameObject g = new GameObject(parent == null ? original.name + "(Clone)" : original.name) { tag = original.tag };
            g.SetActive(parent == null || original.activeSelf);
            g.transform.parent = parent;
            g.transform.localPosition = original.transform.localPosition;
            g.transform.localRotation = original.transform.localRotation;
            g.transform.localScale = original.transform.localScale;
            foreach (Component c in original.components.Where(c => !(c is Transform)))
            {
                Component k = (Component)c.Clone();
                k.gameObject = g;
                k.awoken = k.started = false;
                g.components.Add(k);
            }
            foreach (Transform child in original.transform.children)
                Copy(child.gameObject, g.transform);
            if (parent == null)
                Wake(g);
            return g;
        }

        static void Kill(Object o)
        {
            if (o.destroyed)
                return;
            if (o is GameObject g)
            {
                foreach (Transform t in g.transform.children.ToList())
                    Kill(t.gameObject);
                g.transform.parent = null;
                objects.Remove(g);
                foreach (Component c in g.components)
                    c.destroyed = true;
            }
            else
                ((Component)o).gameObject.components.Remove((Component)o);
            o.destroyed = true;
        }

        // Calls the message on the most derived declaration of that name; an IEnumerator runs as a coroutine.
        internal static void Send(Component c, string method, object arg = null)
        {
            Type type = c.GetType();
            if (!methods.TryGetValue((type, method), out MethodInfo m))
            {
                for (Type t = type; m == null && t != null; t = t.BaseType)
                    m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).FirstOrDefault(x => x.Name == method);
                methods[(type, method)] = m;
            }
            if (m == null)
                return;
            try
            {
                object result = m.Invoke(c, m.GetParameters().Length == 0 ? null : new[] { arg });
                if (result is IEnumerator routine)
                    StartRoutine((MonoBehaviour)c, routine);
            }
            catch (TargetInvocationException e)
            {
                Report(e.InnerException);
            }
        }

        internal static void SendAll(GameObject g, string method, object arg = null)
        {
            foreach (Component c in g.components.ToList())
                Send(c, method, arg);
        }

        // An exception is printed and the game goes on.
        static void Report(Exception e) => Console.WriteLine(e.GetType().Name + ": " + e.Message);

        internal static void StartRoutine(MonoBehaviour owner, IEnumerator body)
        {
            Routine r = new Routine { owner = owner, body = body };
            routines.Add(r);
            Step(r);
        }

        static void Step(Routine r)
        {
            r.frame = frame;
            try
            {
                if (r.body.MoveNext())
                {
                    r.wait = r.body.Current;
                    if (r.wait is WaitForSeconds w)
                        r.until = scaledTime + w.seconds;
                    return;
                }
            }
            catch (Exception e)
            {
                Report(e);
            }
            routines.Remove(r);
        }

        static void Resume(bool fixedStep)
        {
            foreach (Routine r in routines.ToList())
            {
                // A coroutine here is dropped only when its owner compares equal to null, so one
                // on a deactivated object keeps running; Unity stops the coroutines of an object
                // that is deactivated.
                if (r.owner == null)
                {
                    routines.Remove(r);     // coroutines end with their object
                    continue;
                }
                bool ready = r.wait switch
                {
                    WaitForFixedUpdate _ => fixedStep,
                    WaitForSeconds _ => !fixedStep && scaledTime >= r.until - 1e-6,
                    WWW www => !fixedStep && www.isDone,
                    _ => !fixedStep
                };
                if (ready && r.frame < frame && routines.Contains(r))
                    Step(r);
            }
        }

        // Bodies move by their velocity; colliders are boxes, and a first overlap with a dynamic body is a collision.
        static void Physics()
        {
            // Contacts are only reported in this stub: bodies keep their velocity and pass through
            // each other, whereas Unity's solver pushes them apart and changes their velocities.
            foreach (Rigidbody2D r in Object.FindObjectsOfType<Rigidbody2D>())
                if (r.bodyType != RigidbodyType2D.Static && r.velocity != Vector2.zero)
                    r.transform.position += (Vector3)(r.velocity * Time.deltaTime);
            Collider2D[] colliders = Object.FindObjectsOfType<Collider2D>().Where(Solid).ToArray();
            Rigidbody2D[] bodies = colliders.Select(c => c.body).ToArray();
            var now = new List<(Collider2D, Collider2D)>();
            for (int i = 0; i < colliders.Length; i++)
                for (int j = i + 1; j < colliders.Length; j++)
                {
                    Rigidbody2D ra = bodies[i], rb = bodies[j];
                    if ((ra == null || ra != rb) && (Dynamic(ra) || Dynamic(rb)) && colliders[i].Overlaps(colliders[j]))
                        now.Add((colliders[i], colliders[j]));
                }
            List<(Collider2D, Collider2D)> before = touching;
            touching = now;
            foreach (var (a, b) in now.Where(p => !before.Contains(p)))
                if (Solid(a) && Solid(b))
                {
                    Hit(a, b);
                    Hit(b, a);
                }
        }

        static bool Solid(Collider2D c) => c.enabled && !c.isTrigger && c.gameObject.activeInHierarchy;
        static bool Dynamic(Rigidbody2D r) => r != null && r.bodyType == RigidbodyType2D.Dynamic;

        static void Hit(Collider2D a, Collider2D b)
        {
            Collision2D collision = new Collision2D { gameObject = b.gameObject };
            SendAll(a.gameObject, "OnCollisionEnter2D", collision);
            Rigidbody2D r = a.body;
            if (r != null && r.gameObject != a.gameObject)
                SendAll(r.gameObject, "OnCollisionEnter2D", collision);
        }
    }

    internal class Routine
    {
        public MonoBehaviour owner;
        public IEnumerator body;
        public object wait;
        public int frame;
        public double until;
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class WaitForFixedUpdate { }

    public static class Time
    {
        public static float timeScale = 1;
        /// <summary>
        /// deltaTime is fixed at 0.02 s times timeScale in Update and FixedUpdate alike. Unity
        /// measures each frame and uses a separate fixed step.
        /// </summary>
        public static float deltaTime => 0.02f * timeScale;
    }

    /// <summary>
    /// Only these four keys exist in this stub, and each is named by its lower-cased enum name, so
    /// KeyCode.Space is "space".
    /// </summary>
    public enum KeyCode { Space, Z, Escape, Backspace }

    // Keys by KeyCode or by name ("space"); the host sets them.
    public static class Input
    {
        public static bool GetKey(KeyCode key) => Host.held.Contains(key.ToString().ToLowerInvariant());
        public static bool GetKeyDown(KeyCode key) => GetKeyDown(key.ToString().ToLowerInvariant());
        public static bool GetKeyDown(string name) => Host.down.Contains(name);
        public static float GetAxis(string axisName) => Host.axes.TryGetValue(axisName, out float v) ? v : 0;
    }

    public enum RuntimePlatform { LinuxPlayer, WebGLPlayer }

    public static class Application
    {
        public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;
        public static int loadedLevel { get; internal set; }
        public static string loadedLevelName => Host.SceneName(loadedLevel);
        public static void LoadLevel(string name) => SceneManagement.SceneManager.LoadScene(name);
        /// <summary>
        /// Quit only raises a flag that the host loop reads; Unity closes the player.
        /// </summary>
        public static void Quit() => Host.quit = true;
    }

    /// <summary>
    /// This stub keeps only floats, in memory, lost when the process ends; Unity also stores ints
    /// and strings and writes them to disk.
    /// </summary>
    public static class PlayerPrefs
    {
        internal static Dictionary<string, float> floats = new Dictionary<string, float>();
        public static bool HasKey(string key) => floats.ContainsKey(key);
        public static float GetFloat(string key, float defaultValue = 0) => floats.TryGetValue(key, out float v) ? v : defaultValue;
        public static void SetFloat(string key, float value) => floats[key] = value;
        public static void DeleteKey(string key) => floats.Remove(key);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogError(object message) => Console.WriteLine("Error: " + message);
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();
        public static int Range(int min, int max) => random.Next(min, max);
        /// <summary>
        /// The float Range in this stub never returns max, whereas Unity's float Range includes it.
        /// </summary>
        public static float Range(float min, float max) => min + (float)random.NextDouble() * (max - min);
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static int sceneCountInBuildSettings => Host.SceneCount;
        public static void LoadScene(int sceneBuildIndex) => Host.LoadAtEndOfFrame(sceneBuildIndex);
        public static void LoadScene(string sceneName) => Host.LoadAtEndOfFrame(Host.SceneIndex(sceneName));
    }
}
