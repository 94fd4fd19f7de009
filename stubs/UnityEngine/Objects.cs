// Stand-in for the Unity engine's object model: Object, GameObject, Component, Behaviour and
// MonoBehaviour, with Unity's messages sent by reflection, serialized defaults and Instantiate.
// Plain own code; the frame loop that drives it is in Engine.cs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }

    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class TooltipAttribute : Attribute { public TooltipAttribute(string tooltip) { } }
    [AttributeUsage(AttributeTargets.Field)] public sealed class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    [AttributeUsage(AttributeTargets.Field)] public sealed class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
    [AttributeUsage(AttributeTargets.Method)] public sealed class ContextMenu : Attribute { public ContextMenu(string item) { } }
    [AttributeUsage(AttributeTargets.Class)] public sealed class AddComponentMenu : Attribute { public AddComponentMenu(string menu) { } }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public readonly Type m_Type0;
        /// <summary>
        /// Only the one-type form exists in this stub; Unity's RequireComponent also has
        /// constructors for two and three types, kept in m_Type1 and m_Type2, and AddComponent here
        /// reads m_Type0 alone.
        /// </summary>
        public RequireComponent(Type type) { m_Type0 = type; }
    }

    public class Object
    {
        internal bool destroyed;
        public virtual string name { get; set; } = "";

        public static implicit operator bool(Object o) => !IsNull(o);
        public static bool operator ==(Object a, Object b) => IsNull(a) ? IsNull(b) : !IsNull(b) && ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        /// <summary>
        /// Equality here is by reference alone, so a destroyed object's Equals(null) is false,
        /// unlike Unity, where Equals, like ==, treats a destroyed object as equal to null.
        /// </summary>
        public override bool Equals(object other) => ReferenceEquals(this, other);
        public override int GetHashCode() => RuntimeHelpers.GetHashCode(this);
        /// <summary>
        /// Gives the short type name, as "Cube (GameObject)", where Unity's ToString gives the
        /// namespace-qualified one, as "Cube (UnityEngine.GameObject)".
        /// </summary>
        public override string ToString() => name + " (" + GetType().Name + ")";
        private static bool IsNull(Object o) => ReferenceEquals(o, null) || o.destroyed;

        public static Object FindObjectOfType(Type type) =>
            Engine.Components.FirstOrDefault(c => !c.destroyed && type.IsInstanceOfType(c) && c.gameObject.activeInHierarchy);

        /// <summary>
        /// Clones a GameObject (or a component's GameObject) with its children and components; the clone's
        /// serialized fields that pointed inside the original point inside the clone.
        /// </summary>
        public static Object Instantiate(Object original)
        {
            // Only a GameObject or a Component can be cloned in this stub; any other Object fails
            // the cast to Component and throws, while Unity's Instantiate also copies other
            // objects such as assets.
            var source = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            var clone = CloneHierarchy(source, null, map);
            clone.name = source.name + "(Clone)";
            foreach (var pair in map.ToList())
                if (pair.Key is Component from && !(from is Transform))
                    Serialization.CopyFields(from, (Component)pair.Value, map);
            if (clone.activeInHierarchy) clone.Activate();
            return map[original];
        }

        private static GameObject CloneHierarchy(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(source.name, source.transform is RectTransform, source.activeSelf);
            map[source] = copy;
            map[source.transform] = copy.transform;
            copy.transform.CopyLocal(source.transform);
            copy.transform.parentTransform = parent;
            parent?.children.Add(copy.transform);
            foreach (var component in source.components.Where(c => !(c is Transform)))
            {
                var c = (Component)Activator.CreateInstance(component.GetType(), true);
                copy.Attach(c);
                map[component] = c;
            }
            foreach (var child in source.transform.children.ToList())
                CloneHierarchy(child.gameObject, copy.transform, map);
            return copy;
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        private bool activeSelfValue = true;

        public GameObject(string name) : this(name, false, true) { }
        public GameObject(string name, params Type[] types) : this(name, types.Contains(typeof(RectTransform)), true)
        {
            foreach (var t in types.Where(t => t != typeof(RectTransform))) AddComponent(t);
        }

        internal GameObject(string name, bool rect, bool active)
        {
            this.name = name;
            activeSelfValue = active;
            Attach(rect ? new RectTransform() : new Transform());
            Engine.GameObjects.Add(this);
        }

        public Transform transform => (Transform)components[0];
        public GameObject gameObject => this;
        public Rigidbody rigidbody => GetComponent<Rigidbody>();
        public bool activeSelf => activeSelfValue;
        public bool activeInHierarchy => activeSelfValue && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (activeSelfValue == value) return;
            bool was = activeInHierarchy;
            activeSelfValue = value;
            if (!was && activeInHierarchy) Activate();
            else if (was && !activeInHierarchy) Deactivate();
        }

        internal void Attach(Component c)
        {
            c.gameObject = this;
            components.Add(c);
            Engine.Components.Add(c);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (GetComponent(r.m_Type0) == null) AddComponent(r.m_Type0);
            var c = (Component)Activator.CreateInstance(type, true);
            Serialization.ApplyDefaults(c);
            Attach(c);
            if (activeInHierarchy) c.Wake();
            return c;
        }

        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
        public Component GetComponent(Type type) => components.FirstOrDefault(type.IsInstanceOfType);
        public T[] GetComponents<T>() => components.OfType<T>().ToArray();
        public T GetComponentInChildren<T>() => GetComponentsInChildren<T>().FirstOrDefault();
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) =>
            SelfAndDescendants(includeInactive).SelectMany(g => g.components.OfType<T>()).ToArray();
        public T GetComponentInParent<T>()
        {
            for (var t = transform; t != null; t = t.parent)
            {
                var c = t.gameObject.GetComponent<T>();
                if (c != null) return c;
            }
            return default;
        }

        internal IEnumerable<GameObject> SelfAndDescendants(bool includeInactive = true)
        {
            if (!includeInactive && !activeInHierarchy) yield break;
            yield return this;
            foreach (var child in transform.children.ToList())
                foreach (var g in child.gameObject.SelfAndDescendants(includeInactive))
                    yield return g;
        }

        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            bool received = false;
            foreach (var behaviour in components.OfType<MonoBehaviour>().ToList())
                received |= Engine.Invoke(behaviour, methodName, value);
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver on " + name);
        }

        public void SendMessage(string methodName, SendMessageOptions options) => SendMessage(methodName, null, options);

        /// <summary>
        /// The options argument is ignored and each object gets the message with
        /// DontRequireReceiver, so no error is logged when nothing receives it, unlike Unity, which
        /// logs one when RequireReceiver is given and no component picks the message up.
        /// </summary>
        public void BroadcastMessage(string methodName, object parameter = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            foreach (var g in SelfAndDescendants(false).ToList())
                g.SendMessage(methodName, parameter, SendMessageOptions.DontRequireReceiver);
        }

        internal void Activate()
        {
            foreach (var c in components.ToList())
                if (activeInHierarchy) c.Wake();
            foreach (var child in transform.children.ToList())
                if (activeInHierarchy && child.gameObject.activeSelf) child.gameObject.Activate();
        }

        internal void Deactivate()
        {
            foreach (var c in components.ToList()) c.Sleep();
            foreach (var child in transform.children.ToList())
                if (child.gameObject.activeSelf) child.gameObject.Deactivate();
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public Rigidbody rigidbody => GetComponent<Rigidbody>();
        public AudioSource audio => GetComponent<AudioSource>();

        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public Component GetComponent(Type type) => gameObject.GetComponent(type);
        public T[] GetComponents<T>() => gameObject.GetComponents<T>();
        public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => gameObject.GetComponentsInChildren<T>(includeInactive);
        public T GetComponentInParent<T>() => gameObject.GetComponentInParent<T>();
        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) =>
            gameObject.SendMessage(methodName, value, options);
        public void SendMessage(string methodName, SendMessageOptions options) => gameObject.SendMessage(methodName, null, options);
        public void BroadcastMessage(string methodName, object parameter = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) =>
            gameObject.BroadcastMessage(methodName, parameter, options);

        internal virtual void Wake() { }
        internal virtual void Sleep() { }
    }

    public class Behaviour : Component
    {
        [SerializeField] private bool enabledValue = true;
        internal bool awoken, onEnableCalled, started;

        public bool enabled
        {
            get => enabledValue;
            set
            {
                if (enabledValue == value) return;
                enabledValue = value;
                if (!awoken || !gameObject.activeInHierarchy) return;
                if (value) Enable(); else Disable();
            }
        }

        public bool isActiveAndEnabled => enabledValue && awoken && gameObject.activeInHierarchy;

        internal override void Wake()
        {
            if (!awoken)
            {
                awoken = true;
                OnAwake();
            }
            if (enabledValue && gameObject.activeInHierarchy && !onEnableCalled) Enable();
        }

        internal override void Sleep() { if (onEnableCalled) Disable(); }

        private void Enable() { onEnableCalled = true; OnEnabled(); }
        private void Disable() { onEnableCalled = false; OnDisabled(); }

        internal virtual void OnAwake() { }
        internal virtual void OnEnabled() { }
        internal virtual void OnDisabled() { }
    }

    public class MonoBehaviour : Behaviour
    {
        internal override void OnAwake() => Engine.Invoke(this, "Awake", null);
        internal override void OnEnabled() => Engine.Invoke(this, "OnEnable", null);
        internal override void OnDisabled() => Engine.Invoke(this, "OnDisable", null);
        internal override void Sleep()
        {
            base.Sleep();
            StopAllCoroutines();
        }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
                return null;
            }
            var coroutine = new Coroutine(this, routine);
            Engine.Coroutines.Add(coroutine);
            coroutine.Advance();
            return coroutine;
        }

        public void StopAllCoroutines()
        {
            foreach (var c in Engine.Coroutines.Where(c => c.owner == this)) c.done = true;
        }
    }

    /// <summary>Unity's rules for serialized fields, defaults and copies, used by AddComponent and Instantiate.</summary>
    internal static class Serialization
    {
        private static IEnumerable<FieldInfo> SerializedFields(Type type)
        {
            for (var t = type; t != null && t != typeof(Component) && t != typeof(object); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsInitOnly && !f.IsNotSerialized && (f.IsPublic || f.IsDefined(typeof(SerializeField))))
                        yield return f;
        }

        private static bool IsSerializableClass(Type t) =>
            t.IsClass && !t.IsAbstract && t.IsSerializable && !typeof(Object).IsAssignableFrom(t) && !typeof(Delegate).IsAssignableFrom(t);

        /// <summary>Null strings, arrays, lists and serializable classes get Unity's empty values.</summary>
        internal static void ApplyDefaults(object target)
        {
            foreach (var f in SerializedFields(target.GetType()))
            {
                if (f.GetValue(target) != null) continue;
                var t = f.FieldType;
                object value = null;
                if (t == typeof(string)) value = "";
                else if (t.IsArray) value = Array.CreateInstance(t.GetElementType(), 0);
                else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) value = Activator.CreateInstance(t);
                else if (IsSerializableClass(t))
                {
                    value = t.GetConstructor(Type.EmptyTypes) != null ? Activator.CreateInstance(t) : RuntimeHelpers.GetUninitializedObject(t);
                    ApplyDefaults(value);
                }
                if (value != null) f.SetValue(target, value);
            }
        }

        internal static void CopyFields(object from, object to, Dictionary<Object, Object> map)
        {
            foreach (var f in SerializedFields(from.GetType()))
                f.SetValue(to, Copy(f.GetValue(from), map));
        }

        private static object Copy(object value, Dictionary<Object, Object> map)
        {
            switch (value)
            {
                case null: return null;
                case Object o: return map.TryGetValue(o, out var mapped) ? mapped : o;
                case string _: return value;
                case Array a:
                    var array = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                    for (int i = 0; i < a.Length; i++) array.SetValue(Copy(a.GetValue(i), map), i);
                    return array;
                case IList list when value.GetType().IsGenericType:
                    var copy = (IList)Activator.CreateInstance(value.GetType());
                    foreach (var item in list) copy.Add(Copy(item, map));
                    return copy;
            }
            var t = value.GetType();
            if (t.IsValueType) return value;
            // A UnityEvent field gets a fresh empty event in the clone, so listeners stored in the
            // original's serialized data are not carried over, unlike Unity, which copies an
            // event's persistent calls with the rest of the serialized fields.
            if (typeof(Events.UnityEventBase).IsAssignableFrom(t)) return Activator.CreateInstance(t);
            if (!IsSerializableClass(t)) return null;
            var clone = RuntimeHelpers.GetUninitializedObject(t);
            CopyFields(value, clone, map);
            return clone;
        }
    }
}
