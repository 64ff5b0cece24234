// Stand-in for Unity's engine: UnityEvent, the UI components the scripts use (Text, Image, Button.onClick, Slider and
// Toggle firing onValueChanged when their value changes), the EventSystems pointer interfaces and EventTrigger.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    [Serializable]
    public class UnityEvent
    {
        private List<UnityAction> aufrufe = new List<UnityAction>();

        public void AddListener(UnityAction call)
        {
            aufrufe.Add(call);
        }

        public void Invoke()
        {
            foreach (UnityAction aufruf in aufrufe.ToArray())
            {
                aufruf();
            }
        }
    }

    [Serializable]
    public class UnityEvent<T0>
    {
        private List<UnityAction<T0>> aufrufe = new List<UnityAction<T0>>();

        public void AddListener(UnityAction<T0> call)
        {
            aufrufe.Add(call);
        }

        public void Invoke(T0 arg0)
        {
            foreach (UnityAction<T0> aufruf in aufrufe.ToArray())
            {
                aufruf(arg0);
            }
        }
    }
}

namespace UnityEngine.UI
{
    using UnityEngine.Events;

    public class Graphic : Behaviour
    {
        public Color color = Color.white;
    }

    public sealed class Text : Graphic
    {
        public string text = string.Empty;
        public int fontSize = 14;
    }

    public sealed class Image : Graphic
    {
        public Sprite sprite;
        public float fillAmount = 1;
    }

    public class Selectable : Behaviour
    {
        public bool interactable = true;
    }

    public sealed class Button : Selectable
    {
        [Serializable]
        public class ButtonClickedEvent : UnityEvent
        {
        }

        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }

    public sealed class Slider : Selectable
    {
        [Serializable]
        public class SliderEvent : UnityEvent<float>
        {
        }

        /// <summary>
        /// These are plain fields here, so changing minValue or maxValue leaves the current value
        /// unclamped and fires no event, unlike Unity, whose setters clamp the value again.
        /// </summary>
        public float minValue;
        public float maxValue = 1;
        public bool wholeNumbers;
        public SliderEvent onValueChanged = new SliderEvent();
        private float wert;

        public float value
        {
            get { return wert; }
            set
            {
                float neu = Mathf.Clamp(value, minValue, maxValue);
                if (wholeNumbers)
                {
                    neu = Mathf.Round(neu);
                }
                if (neu != wert)
                {
                    wert = neu;
                    onValueChanged.Invoke(wert);
                }
            }
        }
    }

    public sealed class Toggle : Selectable
    {
        [Serializable]
        public class ToggleEvent : UnityEvent<bool>
        {
        }

        public ToggleEvent onValueChanged = new ToggleEvent();
        private bool an;

        public bool isOn
        {
            get { return an; }
            set
            {
                if (an != value)
                {
                    an = value;
                    onValueChanged.Invoke(an);
                }
            }
        }
    }
}

namespace UnityEngine.EventSystems
{
    using UnityEngine.Events;

    public class EventSystem : Behaviour
    {
    }

    public class BaseEventData
    {
        /// <summary>
        /// The argument is dropped in this stub, whereas Unity keeps it to reach the current input
        /// module and the selected object.
        /// </summary>
        public BaseEventData(EventSystem eventSystem)
        {
        }
    }

    public class PointerEventData : BaseEventData
    {
        public Vector2 position;

        public PointerEventData(EventSystem eventSystem) : base(eventSystem)
        {
        }
    }

    public interface IEventSystemHandler
    {
    }

    public interface IPointerDownHandler : IEventSystemHandler
    {
        void OnPointerDown(PointerEventData eventData);
    }

    public interface IPointerUpHandler : IEventSystemHandler
    {
        void OnPointerUp(PointerEventData eventData);
    }

    public interface IDragHandler : IEventSystemHandler
    {
        void OnDrag(PointerEventData eventData);
    }

    public enum EventTriggerType
    {
        /// <summary>
        /// Only two types exist here, numbered from zero, so PointerDown is 0 in this stub but 2 in
        /// Unity, where PointerEnter and PointerExit come first.
        /// </summary>
        PointerDown,
        PointerUp
    }

    // a component that hands its object's pointer events to the callbacks of its entries for that event
    public class EventTrigger : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
    {
        [Serializable]
        public class TriggerEvent : UnityEvent<BaseEventData>
        {
        }

        [Serializable]
        public class Entry
        {
            public EventTriggerType eventID = EventTriggerType.PointerDown;
            public TriggerEvent callback = new TriggerEvent();
        }

        public List<Entry> triggers = new List<Entry>();

        public virtual void OnPointerDown(PointerEventData eventData)
        {
            Ausloesen(EventTriggerType.PointerDown, eventData);
        }

        public virtual void OnPointerUp(PointerEventData eventData)
        {
            Ausloesen(EventTriggerType.PointerUp, eventData);
        }

        private void Ausloesen(EventTriggerType typ, BaseEventData eventData)
        {
            foreach (Entry entry in triggers)
            {
                if (entry.eventID == typ)
                {
                    entry.callback.Invoke(eventData);
                }
            }
        }
    }
}
