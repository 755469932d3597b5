/*
 * Huge-win popup that counts its text up to the win after startJumpDelay. The count is shortened
 * by that delay so both end at jumpDuration: 5 s with a 1 s delay counts for 4 s.
 */
using UnityEngine;
using UnityEngine.UI;

public class NormalHugeWin : HugeWin
{
    public JumpText coinsView;

    public override void Show(long coins, System.Action hideCallback,float jumpDuration)
    {
        base.Show(coins, hideCallback,jumpDuration);

        coinsView.duration = jumpDuration - startJumpDelay;
        coinsView.onValueUpdate = onWinUpdate;

        DelayInvoke(startJumpDelay, StartJump);
    }

    protected override void OnSkip()
    {
        coinsView.Jump(coins, false);
    }

    private void StartJump()
    {
        coinsView.Jump(coins,true);
    }
}
