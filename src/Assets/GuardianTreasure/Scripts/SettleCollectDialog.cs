/*
 * Counts the collection reward up on a number display, passing each updated value to
 * onValueUpdate, and calls onHide when the dialog's view hides. The Collect button closes the
 * dialog whether or not the count has finished.
 */
namespace slot.DuradianTreasure
{
    using UnityEngine;
    using UnityEngine.UI;
    using UnityEngine.Events;
    using System;

    public class SettleCollectDialog
    {
        public SettleCollectDialog(GameObject root, int coins, Action<long, string> onValueUpdate, Action onHide)
        {
            Transform tf = root.transform;
            var imgNumber = tf.Find("WinCoinsNumber/Count").GetComponent<ImageNmber>();
            imgNumber.onNumberUpdate = onValueUpdate;
            imgNumber.duration = 8;
            imgNumber.SetNumber(coins, true);

            var view = root.GetComponent<ShowHideView>();
            view.onHide = onHide;
            tf.Find("Collect").GetComponent<Button>().onClick.AddListener(()=>{
                // If the count has not reached the reward yet, SetNumber is called again with
                // false before hiding.
                if(imgNumber.number != coins)
                {
                    imgNumber.SetNumber(coins, false);
                }
                view.Hide();
            });
        }
    }

}
