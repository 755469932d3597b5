/*
 * Drives the small coin pack dialog: three packs whose shown and credited coins are the extended
 * amounts plus the player's VIP billing addition. Setup wires the close button, one buy button per
 * row under Items, and a More button that opens the full coin store. A buy goes through Mall.Buy
 * and credits that same VIP-adjusted amount when the purchase succeeds. The caller's afterHide
 * runs when the dialog's ShowHideView hides.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using System;
using VeldaTix.Framework;

namespace EvdeNor.Purchase
{

    public class SmallPack
    {
        // original data
        long[] originCoinsArray = new long[] { 500000, 1500000, 3000000 };
        /// <summary>
        /// Parallel by index to originCoinsArray and Mall.small_pack; originCoinsArray fills the
        /// optional Origin label of each row.
        /// </summary>
        long[] extCoinsArray = new long[] { 500000, 1800000, 4500000 };
        long[] vipCoinsArray;

        Transform transform;


        public SmallPack()
        {
            VipFeature vipFeature = new VipFeature();
            VipFeature.VipLevel currentLevel = GameData.Instance.VipLevel;
            var addition = vipFeature.GetBillingAddition(currentLevel);
            vipCoinsArray = new long[extCoinsArray.Length];
            for (int i = 0; i < vipCoinsArray.Length; i++)
            {
                // The bonus is truncated before it is added; with an addition of 0.2 the 500,000
                // pack becomes 600,000.
                vipCoinsArray[i] = (long)(extCoinsArray[i] * addition) + extCoinsArray[i];
            }
        }

        void Hide()
        {
            GameContext.slotAudios.Play_close_click();
            transform.GetComponent<ShowHideView>().Hide();
        }


        /// <summary>
        /// The closure credits vipCoinsArray[i], the same amount passed to Buy, and only when Buy's
        /// success callback runs.
        /// </summary>
        void OnBuy(int i)
        {
            GameContext.slotAudios.Play_ui_click();
            Mall.Instance.Buy(
                Mall.small_pack[i],
                vipCoinsArray[i],
                () =>
                {
                    MonoSingleton<GameContext>.Instance.UpdateCoins(vipCoinsArray[i]);
                }
            );
        }

        public void Setup(Transform transform, Action afterHide)
        {
            this.transform = transform;
            transform.GetComponent<ShowHideView>().onHide = afterHide;

            // Setup close button
            transform.Find("Close").GetComponent<Button>().onClick.AddListener(this.Hide);

            var items = transform.Find("Items");
            // Row i uses index i of the coin arrays, so Items must have at most three children.
            for (int i = 0; i < items.childCount; i++)
            {
                Set(i, originCoinsArray[i], vipCoinsArray[i], items.GetChild(i), OnBuy);
            }

            // Opens the full store on top without closing this dialog.
            var more = transform.Find("More");
            more.GetComponent<Button>().onClick.AddListener(() =>
            {
                GameContext.slotAudios.Play_ui_click();
                Mall.Instance.BuyCoins();
            });
        }

        public void Set(int i, long origin, long coins, Transform transform, Action<int> coinsCallback)
        {

            Transform originLabel = transform.Find("Origin");
            // Origin is optional per row; rows without it show only the final amount.
            if (originLabel != null)
            {
                originLabel.GetComponent<Text>().text = origin.ToString("N0");
            }

            transform.Find("Coins").GetComponent<Text>().text = coins.ToString("N0");
            transform.Find("Button").GetComponent<Button>().onClick.AddListener(() =>
            {
                coinsCallback(i);
            });
        }
    }
}
