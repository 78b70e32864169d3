// Stand-in for Unity's UI: UnityEngine.Events' UnityEvent, UnityEngine.UI's Text, Button, Toggle,
// Slider and Dropdown, Canvas, and TextMeshPro's TMPro.TextMeshProUGUI. Nothing is laid out or
// drawn; value changes fire onValueChanged as in Unity.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    // Marks the events whose runtime listeners Instantiate does not copy.
    internal interface IListenerList
    {
    }

    public class UnityEvent : IListenerList
    {
        private Action listeners;

        public void AddListener(Action call)
        {
            listeners += call;
        }

        public void Invoke()
        {
            listeners?.Invoke();
        }
    }

    public class UnityEvent<T0> : IListenerList
    {
        private Action<T0> listeners;

        public void AddListener(Action<T0> call)
        {
            listeners += call;
        }

        public void Invoke(T0 arg0)
        {
            listeners?.Invoke(arg0);
        }
    }
}

namespace UnityEngine
{
    public class Canvas : Behaviour
    {
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text { get; set; }

        public Color color { get; set; }
    }

    public class Selectable : Behaviour
    {
        public bool interactable { get; set; } = true;
    }

    public class Button : Selectable
    {
        public UnityEvent onClick { get; } = new UnityEvent();
    }

    // As in Unity, a new Toggle is on.
    public class Toggle : Selectable
    {
        private bool on = true;

        public UnityEvent<bool> onValueChanged { get; } = new UnityEvent<bool>();

        public bool isOn
        {
            get => on;
            set
            {
                if (on == value)
                {
                    return;
                }
                on = value;
                onValueChanged.Invoke(value);
            }
        }
    }

    // The range is Unity's default, 0 to 1.
    public class Slider : Selectable
    {
        private float current;

        public UnityEvent<float> onValueChanged { get; } = new UnityEvent<float>();

        public float value
        {
            get => current;
            set
            {
                float clamped = Math.Clamp(value, 0f, 1f);
                if (current == clamped)
                {
                    return;
                }
                current = clamped;
                onValueChanged.Invoke(clamped);
            }
        }
    }

    public class Dropdown : Selectable
    {
        private int current;

        public List<OptionData> options { get; set; } = new List<OptionData>();

        public UnityEvent<int> onValueChanged { get; } = new UnityEvent<int>();

        public int value
        {
            get => current;
            set
            {
                int clamped = options.Count > 0 ? Math.Clamp(value, 0, options.Count - 1) : value;
                if (current == clamped)
                {
                    return;
                }
                current = clamped;
                onValueChanged.Invoke(clamped);
            }
        }

        public class OptionData
        {
            public OptionData(string text)
            {
                this.text = text;
            }

            public string text { get; set; }
        }
    }
}

// Scripts name this namespace in a using but call nothing in it; a namespace only exists in the
// assembly with a type in it.
namespace UnityEngine.EventSystems
{
    internal static class Namespace
    {
    }
}

namespace TMPro
{
    public class TextMeshProUGUI : Behaviour
    {
        public string text { get; set; }
    }
}
