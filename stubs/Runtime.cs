// Plain stand-in for the Unity engine: the player loop (Engine, the host's entry points), lifecycle
// messages by reflection, Time, Random, Application, Debug, Input and Screen.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>Host API (not Unity's): runs frames and sends application events.</summary>
    public static class Engine
    {
        /// <summary>
        /// Every frame lasts exactly this long and the fixed step uses the same value, so at
        /// timeScale 1 each frame runs one FixedUpdate; Unity measures real frame time and steps
        /// FixedUpdate by Time.fixedDeltaTime, 0.02 by default.
        /// </summary>
        public const float FrameTime = 1f / 30f;

        private static readonly List<GameObject> s_Objects = new List<GameObject>();
        private static readonly List<Behaviour> s_Behaviours = new List<Behaviour>();
        internal static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
        private static readonly List<(Object obj, double at)> s_PendingDestroy = new List<(Object, double)>();
        private static readonly Dictionary<Type, Messages> s_Messages = new Dictionary<Type, Messages>();
        private static double s_FixedAccumulator;

        /// <summary>Set by Application.Quit().</summary>
        public static bool QuitRequested { get; internal set; }

        /// <summary>One frame: Start, FixedUpdate, Update, coroutines, LateUpdate, end of frame, destroys; then time advances.</summary>
        public static void RunFrame()
        {
            Time.frameCount++;
            Time.deltaTime = FrameTime * Time.timeScale;
            Input.BeginFrame();

            StartPending();
            s_FixedAccumulator += Time.deltaTime;
            while (s_FixedAccumulator >= FrameTime - 1e-6)
            {
                s_FixedAccumulator -= FrameTime;
                Tick(m => m.FixedUpdate);
                ResumeCoroutines(Coroutine.Wait.FixedUpdate);
            }

            Tick(m => m.Update);
            ResumeCoroutines(Coroutine.Wait.Frame);
            ResumeCoroutines(Coroutine.Wait.Seconds);
            Tick(m => m.LateUpdate);
            ResumeCoroutines(Coroutine.Wait.EndOfFrame);

            var due = s_PendingDestroy.FindAll(p => p.at <= Time.s_Time + 1e-6);
            s_PendingDestroy.RemoveAll(p => p.at <= Time.s_Time + 1e-6);
            foreach (var p in due)
            {
                DestroyNow(p.obj);
            }

            s_Objects.RemoveAll(o => o.m_Destroyed);
            s_Behaviours.RemoveAll(b => b.m_Destroyed);
            s_Coroutines.RemoveAll(c => c.m_Done);

            Time.s_Time += Time.deltaTime;
        }

        /// <summary>Sends OnApplicationQuit to the live behaviours.</summary>
        public static void Quit() => Broadcast(m => m.OnApplicationQuit, null);

        public static void SetFocus(bool focus) => Broadcast(m => m.OnApplicationFocus, new object[] { focus });

        internal static IEnumerable<GameObject> SceneObjects()
        {
            for (int i = 0; i < s_Objects.Count; i++)
            {
                if (!s_Objects[i].m_Destroyed)
                {
                    yield return s_Objects[i];
                }
            }
        }

        internal static void AddObject(GameObject go) => s_Objects.Add(go);

        internal static void Register(Behaviour b)
        {
            if (!b.m_Registered)
            {
                b.m_Registered = true;
                s_Behaviours.Add(b);
            }
        }

        private static void Broadcast(Func<Messages, MethodInfo> pick, object[] args)
        {
            foreach (var b in s_Behaviours.ToArray())
            {
                if (b.m_EnableApplied && !b.m_Destroyed)
                {
                    Send(b, pick(MessagesOf(b)), args);
                }
            }
        }

        private static void StartPending()
        {
            for (int pass = 0; pass < 100; pass++)
            {
                bool any = false;
                foreach (var b in s_Behaviours.ToArray())
                {
                    if (b.m_EnableApplied && !b.m_Started && !b.m_Destroyed)
                    {
                        any = true;
                        b.m_Started = true;
                        Send(b, MessagesOf(b).Start, null);
                    }
                }

                if (!any)
                {
                    return;
                }
            }
        }

        private static void Tick(Func<Messages, MethodInfo> pick)
        {
            foreach (var b in s_Behaviours.ToArray())
            {
                if (b.m_EnableApplied && b.m_Started && !b.m_Destroyed)
                {
                    var m = pick(MessagesOf(b));
                    if (m != null)
                    {
                        Send(b, m, null);
                    }
                }
            }
        }

        private static void ResumeCoroutines(Coroutine.Wait phase)
        {
            foreach (var co in s_Coroutines.ToArray())
            {
                if (co.Ready(phase))
                {
                    co.Advance();
                }
            }
        }

        /// <summary>Applies a change of activeInHierarchy to the object and its children.</summary>
        internal static void RefreshActive(GameObject go)
        {
            if (go == null || !go.m_InScene)
            {
                return;
            }

            var now = go.activeInHierarchy;
            if (now != go.m_ActiveApplied)
            {
                go.m_ActiveApplied = now;
                foreach (var c in go.m_Components.ToArray())
                {
                    if (c is Behaviour b && !b.m_Destroyed && go.m_ActiveApplied == now)
                    {
                        if (now)
                        {
                            Activate(b);
                        }
                        else
                        {
                            Deactivate(b);
                            (b as MonoBehaviour)?.StopAllCoroutines();
                        }
                    }
                }
            }

            foreach (var child in go.m_Transform.m_Children.ToArray())
            {
                RefreshActive(child.m_GameObject);
            }
        }

        /// <summary>Awake the first time the object is active, then OnEnable when the behaviour is enabled.</summary>
        internal static void Activate(Behaviour b)
        {
            if (!b.m_Awoken)
            {
                b.m_Awoken = true;
                Send(b, MessagesOf(b).Awake, null);
            }

            if (b.m_Enabled && !b.m_EnableApplied && !b.m_Destroyed && b.m_GameObject.activeInHierarchy)
            {
                b.m_EnableApplied = true;
                Send(b, MessagesOf(b).OnEnable, null);
            }
        }

        internal static void Deactivate(Behaviour b)
        {
            // This only clears the flag: the stub never sends OnDisable, while Unity calls
            // OnDisable when a behaviour or its object is deactivated or destroyed.
            b.m_EnableApplied = false;
        }

        /// <summary>Brings a built (not yet in scene) object tree into the scene and activates it.</summary>
        internal static void EnterScene(GameObject root)
        {
            var all = new List<GameObject>();
            Flatten(root, all);
            foreach (var go in all)
            {
                go.m_InScene = true;
                go.m_ActiveApplied = false;
                s_Objects.Add(go);
                foreach (var c in go.m_Components)
                {
                    if (c is Behaviour b)
                    {
                        Register(b);
                    }
                }
            }

            RefreshActive(root);
        }

        private static void Flatten(GameObject go, List<GameObject> all)
        {
            all.Add(go);
            foreach (var c in go.m_Transform.m_Children)
            {
                Flatten(c.m_GameObject, all);
            }
        }

        internal static void ScheduleDestroy(Object obj, float delay)
        {
            s_PendingDestroy.Add((obj, Time.s_Time + delay));
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj == null)
            {
                return;
            }

            // Only a GameObject gets past this cast; any other Object throws InvalidCastException,
            // whereas Unity's Destroy also removes a single component.
            var go = (GameObject)obj;
            go.m_Transform.m_Parent?.m_Children.Remove(go.m_Transform);
            Kill(go);
        }

        private static void Kill(GameObject go)
        {
            foreach (var c in go.m_Components.ToArray())
            {
                KillComponent(c);
            }

            foreach (var child in go.m_Transform.m_Children.ToArray())
            {
                Kill(child.m_GameObject);
            }

            go.m_Destroyed = true;
        }

        private static void KillComponent(Component c)
        {
            if (c.m_Destroyed)
            {
                return;
            }

            if (c is Behaviour b)
            {
                Deactivate(b);
                (b as MonoBehaviour)?.StopAllCoroutines();
                c.m_Destroyed = true;
                if (b.m_Awoken)
                {
                    Send(b, MessagesOf(b).OnDestroy, null);
                }
            }

            c.m_Destroyed = true;
        }

        private static void Send(Behaviour b, MethodInfo m, object[] args)
        {
            if (m == null)
            {
                return;
            }

            try
            {
                m.Invoke(b, BindingFlags.DoNotWrapExceptions, null, args, null);
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }

        private static Messages MessagesOf(Behaviour b)
        {
            var t = b.GetType();
            if (!s_Messages.TryGetValue(t, out var m))
            {
                m = new Messages(t);
                s_Messages[t] = m;
            }

            return m;
        }

        /// <summary>The message methods a behaviour type declares (public or not, in it or a base class).</summary>
        private sealed class Messages
        {
            public readonly MethodInfo Awake, OnEnable, Start, Update, FixedUpdate, LateUpdate, OnDestroy,
                OnApplicationQuit, OnApplicationFocus;

            public Messages(Type t)
            {
                Awake = Find(t, "Awake");
                OnEnable = Find(t, "OnEnable");
                Start = Find(t, "Start");
                Update = Find(t, "Update");
                FixedUpdate = Find(t, "FixedUpdate");
                LateUpdate = Find(t, "LateUpdate");
                OnDestroy = Find(t, "OnDestroy");
                OnApplicationQuit = Find(t, "OnApplicationQuit");
                OnApplicationFocus = Find(t, "OnApplicationFocus", typeof(bool));
            }

            private static MethodInfo Find(Type t, string name, params Type[] args)
            {
                const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
                for (; t != null && t != typeof(Behaviour); t = t.BaseType)
                {
                    var m = t.GetMethod(name, flags, null, args, null);
                    if (m != null)
                    {
                        return m;
                    }
                }

                return null;
            }
        }
    }

    public static class Time
    {
        internal static double s_Time;

        public static float time => (float)s_Time;
        public static float deltaTime { get; internal set; } = Engine.FrameTime;
        public static float timeScale { get; set; } = 1f;
        public static int frameCount { get; internal set; }
    }

    public static class Random
    {
        /// <summary>
        /// System.Random stands in for Unity's generator, so a given InitState seed yields
        /// different numbers than in Unity.
        /// </summary>
        private static System.Random s_Random = new System.Random();

        public static void InitState(int seed) => s_Random = new System.Random(seed);

        /// <summary>Max exclusive.</summary>
        public static int Range(int minInclusive, int maxExclusive) =>
            maxExclusive <= minInclusive ? minInclusive : s_Random.Next(minInclusive, maxExclusive);

        /// <summary>Both ends inclusive.</summary>
        public static float Range(float minInclusive, float maxInclusive) =>
            minInclusive + (float)(s_Random.Next(0, 0x1000001) / (double)0x1000000) * (maxInclusive - minInclusive);
    }

    public enum RuntimePlatform
    {
        LinuxPlayer = 13,
        Android = 11,
    }

    public enum SystemLanguage
    {
        Chinese = 6,
        English = 10,
        ChineseSimplified = 40,
        ChineseTraditional = 41,
        Unknown = 42,
    }

    public static class Application
    {
        /// <summary>
        /// Unity builds this path from the company and product names; here it is a folder under the
        /// system temp directory unless the host sets one.
        /// </summary>
        private static string s_PersistentDataPath = Path.Combine(Path.GetTempPath(), "UnityStandIn", "persistent");

        /// <summary>Where save data goes; the host sets it (default: a folder under the system temp). It exists when read.</summary>
        public static string persistentDataPath
        {
            get
            {
                Directory.CreateDirectory(s_PersistentDataPath);
                return s_PersistentDataPath;
            }
            set { s_PersistentDataPath = value; }
        }

        /// <summary>
        /// Fixed value, whereas Unity reports the platform actually running.
        /// </summary>
        public static RuntimePlatform platform => RuntimePlatform.LinuxPlayer;

        public static SystemLanguage systemLanguage
        {
            get
            {
                // Only the UI culture decides: zh with TW, HK or Hant gives Traditional, other zh
                // gives Simplified, en or the empty invariant name gives English, and anything
                // else gives Unknown, whereas Unity maps many more languages.
                var c = CultureInfo.CurrentUICulture.Name;
                if (c.StartsWith("zh", StringComparison.OrdinalIgnoreCase))
                {
                    return c.Contains("TW") || c.Contains("HK") || c.Contains("Hant") ? SystemLanguage.ChineseTraditional : SystemLanguage.ChineseSimplified;
                }

                return c.StartsWith("en", StringComparison.OrdinalIgnoreCase) || c.Length == 0 ? SystemLanguage.English : SystemLanguage.Unknown;
            }
        }

        /// <summary>Sets Engine.QuitRequested and sends OnApplicationQuit.</summary>
        public static void Quit()
        {
            Engine.QuitRequested = true;
            Engine.Quit();
        }
    }

    public static class Debug
    {
        public static void Log(object message) => Write(null, message);
        public static void LogWarning(object message) => Write("[Warning] ", message);
        public static void LogError(object message) => Write("[Error] ", message);
        public static void LogException(Exception exception) => Write("[Exception] ", exception);

        private static void Write(string prefix, object message)
        {
            Console.Out.WriteLine(prefix + (message == null ? "Null" : message.ToString()));
        }
    }

    public static class Input
    {
        private static readonly bool[] s_Held = new bool[3];
        private static readonly bool[] s_PendingDown = new bool[3];
        private static readonly bool[] s_PendingUp = new bool[3];
        private static readonly bool[] s_Down = new bool[3];
        private static readonly bool[] s_Up = new bool[3];

        public static Vector3 mousePosition { get; private set; }

        /// <summary>Host API: the pointer's screen position in pixels.</summary>
        public static void SetMousePosition(Vector3 screenPos) => mousePosition = screenPos;

        /// <summary>Host API: press or release a button; Down/Up report it during the next frame.</summary>
        public static void SetMouseButton(int button, bool down)
        {
            if (s_Held[button] == down)
            {
                return;
            }

            s_Held[button] = down;
            (down ? s_PendingDown : s_PendingUp)[button] = true;
        }

        public static bool GetMouseButton(int button) => s_Held[button];
        public static bool GetMouseButtonDown(int button) => s_Down[button];
        public static bool GetMouseButtonUp(int button) => s_Up[button];

        internal static void BeginFrame()
        {
            for (int i = 0; i < 3; i++)
            {
                s_Down[i] = s_PendingDown[i];
                s_Up[i] = s_PendingUp[i];
                s_PendingDown[i] = s_PendingUp[i] = false;
            }
        }
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed portrait size, whereas Unity reports the current window or screen.
        /// </summary>
        public static int width => 1080;
        public static int height => 1920;
    }
}
