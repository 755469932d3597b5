/*
 * Wires three buttons on a free-spin choice dialog to indices 0, 1 and 2. The chosen index is
 * reported through onItemClick only after the dialog's ShowHideView has finished hiding. Setup
 * must be called once after construction for the buttons to respond.
 */
namespace slot.DuradianTreasure
{
    using UnityEngine;
    using UnityEngine.UI;
    using UnityEngine.Events;
    using System;

    public class DecideFreeSpinDialog
    {
        GameObject root;
        public Action<int> onItemClick;

        public DecideFreeSpinDialog(GameObject root)
        {
            this.root = root;
        }

        public void Setup()
        {
            Transform tf = root.transform;
            tf.Find("Button16").GetComponent<Button>().onClick.AddListener(()=>{
                Select(0);
            });
            tf.Find("Button8").GetComponent<Button>().onClick.AddListener(()=>{
                Select(1);
            });
            tf.Find("Button4").GetComponent<Button>().onClick.AddListener(()=>{
                Select(2);
            });
        }

        /// <summary>
        /// onHide is replaced on every press, so only the latest selection is reported; onItemClick
        /// is read when the hide completes, not when the button is pressed.
        /// </summary>
        void Select(int i)
        {
            var view = root.GetComponent<ShowHideView>();
            view.onHide = () =>
            {
                if(onItemClick != null)
                    onItemClick(i);
            };
            view.Hide();
        }
    }

}
