/*
 * Base reel effect with empty Show and HideEffect, and an IsShow that always returns false;
 * SlotGame calls Show on bonusFX for a reel that is expecting a feature.
 */
using UnityEngine;
using VeldaTix.Framework;

namespace slotgame.toolkit
{
    public class ReelFX : EasyMonoBehaviour
    {
        public virtual void Show(int x, bool show)
        {
        }

        public virtual void HideEffect()
        {
        }

        public virtual bool IsShow()
        {
            return false;
        }
    }
}
