/*
 * Runs the lobby. Start sets up audio, the Facebook login panel and ads. When StartWork is called,
 * it schedules the voice clips and plays the slot panel's entry; it then pays out Facebook or tap
 * coins before the daily check. It also drives a five-step time bonus: four coin rewards, each
 * unlocked 60 minutes after the previous collection, then an hourly wheel. The step count and last
 * collection time are loaded from GameData, saved back on each collection, and redrawn once per
 * second.
 */
using AccessAdsSdk;
using static AccessStasticsSdk;
using DG.Tweening;
using VeldaTix.Framework;
using slotgame.toolkit.coroutine;
using System;
using UnityEngine;
using UnityEngine.UI;

namespace EvdeNor
{
    public class LobbyScrop : EasyMonoBehaviour
    {
        /// <summary>
        /// One bar per coin step; UpdateTimeBonus reads the five-entry progress array up to this
        /// array's length.
        /// </summary>
        public LightProgressBar[] timeBonusP = new LightProgressBar[4];
        public BonusProgress[] bonusProgressArray;
        public Text collectTimeBonusBtnText;
        public CollectRewardCoinsParent collectCoins;
        public Image timeBonusBreathCover;
        public SelectSlotPanel selectSlotPanel;
        public Transform enterLobbyCanvas;
        public CollectPileCoins collectPileCoins;

        Sequence timeBonusBreathCoverTr;

        [HideInInspector]
        public bool userDoLoginFacebookAction;

        DateTime lastCollectTimeBonusTime;
        /// <summary>
        /// Index of the next step: it is incremented only from 0–3 and reset to 0 after the wheel,
        /// so a value of 4 means the wheel is next.
        /// </summary>
        int collectedTimeBonusCount;

        // 수집뽑기바퀴 호출했는지
        bool calledShowHourlyWheel = false;

        RunPlan scheduleEvdeNorVox = new RunPlan();

        void Start()
        {
            scheduleEvdeNorVox.mono = this;

            GameContext.slotAudios.SetupForLobby();

            enterLobbyCanvas.Find("EnterLobby").GetComponent<LoginFbScrop>().Setup();

            lastCollectTimeBonusTime = GameData.Instance.GetLastCollectTimeBonusDateTime();
            collectedTimeBonusCount = GameData.Instance.CollectedTimeBonusCount;
            // Starts at once and repeats every second, keeping the bars and the button text
            // current.
            InvokeRepeating("UpdateTimeBonus", 0f, 1f);

            selectSlotPanel.SetListToHidePosition();

            GameAds.SharedAds.OnlyInitializeFb(GameContext.Instance.gameObject);
            GameAds.SharedAds.LoadInterIfNoAd();
        }

        void OnDestroy()
        {
            scheduleEvdeNorVox.Stop();

            if (GameContext.slotAudios != null)
            {
                GameContext.slotAudios.RecycleForLobby();
            }
        }

        void PlayEvdeNorVox()
        {
            GameContext.slotAudios.Set_Evdenor_vox(0.85f);
            GameContext.slotAudios.Play_Evdenor_vox();
        }

        void PlanPlayEvdeNorVox()
        {
            GameContext.slotAudios.Play_sceneBGM();

            // Three delays for two actions: 8 s and 20 s add up to the 28 s subtracted here, so
            // with a 90 s track timeWaitToRepeat is 62 s and the delays together match the track
            // length.
            float timeWaitToRepeat = Mathf.Max(0, GameContext.slotAudios.lobbyBGM.length - 28);
            scheduleEvdeNorVox.loop = -1;
            scheduleEvdeNorVox.Start(
                new Action[] { PlayEvdeNorVox, PlayEvdeNorVox },
                new float[] { 8, 20, timeWaitToRepeat }
            );
        }

        public void StartWork()
        {
            PlanPlayEvdeNorVox();
            Destroy(enterLobbyCanvas.GetChild(0).gameObject);

            selectSlotPanel.ShowPageEntryAnima(
                OnSlotPanelEnterComplete
            );
        }

        void OnSlotPanelEnterComplete()
        {
            // After a Facebook login the configured reward is paid with the pile animation and tap
            // coins are not paid here; otherwise any tap coins from the start scene are credited.
            // In each branch CheckDaily runs after the payout.
            bool doLoginFb = GameContext.Instance.playerDoLoginFacebookAction.Value;
            if (doLoginFb)
            {
                int facebookReward = GameValueRule.Instance.loginFacebookReward;
                StasticsReporter.reportReward(RewardType.Facebook.ToString(), facebookReward);
                collectPileCoins.Collect(
                    facebookReward,
                    () =>
                    {
                        GameContext.Instance.UpdateCoins(facebookReward);
                    },
                    () =>
                    {
                        CheckDaily();
                    },
                    false
                );
            }
            else
            {
                var tapCoins = GameContext.Instance.playerTapCollectCoins.Value;
                if (tapCoins > 0)
                {
                    StasticsReporter.reportReward(RewardType.TapCoins.ToString(), (int)tapCoins);
                    GameContext.Instance.UpdateCoins(tapCoins);
                    // Tap coins are credited at once without the pile animation, and the daily
                    // check follows one second later.
                    DelayInvoke(1f, () =>
                    {
                        CheckDaily();
                    });
                }
                else
                {
                    CheckDaily();
                }
            }
        }

        void StartTimeBonusBreath()
        {
            // Returns early while a pulse is already running, so the once-per-second refresh never
            // stacks sequences.
            if (timeBonusBreathCoverTr != null &&
                 timeBonusBreathCoverTr.IsPlaying())
            {
                return;
            }

            timeBonusBreathCover.gameObject.SafeSetActive(true);

            timeBonusBreathCoverTr = DOTween.Sequence();
            timeBonusBreathCoverTr.Append(timeBonusBreathCover.DOFade(0f, 0.5f).SetEase(Ease.Linear));
            timeBonusBreathCoverTr.Append(timeBonusBreathCover.DOFade(1f, 0.5f).SetEase(Ease.Linear));
            // Fades to 0 and back to 1 over 0.5 s each, so one pulse takes 1 s; SetLoops(-1)
            // repeats it until StopTimeBonusBreath kills it.
            timeBonusBreathCoverTr.SetLoops(-1);
        }

        void StopTimeBonusBreath()
        {
            if (timeBonusBreathCoverTr != null && timeBonusBreathCoverTr.IsPlaying())
            {
                timeBonusBreathCoverTr.Kill();
                timeBonusBreathCoverTr = null;
                timeBonusBreathCover.gameObject.SafeSetActive(false);
            }
        }

        void ShowHourlyWheel()
        {
            // Set before the bundle load so that repeated clicks are ignored until the callback
            // clears the flag.
            calledShowHourlyWheel = true;

            // 수집뽑기 바퀴 번들 로딩
            var bundleMgr = GameContext.PresetBundles;
            bundleMgr.LoadBundle(PresetGameAssetBundle.dailywheel.ToString(), (bundle) =>
            {
                SlotMenus.Current.ShowHourlyRewardWheel();
                calledShowHourlyWheel = false;
                // After the wheel the cycle restarts: the count returns to 0, the 60-minute timer
                // runs from now, and both values are saved to GameData.
                lastCollectTimeBonusTime = DateTime.Now;
                collectedTimeBonusCount = 0;
                GameData.Instance.SetLastCollectTimeBonusDateTime(lastCollectTimeBonusTime);
                GameData.Instance.CollectedTimeBonusCount = collectedTimeBonusCount;
                StopTimeBonusBreath();
                UpdateTimeBonus();
            });
        }

        public void OnCollectTimeBonusClick()
        {
            // A step can be collected only when its progress reaches 1, which is 60 minutes after
            // the last collection; with count 2 and 45 minutes elapsed, times[2] is 0.75 and the
            // click does nothing.
            float[] times = GetCollectTimeBonusProgress(collectedTimeBonusCount, lastCollectTimeBonusTime);
            if (collectedTimeBonusCount == 4)
            {
                if (times[4] >= 1)
                {
                    if (!calledShowHourlyWheel)
                    {
                        ShowHourlyWheel();
                    }
                }
            }
            else if (times[collectedTimeBonusCount] >= 1)
            {
                // The reward is looked up with the step index before the increment; coins are
                // credited in Collect's callback, but the count and time are saved immediately.
                long timeBonusReward = GameData.TimeBonusTable[collectedTimeBonusCount];
                collectPileCoins.Collect(timeBonusReward, () =>
                {
                    StasticsReporter.reportReward(RewardType.Hourly.ToString(), (int)timeBonusReward);
                    GameContext.Instance.UpdateCoins(timeBonusReward);
                }, null, false);
                lastCollectTimeBonusTime = DateTime.Now;
                ++collectedTimeBonusCount;
                GameData.Instance.SetLastCollectTimeBonusDateTime(lastCollectTimeBonusTime);
                GameData.Instance.CollectedTimeBonusCount = collectedTimeBonusCount;
                StopTimeBonusBreath();
                UpdateTimeBonus();
            }
        }

        /// <summary>
        /// Pads to two digits for the timer text: 7 becomes "07" and 12 stays "12".
        /// </summary>
        string Append(int v)
        {
            if (v < 10)
            {
                return "0" + v;
            }

            return v.ToString();
        }

        void UpdateTimeBonus()
        {
            float[] times = GetCollectTimeBonusProgress(collectedTimeBonusCount, lastCollectTimeBonusTime);
            for (int i = 0; i < timeBonusP.Length; i++)
            {
                // Clamped to 1 because the current step keeps growing past one hour until it is
                // collected.
                timeBonusP[i].SetProgress(
                    Mathf.Min(times[i], 1)
                );
            }

            if (collectedTimeBonusCount == 4)
            {
                if (times[4] < 1)
                {
                    // Remaining time is 60 minutes minus the elapsed time: after 47 min 30 s it
                    // shows 12:30. This branch requires less than an hour elapsed, so Minutes and
                    // Seconds are enough.
                    TimeSpan remain = new TimeSpan(0, 0, 60, 0) - (DateTime.Now - lastCollectTimeBonusTime);
                    collectTimeBonusBtnText.text = string.Format("SPIN IN {0}:{1}", Append(remain.Minutes), Append(remain.Seconds));
                }
                else
                {
                    collectTimeBonusBtnText.text = "SPIN";
                }
            }
            else if (times[collectedTimeBonusCount] < 1)
            {
                TimeSpan remain = new TimeSpan(0, 0, 60, 0) - (DateTime.Now - lastCollectTimeBonusTime);
                collectTimeBonusBtnText.text =
                    string.Format("{0} COINS IN {1}:{2}", GameData.TimeBonusTable[collectedTimeBonusCount].ToString("N0"), Append(remain.Minutes), Append(remain.Seconds));
            }
            else
            {
                StartTimeBonusBreath();
                collectTimeBonusBtnText.text =
                    string.Format("COLLECT {0} COINS", GameData.TimeBonusTable[collectedTimeBonusCount].ToString("N0"));
            }
        }

        /// <summary>
        /// Entries before collectedCount are 1, the entry at collectedCount is elapsed minutes
        /// divided by 60 and is not clamped (90 minutes gives 1.5), and later entries stay 0; with
        /// five slots, collectedCount must be 0–4.
        /// </summary>
        public float[] GetCollectTimeBonusProgress(int collectedCount, DateTime lastCollect)
        {
            float[] result = new float[5];

            for (int i = 0; i < collectedCount; i++)
            {
                result[i] = 1f;
            }

            DateTime now = DateTime.Now;
            TimeSpan ts = now - lastCollect;
            result[collectedCount] = (float)ts.TotalMinutes / 60;
            return result;
        }

        void CheckDaily()
        {
            if (GameData.Instance.CanCollectDailyBonus())
            {
                SlotMenus.Current.ShowDailyRewardWheel();
            }
            else
            {
                Mall.Instance.DecideLauncnGameExpirse();
            }

            // The collect button's listener is attached only here, so time bonus clicks have no
            // effect until the lobby entry flow reaches this point.
            GameObject.Find("SlotGameUICanvas/TimeBonus/Image/Collect").GetComponent<Button>().onClick
                .AddListener(OnCollectTimeBonusClick);
        }
    }
}
