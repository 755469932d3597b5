/*
 * Applies the realisation strategy to a spin win. Handle asks GameContext's realisationStrategy
 * for actions matching the win and bet, and the content string of the first action picks a
 * follow-up: a small coin pack offer, a x10 or x30 multiplier wheel, or nothing. onComplete runs
 * once that follow-up ends: when the mall panel reports closing, when the wheel reports its
 * multiplier, or at once for no actions or an unknown action. The wheel branches credit extra
 * money through mul_wheel. The coin pack branch listens for coin events only while the mall panel
 * is open.
 */
namespace import3x3slot.proxy
{
    using System;
    using UnityEngine;
    using EvdeNor;
    using VeldaTix.Framework;

    /// <summary>
    /// realisation子控制器代理
    /// </summary>
    public class RealisationStrategyProxy
    {
        public static RealisationStrategyProxy Instance = new RealisationStrategyProxy();

        public RealisationStrategyProxy()
        {

        }

        /// <summary>
        /// 乘法转盘逻辑
        /// </summary>
        /// <param name="multiplier"></param>
        private void mul_wheel(int multiplier)
        {
            // The base amount comes from GUISlotMachine's settle result, not from the win passed
            // to Handle.
            int win = GUISlotMachine.Instance.Settle.result.rewardMoney;
            int all = win * multiplier;
            // Only the extra part is added and reported. For example, a win of 200 with multiplier
            // 3 gives all 600 and delta 400.
            int delta = all - win;
            MonoSingletion<PlayerData>.Instance.Money += delta;
            GameEventHandler.Instance.WinExtraMoney(delta);
            Debug.Log(string.Format("mul wheel: {0}->{1}", win, all));
        }


        /// <summary>
        /// 执行realisation事件处理逻辑
        /// </summary>
        /// <param name="win"></param>
        /// <param name="bet"></param>
        /// <param name="onComplete"></param>
        public void Handle(long win, long bet, System.Action onComplete)
        {
            Debug.Log(string.Format("handle Realisation win:{0}, bet:{1}", win, bet));
            StrategyAction[] actions = MonoSingleton<GameContext>.Instance.realisationStrategy.GetSpinWinActions(win, bet);
            // With no actions the settle flow continues straight away, so callers still get their
            // completion.
            if (actions == null || actions.Length == 0)
            {
                if (onComplete != null)
                {
                    onComplete();
                }
            }
            else
            {
                foreach (var item in actions)
                {
                    // each action completes the settle: the first one decides it
                    DecideWinAction(item.content, win, onComplete);
                    break;
                }
            }
        }

        /// <summary>
        /// 购买钻石后, 增加筹码
        /// </summary>
        /// <param name="e"></param>
        private void OnBuyCoins(EventArgs e)
        {
            CoinsEvent coinsE = (CoinsEvent)e;
            // The event carries the new balance, so money is replaced by it rather than increased.
            PlayerDataUpdater.Instance.UpdateMoney(coinsE.current);
        }

        /// <summary>
        /// 根据不同的realisation中奖类型, 进行不同的实例处理
        /// </summary>
        /// <param name="action"></param>
        /// <param name="win"></param>
        /// <param name="onComplete"></param>
        private void DecideWinAction(string action, long win, System.Action onComplete)
        {
            if (action == "small_pack_coins")
            {
                // Registered before the panel opens so a purchase made inside it updates money.
                EventBus.bus.AddListener<CoinsEvent>(OnBuyCoins);
                Mall.Instance.ShowSmallPackCoins(() =>
                {
                    // Unsubscribing in the close callback stops later coin events from reaching
                    // this handler once the panel is gone.
                    EventBus.bus.RemoveListener<CoinsEvent>(OnBuyCoins);
                    if (onComplete != null)
                    {
                        onComplete();
                    }
                });
            }

            else if (action == "small_multiplier_wheel") //x10倍脱盘
            {
                SlotMenus.Current.ShowMultiplyWheel(win, MultiplyWheel.MultiplyWheelType.x10).multipilerCallback = (multiplier) =>
                 {
                     // A multiplier of 1 or less credits nothing, but onComplete still runs.
                     if (multiplier > 1)
                     {
                         mul_wheel(multiplier);
                     }

                     if (onComplete != null)
                     {
                         onComplete();
                     }
                 };
            }

            else if (action == "high_multiplier_wheel")//x30倍脱盘
            {
                SlotMenus.Current.ShowMultiplyWheel(win, MultiplyWheel.MultiplyWheelType.x30).multipilerCallback = (multiplier) =>
                 {
                    if (multiplier > 1)
                    {
                        mul_wheel(multiplier);
                    }

                    if (onComplete != null)
                    {
                        onComplete();
                    }
                };
            }

            else
            {
                // Unrecognised action strings finish the settle immediately.
                if (onComplete != null)
                {
                    onComplete();
                }
            }
        }
    }

}
