// Stand-in for Unity's UI (UnityEngine.UI), events (UnityEngine.Events) and EventSystem (UnityEngine.EventSystems): plain value holders.
using System;
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call) => listeners.Add(call);

        /// <summary>A copy's listeners are its own, as a cloned button's are.</summary>
        internal UnityEvent Copy()
        {
            UnityEvent copy = new UnityEvent();
            copy.listeners.AddRange(listeners);
            return copy;
        }

        public void Invoke()
        {
            foreach (UnityAction a in listeners.ToArray()) a();
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : MonoBehaviour
    {
        /// <summary>Always there (not part of any scene).</summary>
        public static EventSystem current { get; } = new EventSystem();

        public GameObject currentSelectedGameObject { get; private set; }

        public void SetSelectedGameObject(GameObject selected) => currentSelectedGameObject = selected;
    }
}

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public Color color { get; set; } = new Color(1f, 1f, 1f, 1f);
    }

    public class Text : Graphic
    {
        public string text { get; set; } = "";
    }

    public class Image : Graphic
    {
        public Sprite sprite { get; set; }
        public float fillAmount { get; set; } = 1f;
    }

    public class InputField : MonoBehaviour
    {
        public string text { get; set; } = "";

        /// <summary>True while it is the EventSystem's selected object.</summary>
        public bool isFocused
        {
            get => (object)gameObject != null && ReferenceEquals(EventSystem.current.currentSelectedGameObject, gameObject);
        }
    }

    public class Dropdown : MonoBehaviour
    {
        int selected;

        public List<OptionData> options { get; } = new List<OptionData>();

        /// <summary>Kept within the options, as Unity does.</summary>
        public int value
        {
            get => selected;
            set
            {
                int old = selected;
                selected = Math.Max(0, Math.Min(value, options.Count - 1));
                if (selected != old) onValueChanged.Invoke();
            }
        }

        /// <summary>Runs when the value changes (the editor wires it with a fixed argument).</summary>
        public UnityEngine.Events.UnityEvent onValueChanged = new UnityEngine.Events.UnityEvent();

        public class OptionData
        {
            public OptionData(string text) => this.text = text;

            public string text { get; set; }
        }
    }

    public class Toggle : MonoBehaviour
    {
        public bool isOn { get; set; }
    }

    public class Button : MonoBehaviour
    {
        public Events.UnityEvent onClick { get; } = new Events.UnityEvent();
    }

    public class Scrollbar : MonoBehaviour
    {
        float position;

        /// <summary>Kept within 0..1.</summary>
        public float value
        {
            get => position;
            set => position = Math.Clamp(value, 0f, 1f);
        }
    }
}
