/*
 * Jackpot popup that counts an image number up to the win after 0.5 s and shows a skip button
 * after 2 s. When the count finishes or is skipped, the skip button gives way to a collect button
 * that hides the popup.
 */
using UnityEngine;
using UnityEngine.UI;

public class JackpotWin : HugeWin
{
    public ImageNmber winCoinsNumber;

    void Start()
    {
        winCoinsNumber.onNumberUpdate = this.onWinUpdate;
        winCoinsNumber.onAnimationComplete = this.ShowCollect;

        // Invoke looks methods up by name, so renaming StartJump or ShowSkip silently stops these
        // calls.
        Invoke("StartJump", 0.5f);
        Invoke("ShowSkip", 2f);
    }

    public override void Show(long coins, System.Action hideCallback, float jumpDuration)
    {
        base.Show(coins, hideCallback, jumpDuration);
        winCoinsNumber.duration = jumpDuration;
    }

    private void StartJump()
    {
        winCoinsNumber.SetNumber(coins, true);
    }

    private void ShowSkip()
    {
        Transform skipTf = transform.Find("Skip");
        skipTf.gameObject.SetActive(true);
        skipTf.GetComponent<Button>().onClick.AddListener(OnSkip);
    }

    protected override void OnSkip()
    {
        winCoinsNumber.SetNumber(coins);
        ShowCollect();
    }

    private void ShowCollect()
    {
        // Cancelling here keeps the skip button from reappearing if the count finishes before the
        // 2 s ShowSkip call fires.
        CancelInvoke("ShowSkip");
        Transform skipTf = transform.Find("Skip");
        skipTf.gameObject.SetActive(false);

        Transform collectTf = transform.Find("Collect");
        collectTf.gameObject.SetActive(true);
        collectTf.GetComponent<Button>().onClick.AddListener(Hide);
    }
}
