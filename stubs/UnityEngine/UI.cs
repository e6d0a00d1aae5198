// Stand-in for Unity's UI, TextMeshPro and event system API, written for this project; not
// Unity's or TextMeshPro's code. Values and events only: nothing is drawn.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    public abstract class UnityEventBase
    {
        internal abstract UnityEventBase Copy(Func<object, object> retarget);

        internal static List<D> Retarget<D>(List<D> listeners, Func<object, object> retarget) where D : Delegate =>
            listeners.Select(d => d.Target is Object && retarget(d.Target) != d.Target
                ? (D)Delegate.CreateDelegate(typeof(D), retarget(d.Target), d.Method) : d).ToList();
    }

    public class UnityEvent : UnityEventBase
    {
        List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call) => listeners.Add(call);
        public void RemoveListener(UnityAction call) => listeners.Remove(call);
        public void Invoke() { foreach (var call in listeners.ToList()) call(); }

        internal override UnityEventBase Copy(Func<object, object> retarget)
        {
            var copy = (UnityEvent)MemberwiseClone();
            copy.listeners = Retarget(listeners, retarget);
            return copy;
        }
    }

    public class UnityEvent<T0> : UnityEventBase
    {
        List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();

        public void AddListener(UnityAction<T0> call) => listeners.Add(call);
        public void RemoveListener(UnityAction<T0> call) => listeners.Remove(call);
        public void Invoke(T0 arg0) { foreach (var call in listeners.ToList()) call(arg0); }

        internal override UnityEventBase Copy(Func<object, object> retarget)
        {
            var copy = (UnityEvent<T0>)MemberwiseClone();
            copy.listeners = Retarget(listeners, retarget);
            return copy;
        }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public Color color = Color.white;
    }

    public class Image : Graphic
    {
        public Sprite sprite;
    }

    public class RawImage : Graphic
    {
        public Texture2D texture;
        public Rect uvRect = new Rect(0f, 0f, 1f, 1f);
    }

    public class Selectable : MonoBehaviour { }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent { }

        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }

    public class Slider : Selectable
    {
        public class SliderEvent : UnityEvent<float> { }

        /// <summary>
        /// minValue and maxValue are plain fields here, so changing them leaves value unclamped
        /// until it is next set. Unity's Slider re-clamps the value as soon as either bound
        /// changes.
        /// </summary>
        public float minValue = 0f, maxValue = 1f;
        public SliderEvent onValueChanged = new SliderEvent();
        float current;

        /// <summary>Kept between minValue and maxValue; onValueChanged fires when it changes.</summary>
        public float value
        {
            get => current;
            set
            {
                float v = Math.Clamp(value, minValue, maxValue);
                if (v == current) return;
                current = v;
                onValueChanged.Invoke(v);
            }
        }
    }
}

namespace TMPro
{
    using UnityEngine;
    using UnityEngine.UI;

    public class TextMeshProUGUI : Graphic
    {
        public string text = "";

        public float alpha { get => color.a; set => color = new Color(color.r, color.g, color.b, value); }
    }

    public class TMP_Dropdown : Selectable
    {
        public class DropdownEvent : UnityEvent<int> { }

        public DropdownEvent onValueChanged = new DropdownEvent();
        int current;

        /// <summary>onValueChanged fires when it changes.</summary>
        public int value
        {
            get => current;
            // Nothing limits the index here, whereas TextMeshPro's dropdown clamps the value to
            // the indices of its options.
            set
            {
                if (value == current) return;
                current = value;
                onValueChanged.Invoke(value);
            }
        }
    }
}

namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler { }
    public interface IPointerEnterHandler : IEventSystemHandler { void OnPointerEnter(PointerEventData eventData); }
    public interface IPointerExitHandler : IEventSystemHandler { void OnPointerExit(PointerEventData eventData); }
    public interface ISelectHandler : IEventSystemHandler { void OnSelect(BaseEventData eventData); }
    public interface IDeselectHandler : IEventSystemHandler { void OnDeselect(BaseEventData eventData); }
    public interface ISubmitHandler : IEventSystemHandler { void OnSubmit(BaseEventData eventData); }

    public class BaseEventData
    {
        /// <summary>
        /// The event system argument is ignored here, whereas Unity's BaseEventData keeps it and
        /// reads the selected object through it.
        /// </summary>
        public BaseEventData(EventSystem eventSystem) { }
    }

    public class PointerEventData : BaseEventData
    {
        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
    }

    public class EventSystem : MonoBehaviour
    {
        public static EventSystem current { get; set; }
        GameObject selected;

        void OnEnable() => current = this;

        public GameObject currentSelectedGameObject => selected;

        /// <summary>OnDeselect to the old selection's handlers, OnSelect to the new one's.</summary>
        public void SetSelectedGameObject(GameObject selected)
        {
            if (selected == this.selected) return;
            GameObject old = this.selected;
            this.selected = selected;
            var data = new BaseEventData(this);
            if (old) foreach (var h in old.GetComponents<IDeselectHandler>()) h.OnDeselect(data);
            if (selected) foreach (var h in selected.GetComponents<ISelectHandler>()) h.OnSelect(data);
        }
    }
}
