/*
 * Exposes the player's level, experience, coins and sound setting as properties that read and
 * write through PlayerDataProxy.Instance and raise change events. It also keeps a few counters
 * (purchases, jackpot hits, last jackpot time) directly in PlayerPrefs. Setting Level refills
 * betNumberList from the proxy before updatePlayerData fires, so listeners see the new bets.
 * Setting Money fires updatePlayerData and then updateMoneyUI with the new amount. The private
 * fields cache the last value read or written, and the bonus formulas use that cached level rather
 * than reading the proxy.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using import3x3slot.proxy;

public class PlayerData : MonoSingletion<PlayerData>
{
    public Action<long> updateMoneyUI;

    private int _iapCount;

    public int IAPCount
    {
        get
        {
            // A missing key is seeded with 0 so the count exists from the first read; the backing
            // field only mirrors the stored value.
            if (!PlayerPrefs.HasKey("PlayerIAPCount")) PlayerPrefs.SetInt("PlayerIAPCount", 0);
            _iapCount = PlayerPrefs.GetInt("PlayerIAPCount");
            return _iapCount;
        }
        set
        {
            _iapCount = value;
            PlayerPrefs.SetInt("PlayerIAPCount", _iapCount);
        }
    }

    public int BuyMoney = 0;
    private int level;
    private float experience;
    private long money;
    private bool soundOn;
    private float levelupEX;
    // ReSharper disable once InconsistentNaming
    public string CurrentScene = "home";
    private Dictionary<string, int> maxBetDic = new Dictionary<string, int>();

    public int[] keyList = new int[20]
    {
        1, 2, 3, 4, 6, 7, 8, 9, 12, 14, 16,
        18, 20, 25, 30, 35, 40, 50, 55, 60
    };

    /// <summary>
    ///     玩家等级切换触发， 用于刷新投注面板
    /// </summary>
    public List<int> betNumberList = new List<int>();

    /// <summary>
    /// Whole days since the first-launch time, which is stored under FirstLaunchForAdmob as a
    /// DateTime tick count in string form. A missing or unparsable value gives 0, and a
    /// first-launch time in the future is clamped to 0. Example: 36 hours after first launch is
    /// 129600 seconds, and 129600 / 86400 truncates to day 1.
    /// </summary>
    public int LaunchDaysCnt
    {
        get
        {
            var days = 0;
            long firstLaunchTime;
            var parsed = long.TryParse(PlayerPrefs.GetString("FirstLaunchForAdmob", string.Empty), out firstLaunchTime);
            if (parsed)
            {
                var timeGap = (DateTime.Now.Ticks - firstLaunchTime) / TimeSpan.TicksPerSecond;
                days = (int)timeGap / (24 * 3600);
            }
            if (days < 0) days = 0;
            return days;
        }
    }

    public event UpdateInfoDelegate updatePlayerData;
    public event UpdateInfoDelegate updatePlayerExperience;
    public event UpdateInfoDelegate OnLevelUp;
    public event UpdateInfoDelegate OnLevelUpViewDisappear;
    public event UpdateInfoDelegate SoundSettingChange;

    /// <summary>
    /// True when nothing is subscribed to updatePlayerData.
    /// </summary>
    public bool isEventEmpty()
    {
        return updatePlayerData == null;
    }

    public float LevelupEX
    {
        get { return PlayerDataProxy.Instance.LevelupEX; }
    }

    /// <summary>
    ///     玩家等级
    /// </summary>
    public int Level
    {
        get
        {
            level = PlayerDataProxy.Instance.Level;
            return level;
        }

        // The proxy is written before the bet list is refilled, because updateBetNumberList reads
        // Level back through the proxy.
        set
        {
            level = value;
            PlayerDataProxy.Instance.Level = level;
            updateBetNumberList();
            if (updatePlayerData != null)
                updatePlayerData();
        }
    }

    /// <summary>
    ///     玩家经验值
    /// </summary>
    public float Experience
    {
        get
        {
            experience = PlayerDataProxy.Instance.Experience;
            return experience;
        }

        set
        {
            experience = value;
            PlayerDataProxy.Instance.Experience = experience;
            if (updatePlayerExperience != null)
                updatePlayerExperience();
        }
    }

    /// <summary>
    /// Persists and reports the cached level field, so Level must have been read or set beforehand
    /// for it to be current; the bet list is refilled before OnLevelUp fires.
    /// </summary>
    public void levelup()
    {

        PlayerPrefs.SetInt("level", level);
        updateBetNumberList();
        if (OnLevelUp != null)
            OnLevelUp();
    }

    /// <summary>
    ///     玩家金币数量
    /// </summary>
    public long Money
    {
        get
        {
            money = PlayerDataProxy.Instance.Money;
            return money;
        }

        set
        {
            money = value;
            PlayerDataProxy.Instance.Money = money;
            if (updatePlayerData != null)
                updatePlayerData();
            if (updateMoneyUI != null)
            {
                updateMoneyUI(money);
            }
        }
    }

    /// <summary>
    ///     音效开关
    /// </summary>
    public bool SoundOn
    {
        get
        {
            soundOn = PlayerDataProxy.Instance.SoundOn;
            return soundOn;
        }

        // The proxy is updated first so SoundSettingChange listeners read the new value.
        set
        {
            PlayerDataProxy.Instance.SoundOn = value;
            soundOn = value;
            if (SoundSettingChange != null)
                SoundSettingChange();
        }
    }

    /// <summary>
    /// Only forwards the bet to the proxy and returns its answer; unlike addEXForTotalBet it raises
    /// no event.
    /// </summary>
    public bool upgradeForAddingEX(int totalbet)
    {
        return PlayerDataProxy.Instance.UpgradeForAddingEX(totalbet);
    }

    /// <summary>
    /// Adds experience for the bet through the proxy, then notifies updatePlayerExperience
    /// listeners.
    /// </summary>
    public void addEXForTotalBet(int totalbet)
    {
        PlayerDataProxy.Instance.UpdateExp(totalbet);
        if (updatePlayerExperience != null)
            updatePlayerExperience();
    }

    /// <summary>
    ///     玩家升级时奖励的金币
    /// </summary>
    public int levelUPBonusCoins()
    {
        // Uses the cached level: level 5 gives 1000 + 3 * 500 = 2500 coins, level 2 gives 1000,
        // and level 1 gives 500.
        return 1000 + (level - 2) * 500;
    }

    /// <summary>
    /// Rebuilds the bets for the current level; the list is cleared first so entries never
    /// accumulate across calls.
    /// </summary>
    public void updateBetNumberList()
    {
        betNumberList.Clear();
        PlayerDataProxy.Instance.FillBets(betNumberList, Level);
    }

    public int maxBetNumber()
    {
        // Takes the last entry, so it relies on FillBets having filled the list; an empty list
        // throws ArgumentOutOfRangeException.
        return betNumberList[betNumberList.Count - 1];
    }

    public int MegaBonus()
    {
        // Grows by 50 every two levels from 150, using the cached level, and is capped at 1000.
        // Level 10 gives 150 + (9 / 2) * 50 = 350, and from level 35 on it stays at 1000.
        var addCnt = level - 1;
        var megaBonus = 150 + (addCnt/2)*50;
        if (megaBonus >= 1000) {
          megaBonus = 1000;
        }
        return megaBonus;
    }

    public void OnLevelUpViewDisappearEvent()
    {
        if (OnLevelUpViewDisappear != null)
            OnLevelUpViewDisappear();
    }

    public bool MoneyOverFiftyThousand()
    {
        return Money >= 50000;
    }

    public bool MoneyOver1500()
    {
        return Money >= 1500;
    }

    #region JackPot

    private int _jackpotHitCnt;

    public int JackpotHitCnt
    {
        get
        {
            // A missing key is written as 0 on first read, so later reads take the stored path.
            if (!PlayerPrefs.HasKey("JackpotHitCnt"))
            {
                PlayerPrefs.SetInt("JackpotHitCnt", 0);
                _jackpotHitCnt = 0;
            }
            else
            {
                _jackpotHitCnt = PlayerPrefs.GetInt("JackpotHitCnt", 0);
            }
            return _jackpotHitCnt;
        }
        set
        {
            _jackpotHitCnt = value;
            PlayerPrefs.SetInt("JackpotHitCnt", _jackpotHitCnt);
        }
    }


    private string _lastHitJackpotTime;

    public string LastHitJackpotTime
    {
        get
        {
            // On the very first read the current tick count is stored and returned, so that first
            // read records the present moment as the last hit.
            if (!PlayerPrefs.HasKey("LastHitJackpotTime"))
            {
                _lastHitJackpotTime = DateTime.Now.Ticks.ToString();
                PlayerPrefs.SetString("LastHitJackpotTime", _lastHitJackpotTime);
            }
            else
            {
                _lastHitJackpotTime = PlayerPrefs.GetString("LastHitJackpotTime", string.Empty);
            }
            return _lastHitJackpotTime;
        }
        set
        {
            _lastHitJackpotTime = value;
            PlayerPrefs.SetString("LastHitJackpotTime", _lastHitJackpotTime);
        }
    }

    #endregion

    // ReSharper disable once InconsistentNaming
    public delegate void UpdateInfoDelegate();
}
