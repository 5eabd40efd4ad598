// A plain stand-in for the Unity engine's UI, events and event system: nothing is drawn, each
// element keeps its values, and an EventTrigger's click calls its entries.
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction<T>(T arg);

    public class UnityEvent<T>
    {
        readonly List<UnityAction<T>> listeners = new List<UnityAction<T>>();

        public void AddListener(UnityAction<T> call) { listeners.Add(call); }

        public void Invoke(T arg)
        {
            foreach (UnityAction<T> call in listeners.ToList()) call(arg);
        }
    }
}

namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        public Color color = Color.white;
        public Sprite sprite;
        public float fillAmount = 1;

        public RectTransform rectTransform { get { return (RectTransform)transform; } }
    }

    public class Text : Behaviour
    {
        public string text = "";
    }

    public class Button : Behaviour
    {
    }

    public class Slider : Behaviour
    {
        float current;
        public UnityEvent<float> onValueChanged = new UnityEvent<float>();

        /// <summary>
        /// A new value calls onValueChanged.
        /// </summary>
        public float value
        {
            get { return current; }
            // No clamping here, unlike Unity's Slider, which holds value between minValue and
            // maxValue (0 and 1 by default) before comparing and notifying.
            set { if (current != value) { current = value; onValueChanged.Invoke(value); } }
        }
    }
}

namespace UnityEngine.EventSystems
{
    public enum EventTriggerType { PointerClick }

    public class BaseEventData
    {
    }

    public class PointerEventData : BaseEventData
    {
    }

    public class EventTrigger : MonoBehaviour
    {
        public class TriggerEvent : UnityEvent<BaseEventData>
        {
        }

        public class Entry
        {
            public EventTriggerType eventID;
            public TriggerEvent callback = new TriggerEvent();
        }

        public List<Entry> triggers = new List<Entry>();

        public void OnPointerClick(PointerEventData eventData)
        {
            foreach (Entry entry in triggers.Where(e => e.eventID == EventTriggerType.PointerClick).ToList()) entry.callback.Invoke(eventData);
        }
    }
}
