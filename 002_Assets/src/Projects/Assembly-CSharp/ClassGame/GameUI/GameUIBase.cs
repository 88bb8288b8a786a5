/*
 * Base for fight UI panels: bindButtons sends clicks to buttonClick, which subclasses override and
 * which by default plays the button sound.
 */
using UnityEngine;

public class GameUIBase : UISimplify
{

    protected void bindButtons(Transform ts)
    {

        // Enumerating the returned Transform visits only its direct children, not deeper
        // descendants.
        foreach (Transform c in ts.GetComponentInChildren<Transform>())
        {
            // Only children whose names contain "btn" or "Btn" get the click handler.
            if (c.name.Contains("btn") || c.name.Contains("Btn"))
            {
                UIEventListener listener = this.safeGetCompontent<UIEventListener>(c);
                if (listener != null)
                {
                    listener.onClick = buttonClick;
                }
            }
        }
    }

    protected virtual void buttonClick(GameObject button)
    {
        MusicCtrl.PlayEffect("button");
    }



}
