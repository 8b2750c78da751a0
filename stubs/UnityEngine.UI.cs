// Stand-in for the game engine's UI kit (UnityEngine.UI, UnityEngine.Events,
// UnityEngine.EventSystems): components that keep their state, events with inspector-wired
// (persistent) calls that Instantiate points at the clone, and the pointer and drag interfaces.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    /// <summary>A call wired in the inspector: a method of the target, with a fixed argument or the event's own.</summary>
    public class PersistentCall
    {
        public Object target;
        public string methodName;
        public object argument;
        public bool hasArgument;
    }

    public abstract class UnityEventBase
    {
        internal List<PersistentCall> _persistent = new List<PersistentCall>();

        /// <summary>Wires a call as the inspector would (host call for start/).</summary>
        public void AddPersistentListener(Object target, string methodName) =>
            _persistent.Add(new PersistentCall { target = target, methodName = methodName });

        public void AddPersistentListener(Object target, string methodName, object argument) =>
            _persistent.Add(new PersistentCall { target = target, methodName = methodName, argument = argument, hasArgument = true });

        internal UnityEventBase CloneWith(Dictionary<object, object> map)
        {
            UnityEventBase copy = (UnityEventBase)Activator.CreateInstance(GetType(), true);
            foreach (PersistentCall p in _persistent)
                copy._persistent.Add(new PersistentCall
                {
                    target = (Object)Engine.CopyValue(p.target, map),
                    methodName = p.methodName,
                    argument = Engine.CopyValue(p.argument, map),
                    hasArgument = p.hasArgument
                });
            return copy;
        }

        protected void InvokePersistent(object dynamicArgument, bool hasDynamic)
        {
            foreach (PersistentCall p in _persistent.ToArray())
            {
                if (p.target == null) continue;
                MethodInfo m = Engine.FindMethod(p.target.GetType(), p.methodName, p.hasArgument || hasDynamic ? 1 : 0)
                    ?? Engine.FindMethod(p.target.GetType(), p.methodName, 0);
                if (m == null)
                {
                    Debug.LogError("Missing method " + p.methodName + " on " + p.target.GetType().Name);
                    continue;
                }
                object[] args = m.GetParameters().Length == 0 ? null : new[] { p.hasArgument ? p.argument : dynamicArgument };
                Engine.Invoke(p.target, m, args);
            }
        }

        protected static void Safe(Action call)
        {
            try { call(); }
            catch (Exception e) { Engine.LogException(e); }
        }
    }

    public class UnityEvent : UnityEventBase
    {
        readonly List<UnityAction> _calls = new List<UnityAction>();
        public void AddListener(UnityAction call) => _calls.Add(call);
        public void Invoke()
        {
            InvokePersistent(null, false);
            foreach (UnityAction a in _calls.ToArray()) Safe(() => a());
        }
    }

    public class UnityEvent<T0> : UnityEventBase
    {
        readonly List<UnityAction<T0>> _calls = new List<UnityAction<T0>>();
        public void AddListener(UnityAction<T0> call) => _calls.Add(call);
        public void Invoke(T0 arg0)
        {
            InvokePersistent(arg0, true);
            foreach (UnityAction<T0> a in _calls.ToArray()) Safe(() => a(arg0));
        }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public Color color = Color.white;
    }

    public class Text : Graphic
    {
        public string text = string.Empty;
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        public float fillAmount = 1f;
    }

    public class Button : MonoBehaviour
    {
        public class ButtonClickedEvent : Events.UnityEvent { }
        /// <summary>
        /// Nothing in this file invokes onClick; in Unity the button invokes it when it is clicked
        /// or submitted while interactable.
        /// </summary>
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }

    public class Toggle : MonoBehaviour
    {
        public class ToggleEvent : Events.UnityEvent<bool> { }
        bool _isOn;
        public ToggleEvent onValueChanged = new ToggleEvent();
        /// <summary>As in the engine, a new value invokes onValueChanged; the same value does nothing.</summary>
        public bool isOn { get { return _isOn; } set { if (_isOn == value) return; _isOn = value; onValueChanged.Invoke(value); } }
    }

    public class InputField : MonoBehaviour
    {
        public class SubmitEvent : Events.UnityEvent<string> { }
        public string text = string.Empty;
        /// <summary>Invoked by the host when typing ends.</summary>
        public SubmitEvent onEndEdit = new SubmitEvent();
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
        public Vector2 position;
        public Camera pressEventCamera;
        public GameObject pointerEnter;
    }

    public interface IEventSystemHandler { }
    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag(PointerEventData eventData); }
    public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }
    public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData eventData); }
}
