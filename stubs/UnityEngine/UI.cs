// Stand-in for Unity's uGUI (UnityEngine.UI, UnityEngine.EventSystems): state-only graphics and buttons, so the game runs under .NET.
using System;
using UnityEngine.EventSystems;
using UnityEngine.Events;

namespace UnityEngine.EventSystems
{
    public abstract class UIBehaviour : MonoBehaviour { }

    /// <summary>
    /// Dispatches no input events, unlike Unity's EventSystem.
    /// </summary>
    public class EventSystem : UIBehaviour { }
}

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public abstract class Graphic : UIBehaviour
    {
        public Color color { get; set; } = Color.white;
        public bool raycastTarget { get; set; } = true;

        public RectTransform rectTransform => transform as RectTransform;

        // Unity tweens only the CanvasRenderer's tint here, never Graphic.color; nothing is drawn in this stand-in.
        public void CrossFadeColor(Color targetColor, float duration, bool ignoreTimeScale, bool useAlpha) { }
    }

    public class Image : Graphic
    {
        public Sprite sprite { get; set; }
    }

    public class Text : Graphic
    {
        public string text { get; set; } = "";
        public Font font { get; set; }
    }

    [Serializable]
    public struct ColorBlock
    {
        public Color normalColor { get; set; }
        public Color highlightedColor { get; set; }
        public Color pressedColor { get; set; }
        public Color disabledColor { get; set; }
        public float colorMultiplier { get; set; }
        public float fadeDuration { get; set; }

        public static ColorBlock defaultColorBlock => new ColorBlock
        {
            normalColor = new Color(1f, 1f, 1f, 1f),
            highlightedColor = new Color(0.9607843f, 0.9607843f, 0.9607843f, 1f),
            pressedColor = new Color(0.7843137f, 0.7843137f, 0.7843137f, 1f),
            disabledColor = new Color(0.7843137f, 0.7843137f, 0.7843137f, 0.5019608f),
            colorMultiplier = 1f,
            fadeDuration = 0.1f
        };
    }

    public class Selectable : UIBehaviour
    {
        public enum Transition { None, ColorTint, SpriteSwap, Animation }
        protected enum SelectionState { Normal, Highlighted, Pressed, Disabled }

        public Transition transition { get; set; } = Transition.ColorTint;
        public ColorBlock colors { get; set; } = ColorBlock.defaultColorBlock;
        public Graphic targetGraphic { get; set; }
        /// <summary>
        /// Setting it starts no state transition or tint change, unlike Unity.
        /// </summary>
        public bool interactable { get; set; } = true;

        protected virtual void DoStateTransition(SelectionState state, bool instant)
        {
            if (transition != Transition.ColorTint || targetGraphic == null) return;
            Color tint = state == SelectionState.Normal ? colors.normalColor : state == SelectionState.Highlighted ? colors.highlightedColor
                : state == SelectionState.Pressed ? colors.pressedColor : colors.disabledColor;
            targetGraphic.CrossFadeColor(tint * colors.colorMultiplier, instant ? 0f : colors.fadeDuration, true, true);
        }
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent { }

        /// <summary>
        /// Nothing in this Button invokes onClick; Unity's Button invokes it on a pointer click or
        /// submit while interactable.
        /// </summary>
        public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();
    }
}
