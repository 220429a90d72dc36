// Stand-in for Unity's UI package (UnityEngine.UI and UnityEngine.Events): the widgets keep what is
// set on them; events call their listeners.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public class UnityEvent<T0>
    {
        readonly List<Action<T0>> _listeners = new List<Action<T0>>();

        public void AddListener(Action<T0> call) { _listeners.Add(call); }

        public void Invoke(T0 arg0) { foreach (var l in _listeners.ToArray()) l(arg0); }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        Material _material;

        public Color color { get; set; } = Color.white;

        /// <summary>
        /// With none set, Unity returns its default material; this stub makes and keeps its own
        /// with a null shader.
        /// </summary>
        public Material material { get { return _material ?? (_material = new Material((Shader)null)); } set { _material = value; } }
    }

    public class Text : Graphic
    {
        public string text { get; set; }
        public int fontSize { get; set; } = 14;
    }

    public class Image : Graphic
    {
        public Sprite sprite { get; set; }
    }

    public class RawImage : Graphic
    {
        public Texture texture { get; set; }

        public Rect uvRect { get; set; } = new Rect(0, 0, 1, 1);
    }

    public class Button : Behaviour
    {
        public bool interactable { get; set; } = true;
    }

    public class InputField : Behaviour
    {
        public string text { get; set; }

        public InputField.SubmitEvent onEndEdit { get; set; } = new SubmitEvent();

        public class SubmitEvent : UnityEvent<string>
        {
        }
    }

    /// <summary>
    /// Sizes its Text's RectTransform to the text: half the font size a character.
    /// </summary>
    public class ContentSizeFitter : Behaviour
    {
        public void SetLayoutHorizontal()
        {
            var rect = GetComponent<RectTransform>();
            var text = GetComponent<Text>();
            // Unity sizes from preferred width under a fit mode; this stub has no fit mode.
            if (rect != null && text != null) rect.sizeDelta = new Vector2((text.text ?? string.Empty).Length * text.fontSize / 2f, rect.sizeDelta.y);
        }
    }
}
