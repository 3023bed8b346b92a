// Stand-in for Unity's UI, its events and its event system: components hold what the screen shows; a tap or a press is a call from the host.
using System;
using UnityEngine.EventSystems;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Image : Component
    {
        public Sprite sprite;
        public bool raycastTarget = true;
    }

    public class Text : Component
    {
        public string text;
    }

    public class Button : Component
    {
        public UnityEvent onClick = new UnityEvent();
        public bool interactable = true;
        public Image image => GetComponent<Image>();
        public void OnPointerClick(PointerEventData eventData) { if (interactable) onClick.Invoke(); }
    }

    public class Slider : Component
    {
        float v;
        public UnityEvent onValueChanged = new UnityEvent();
        /// <summary>
        /// No clamping here; Unity's Slider clamps value to its min and max.
        /// </summary>
        public float value { get => v; set { if (v != value) { v = value; onValueChanged.Invoke(); } } }
    }
}

namespace UnityEngine.Events
{
    public class UnityEvent
    {
        Action listeners;
        public void AddListener(Action call) => listeners += call;
        public void RemoveListener(Action call) => listeners -= call;
        public void Invoke() => listeners?.Invoke();
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData { }
}
