// Stand-in for the Unity engine's UI and event types: UnityEngine.Events (UnityEvent with 0 to 3
// arguments), UnityEngine.UI (Text, Image, Selectable, Button) and UnityEngine.EventSystems
// (EventSystem, StandaloneInputModule). Plain own code; nothing is drawn.
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);
    public delegate void UnityAction<T0, T1, T2>(T0 arg0, T1 arg1, T2 arg2);

    [System.Serializable]
    public abstract class UnityEventBase { }

    [System.Serializable]
    public class UnityEvent : UnityEventBase
    {
        private readonly List<UnityAction> calls = new List<UnityAction>();
        public void AddListener(UnityAction call) => calls.Add(call);
        public void Invoke() { foreach (var call in calls.ToArray()) call(); }
    }

    [System.Serializable]
    public abstract class UnityEvent<T0> : UnityEventBase
    {
        private readonly List<UnityAction<T0>> calls = new List<UnityAction<T0>>();
        public void AddListener(UnityAction<T0> call) => calls.Add(call);
        public void Invoke(T0 arg0) { foreach (var call in calls.ToArray()) call(arg0); }
    }

    [System.Serializable]
    public abstract class UnityEvent<T0, T1> : UnityEventBase
    {
        private readonly List<UnityAction<T0, T1>> calls = new List<UnityAction<T0, T1>>();
        public void AddListener(UnityAction<T0, T1> call) => calls.Add(call);
        public void Invoke(T0 arg0, T1 arg1) { foreach (var call in calls.ToArray()) call(arg0, arg1); }
    }

    [System.Serializable]
    public abstract class UnityEvent<T0, T1, T2> : UnityEventBase
    {
        private readonly List<UnityAction<T0, T1, T2>> calls = new List<UnityAction<T0, T1, T2>>();
        public void AddListener(UnityAction<T0, T1, T2> call) => calls.Add(call);
        public void Invoke(T0 arg0, T1 arg1, T2 arg2) { foreach (var call in calls.ToArray()) call(arg0, arg1, arg2); }
    }
}

namespace UnityEngine.UI
{
    /// <summary>
    /// Graphic is a concrete class here, while Unity's Graphic is abstract.
    /// </summary>
    public class Graphic : Behaviour { }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Image : Graphic { }

    public class Selectable : Behaviour
    {
        public bool interactable = true;

        /// <summary>The selectable that has the focus, as a TV remote would move it.</summary>
        public static Selectable Selected { get; private set; }
        /// <summary>
        /// Select only sets the static Selected property; Unity's Select hands the focus to the
        /// current EventSystem instead.
        /// </summary>
        public void Select() => Selected = this;
    }

    public class Button : Selectable
    {
        [System.Serializable]
        public class ButtonClickedEvent : UnityEvent { }

        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }
}

namespace UnityEngine.EventSystems
{
    public class BaseInputModule : Behaviour { }

    public class StandaloneInputModule : BaseInputModule
    {
        public bool allowActivationOnMobileDevice;
    }

    public class EventSystem : Behaviour
    {
        public static EventSystem current { get; set; }

        /// <summary>The stand-in has no pointer over the UI: presses go to the game.</summary>
        public bool IsPointerOverGameObject(int pointerId) => false;

        internal override void OnEnabled() => current = this;
    }
}
