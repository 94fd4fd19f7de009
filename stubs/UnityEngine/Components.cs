// Stand-in for the Unity engine's built-in components: physics (Rigidbody, BoxCollider, collisions),
// Animator with a small controller, AudioSource/AudioClip, ParticleSystem, LineRenderer, Camera,
// Terrain and Canvas. Plain own code, enough for the game's scripts to run as in Unity.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode { Force = 0, VelocityChange = 2 }

    public sealed class Rigidbody : Component
    {
        public bool isKinematic;
        public Vector3 velocity { get; set; }
        public Vector3 angularVelocity { get; set; }
        private Vector3 force;

        public void AddForce(Vector3 f, ForceMode mode = ForceMode.Force)
        {
            if (mode == ForceMode.Force) force += f;
            else velocity += f;
        }

        internal void Integrate(float dt)
        {
            if (isKinematic) { force = Vector3.zero; return; }
            // Gravity always applies and there is no mass or drag, so a Force adds straight to
            // velocity per second; Unity divides force by mass and has a useGravity switch.
            // Rotation never changes here, as angularVelocity is not integrated.
            velocity += (force + Physics.gravity) * dt;
            force = Vector3.zero;
            transform.position += velocity * dt;
        }
    }

    public class Collider : Component
    {
        public bool enabled = true;
        public Rigidbody attachedRigidbody => GetComponentInParent<Rigidbody>();
    }

    public sealed class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;

        internal (Vector3 min, Vector3 max) Bounds()
        {
            var t = transform;
            var c = t.TransformPoint(center);
            var s = Vector3.Scale(t.lossyScale, size) / 2;
            Vector3 r = t.right, u = t.up, f = t.forward;
            var e = new Vector3(
                Math.Abs(r.x) * s.x + Math.Abs(u.x) * s.y + Math.Abs(f.x) * s.z,
                Math.Abs(r.y) * s.x + Math.Abs(u.y) * s.y + Math.Abs(f.y) * s.z,
                Math.Abs(r.z) * s.x + Math.Abs(u.z) * s.y + Math.Abs(f.z) * s.z);
            return (c - e, c + e);
        }
    }

    public sealed class Collision
    {
        public Collider collider { get; internal set; }
        public GameObject gameObject => collider.gameObject;
    }

    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);
        internal static readonly HashSet<(Collider, Collider)> contacts = new HashSet<(Collider, Collider)>();

        /// <summary>One fixed step: bodies move, and the first overlap of two boxes sends OnCollisionEnter to both.</summary>
        internal static void Simulate(float dt)
        {
            foreach (var body in Engine.Components.OfType<Rigidbody>().Where(b => b.gameObject.activeInHierarchy).ToList())
                body.Integrate(dt);
            var boxes = Engine.Components.OfType<BoxCollider>().Where(b => b.enabled && b.gameObject.activeInHierarchy).ToList();
            var bounds = boxes.Select(b => b.Bounds()).ToList();
            for (int i = 0; i < boxes.Count; i++)
                for (int j = i + 1; j < boxes.Count; j++)
                {
                    var (a, b) = (boxes[i], boxes[j]);
                    Rigidbody ra = a.attachedRigidbody, rb = b.attachedRigidbody;
                    bool moving = (ra != null && !ra.isKinematic) || (rb != null && !rb.isKinematic);
                    // Overlap is tested on axis-aligned world bounds, so rotated boxes touch
                    // sooner than with Unity's exact contacts. Overlapping bodies are not pushed
                    // apart, and only OnCollisionEnter is sent, never the Stay or Exit messages.
                    bool overlap = moving && ra != rb &&
                        bounds[i].min.x < bounds[j].max.x && bounds[j].min.x < bounds[i].max.x &&
                        bounds[i].min.y < bounds[j].max.y && bounds[j].min.y < bounds[i].max.y &&
                        bounds[i].min.z < bounds[j].max.z && bounds[j].min.z < bounds[i].max.z;
                    if (!overlap) { contacts.Remove((a, b)); continue; }
                    if (!contacts.Add((a, b))) continue;
                    a.SendMessage("OnCollisionEnter", new Collision { collider = b }, SendMessageOptions.DontRequireReceiver);
                    if (b.gameObject.activeInHierarchy && a.gameObject.activeInHierarchy)
                        b.SendMessage("OnCollisionEnter", new Collision { collider = a }, SendMessageOptions.DontRequireReceiver);
                }
        }
    }

    public struct AnimatorStateInfo
    {
        public int nameHash { get; internal set; }
    }

    /// <summary>
    /// The stand-in's small animator controller: states reached through parameters (a trigger, or a
    /// bool's value), each with the animation events it sends on entry, and an optional next state
    /// that follows on the next frame.
    /// </summary>
    public class RuntimeAnimatorController : Object
    {
        internal sealed class State { public string next; public (string method, int? argument)[] events; }
        internal sealed class Transition { public string from, to; public (string parameter, bool value)[] conditions; }

        internal readonly Dictionary<string, State> states = new Dictionary<string, State>();
        internal readonly List<Transition> transitions = new List<Transition>();
        internal readonly Dictionary<string, bool> defaultBools = new Dictionary<string, bool>();
        public string defaultState = "Base Layer.Disabled";

        /// <summary>From any state (or only from <paramref name="from"/>), these conditions lead to <paramref name="to"/>.</summary>
        public RuntimeAnimatorController AddTransition(string to, string from, params (string parameter, bool value)[] conditions)
        {
            transitions.Add(new Transition { from = from, to = to, conditions = conditions });
            return this;
        }

        public RuntimeAnimatorController AddTransition(string to, string trigger) => AddTransition(to, null, (trigger, true));

        /// <summary>Entering the state sends these events (method, optional int); <paramref name="next"/> follows a frame later.</summary>
        public RuntimeAnimatorController AddState(string name, string next, params (string method, int? argument)[] events)
        {
            states[name] = new State { next = next, events = events };
            return this;
        }

        public RuntimeAnimatorController AddBool(string name, bool defaultValue)
        {
            defaultBools[name] = defaultValue;
            return this;
        }
    }

    public sealed class Animator : Behaviour
    {
        public RuntimeAnimatorController runtimeAnimatorController;
        private readonly HashSet<int> triggers = new HashSet<int>();
        private readonly Dictionary<int, bool> bools = new Dictionary<int, bool>();
        private string state;
        private bool entered;

        public static int StringToHash(string name)
        {
            unchecked
            {
                int hash = (int)2166136261;
                foreach (char c in name) hash = (hash ^ c) * 16777619;
                return hash;
            }
        }

        public void SetTrigger(int id) { if (isActiveAndEnabled) triggers.Add(id); }
        public void SetTrigger(string name) => SetTrigger(StringToHash(name));
        public void SetBool(int id, bool value) { if (isActiveAndEnabled) bools[id] = value; }
        public bool GetBool(int id) => bools.TryGetValue(id, out var v) && v;
        public bool GetBool(string name) => GetBool(StringToHash(name));

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) =>
            new AnimatorStateInfo { nameHash = StringToHash(state ?? "") };

        internal override void OnEnabled()
        {
            // As in Unity, an animator starts over from its default state and parameters when enabled.
            triggers.Clear();
            bools.Clear();
            state = runtimeAnimatorController?.defaultState;
            entered = false;
            if (runtimeAnimatorController != null)
                foreach (var b in runtimeAnimatorController.defaultBools) bools[StringToHash(b.Key)] = b.Value;
        }

        internal void Tick()
        {
            var controller = runtimeAnimatorController;
            if (controller == null) return;
            if (!entered) { entered = true; Enter(state, false); return; }
            foreach (var t in controller.transitions)
            {
                if (t.from != null && t.from != state) continue;
                if (!t.conditions.All(c => triggers.Contains(StringToHash(c.parameter)) ? c.value : GetBool(c.parameter) == c.value)) continue;
                if (t.conditions.All(c => !triggers.Contains(StringToHash(c.parameter))) && t.to == state) continue;
                foreach (var c in t.conditions) triggers.Remove(StringToHash(c.parameter));
                Enter(t.to, true);
                return;
            }
            if (controller.states.TryGetValue(state ?? "", out var current) && current.next != null) Enter(current.next, true);
        }

        private void Enter(string name, bool sendEvents)
        {
            state = name;
            if (!sendEvents || !runtimeAnimatorController.states.TryGetValue(name, out var s)) return;
            foreach (var (method, argument) in s.events)
                SendMessage(method, argument, SendMessageOptions.DontRequireReceiver);
        }
    }

    public sealed class AudioClip : Object
    {
        public float length { get; private set; }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
            new AudioClip { name = name, length = (float)lengthSamples / frequency };
    }

    public sealed class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public float volume = 1f;
        public float pitch = 1f;
        public bool isPlaying { get; private set; }
        private float playedFor;

        public void Play()
        {
            if (clip == null) return;
            isPlaying = true;
            playedFor = 0;
            Engine.Print($"play {clip.name} ({gameObject.name})");
        }

        public void Stop()
        {
            if (isPlaying && clip != null) Engine.Print($"stop {clip.name} ({gameObject.name})");
            isPlaying = false;
        }

        public void Pause()
        {
            if (isPlaying && clip != null) Engine.Print($"pause {clip.name} ({gameObject.name})");
            isPlaying = false;
        }

        public void PlayOneShot(AudioClip oneShot, float volumeScale = 1f)
        {
            if (oneShot != null) Engine.Print($"sound {oneShot.name}");
        }

        internal void Tick()
        {
            if (!isPlaying || loop || clip == null) return;
            // Playback time runs at unscaled time and ignores pitch, so a clip ends after its
            // length in seconds whatever the pitch, unlike Unity, where pitch changes playback
            // speed.
            playedFor += Time.unscaledDeltaTime;
            if (playedFor >= clip.length) isPlaying = false;
        }
    }

    public sealed class ParticleSystem : Component
    {
        public float startLifetime = 1f;
        private float aliveUntil = float.MinValue;
        public int particleCount { get; private set; }

        public void Emit(int count)
        {
            particleCount += count;
            // Each emit moves the end for all particles, unlike Unity, where each particle keeps
            // its own lifetime: after Emit at time 1.0 and again at 1.5 with startLifetime 1,
            // IsAlive turns false for all of them only at 2.5.
            aliveUntil = Time.time + startLifetime;
        }

        public bool IsAlive()
        {
            if (Time.time >= aliveUntil) particleCount = 0;
            return particleCount > 0;
        }
    }

    public sealed class LineRenderer : Component
    {
        public bool useWorldSpace = true;
        private Vector3[] positions = new Vector3[0];
        public void SetVertexCount(int count) => Array.Resize(ref positions, count);
        public void SetPosition(int index, Vector3 position) => positions[index] = position;
        public Vector3 GetPosition(int index) => positions[index];
    }

    /// <summary>An orthographic camera: the viewport spans orthographicSize above and below its position.</summary>
    public sealed class Camera : Behaviour
    {
        public float orthographicSize = 5f;
        public float aspect => (float)Screen.width / Screen.height;
        /// <summary>
        /// Takes the first live camera whatever its tag, unlike Unity, which returns the first
        /// enabled camera tagged MainCamera.
        /// </summary>
        public static Camera main => Engine.Live<Camera>().FirstOrDefault();

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            // Camera rotation is ignored: x and y are measured along world axes and z is the plain
            // world z difference, while Unity uses the camera's own axes.
            var p = transform.position;
            float halfHeight = orthographicSize, halfWidth = orthographicSize * aspect;
            return new Vector3((position.x - p.x + halfWidth) / (2 * halfWidth),
                (position.y - p.y + halfHeight) / (2 * halfHeight), position.z - p.z);
        }
    }

    public sealed class Terrain : Behaviour
    {
        public float basemapDistance = 1000f;
        public static Terrain activeTerrain => Engine.Live<Terrain>().FirstOrDefault();
    }

    public sealed class Canvas : Behaviour { }
}
