/*
 * Runs a bonus wheel screen in daily or hourly mode. Start sets up audio, copies inspector
 * references into a WheelFXView and, after fixed delays, shows "Main" and calls
 * OnWheelShowComplete. That method wires the spin button, starts the marquee and builds a
 * DailyView or HourlyView according to asDailyWheel, giving it this wheel, the FX view and
 * RewardCallback. A spin asks dailyBonusLayout to turn, and its onTurnComplete hands the bonus to
 * the reward view. The view animates the totals, hides the wheel and calls RewardCallback, which
 * flies the coins, restores audio and destroys the wheel object.
 */
using System.Collections;
using DG.Tweening;
using VeldaTix.Framework;
using UnityEngine;
using UnityEngine.UI;

namespace EvdeNor
{
    public class GameDailyWheel : EasyMonoBehaviour
    {
        public GameObject cellFrame;
        public Image cellBackground;
        public Image cellFrameMarqueeImage;
        public RectTransform marqueeRt;
        public GameObject spinButtonAnimaImage;
        public RectTransform wheelRt;
        public RectTransform coinPlateformRt;
        public DailyBonusLayout dailyBonusLayout;
        public LightProgressBar vipLevelUpProgress;
        public ImageNmber totalBonusImageCoins;
        /// <summary>
        /// Found under the child "CollectWheelBonus" in Start and passed only to HourlyView.
        /// </summary>
        private ShowHideView collectCoinsDialog;
        /// <summary>
        /// Created in OnWheelShowComplete, so it is null before then; OnDisable checks for that.
        /// </summary>
        private RewardView rewardView;
        /// <summary>
        /// Seconds between 20-degree steps of the rotating marquee.
        /// </summary>
        public float marqueeDuration = 0.2f;
        /// <summary>
        /// Rates per second: each fade step or sprite swap lasts 1/speed seconds, so 4 gives 0.25
        /// s.
        /// </summary>
        public float cellBackgroundFadeSpeed = 4f;
        public float cellFrameFlashSpeed = 4f;

        /// <summary>
        /// _CellFrameMarquee alternates between index 0 and 1, so two sprites are needed.
        /// </summary>
        public Sprite[] cellFrameMarquees = new Sprite[2];
        /// <summary>
        /// HourlyView.UpdateTable writes indices 0 to 3 of the titles and values, so each needs
        /// four entries.
        /// </summary>
        public Text[] vipTitles = new Text[4];
        public Text[] vipValues = new Text[4];
        public Image[] vipHightLightRects = new Image[4];
        /// <summary>
        /// Read when OnWheelShowComplete picks the reward view and again in OnCollectComplete;
        /// defaults to daily.
        /// </summary>
        private bool asDailyWheel = true;
        private WheelFXView wheelFXView = new WheelFXView();

        /// <summary>
        /// Only takes effect if called before OnWheelShowComplete runs, about 1.7 s after Start.
        /// </summary>
        public void ShowDaily()
        {
            asDailyWheel = true;
        }

        public void ShowHourly()
        {
            asDailyWheel = false;
        }

        void Start()
        {
            // Lowered levels set here are put back in OnCollectComplete (BGM 1, vox 0.85,
            // RecycleForWheel).
            GameContext.slotAudios.SetupForWheel();
            GameContext.slotAudios.Set_sceneBGM(0.2f);
            GameContext.slotAudios.Set_Evdenor_vox(0.2f);

            // WheelFXView is not a component, so it runs its coroutines on this object;
            // OnDisable's StopAllCoroutines therefore also ends its marquee loops.
            wheelFXView.MonoCtx = this;
            // transform.Find returns null when the child is missing, and GetComponent on that
            // would throw.
            collectCoinsDialog = transform.Find("CollectWheelBonus").GetComponent<ShowHideView>();
            wheelFXView.marqueeDuration = marqueeDuration;
            wheelFXView.cellBackgroundFadeSpeed = cellBackgroundFadeSpeed;
            wheelFXView.cellFrameFlashSpeed = cellFrameFlashSpeed;
            wheelFXView.cellFrame = cellFrame;
            wheelFXView.cellBackground = cellBackground;
            wheelFXView.cellFrameMarquees = cellFrameMarquees;
            wheelFXView.cellFrameMarqueeImage = cellFrameMarqueeImage;
            wheelFXView.marqueeRt = marqueeRt;
            wheelFXView.spinTintAnimation = spinButtonAnimaImage;

            // Subscribed before any spin can happen, so the turn result always reaches
            // OnDailyBonusTurnComplete.
            dailyBonusLayout.onTurnComplete.AddListener(OnDailyBonusTurnComplete);
            GameContext.slotAudios.Play_wheel_entering();


            // Main appears at 0.5 s and the spin is enabled at 1.7 s, leaving 1.2 s for Main's own
            // appearance.
            var delayCreatingWheel = 0.5f;
            DelayInvoke(delayCreatingWheel, () =>
            {
                var root = transform.Find("Main");
                root.gameObject.SetActive(true);
            });
            DelayInvoke(delayCreatingWheel + 1.2f, OnWheelShowComplete);
        }

        /// <summary>
        /// Kills the looping cell fade, the reward view's flash tweens and every coroutine and
        /// delayed call started through this component.
        /// </summary>
        void OnDisable()
        {
            wheelFXView.Disable();
            if (rewardView != null)
            {
                rewardView.Disable();
            }
            StopAllCoroutines();
        }


        public void SetSpinListener()
        {
            // Each call adds another listener; OnSpin removes it, so the wheel turns once per
            // registration.
            var btn = transform.Find("Main/Wheel/Spin").GetComponent<Button>();
            btn.onClick.AddListener(OnSpin);
        }

        public void OnSpin()
        {
            // Removing the listener first stops a second click from turning the wheel again while
            // it spins.
            transform.Find("Main/Wheel/Spin").GetComponent<Button>().onClick.RemoveListener(OnSpin);
            // Switches off the spin tint that the reward view's ShowPanel switched on.
            wheelFXView.TintSpin(false);
            GameContext.slotAudios.Play_wheel_spinning();
            dailyBonusLayout.TurnDailyWheel();
        }

        /// <summary>
        /// Raised by the layout when the turn stops; the layout's bonus becomes the wheel reward,
        /// and the reward view derives the final amount from it.
        /// </summary>
        public void OnDailyBonusTurnComplete()
        {
            wheelFXView.ShowCellFrame();
            rewardView.UpdateWheel(dailyBonusLayout.GetBonus());
        }

        /// <summary>
        /// Main grows to 1.5x over 1 s while sliding to x = -2000 over 2 s; the callback waits for
        /// the longer slide, after hiding "Bg".
        /// </summary>
        public void Hide(TweenCallback onHideComplete)
        {
            GameContext.slotAudios.Play_wheel_exiting();
            transform.Find("Main").DOScale(1.5f, 1f).SetEase(Ease.InSine);
            transform.Find("Main").DOLocalMoveX(-2000, 2f).OnComplete(() =>
            {
                transform.Find("Bg").gameObject.SetActive(false);
                onHideComplete();
            });
        }

        /// <summary>
        /// Last step after the coin flight. Destroying the wheel also runs OnDisable, which ends
        /// the running effects.
        /// </summary>
        private void OnCollectComplete()
        {
            if (asDailyWheel)
            {
                Mall.Instance.DecideLauncnGameExpirse();
            }
            GameContext.slotAudios.Set_sceneBGM(1f);
            GameContext.slotAudios.Set_Evdenor_vox(0.85f);
            GameContext.slotAudios.RecycleForWheel();
            // clear up
            Destroy(gameObject);
        }

        /// <summary>
        /// Passes CollectPileCoins two callbacks: one adds finalReward to the player's coins, and
        /// OnCollectComplete ends the wheel.
        /// </summary>
        private void RewardCallback(long finalReward)
        {
            // Make Icon to fly
            var overlayCanvas = GameObject.Find("FloatingOverlayCanvas").transform;
            var flyer = overlayCanvas.Find("CollectPileCoins").GetComponent<CollectPileCoins>();
            flyer.Collect(finalReward, () =>
            {
                MonoSingleton<GameContext>.Instance.UpdateCoins(finalReward);
            }, OnCollectComplete, true);
        }

        /// <summary>
        /// The wheel starts at 0.25 scale and follows a path through x = -1000 to x = -390 over
        /// 0.75 s after a 0.2 s delay, then calls OnWheelShowComplete. The coin platform starts at
        /// (0, -200) at half scale and lands at (-390, -476.2) with OutBack.
        /// </summary>
        private void PlayDebutAnimation()
        {
            wheelRt.localScale = new Vector3(0.25f, 0.25f, 1f);
            coinPlateformRt.localScale = new Vector3(0.5f, 0.5f, 1f);
            var delayTime = 0.2f;
            wheelRt.DOScale(new Vector3(1f, 1f, 1f), 0.55f).SetDelay(0.1f);
            wheelRt.localPosition = new Vector3(-100, 0);
            wheelRt.DOLocalPath(new Vector3[] { new Vector3(-1000, 0), new Vector3(-390, 0) }, delayTime + 0.55f)
                .SetDelay(delayTime).OnComplete(OnWheelShowComplete);
            coinPlateformRt.DOScale(new Vector3(1f, 1f, 1f), 0.6f).SetDelay(delayTime);
            Vector3 preCoinPosition = new Vector3(0f, -200);
            Vector3 afterCoinPosition = new Vector3(-390, -476.2f);
            coinPlateformRt.localPosition = preCoinPosition;
            coinPlateformRt.DOLocalPath(
                    new[] { afterCoinPosition }, 0.5f).SetDelay(delayTime)
                .SetEase(Ease.OutBack);
        }

        /// <summary>
        /// The reward view's fields are set before ShowPanel because ShowPanel uses root and
        /// wheelFXView.
        /// </summary>
        private void OnWheelShowComplete()
        {
            SetSpinListener();
            wheelFXView.MargueeCircle();
            if (asDailyWheel)
            {
                // The daily view finds its widgets under "Main/DailyIntroduce"; the hourly view
                // gets its VIP table from this component's fields.
                DailyView curr = new DailyView();
                curr.FindDependence(transform.Find("Main/DailyIntroduce"));
                rewardView = curr;
            }
            else
            {
                HourlyView curr = new HourlyView();
                curr.vipTitles = vipTitles;
                curr.vipValues = vipValues;
                curr.vipHightLightRects = vipHightLightRects;
                curr.vipLevelUpProgress = vipLevelUpProgress;
                curr.totalBonusImageCoins = totalBonusImageCoins;
                curr.collectCoinsDialog = collectCoinsDialog;
                curr.FindDependence(transform.Find("Main/HorylyIntroduce"));
                rewardView = curr;
            }

            rewardView.gameDailyWheel = this;
            rewardView.MonoCtx = this;
            rewardView.wheelFXView = wheelFXView;
            // Both views pay out through this callback once the player collects.
            rewardView.rewardCallback = RewardCallback;
            rewardView.ShowPanel();
        }
    }

    /// <summary>
    /// Plain class driving the wheel's light effects; MonoCtx must be set before starting either
    /// marquee coroutine.
    /// </summary>
    class WheelFXView : ViewBaseEasyMono
    {
        public GameObject cellFrame;
        public Image cellBackground;
        public Sprite[] cellFrameMarquees;
        public Image cellFrameMarqueeImage;
        public RectTransform marqueeRt;
        public GameObject spinTintAnimation;
        /// <summary>
        /// Kept so Disable can kill the infinite fade loop.
        /// </summary>
        private Sequence cellFrameLightFadeSq;
        public float marqueeDuration = 0.2f;
        public float cellBackgroundFadeSpeed = 4f;
        public float cellFrameFlashSpeed = 4f;

        public void TintSpin(bool tint)
        {
            spinTintAnimation.SetActive(tint);
        }

        public void Disable()
        {
            if (cellFrameLightFadeSq != null && cellFrameLightFadeSq.IsPlaying())
            {
                // Kill(false) stops the sequence without jumping it to its end state.
                cellFrameLightFadeSq.Kill(false);
            }
        }

        /// <summary>
        /// Shows the winning cell frame with a sprite flicker and a background that pulses between
        /// alpha 0.3 and 1. At speed 4 each half takes 0.25 s, and SetLoops(-1) repeats it until it
        /// is killed.
        /// </summary>
        public void ShowCellFrame()
        {
            cellFrame.SetActive(true);
            // hight light
            CellFrameMarquee();
            cellFrameLightFadeSq = DOTween.Sequence();
            cellFrameLightFadeSq.Append(cellBackground.DOFade(0.3f, 1f / cellBackgroundFadeSpeed));
            cellFrameLightFadeSq.Append(cellBackground.DOFade(1, 1f / cellBackgroundFadeSpeed));
            cellFrameLightFadeSq.SetLoops(-1);
        }

        public void CellFrameMarquee()
        {
            monoCtx.StartCoroutine(_CellFrameMarquee());
        }

        /// <summary>
        /// Alternates sprites 0, 1, 0, ... every 1/cellFrameFlashSpeed seconds, looping until the
        /// host's coroutines stop.
        /// </summary>
        IEnumerator _CellFrameMarquee()
        {
            var wfs = new WaitForSeconds(1f / cellFrameFlashSpeed);
            var i = 0;
            while (true)
            {
                cellFrameMarqueeImage.sprite = cellFrameMarquees[i % 2];
                i++;
                yield return wfs;
            }
        }

        public void MargueeCircle()
        {
            monoCtx.StartCoroutine(_MargueeCircle());
        }

        /// <summary>
        /// Turns the marquee in 20-degree jumps (0, 20, ... 340). i wraps at 18 because 18 × 20 =
        /// 360. At 0.2 s per step one full turn takes 3.6 s.
        /// </summary>
        IEnumerator _MargueeCircle()
        {
            var wfs = new WaitForSeconds(marqueeDuration);
            var i = 0;
            float dis = 20;
            while (true)
            {
                marqueeRt.localRotation = Quaternion.Euler(new Vector3(0, 0, i * dis));
                i++;
                if (i == 18)
                {
                    i = 0;
                }
                yield return wfs;
            }
        }
    }

    /// <summary>
    /// Shared state for both reward panels; finalReward is the amount handed to rewardCallback on
    /// collection.
    /// </summary>
    class RewardView : ViewBaseEasyMono
    {
        public Transform root;
        public long finalReward;
        protected int vipOdds;
        protected int wheelReward;
        public System.Action<long> rewardCallback;
        public WheelFXView wheelFXView;
        public GameDailyWheel gameDailyWheel;

        public virtual void Disable()
        {
        }

        public virtual void ShowPanel()
        {
        }

        /// <summary>
        /// Subclasses call this first so the raw wheel reward is stored and the cheer plays.
        /// </summary>
        public virtual void UpdateWheel(int wheelReward)
        {
            this.wheelReward = wheelReward;
            GameContext.slotAudios.Play_short_cheering();
        }
    }

    class DailyView : RewardView
    {
        public JumpText returnJumpTxt;
        public JumpText wheelJumpTxt;
        public Text oddsTxt;
        public JumpText rewardJumpTxt;
        GameObject tip;
        Button collectBtn;
        long loyaltyReward;

        /// <summary>
        /// Expects the children Values/Return, Values/Wheel, Values/Total, VipMultiplier, Collect
        /// and Tip/TipBtn under root.
        /// </summary>
        public void FindDependence(Transform root)
        {
            this.root = root;
            var valuesTab = root.Find("Values");
            returnJumpTxt = valuesTab.Find("Return").GetComponent<JumpText>();
            wheelJumpTxt = valuesTab.Find("Wheel").GetComponent<JumpText>();
            rewardJumpTxt = valuesTab.Find("Total").GetComponent<JumpText>();
            oddsTxt = root.Find("VipMultiplier").GetComponent<Text>();
            collectBtn = root.Find("Collect").GetComponent<Button>();

            tip = root.Find("Tip").gameObject;
            tip.transform.Find("TipBtn").GetComponent<Button>().onClick
                .AddListener((() => {
                    SlotMenus.Current.ShowVipPanelDialog();
                }));

        }

        /// <summary>
        /// Works out loyaltyReward from the consecutive launch count and vipOdds from the VIP
        /// level. UpdateWheel and ApplyVipOdds later use both.
        /// </summary>
        public override void ShowPanel()
        {
            root.gameObject.SetActive(true);
            wheelFXView.TintSpin(true);
            var vipPoints = GameData.Instance.VipPoint;
            var vipFeature = new VipFeature();
            var currVipLevel = vipFeature.ComputeVipLevel(vipPoints);
            loyaltyReward = GameData.Instance.ComputeRoyaltyBonus(GameData.Instance.ContinuoslyLaunchCount);
            vipOdds = vipFeature.GetVipOdds(currVipLevel);
        }


        /// <summary>
        /// Staged reveal: at 0.5 s the total shows the wheel reward, 1.5 s later the loyalty reward
        /// is added, and 1.5 s after that the VIP odds are applied. With wheel 1000, loyalty 500
        /// and odds 3 the total shows 1000, then 1500, then 4500.
        /// </summary>
        public override void UpdateWheel(int wheelReward)
        {

            base.UpdateWheel(wheelReward);
            monoCtx.DelayInvoke(
                0.5f,
                () =>
                {
                    finalReward = wheelReward;
                    wheelJumpTxt.Jump(wheelReward, true);
                    rewardJumpTxt.Jump(finalReward, true);
                    monoCtx.DelayInvoke(
                        1.5f,
                        () =>
                        {
                            finalReward = loyaltyReward + wheelReward;
                            returnJumpTxt.Jump(loyaltyReward, true);
                            rewardJumpTxt.Jump(finalReward, true);
                            monoCtx.DelayInvoke(1.5f, ApplyVipOdds);
                        });
                }
            );
        }

        /// <summary>
        /// Marks the daily bonus as collected and slides the wheel out before paying, so the coins
        /// fly only after the slide-out finishes.
        /// </summary>
        public void DoCollect()
        {
            StasticsReporter.reportReward(AccessStasticsSdk.RewardType.Daily.ToString(),(int) finalReward);
            GameData.Instance.UpdateCollectDailyBonusTime();
            root.gameObject.SetActive(false);
            gameDailyWheel.Hide(() =>
            {
                rewardCallback(finalReward);
            });
        }

        /// <summary>
        /// The multiplier appears first; 0.6 s later every figure is multiplied. *= stores the
        /// multiplied total in finalReward, which is the amount paid.
        /// </summary>
        void ApplyVipOdds()
        {
            oddsTxt.text = string.Format("X{0}", vipOdds);
            oddsTxt.gameObject.SetActive(true);
            monoCtx.DelayInvoke(
                0.6f,
                () =>
                {
                    returnJumpTxt.Jump(loyaltyReward * vipOdds, true);
                    wheelJumpTxt.Jump(wheelReward * vipOdds, true);
                    rewardJumpTxt.Jump(finalReward *= vipOdds, true);
                    monoCtx.DelayInvoke(
                        0.5f,
                        () => { tip.SetActive(true); }
                    );
                    monoCtx.DelayInvoke(
                        1f,
                        PrepareCollect
                    );
                }
            );
        }

        /// <summary>
        /// The collect button fades in from alpha 0 over 0.3 s. Its listener is added only here, so
        /// collecting is impossible before the reveal ends.
        /// </summary>
        void PrepareCollect()
        {
            GameContext.slotAudios.Play_long_cheering();


            collectBtn.gameObject.SetActive(true);
            var col = collectBtn.targetGraphic.color;
            col.a = 0;
            collectBtn.targetGraphic.color = col;
            collectBtn.targetGraphic.DOFade(1f, 0.3f);
            collectBtn.onClick.AddListener(DoCollect);
        }
    }

    /// <summary>
    /// Hourly panel: the payout is the wheel reward times the VIP odds, with no loyalty part.
    /// </summary>
    class HourlyView : RewardView
    {
        public Text wheelTxt;
        public Text oddsTxt;
        public Text rewardTxt;
        public Text[] vipTitles;
        public Text[] vipValues;
        public Image[] vipHightLightRects;
        /// <summary>
        /// Slot 1 holds the current level's highlight rect; the loops skip slots that are null.
        /// </summary>
        private Image[] flashHighLightRects = new Image[2];
        private Sequence[] flashTween = new Sequence[2];
        public LightProgressBar vipLevelUpProgress;
        public ImageNmber totalBonusImageCoins;
        public ShowHideView collectCoinsDialog;

        public void FindDependence(Transform root)
        {
            this.root = root;
            var resultTab = root.Find("Result");
            wheelTxt = resultTab.Find("WheelReward").GetComponent<Text>();
            oddsTxt = resultTab.Find("VipOdds").GetComponent<Text>();
            rewardTxt = resultTab.Find("Final").GetComponent<Text>();
        }

        /// <summary>
        /// Hides the panel and slides the wheel out; only then are the coin count set and the
        /// collect dialog shown.
        /// </summary>
        public void ShowCollectDialog()
        {
            root.gameObject.SetActive(false);
            collectCoinsDialog.transform.Find("CollectBtn").GetComponent<Button>().onClick.AddListener(OnCollectClick);
            gameDailyWheel.Hide(() =>
            {
                totalBonusImageCoins.SetNumber(finalReward);
                collectCoinsDialog.Show();
            });

        }

        public void OnCollectClick()
        {
             StasticsReporter.reportReward(AccessStasticsSdk.RewardType.Hourly.ToString(),(int)finalReward);

            // Set before Hide so the reward is paid once the dialog has finished hiding.
            collectCoinsDialog.onHide = (() =>
            {
                rewardCallback(finalReward);
            });
            collectCoinsDialog.Hide();
        }

        public override void Disable()
        {
            for (var i = 0; i < flashTween.Length; i++)
            {
                if (flashTween[i] != null && flashTween[i].IsPlaying())
                {
                    flashTween[i].Kill();
                }
            }
        }

        /// <summary>
        /// Turns all highlights off, then maps the index of the current level in nearLevels to the
        /// matching rect. For nearLevels {3, 4, 5, 6} at level 4, rect 1 flashes. Titles and odds
        /// are filled for four entries, so nearLevels needs at least four.
        /// </summary>
        void UpdateTable()
        {
            var vipPoints = GameData.Instance.VipPoint;
            var vipFeature = new VipFeature();
            var currVipLevel = vipFeature.ComputeVipLevel(vipPoints);
            var nearLevels = vipFeature.GetNearLevels(currVipLevel);
            vipOdds = vipFeature.GetVipOdds(currVipLevel);
            for (var i = 0; i < vipHightLightRects.Length; i++)
            {
                vipHightLightRects[i].gameObject.SafeSetActive(false);
            }

            for (var i = 0; i < nearLevels.Length; i++)
            {
                if (nearLevels[i] == currVipLevel)
                {
                    flashHighLightRects[1] = vipHightLightRects[i];
                    break;
                }
            }

            vipLevelUpProgress.SetProgress(vipFeature.ComputeLevelUpProgress(vipPoints));
            for (var i = 0; i < 4; i++)
            {
                vipTitles[i].text = nearLevels[i].ToString();
                vipValues[i].text = vipFeature.GetVipOdds(nearLevels[i]) + "X";
            }


            root.gameObject.SafeSetActive(true);
            oddsTxt.text = string.Format("x{0}", vipOdds);
        }

        /// <summary>
        /// Each non-null highlight blinks twice (fades of 0.2 s each, 0.8 s in all) after a 0.5 s
        /// delay.
        /// </summary>
        public override void ShowPanel()
        {
            UpdateTable();

            for (var i = 0; i < flashHighLightRects.Length; i++)
            {
                if (flashHighLightRects[i] != null)
                {
                    flashHighLightRects[i].gameObject.SafeSetActive(true);
                }
            }

            root.gameObject.SetActive(true);
            wheelFXView.TintSpin(true);

            for (var i = 0; i < flashHighLightRects.Length; i++)
            {
                if (null != flashHighLightRects[i])
                {
                    flashTween[i] = DOTween.Sequence().Append(flashHighLightRects[i].DOFade(0, 0.2f))
                        .Append(flashHighLightRects[i].DOFade(1, 0.2f)).Append(flashHighLightRects[i].DOFade(0, 0.2f))
                        .Append(flashHighLightRects[i].DOFade(1, 0.2f)).SetDelay(0.5f);
                }
            }
        }

        /// <summary>
        /// With reward 2000 and odds 3, finalReward is 6000, shown with N0 grouping; the collect
        /// dialog follows 1.5 s later.
        /// </summary>
        public override void UpdateWheel(int wheelReward)
        {
            base.UpdateWheel(wheelReward);
            wheelTxt.text = wheelReward.ToString("N0");
            monoCtx.DelayInvoke(1.5f, ShowCollectDialog);
            finalReward = wheelReward * vipOdds;
            rewardTxt.text = finalReward.ToString("N0");
        }
    }

    /// <summary>
    /// Lets plain view classes run coroutines and delayed calls through an EasyMonoBehaviour they
    /// hold.
    /// </summary>
    public class ViewBaseEasyMono
    {
        protected EasyMonoBehaviour monoCtx;

        public EasyMonoBehaviour MonoCtx
        {
            get { return monoCtx; }
            set { monoCtx = value; }
        }
    }
}
