// Stand-in for Unity's engine: the UI types (UnityEngine.UI), UnityEvents and the pointer handlers.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    public abstract class UnityEventBase
    {
        internal List<Delegate> calls = new List<Delegate>();

        /// <summary>A copy for a copied object: listeners bound to a component of the original are bound to its copy.</summary>
        internal UnityEventBase CopyFor(Dictionary<object, object> map)
        {
            var copy = (UnityEventBase)MemberwiseClone();
            copy.calls = calls.ConvertAll(d => d.Target != null && map.TryGetValue(d.Target, out object target)
                ? Delegate.CreateDelegate(d.GetType(), target, d.Method) : d);
            return copy;
        }

        protected void InvokeAll(params object[] args)
        {
            foreach (Delegate d in calls.ToArray())
            {
                try { d.DynamicInvoke(args); }
                catch (System.Reflection.TargetInvocationException e) { Engine.Report(e.InnerException); }
            }
        }
    }

    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) { calls.Add(call); }
        public void Invoke() { InvokeAll(); }
    }

    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) { calls.Add(call); }
        public void Invoke(T0 arg0) { InvokeAll(arg0); }
    }
}

namespace UnityEngine.EventSystems
{
    /// <summary>
    /// Carries no data here, unlike Unity's, which holds the pointer position and button.
    /// </summary>
    public class PointerEventData { }

    public interface IPointerDownHandler { void OnPointerDown(PointerEventData eventData); }

    public interface IPointerUpHandler { void OnPointerUp(PointerEventData eventData); }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
    }

    public class Image : Behaviour
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class Selectable : Behaviour
    {
        public bool interactable = true;
    }

    public class Button : Selectable
    {
        public UnityEvent onClick = new UnityEvent();
    }

    public class ToggleGroup : Behaviour { }

    public class Toggle : Selectable
    {
        public ToggleGroup group;
        public UnityEvent<bool> onValueChanged = new UnityEvent<bool>();
        bool on;

        /// <summary>Turning one on turns the others of its group off.</summary>
        public bool isOn
        {
            get { return on; }
            set
            {
                if (on == value) return;
                on = value;
                if (value && group != null)
                    foreach (GameObject go in Engine.Hierarchy())
                        foreach (Toggle other in go.components.FindAll(c => c is Toggle).ConvertAll(c => (Toggle)c))
                            if (other != this && other.group == group) other.isOn = false;
                onValueChanged.Invoke(value);
            }
        }
    }

    public class Slider : Selectable
    {
        public float minValue;
        float max = 1f, current;

        public float maxValue { get { return max; } set { max = value; this.value = current; } }
        /// <summary>
        /// Setting value raises no event here, whereas Unity's Slider fires onValueChanged when the
        /// value changes.
        /// </summary>
        public float value { get { return current; } set { current = Mathf.Clamp(value, minValue, max); } }
    }

    public class CanvasGroup : Component
    {
        public float alpha = 1f;
        public bool interactable = true;
    }

    public class ScrollRect : Behaviour { }
}
