/*
 * A UI Button that applies its colour-tint transition to a list of extra graphics as well as to
 * its target graphic. Every other transition mode is handed to the base Button unchanged.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class MultiGraphicButton : Button {
    [SerializeField]
    private List<Graphic> m_extraGraphics;





    protected override void DoStateTransition(SelectionState state, bool instant)
    {
        if (transition != UnityEngine.UI.Selectable.Transition.ColorTint)
        {
            base.DoStateTransition(state, instant);
        }
        else
        {
            Color targetColor;
            // Maps the selection state to its ColorBlock colour. Any state not listed falls
            // through to black.
            switch (state)
            {
                case SelectionState.Normal:
                    targetColor = colors.normalColor;
                    break;
                case SelectionState.Highlighted:
                    targetColor = colors.highlightedColor;
                    break;
                case SelectionState.Pressed:
                    targetColor = colors.pressedColor;
                    break;
                case SelectionState.Disabled:
                    targetColor = colors.disabledColor;
                    break;
                default:
                    targetColor = Color.black;
                    break;
            }
            
            // Buttons that are inactive in the hierarchy skip the tint.
            if (gameObject.activeInHierarchy)
            {
                // colorMultiplier scales the chosen colour; a multiplier of 1 leaves it unchanged.
                StartColorTween(targetColor * colors.colorMultiplier, instant);
            }
        }
    }

    private void StartColorTween(Color targetColor, bool instant)
    {        
        if (targetGraphic != null)
            targetGraphic.CrossFadeColor(targetColor, instant ? 0f : colors.fadeDuration, true, true);
        // Each extra graphic gets the same colour and fade time, with 0 s when instant is true.
        // The two true arguments make the fade ignore the time scale and include alpha.
        // m_extraGraphics must not be null.
        foreach (Graphic graph in m_extraGraphics)
            graph.CrossFadeColor(targetColor, instant ? 0f : colors.fadeDuration, true, true);
    }
}
