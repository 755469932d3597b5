using UnityEngine;
using System;
using UnityEngine.UI;
using EvdeNor;

/// <summary>
/// the reward that player level up.
/// </summary>
public class LevelUpReward : EasyMonoBehaviour
{
    /// <summary>
    /// call when complete.
    /// </summary>
    public Action afterComplete = null;
    /// <summary>
    /// the icon of vip. change with the new vip level.
    /// </summary>
    public Image vipIcon;
    /// <summary>
    /// the pile of coin.
    /// </summary>
    public PileCoins pileCoins;
    /// <summary>
    /// the vip panel button.
    /// </summary>
    public Button vipPanel;
    /// <summary>
    /// the button continue. player click this and go to slot or lobby.
    /// </summary>
    public Button continueBtn;
    /// <summary>
    /// the sprites of vip level. index by vip level. 
    /// </summary>
    public Sprite[] vipSprites = new Sprite[7];

    /// <summary>
    /// start evnter.
    /// </summary>
    private void Start()
    {

        GameContext.slotAudios.Play_level_up();
        // vipSprites needs one entry for every VIP level value.
        vipIcon.sprite = vipSprites[(int)GameData.Instance.VipLevel];

        // Continue stays hidden until the coin pile has fallen.
        DelayInvoke(0.2f, () => pileCoins.Play(OnPileFalled));

        vipPanel.onClick.AddListener(OnVip);
        continueBtn.onClick.AddListener(OnContinue);

        continueBtn.gameObject.SetActive(false);

    }
    /// <summary>
    /// call when the pile of coins falled on the bucket.
    /// </summary>
    private void OnPileFalled()
    {
        continueBtn.gameObject.SetActive(true);
    }
    /// <summary>
    /// when the player click the vip panel, In order to overcome the limitation of unity on canvas depth rendering,
    /// we need hide the layer of coins.
    /// </summary>
    private void OnVip()
    {
        // hide the pile of coins to avoid the vip panel layer was on it.
        pileCoins.gameObject.SetActive(false);
        // The callback shows the coins again when the panel hides.
        SlotMenus.Current.ShowVipPanelDialog(() => pileCoins.gameObject.SetActive(true));

    }
    /// <summary>
    /// continue the game.
    /// </summary>
    private void OnContinue()
    {
        // Removed first, so repeat clicks cannot start a second burst or a second reward.
        continueBtn.onClick.RemoveListener(OnContinue);
        // play boomcoins
        BoomCoins boomCoins = GameObject.Find("BoomCoinsUI").GetComponent<BoomCoins>();
        // The reward is given after the burst, then the dialog hides and runs afterComplete. A
        // scene object named BoomCoinsUI must exist.
        boomCoins.onComplete = () =>
        {
            RewardPlayer();

            var hide = this.GetComponent<ShowHideView>();
            hide.onHide = afterComplete;
            hide.Hide();
        };
        boomCoins.StartBoomCoins();
    }
    /// <summary>
    /// reward player with the reward of level up.
    /// </summary>
    private void RewardPlayer()
    {
        GameContext.Instance.RewardLevelUp();
    }
}
