/*
 * Kills a tween if there is one; complete chooses whether to finish it first.
 */
using DG.Tweening;

public static class DoTweenEUtils
{
    public static void SafeKill(Tween tween, bool complete)
    {
        if (tween != null)
        {
            tween.Kill(complete);
        }
    }
}
