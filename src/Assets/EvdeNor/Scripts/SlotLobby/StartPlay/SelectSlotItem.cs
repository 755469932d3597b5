/*
 * Decorates one entry of the slot selection list. It is a plain class, so the caller assigns its
 * prefabs, colour, information and root before calling SetupItem. SetupItem adds the click sound,
 * border and optional jackpot display, then locks the entry, marks it as coming soon, or makes it
 * clickable. Submit afterwards adds only clickable games to the shared list.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace EvdeNor
{
    /// <summary>
    /// 选机界面中一项item的封装, 用于美化item
    /// </summary>
    public class SelectSlotItem
    {
        public GameObject prefab_unlock;
        public GameObject prefab_comming;
        public GameObject prefab_jackpot;

        //下注界面
        public GameObject prefab_pinkBorder;
        public GameObject prefab_yellowBorder;

        public Color disableColor;

        /// 游戏信息
        public SlotInformation information;
        /// 点击回调
        public Action<SlotsGameType> onItemClick;
        /// 当前项所对应的Scroll View Panel中的某一个Transform
        public Transform root;
        /// 游戏是否可以开始
        private bool enable;

        /// <summary>
        /// 传入类型数组list，
        /// 开放就传入游戏类型，
        /// 没开放不传入
        /// </summary>
        public void Submit(List<SlotsGameType> list)
        {
            // Relies on SetupItem having set enable, so it must be called after SetupItem.
            if (enable)
            {
                list.Add(information.slotGameType);
            }
        }

        /// <summary>
        /// 设置Item样式
        /// </summary>
        public void SetupItem()
        {
            root.gameObject.AddComponent<AFXButton>().uiAfx = EvdeNorUIAFX.slot_click;
            /// 为root的名字赋值
            root.gameObject.name = information.slotGameType.ToString();

            if (information.slotButtonTheme == SelectSlotItem.Theme.Yellow)
            {
                UnityEngine.Object.Instantiate(prefab_yellowBorder, root);
            }
            else
            {
                UnityEngine.Object.Instantiate(prefab_pinkBorder, root);
            }

            /// 根据jackpot的开启情况来决定是否显示JackpotGameObject
            if (information.jackpot != SlotJackpot.None)
            {
                GameObject jackpotGameObject = UnityEngine.Object.Instantiate(prefab_jackpot, root);
                jackpotGameObject.GetComponent<VerticalJackpotPool>().SetSlotJackpot(information.jackpot);
                // Only yellow is applied here; pink entries keep whatever theme the jackpot prefab
                // has.
                if (information.slotButtonTheme == SelectSlotItem.Theme.Yellow)
                {
                    jackpotGameObject.GetComponent<LobbySlotJackpot>().SetTheme(SelectSlotItem.Theme.Yellow);
                }
            }

            int playerLevel = GameData.Instance.Level;
            // The level check comes first, so a game that is both locked and coming soon shows
            // only the lock.
            if (playerLevel < information.unlockLevel)
            {
                /// 玩家等级不足，游戏不可开始
                SetEnable(false);
                /// 遮住活动切换按钮
                prefab_unlock.InstantiateUsePrefabName(root);

                // SetChildLocked expects the instantiated unlock prefab to provide a child named
                // Locked under root.
                SetChildLocked(root, information.unlockLevel);
            }
            else if (information.commingsoon)
            {
                /// 游戏不可开始
                SetEnable(false);
                UnityEngine.Object.Instantiate(prefab_comming, root);
            }
            else
            {
                /// 游戏可以开始
                SetEnable(true);
            }
        }

        /// <summary>
        /// 设置是否能进入开玩
        /// </summary>
        public void SetEnable(bool enable)
        {
            this.enable = enable;
            // Each call with true adds another click listener; a call with false only tints the
            // root image and leaves existing listeners in place.
            if (enable)
            {
                /// 游戏可以开始：为item绑定event，设置回调函数
                root.GetComponent<Button>().onClick.AddListener(() =>
                {
                    if (onItemClick != null)
                    {
                        onItemClick(information.slotGameType);
                    }
                });
            }
            else
            {
                ///游戏不可开始，
                root.GetComponent<Image>().color = disableColor;
            }
        }

        /// <summary>
        /// LockState内的显示文字
        /// </summary>
        public void SetChildLocked(Transform root, int unlockLevel)
        {
            Transform locked = root.Find("Locked");
            // For unlockLevel 12 the label reads Unlock At, then a line break, then Level 12.
            locked.GetComponentInChildren<Text>().text = string.Format("Unlock At\nLevel {0}", unlockLevel);
        }

        /// <summary>
        /// Pink is the first value, so it is the default for an unset Theme.
        /// </summary>
        public enum Theme
        {
            Pink,
            Yellow,
        }

    }
}
