/*
 * Displays one jackpot tier for the current bet. UpdatePrizes stores the jackpot and bet, then
 * sets the value, background and text colour from the bet threshold. It then refreshes the value
 * every second until disabled. Clicks while the disabled background is shown open a tip.
 */
using UnityEngine;
using EvdeNor;

public class Jackpot1Prize : MonoBehaviour
{
    public SlotJackpot slotJackpot;
    public JumpText jackpotValue;
    public UnityEngine.UI.Text jackpotText;
    public Sprite enableBg;
    public Sprite disableBg;
    public Color[] textCols;
    public GameTip jackpotDisableTip;

    private SlotGameJackpot slotGameJackpot;
    private long bet;

    // Use this for initialization
    void Start()
    {
        GetComponent<UnityEngine.UI.Button>().onClick.AddListener(()=> 
        {
            if(GetComponent<UnityEngine.UI.Image>().sprite == disableBg) {
                jackpotDisableTip.Tip();
            }
        });
    }

    public void UpdatePrizes(long bet)
    {
        UpdatePrizes(bet, JackpotCenter.GetSlotJackpot(slotJackpot));
    }

    /// <summary>
    /// A null jackpot changes nothing and leaves any earlier refresh running.
    /// </summary>
    public void UpdatePrizes(long bet, SlotGameJackpot slotGameJackpot)
    {
        if (slotGameJackpot != null)
        {
            this.slotGameJackpot = slotGameJackpot;
            this.bet = bet;
            long[] prizes = slotGameJackpot.GetJackpotPrizes(bet);

            if (slotGameJackpot.GetConfig().jackpots[0].linked == 1)
            {
                jackpotValue.Jump(prizes[0], true);
            }
            else
            {
                jackpotValue.Jump(prizes[0], false);
            }
                

            // textCols needs two entries: index 1 when ExceedThreshold is true, index 0 otherwise.
            if (slotGameJackpot.ExceedThreshold(bet, 0))
            {
                GetComponent<UnityEngine.UI.Image>().sprite = enableBg;
                jackpotText.color = textCols[1];
            }
            else
            {
                GetComponent<UnityEngine.UI.Image>().sprite = disableBg;
                jackpotText.color = textCols[0];
            }

            if (slotGameJackpot != null)
            {
                // Cancelling first keeps repeated calls from stacking several refresh loops.
                CancelInvoke("UpdateUI");
                InvokeRepeating("UpdateUI", 0, 1);
            }
        }
    }

    void OnDisable()
    {
        // Stops the refresh; re-enabling does not restart it until UpdatePrizes runs again.
        CancelInvoke();
    }

    private void UpdateUI()
    {
        long[] prizes = slotGameJackpot.GetJackpotPrizes(bet);

        jackpotValue.Jump(prizes[0], true);
    }
}	
