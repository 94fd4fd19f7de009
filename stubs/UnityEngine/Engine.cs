// Stand-in for the Unity engine's player loop: frames of 1/60 s with Start, fixed-step physics,
// Update, coroutines, animators, LateUpdate and audio, plus Time, Input, coroutine yields and Debug.
// Plain own code; the start and the tests drive it through Engine.Step and Engine.Run.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>The stand-in engine's loop and registry (not a Unity type).</summary>
    public static class Engine
    {
        public const float FrameTime = 1f / 60f;
        internal static readonly List<GameObject> GameObjects = new List<GameObject>();
        internal static readonly List<Component> Components = new List<Component>();
        internal static readonly List<Coroutine> Coroutines = new List<Coroutine>();
        private static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        private static readonly List<(float at, Action action)> timers = new List<(float, Action)>();
        private static float fixedTimeLeft;

        /// <summary>Where the engine prints what the game logs, plays and shows; the console unless set.</summary>
        public static Action<string> Output = Console.WriteLine;

        /// <summary>Exceptions the game's code threw in messages and coroutines, as Unity would log them.</summary>
        public static readonly List<Exception> Errors = new List<Exception>();

        public static void Print(string line) => Output?.Invoke(line);

        /// <summary>Unloads the scene: every object is disabled and destroyed, time and input start again.</summary>
        public static void Reset()
        {
            foreach (var g in GameObjects.Where(g => g.transform.parent == null && g.activeSelf).ToList()) g.SetActive(false);
            foreach (var c in Components.OfType<MonoBehaviour>().ToList()) Invoke(c, "OnDestroy", null);
            foreach (var c in Components) c.destroyed = true;
            foreach (var g in GameObjects) g.destroyed = true;
            GameObjects.Clear();
            Components.Clear();
            Coroutines.Clear();
            timers.Clear();
            Physics.contacts.Clear();
            Errors.Clear();
            Time.Reset();
            Input.Clear();
            fixedTimeLeft = 0;
            Application.Reset();
            SocialPlatforms.Social.Active = null;
            Random.InitState(0);
        }

        /// <summary>Runs one frame.</summary>
        public static void Step()
        {
            Time.Advance(FrameTime);
            foreach (var timer in timers.Where(t => t.at <= Time.unscaledTime).ToList())
            {
                timers.Remove(timer);
                timer.action();
            }
            foreach (var b in Live<MonoBehaviour>().Where(b => !b.started).ToList())
                if (b.isActiveAndEnabled && !b.started)
                {
                    b.started = true;
                    Invoke(b, "Start", null);
                }

            fixedTimeLeft += Time.deltaTime;
            while (fixedTimeLeft >= Time.fixedDeltaTime)
            {
                fixedTimeLeft -= Time.fixedDeltaTime;
                Physics.Simulate(Time.fixedDeltaTime);
            }

            Send("Update");
            foreach (var c in Coroutines.ToList()) c.Resume();
            Coroutines.RemoveAll(c => c.done);
            foreach (var a in Live<Animator>().ToList()) a.Tick();
            Send("LateUpdate");
            foreach (var a in Live<AudioSource>().ToList()) a.Tick();
            Input.Clear();
        }

        /// <summary>Runs frames until the given seconds of unscaled time have passed.</summary>
        public static void Run(float seconds)
        {
            for (int frames = (int)Math.Round(seconds / FrameTime); frames > 0; frames--) Step();
        }

        /// <summary>Calls the action once the given seconds of unscaled time have passed (for stand-ins outside the scene).</summary>
        public static void After(float seconds, Action action) => timers.Add((Time.unscaledTime + seconds, action));

        /// <summary>The app loses (true) or regains (false) focus: OnApplicationPause goes to every active script.</summary>
        public static void SetApplicationPaused(bool paused)
        {
            foreach (var b in Components.OfType<MonoBehaviour>().Where(b => b.gameObject.activeInHierarchy && b.awoken).ToList())
                Invoke(b, "OnApplicationPause", paused);
        }

        internal static IEnumerable<T> Live<T>() where T : Behaviour =>
            Components.OfType<T>().Where(b => b.isActiveAndEnabled);

        private static void Send(string message)
        {
            foreach (var b in Live<MonoBehaviour>().Where(b => b.started).ToList())
                if (b.isActiveAndEnabled) Invoke(b, message, null);
        }

        /// <summary>Calls a message method by name, private ones too; a method without parameters gets no argument.</summary>
        internal static bool Invoke(MonoBehaviour target, string name, object argument)
        {
            var type = target.GetType();
            if (!methods.TryGetValue((type, name), out var method))
            {
                for (var t = type; t != null && method == null; t = t.BaseType)
                    method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(m => m.Name == name && m.GetParameters().Length <= 1);
                methods[(type, name)] = method;
            }
            if (method == null) return false;
            try
            {
                method.Invoke(target, method.GetParameters().Length == 0 ? null : new[] { argument });
            }
            catch (TargetInvocationException e)
            {
                Report(e.InnerException);
            }
            return true;
        }

        internal static void Report(Exception e)
        {
            Errors.Add(e);
            Print("Exception: " + e);
        }
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    /// <summary>A running coroutine; a yielded IEnumerator runs nested inside it until it ends.</summary>
    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        private readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        private object waitingOn;
        private float resumeAt;
        private int yieldFrame;
        internal bool done;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            stack.Push(routine);
        }

        internal void Resume()
        {
            if (done || yieldFrame == Time.frameCount) return;
            if (waitingOn is WaitForSeconds && Time.time < resumeAt) return;
            if (waitingOn is Coroutine c && !c.done) return;
            Advance();
        }

        internal void Advance()
        {
            while (!done)
            {
                bool more;
                try { more = stack.Peek().MoveNext(); }
                catch (Exception e) { Engine.Report(e); done = true; return; }
                if (!more)
                {
                    stack.Pop();
                    done = stack.Count == 0;
                    continue;
                }
                var current = stack.Peek().Current;
                if (current is IEnumerator nested)
                {
                    stack.Push(nested);
                    continue;
                }
                waitingOn = current;
                yieldFrame = Time.frameCount;
                if (current is WaitForSeconds w) resumeAt = Time.time + w.seconds;
                return;
            }
        }
    }

    public static class Time
    {
        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        public static float unscaledTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float timeScale { get; set; } = 1f;
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float timeSinceLevelLoad => time;
        public static int frameCount { get; private set; }

        internal static void Advance(float step)
        {
            frameCount++;
            unscaledDeltaTime = step;
            unscaledTime += step;
            deltaTime = step * timeScale;
            time += deltaTime;
        }

        internal static void Reset()
        {
            time = deltaTime = unscaledTime = unscaledDeltaTime = 0;
            timeScale = 1;
            frameCount = 0;
        }
    }

    public enum KeyCode { None = 0, Menu = 319 }

    public static class Input
    {
        private static readonly HashSet<string> buttons = new HashSet<string>();
        private static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();

        public static int touchCount => 0;
        public static bool GetButtonDown(string buttonName) => buttons.Contains(buttonName);
        public static bool GetButtonUp(string buttonName) => buttons.Contains(buttonName);
        public static bool GetKeyUp(KeyCode key) => keys.Contains(key);

        /// <summary>Stand-in only: the button ("Drop", "Cancel") goes down and up in the next frame.</summary>
        public static void PressButton(string buttonName) => buttons.Add(buttonName);

        /// <summary>Stand-in only: the key goes down and up in the next frame.</summary>
        public static void PressKey(KeyCode key) => keys.Add(key);

        internal static void Clear()
        {
            buttons.Clear();
            keys.Clear();
        }
    }

    public static class Debug
    {
        public static void Log(object message) => Engine.Print(message?.ToString());
        public static void LogWarning(object message, Object context = null) => Engine.Print("Warning: " + message);
        public static void LogError(object message, Object context = null) => Engine.Print("Error: " + message);
    }
}
