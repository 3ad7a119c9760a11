// Stand-in for the engine's player loop (UnityEngine): frames, coroutines, Invoke, destroys, scene
// reload and quit, with Time, Application, Input, PlayerPrefs, Debug and Screen. The host registers
// its scene builder, sets input and steps frames through Engine; nothing is rendered.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        public const float FrameTime = 1 / 60f;
        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<MonoBehaviour> scripts = new List<MonoBehaviour>();
        internal static List<Coroutine> coroutines = new List<Coroutine>();
        internal static List<Invocation> invokes = new List<Invocation>();
        internal static List<KeyValuePair<Object, double>> destroyQueue = new List<KeyValuePair<Object, double>>();
        internal static double time;
        internal static int frameCount;
        static Action levelBuilder;
        static bool levelPending;
        static bool mouseHeld;

        internal class Invocation
        {
            internal MonoBehaviour owner;
            internal string method;
            internal double due;
            internal float repeat;
        }

        public static bool HasQuit { get; internal set; }

        /// <summary>Registers the builder of level 0 and builds it; LoadLevel(0) builds it again.</summary>
        public static void LoadScene(Action builder)
        {
            levelBuilder = builder;
            HasQuit = false;
            BuildLevel();
        }

        /// <summary>OnDisable on every live script, then the scene is dropped and built again; static fields stay.</summary>
        static void BuildLevel()
        {
            ForEachLive("OnDisable");
            DropScene();
            levelBuilder();
        }

        /// <summary>Sets the mouse for the next frame; pressing and releasing are worked out from the last call.</summary>
        public static void SetMouse(Vector3 position, bool held)
        {
            Input.mousePosition = position;
            Input.mouseDown = held && !mouseHeld;
            Input.mouseUp = !held && mouseHeld;
            mouseHeld = Input.mouseHeld = held;
        }

        /// <summary>Holds a key down for the next frame.</summary>
        public static void PressKey(KeyCode key)
        {
            Input.keys.Add(key);
        }

        /// <summary>Runs one frame: wake and start, Update, coroutines, Invokes, physics, end of frame, destroys, level load.</summary>
        public static void Frame()
        {
            frameCount++;
            // Each frame advances a fixed 1/60 s times timeScale, unlike Unity, where deltaTime is
            // the measured time of the last frame.
            Time.deltaTime = FrameTime * Time.timeScale;
            time += Time.deltaTime;
            foreach (MonoBehaviour script in scripts.ToArray())
            {
                // Awake and OnEnable wait for the next Frame here, unlike Unity, which calls them
                // inside Instantiate or AddComponent on an active object.
                if (!script.awoken && Live(script))
                {
                    script.awoken = true;
                    Send(script, "Awake");
                    if (script.enabled)
                    {
                        Send(script, "OnEnable");
                    }
                }
            }
            foreach (MonoBehaviour script in scripts.ToArray())
            {
                if (!script.started && script.awoken && script.enabled && Live(script))
                {
                    script.started = true;
                    Send(script, "Start");
                }
            }
            foreach (MonoBehaviour script in scripts.ToArray())
            {
                if (script.started && script.enabled && Live(script))
                {
                    Send(script, "Update");
                }
            }
            RunCoroutines(false);
            foreach (Invocation invocation in invokes.ToArray())
            {
                if (invocation.due <= time && invokes.Contains(invocation))
                {
                    if (invocation.repeat > 0)
                    {
                        invocation.due += invocation.repeat;
                    }
                    else
                    {
                        invokes.Remove(invocation);
                    }
                    Send(invocation.owner, invocation.method);
                }
            }
            // Physics steps once per frame by deltaTime and no FixedUpdate is ever sent, unlike
            // Unity, which calls FixedUpdate and steps physics on a fixed timestep.
            Physics2D.Simulate(Time.deltaTime);
            RunCoroutines(true);
            foreach (var due in destroyQueue.FindAll(d => d.Value <= time))
            {
                destroyQueue.Remove(due);
                DestroyNow(due.Key);
            }
            Input.mouseDown = Input.mouseUp = false;
            Input.keys.Clear();
            if (levelPending)
            {
                levelPending = false;
                BuildLevel();
            }
        }

        /// <summary>Runs frames for that much unscaled time.</summary>
        public static void Run(float seconds)
        {
            for (int i = 0; i < Math.Round(seconds / FrameTime) && !HasQuit; i++)
            {
                Frame();
            }
        }

        static bool Live(MonoBehaviour script)
        {
            return !script.destroyed && script.gameObject.activeInHierarchy;
        }

        internal static void Send(Component target, string method, params object[] args)
        {
            for (Type type = target.GetType(); type != typeof(MonoBehaviour) && type != null; type = type.BaseType)
            {
                MethodInfo info = type.GetMethod(method, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly);
                if (info != null && info.GetParameters().Length == args.Length)
                {
                    try
                    {
                        info.Invoke(target, args);
                    }
                    catch (TargetInvocationException e)
                    {
                        Debug.LogError(e.InnerException);
                    }
                    return;
                }
            }
        }

        internal static void SendToObject(GameObject target, string method, object arg)
        {
            foreach (Component component in target.components.ToArray())
            {
                if (component is MonoBehaviour)
                {
                    Send(component, method, arg);
                }
            }
        }

        static void ForEachLive(string method)
        {
            foreach (MonoBehaviour script in scripts.ToArray())
            {
                if (script.awoken && script.enabled && Live(script))
                {
                    Send(script, method);
                }
            }
        }

        internal static void Advance(Coroutine coroutine)
        {
            bool more = false;
            try
            {
                more = coroutine.routine.MoveNext();
            }
            catch (Exception e)
            {
                Debug.LogError(e);
            }
            if (!more || coroutine.stopped)
            {
                coroutine.stopped = true;
                coroutines.Remove(coroutine);
                return;
            }
            coroutine.wait = coroutine.routine.Current;
            coroutine.frame = frameCount;
            WaitForSeconds delay = coroutine.wait as WaitForSeconds;
            if (delay != null)
            {
                coroutine.resumeAt = time + delay.seconds;
            }
        }

        static void RunCoroutines(bool endOfFrame)
        {
            foreach (Coroutine coroutine in coroutines.ToArray())
            {
                if (coroutine.stopped)
                {
                    continue;
                }
                bool due = coroutine.wait is WaitForEndOfFrame ? endOfFrame
                    : coroutine.wait is WaitForSeconds ? !endOfFrame && coroutine.resumeAt <= time
                    : !endOfFrame && coroutine.frame < frameCount;
                if (due)
                {
                    Advance(coroutine);
                }
            }
        }

        internal static void StopCoroutines(Predicate<Coroutine> match)
        {
            foreach (Coroutine coroutine in coroutines.FindAll(match))
            {
                coroutine.stopped = true;
            }
            coroutines.RemoveAll(match);
        }

        /// <summary>Calls OnEnable or OnDisable below obj, and stops the coroutines of what goes inactive.</summary>
        internal static void ActiveChanged(GameObject obj, bool active)
        {
            foreach (Component component in obj.components.ToArray())
            {
                MonoBehaviour script = component as MonoBehaviour;
                if (script != null && script.awoken && script.enabled)
                {
                    Send(script, active ? "OnEnable" : "OnDisable");
                }
                if (script != null && !active)
                {
                    StopCoroutines(c => ReferenceEquals(c.owner, script));
                }
            }
            foreach (Transform child in obj.transform.children.ToArray())
            {
                if (child.gameObject.active)
                {
                    ActiveChanged(child.gameObject, active);
                }
            }
        }

        static void DestroyNow(Object obj)
        {
            GameObject gameObject = obj as GameObject;
            if (gameObject == null)
            {
                // Destroying a component does nothing here, unlike Unity, which removes that
                // component; only GameObjects are destroyed.
                return;
            }
            gameObject.transform.parent = null;
            MarkDestroyed(gameObject);
        }

        static void MarkDestroyed(GameObject obj)
        {
            obj.destroyed = true;
            objects.Remove(obj);
            foreach (Component component in obj.components)
            {
                component.destroyed = true;
                MonoBehaviour script = component as MonoBehaviour;
                if (script != null)
                {
                    scripts.Remove(script);
                    StopCoroutines(c => ReferenceEquals(c.owner, script));
                    invokes.RemoveAll(i => ReferenceEquals(i.owner, script));
                }
            }
            foreach (Transform child in obj.transform.children)
            {
                MarkDestroyed(child.gameObject);
            }
        }

        static void DropScene()
        {
            foreach (GameObject obj in objects.ToArray())
            {
                obj.destroyed = true;
                foreach (Component component in obj.components)
                {
                    component.destroyed = true;
                }
            }
            objects.Clear();
            scripts.Clear();
            coroutines.Clear();
            invokes.Clear();
            destroyQueue.Clear();
            Physics2D.contacts.Clear();
        }

        internal static void RequestLevel() { levelPending = true; }

        internal static void Quit()
        {
            ForEachLive("OnApplicationQuit");
            PlayerPrefs.Save();
            // Quit only sets HasQuit, unlike Unity, where the player exits; the host checks it to
            // stop.
            HasQuit = true;
        }
    }

    public static class Time
    {
        public static float timeScale = 1;
        public static float deltaTime { get; internal set; }
    }

    /// <summary>
    /// LoadLevel ignores its index and always rebuilds level 0 at the end of the frame, unlike
    /// Unity, which loads the scene with that build index.
    /// </summary>
    public static class Application
    {
        public static int targetFrameRate;

        /// <summary>Drops the scene and builds it again at the end of the frame; static fields stay.</summary>
        public static void LoadLevel(int index) { Engine.RequestLevel(); }
        /// <summary>Calls OnApplicationQuit on every live script, writes PlayerPrefs and stops the loop.</summary>
        public static void Quit() { Engine.Quit(); }
        /// <summary>
        /// Prints the URL instead of opening it as Unity does.
        /// </summary>
        public static void OpenURL(string url) { Console.WriteLine("[open] " + url); }
    }

    public static class Input
    {
        internal static bool mouseDown, mouseHeld, mouseUp;
        internal static HashSet<KeyCode> keys = new HashSet<KeyCode>();

        public static Vector3 mousePosition { get; internal set; }
        /// <summary>
        /// Only button 0 is ever pressed here, unlike Unity, which reports the right and middle
        /// buttons too.
        /// </summary>
        public static bool GetMouseButtonDown(int button) { return button == 0 && mouseDown; }
        public static bool GetMouseButton(int button) { return button == 0 && mouseHeld; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && mouseUp; }
        public static bool GetKeyDown(KeyCode key) { return keys.Contains(key); }
        /// <summary>
        /// GetKey is true only on the frame a key is pressed, the same as GetKeyDown, unlike Unity,
        /// where it stays true while the key is held.
        /// </summary>
        public static bool GetKey(KeyCode key) { return keys.Contains(key); }
    }

    public enum KeyCode
    {
        /// <summary>
        /// Only Escape and R exist here, unlike Unity's full set, so the host's key command rejects
        /// any other name.
        /// </summary>
        Escape,
        R
    }

    /// <summary>Ints and floats kept in a file that the host names; written on Quit.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, object> values = new Dictionary<string, object>();
        static string path;

        /// <summary>For the host: the file to read now and write on Quit.</summary>
        public static void Open(string file)
        {
            path = file;
            values.Clear();
            if (!File.Exists(file))
            {
                return;
            }
            foreach (string line in File.ReadAllLines(file))
            {
                string[] parts = line.Split('\t');
                if (parts[1] == "int")
                {
                    values[parts[0]] = int.Parse(parts[2], CultureInfo.InvariantCulture);
                }
                else
                {
                    values[parts[0]] = float.Parse(parts[2], CultureInfo.InvariantCulture);
                }
            }
        }

        public static void Save()
        {
            if (path == null)
            {
                return;
            }
            var lines = new List<string>();
            foreach (var pair in values)
            {
                string text = pair.Value is int ? "int\t" + ((int)pair.Value).ToString(CultureInfo.InvariantCulture) : "float\t" + ((float)pair.Value).ToString("R", CultureInfo.InvariantCulture);
                lines.Add(pair.Key + "\t" + text);
            }
            File.WriteAllLines(path, lines);
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            object value;
            return values.TryGetValue(key, out value) && value is int ? (int)value : defaultValue;
        }

        public static float GetFloat(string key, float defaultValue = 0)
        {
            object value;
            return values.TryGetValue(key, out value) && value is float ? (float)value : defaultValue;
        }

        public static void SetInt(string key, int value) { values[key] = value; }
        public static void SetFloat(string key, float value) { values[key] = value; }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.Error.WriteLine(message); }
        public static void LogError(object message) { Console.Error.WriteLine("error: " + message); }
    }

    public static class Screen
    {
        public static int sleepTimeout;
        /// <summary>
        /// The screen size is fixed here, unlike Unity, where it is the real window's.
        /// </summary>
        public static int width = 1080;
        public static int height = 1920;
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
    }
}
