// Stand-in for the engine's player loop and its Time, Input, Screen and Application (not the
// engine). Frames keeps the scene and runs it one frame at a time; a frame lasts 0.02 s, never the
// wall clock, so runs repeat exactly. Input answers what a host sets; Application records requests.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// The scene and its frame loop.
    /// </summary>
    public static class Frames
    {
        public const float FrameTime = 0.02f;

        private static readonly List<GameObject> objects = new List<GameObject>();
        private static readonly List<Component> components = new List<Component>();
        private static readonly HashSet<Component> started = new HashSet<Component>();
        private static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
        private static double time;
        private static double fixedTime;

        internal static List<GameObject> Objects { get { return objects; } }

        internal static void Add(GameObject o)
        {
            objects.Add(o);
        }

        internal static void Add(Component c)
        {
            components.Add(c);
        }

        /// <summary>
        /// Runs one frame: Start for new behaviours, a FixedUpdate and physics step per 0.02 s of
        /// scaled time, then Update, LateUpdate and OnGUI.
        /// </summary>
        public static void Step()
        {
            Input.BeginFrame();
            Component[] now = components.ToArray();
            foreach (Component c in now)
            {
                if (IsEnabled(c) && started.Add(c))
                {
                    Send(c, "Start");
                }
            }
            Time.realtimeSinceStartup += FrameTime;
            time += FrameTime * Time.timeScale;
            while (fixedTime + Time.fixedDeltaTime <= time + 1e-7)
            {
                fixedTime += Time.fixedDeltaTime;
                Time.time = (float)fixedTime;
                Time.deltaTime = Time.fixedDeltaTime;
                SendAll(now, "FixedUpdate");
                foreach (Component c in now)
                {
                    (c as Rigidbody)?.Step(Time.fixedDeltaTime);
                }
            }
            Time.time = (float)time;
            Time.deltaTime = FrameTime * Time.timeScale;
            SendAll(now, "Update");
            SendAll(now, "LateUpdate");
            GUI.BeginPass();
            SendAll(now, "OnGUI");
            GUI.EndPass();
        }

        /// <summary>
        /// Ends the scene: OnDestroy on every behaviour, then an empty scene with time, input, GUI
        /// and requests reset.
        /// </summary>
        public static void Clear()
        {
            foreach (Component c in components.ToArray())
            {
                Send(c, "OnDestroy");
            }
            objects.Clear();
            components.Clear();
            started.Clear();
            time = 0;
            fixedTime = 0;
            Time.Reset();
            Input.Reset();
            GUI.Reset();
            Application.Reset();
        }

        private static bool IsEnabled(Component c)
        {
            return c is MonoBehaviour b && b.enabled;
        }

        private static void SendAll(Component[] now, string message)
        {
            foreach (Component c in now)
            {
                if (IsEnabled(c) && started.Contains(c))
                {
                    Send(c, message);
                }
            }
        }

        private static void Send(Component c, string message)
        {
            Type type = c.GetType();
            if (!messages.TryGetValue((type, message), out MethodInfo method))
            {
                method = type.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
                messages[(type, message)] = method;
            }
            if (method != null)
            {
                try
                {
                    method.Invoke(c, null);
                }
                catch (TargetInvocationException e)
                {
                    System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                }
            }
        }
    }

    /// <summary>
    /// Frame timing; inside FixedUpdate, time and deltaTime are the fixed step's.
    /// </summary>
    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float timeScale { get; set; } = 1;
        public static float realtimeSinceStartup { get; internal set; }

        internal static void Reset()
        {
            time = 0;
            deltaTime = 0;
            fixedDeltaTime = 0.02f;
            timeScale = 1;
            realtimeSinceStartup = 0;
        }
    }

    /// <summary>
    /// Keys and axes as a host sets them; keys are named as the engine names them ("escape",
    /// "left shift").
    /// </summary>
    public static class Input
    {
        private static readonly HashSet<string> held = new HashSet<string>();
        private static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        private static HashSet<string> releasing = new HashSet<string>();
        private static HashSet<string> released = new HashSet<string>();

        public static bool GetKey(string name)
        {
            return held.Contains(name);
        }

        public static bool GetKeyUp(string name)
        {
            return released.Contains(name);
        }

        public static float GetAxis(string axisName)
        {
            return axes.TryGetValue(axisName, out float value) ? value : 0;
        }

        /// <summary>
        /// Host side: holds a key down, or lets it go so that it reads as released next frame.
        /// </summary>
        public static void SetKey(string name, bool down)
        {
            if (down)
            {
                held.Add(name);
            }
            else
            {
                held.Remove(name);
                releasing.Add(name);
            }
        }

        /// <summary>
        /// Host side: sets an axis until it is set again.
        /// </summary>
        public static void SetAxis(string axisName, float value)
        {
            axes[axisName] = value;
        }

        internal static void BeginFrame()
        {
            released = releasing;
            releasing = new HashSet<string>();
        }

        internal static void Reset()
        {
            held.Clear();
            axes.Clear();
            releasing.Clear();
            released.Clear();
        }
    }

    /// <summary>
    /// A fixed 1024 x 768 screen. Like the engine, it may not be read while a component is being
    /// constructed.
    /// </summary>
    public static class Screen
    {
        internal static bool Constructing;

        public static int width { get { return Read(1024); } }
        public static int height { get { return Read(768); } }

        private static int Read(int size)
        {
            if (Constructing)
                throw new InvalidOperationException("Screen may not be read in a MonoBehaviour constructor; read it in Awake or Start.");
            return size;
        }
    }

    /// <summary>
    /// Records a level load or quit request for the host to act on.
    /// </summary>
    public static class Application
    {
        /// <summary>
        /// The level index last asked for, or -1.
        /// </summary>
        public static int RequestedLevel { get; private set; } = -1;
        public static bool QuitRequested { get; private set; }

        public static void LoadLevel(int index)
        {
            RequestedLevel = index;
        }

        public static void Quit()
        {
            QuitRequested = true;
        }

        internal static void Reset()
        {
            RequestedLevel = -1;
            QuitRequested = false;
        }
    }
}
