using EvdeNor;

/// <summary>
/// The jackpot panel of a slot: one prize or three, as many as the slot's jackpot has (none: no panel). It follows
/// the bet, and tips when a bet change turns the jackpot on or off.
/// </summary>
public class JackpotPrizeView
{
    private PaylineBet paylineBet;
    private Jackpot1Prize jackpot1Prize;
    private Jackpot3Prizes jackpot3Prizes;
    private GameTip enableTip;
    private GameTip disableTip;
    private SlotGameJackpot slotGameJackpot;

    public JackpotPrizeView(PaylineBet paylineBet, Jackpot1Prize jackpot1Prize, Jackpot3Prizes jackpot3Prizes, GameTip enableTip, GameTip disableTip)
    {
        this.paylineBet = paylineBet;
        this.jackpot1Prize = jackpot1Prize;
        this.jackpot3Prizes = jackpot3Prizes;
        this.enableTip = enableTip;
        this.disableTip = disableTip;
    }

    public void SetSlotGameJackpot(SlotGameJackpot slotGameJackpot)
    {
        this.slotGameJackpot = slotGameJackpot;
        int count = slotGameJackpot == null ? 0 : slotGameJackpot.Count;
        jackpot1Prize.gameObject.SetActive(count == 1);
        if (count == 3)
        {
            jackpot3Prizes.slotJackpot = slotGameJackpot.Jackpot;  // the panel reads its slot's jackpot by this
        }
        jackpot3Prizes.gameObject.SetActive(count == 3);
        UpdatePrizes();
    }

    public void OnBetChange(long prevTotal, long newTotal)
    {
        UpdatePrizes();
        if (slotGameJackpot == null)
        {
            return;
        }
        bool wasOn = slotGameJackpot.ExceedThreshold(prevTotal);
        bool isOn = slotGameJackpot.ExceedThreshold(newTotal);
        if (isOn && !wasOn)
        {
            enableTip.Tip();
        }
        else if (wasOn && !isOn)
        {
            disableTip.Tip();
        }
    }

    void UpdatePrizes()
    {
        if (slotGameJackpot == null)
        {
            return;
        }
        if (slotGameJackpot.Count == 1)
        {
            jackpot1Prize.UpdatePrizes(paylineBet.Total, slotGameJackpot);
        }
        else
        {
            jackpot3Prizes.UpdatePrizes(paylineBet.Total);
        }
    }
}
