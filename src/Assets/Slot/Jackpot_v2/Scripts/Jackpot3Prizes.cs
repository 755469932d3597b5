/*
 * Shows three jackpot tiers in entries that rotate every three seconds. On its first call
 * UpdatePrizes binds a JackpotPrizeViewStyle to each entry, then sets values and enabled looks
 * from the bet and starts a once-a-second value refresh. The TurnShowJackpot coroutine, started in
 * Start, cycles the entries through their starting positions. Both paths write the shared
 * background image.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using DG.Tweening;
using EvdeNor;

public class Jackpot3Prizes : MonoBehaviour
{
    public SlotJackpot slotJackpot;
    public Image jackpotBgImg;
    public GameTip jackpotDisableTip;
    public Color[] textCols;

    private int[] fontSizes = new int[] { 42, 42 };
    public Sprite[] jackpotBG = new Sprite[2];

    private JumpText[] jackpotValues = new JumpText[3];

    private JackpotPrizeViewStyle[] styles;

    private SlotGameJackpot slotGameJackpot;

    private Coroutine turnShowJackpot;

    private long bet;

    private int loopIndex;

    // Use this for initialization
    void Start()
    {
        var bg = transform.Find("BG");

        bg.GetComponent<Button>().onClick.AddListener(()=> {
            // jackpotBG[0] is the sprite HandleBG assigns when a threshold is not exceeded.
            if(bg.GetComponent<Image>().sprite == jackpotBG[0]) {
                jackpotDisableTip.Tip();
            }
        });

        StartTurnShowJackpot();
    }

    void StartTurnShowJackpot()
    {
        if (turnShowJackpot == null)
        {
            turnShowJackpot = StartCoroutine(TurnShowJackpot());
        }
    }

    Transform GetJackpotTf(int i)
    {
        // The three entries are the children of this object's second child.
        return transform.GetChild(1).GetChild(i);
    }

    IEnumerator TurnShowJackpot()
    {
        WaitForSeconds wf = new WaitForSeconds(3);

        Transform[] tfs = new Transform[] { GetJackpotTf(0), GetJackpotTf(1), GetJackpotTf(2) };
        Vector3[] translates = new Vector3[tfs.Length];

        for (int i = 0; i < tfs.Length; i++)
        {
            translates[i] = tfs[i].localPosition;
        }

        // Spawn point 60 units above the first slot, so an entry wrapping into it slides down into
        // view.
        Vector3 birthLp = new Vector3(translates[0].x, translates[0].y + 60, 0);


        int index = 0;

        while (true)
        {
            yield return wf;

            index++;

            for (int i = 0; i < translates.Length; i++)
            {
                // Entry i moves to slot (index + i) % 3; e.g. at index 1, entries 0, 1 and 2 go to
                // slots 1, 2 and 0, and entry 2 is first placed at the spawn point.
                loopIndex = LoopIndex(index + i, 3);

                if (loopIndex == 0)
                {
                    tfs[i].localPosition = birthLp;
                }

                tfs[i].DOLocalMoveY(translates[loopIndex].y, 0.5f);

                // A non-null jackpot means UpdatePrizes has already built styles. All styles share
                // jackpotBgImg, so the last call of the loop, for entry 2, decides its sprite.
                if (slotGameJackpot != null)
                {
                    styles[loopIndex].HandleBG(slotGameJackpot.ExceedThreshold(bet, loopIndex));
                }
            }
        }
    }

    int LoopIndex(int index, int length)
    {
        return (index) % length;
    }

    public void UpdatePrizes(long bet)
    {
        slotGameJackpot = JackpotCenter.GetSlotJackpot(slotJackpot);

        if (slotGameJackpot == null)
        {
            return;
        }

        if (styles == null)
        {
            styles = new JackpotPrizeViewStyle[3];

            for (int i = 0; i < 3; i++)
            {
                // Every style gets the same background image and arrays.
                styles[i] = new JackpotPrizeViewStyle(GetJackpotTf(i), jackpotBgImg, jackpotBG, textCols, fontSizes);
            }


            // Tier k is shown by entry (k + 1) % 3, the same mapping SetEnable uses below; e.g.
            // tier 0 is entry 1.
            jackpotValues[2] = styles[0].jumpValue;
            jackpotValues[0] = styles[1].jumpValue;
            jackpotValues[1] = styles[2].jumpValue;
        }

        long[] prizes = slotGameJackpot.GetJackpotPrizes(bet);

        EvdeNor.SlotConfig.Jackpot[] confJackpots = slotGameJackpot.GetConfig().jackpots;

        for (int i = 0; i < 3; i++)
        {
            // Linked tiers are skipped here and only move through the repeating refresh.
            if (confJackpots[i].linked != 1)
            {
                jackpotValues[i].Jump(prizes[i], false);
            }

            styles[LoopIndex(i + 1, 3)].SetEnable(slotGameJackpot.ExceedThreshold(bet, i));
        }

        // Sets the shared background from tier 1's threshold.
        styles[1].HandleBG(slotGameJackpot.ExceedThreshold(bet, 1));

        if (slotGameJackpot != null)
        {
            this.bet = bet;
            CancelInvoke("UpdateUI");
            InvokeRepeating("UpdateUI", 0, 1);
        }
    }

    void OnDisable()
    {
        CancelInvoke();
    }

    private void UpdateUI()
    {
        long[] prizes = slotGameJackpot.GetJackpotPrizes(bet);

        jackpotValues[0].Jump(prizes[0], true);
        jackpotValues[1].Jump(prizes[1], true);
        jackpotValues[2].Jump(prizes[2], true);
    }

    public class JackpotPrizeViewStyle
    {
        public GameObject disable;
        public Text text;
        public JumpText jumpValue;
        public Image bgImg;
        public Sprite[] bgs;
        public Color[] cols;
        public int[] fontSizes;

        public JackpotPrizeViewStyle(Transform root, Image bgImg, Sprite[] bgs, Color[] cols, int[] fontSizes)
        {
            Setup(root);

            this.bgImg = bgImg;
            this.bgs = bgs;
            this.cols = cols;
            this.fontSizes = fontSizes;
        }

        public void Setup(Transform root)
        {
            disable = root.Find("Disable").gameObject;

            var value = root.Find("Value");
            text = value.GetComponent<Text>();
            jumpValue = value.GetComponent<JumpText>();
        }

        public void SetEnable(bool enable)
        {
            disable.SafeSetActive(!enable);

            // cols and fontSizes need two entries, 1 when enabled and 0 when not; both font sizes
            // here are 42, so only the colour visibly changes.
            int index = enable ? 1 : 0;

            text.color = cols[index];
            text.fontSize = fontSizes[index];
        }

        public void HandleBG(bool enable)
        {
            bgImg.sprite = bgs[enable ? 1 : 0];
        }
    }
}
