/*
 * Base tile view whose empty AnimateTile and CancelAnimateTile hooks are overridden by
 * scene-specific views.
 */
using UnityEngine;

public class SlotTileView : MonoBehaviour
{
    public SlotTile attachedTile;
    
    public virtual void AnimateTile()
    {
    }

    public virtual void CancelAnimateTile()
    {
    }
}
