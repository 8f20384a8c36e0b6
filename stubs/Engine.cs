// Stand-in for Unity's player: the scene list, the frame loop with its messages found by name
// (Awake, Main, Start, FixedUpdate, Update, LateUpdate), and the Application, Time, Screen,
// Input and Camera members the game's scripts call. The host registers the scenes, sets the
// input and runs the frames.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        public static TextWriter Out = Console.Out;
        public static bool quit;
        internal static bool constructing;
        internal static int loadedLevel;
        internal static string pendingLevel;
        internal static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<(string name, Action build)> scenes = new List<(string, Action)>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        public static void AddScene(string name, Action build) => scenes.Add((name, build));

        public static void Reset()
        {
            foreach (var go in objects.ToList()) go.Remove();
            scenes.Clear();
            Physics.touching.Clear();
            Input.mousePosition = Vector3.zero;
            Input.held.Clear();
            pendingLevel = null;
            quit = false;
            Time.time = 0;
        }

        // A prefab is built like any object, then taken out of the scene: only its clones run.
        public static void Prefab(GameObject go)
        {
            foreach (var t in go.transform.Tree()) objects.Remove(t.gameObject);
        }

        public static void Load(string name)
        {
            int index = scenes.FindIndex(s => string.Equals(s.name, name, StringComparison.OrdinalIgnoreCase));
            if (index < 0)
            {
                Out.WriteLine("Level '" + name + "' couldn't be loaded");
                return;
            }
            foreach (var go in objects.Where(go => !go.kept).ToList()) go.Remove();
            int kept = objects.Count;
            loadedLevel = index;
            scenes[index].build();
            Wake(objects.Skip(kept).ToList());
        }

        internal static void Wake(List<GameObject> made)
        {
            foreach (var message in new[] { "Awake", "Main" })
                foreach (var go in made)
                    foreach (var c in go.components.ToArray()) Send(c, message);
        }

        public static void Frame()
        {
            // FixedUpdate runs exactly once per frame here, before one physics step; Unity runs it
            // on its own fixed timestep, zero or more times per frame.
            Phase("FixedUpdate");
            Physics.Step();
            Phase("Update");
            Phase("LateUpdate");
            Time.time += Time.deltaTime;
            if (pendingLevel != null && !quit)
            {
                var name = pendingLevel;
                pendingLevel = null;
                Load(name);
            }
        }

        static void Phase(string message)
        {
            var live = objects.ToArray();
            foreach (var go in live)
                foreach (var c in go.components.ToArray())
                    if (!c.started)
                    {
                        c.started = true;
                        Send(c, "Start");
                    }
            foreach (var go in live)
                foreach (var c in go.components.ToArray()) Send(c, message);
        }

        internal static void Send(Component c, string message, object arg = null)
        {
            if (!(c is MonoBehaviour) || c.gameObject.destroyed || !c.gameObject.components.Contains(c)) return;
            var key = (c.GetType(), message);
            if (!methods.TryGetValue(key, out var method))
            {
                methods[key] = method = c.GetType().GetMethod(message, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
                // Like the engine, a message whose parameter is not the type it passes is ignored.
                var expected = arg is Collider ? typeof(Collider) : arg?.GetType();
                if (expected != null && method?.GetParameters().Length == 1 && method.GetParameters()[0].ParameterType != expected)
                {
                    Out.WriteLine("Script error: " + key.Item1.Name + "." + message + " has to take a " + expected.Name + "; the message is ignored");
                    methods[key] = method = null;
                }
            }
            if (method == null) return;
            try
            {
                method.Invoke(c, method.GetParameters().Length == 0 ? null : new[] { arg });
            }
            catch (TargetInvocationException e)
            {
                Report(e);
            }
        }

        // An exception thrown inside a script is printed, and the game goes on.
        internal static void Report(TargetInvocationException e) =>
            Out.WriteLine(e.InnerException.GetType().Name + ": " + e.InnerException.Message);
    }

    public static class Application
    {
        public static int loadedLevel => Engine.loadedLevel;
        public static void LoadLevel(string name) => Engine.pendingLevel = name;
        public static void Quit() => Engine.quit = true;
    }

    public static class Time
    {
        public static float time;
        /// <summary>
        /// Every frame here lasts exactly 0.02 seconds; in Unity deltaTime is the measured time of
        /// the last frame.
        /// </summary>
        public static float deltaTime => 0.02f;
    }

    // As in the engine, a script may not read the screen while it is being constructed.
    public static class Screen
    {
        /// <summary>
        /// The size is fixed at 1280 by 800 here; Unity reports the real screen or window.
        /// </summary>
        public static int width => Size("get_width", 1280);
        public static int height => Size("get_height", 800);

        static int Size(string getter, int value) => Engine.constructing
            ? throw new UnityException(getter + " is not allowed to be called from a MonoBehaviour constructor, call it in Awake or Start instead")
            : value;
    }

    public class UnityException : Exception
    {
        public UnityException(string message) : base(message) { }
    }

    public static class Input
    {
        public static Vector3 mousePosition;
        public static readonly HashSet<string> held = new HashSet<string>();
        public static bool GetMouseButton(int button) => held.Contains("mouse" + button);
        /// <summary>
        /// Any string counts as a button here; Unity looks the name up in its input settings and
        /// throws for one that is not set up.
        /// </summary>
        public static bool GetButton(string buttonName) => held.Contains(buttonName);
    }

    // A perspective camera with a vertical field of view of 60 degrees, looking along +z.
    public class Camera : Behaviour
    {
        public static Camera main => (Camera)GameObject.FindGameObjectsWithTag("MainCamera").FirstOrDefault()?.GetComponent(typeof(Camera));

        public Ray ScreenPointToRay(Vector3 position)
        {
            float perPixel = (float)Math.Tan(Math.PI / 6) / (Screen.height / 2f);
            return new Ray(transform.position, new Vector3((position.x - Screen.width / 2f) * perPixel,
                (position.y - Screen.height / 2f) * perPixel, 1));
        }
    }
}
