/*
 * Loads the RTP strategy list from JSON, keeps one strategy per install, and answers which wheel
 * the player gets today. loadJSON picks the downloaded file on Android or a Resources asset
 * elsewhere, falling back to the built-in json/rtp_strategy asset, and hands the text to
 * setupStrategie. setupStrategie builds the strategie objects and then restores or randomly
 * chooses the selected one. wheelIndex uses the player's day count from PlayerData: a fixed wheel
 * per day while the days list lasts, otherwise a weighted random draw stored in PlayerPrefs.
 * loadJSON must run before wheelIndex.
 */
using System;
using System.IO;
using SimpleJSON;

using UnityEngine;

public class RTPStrategyController : MonoBehaviour
{
    //wheelIndex to days
    //查询玩家第几天了
    //满足每天应该出的轮子几
    //满足每轮子出的概率，随机色子
    private static RTPStrategyController mIns = null;

    public strategie[] allStrategies;
    public int selectedStrategieIndex;
    public strategie selectedStrategie;
    //策略文件下载失败尝试重新下载次数
    private const int maxReConnectCnt = 5;

    //单例
    public static RTPStrategyController Instance
    {
        get
        {
            if (mIns == null)
            {
                var singletionRoot = GameObject.Find("MonoSingletionRoot");
                mIns = singletionRoot.AddComponent<RTPStrategyController>();
            }
            return mIns;
        }
    }

    /// <summary>
    /// In the draw, probabilities 0.5, 0.3 and 0.2 give cumulative bounds 500, 800 and 1000, so a
    /// dice of 650 picks wheel 1. Each weight is truncated to thousandths, and a dice past the last
    /// bound falls through to 0 without being stored.
    /// </summary>
    public int wheelIndex()
    {
        var days = MonoSingletion<PlayerData>.Instance.LaunchDaysCnt;

        if (selectedStrategie.days != null)
        {
            // Day 0 is the first day, so a days list of length 3 covers days 0 to 2 and later days
            // use the draw.
            if (days < selectedStrategie.days.Length)
            {
                return selectedStrategie.days[days];
            }
            //随机色子
            //根据本次策略选中的轮子及概率，做随机色子

            if (PlayerPrefs.HasKey("todaysWheelIndex"))
            {
                return PlayerPrefs.GetInt("todaysWheelIndex", 0);
            }

            var dice = UnityEngine.Random.Range(0, 1000);
            var range = 0;
            for (var i = 0; i < selectedStrategie.probability.Length; i++)
            {
                range += (int)(selectedStrategie.probability[i] * 1000f);
                if (dice < range)
                {
                    PlayerPrefs.SetInt("todaysWheelIndex", i);
                    return i;
                }
            }
        }
        else
        {
            //随机色子
            //根据本次策略选中的轮子及概率，做随机色子
            if (PlayerPrefs.HasKey("todaysWheelIndex"))
            {
                return PlayerPrefs.GetInt("todaysWheelIndex", 0);
            }
            var dice = UnityEngine.Random.Range(0, 1000);
            var range = 0;
            for (var i = 0; i < selectedStrategie.probability.Length; i++)
            {
                range += (int)(selectedStrategie.probability[i] * 1000f);
                if (dice < range)
                {
                    PlayerPrefs.SetInt("todaysWheelIndex", i);
                    return i;
                }
            }
        }
        return 0;
    }


    private void setupStrategie(string jsonString)
    {
        // A parse that returns null falls back to the built-in asset.
        JSONNode rootNode = JSON.Parse(jsonString);

        if (rootNode == null)
        {
            var textAsset = ResourcesEx.Load<TextAsset>("json/rtp_strategy");
            rootNode = JSON.Parse(textAsset.text);
        }

        var strategies = rootNode["strategies"].AsArray;
        allStrategies = new strategie[strategies.Count];
        for (var i = 0; i < strategies.Count; i++)
        {
            var thisStrategie = new strategie();
            var daysArray = strategies[i]["days"].AsArray;
            // days stays null when the JSON list is empty, which makes wheelIndex use only the
            // random draw.
            if (daysArray.Count != 0)
            {
                var days = new int[daysArray.Count];
                for (var j = 0; j < daysArray.Count; j++)
                {
                    days[j] = daysArray[j].AsInt;
                }
                thisStrategie.days = days;
            }
            var probabilityArray = strategies[i]["probability"].AsArray;
            var probability = new float[probabilityArray.Count];
            for (var j = 0; j < probabilityArray.Count; j++)
            {
                probability[j] = probabilityArray[j].AsFloat;
            }

            thisStrategie.probability = probability;

            var reportNode = strategies[i]["report"];
            var reportInfo = new StrategieReportInfo();
            reportInfo.dimension = reportNode["dimension"].AsInt;
            reportInfo.value = (string)reportNode["value"];

            thisStrategie.report = reportInfo;

            allStrategies[i] = thisStrategie;
        }

        // Kept under its own PlayerPrefs key, separate from the realisation strategy's index, so
        // the two selections are independent.
        if (!PlayerPrefs.HasKey("selectedStrategieIndex"))
        {
            var randomIndex = UnityEngine.Random.Range(0, strategies.Count);
            PlayerPrefs.SetInt("selectedStrategieIndex", randomIndex);
            selectedStrategieIndex = randomIndex;
            selectedStrategie = allStrategies[selectedStrategieIndex];

            // Only the first selection is reported; dimensions outside 1 to 3 report nothing.
            switch (selectedStrategie.report.dimension)
            {
                case 1:
                StasticsReporter.setDimension_1(selectedStrategie.report.value);
                break;
                case 2:
                StasticsReporter.setDimension_2(selectedStrategie.report.value);
                break;
                case 3:
                StasticsReporter.setDimension_3(selectedStrategie.report.value);
                break;
            }
        }
        else
        {
            selectedStrategieIndex = PlayerPrefs.GetInt("selectedStrategieIndex", 0);
            // Clamps a stored index that is beyond a shorter strategy list to the last entry.
            if (selectedStrategieIndex >= allStrategies.Length) selectedStrategieIndex = allStrategies.Length - 1;
            selectedStrategie = allStrategies[selectedStrategieIndex];
        }

    }

    public void loadJSON()
    {
        var path = string.Empty;
        var jsonString = string.Empty;

        if (Application.platform == RuntimePlatform.Android)
        {
            path = Application.persistentDataPath + "/rtp_strategy_online.json";
        }
        else
        {
            path = Application.dataPath + "/Resources/rtp_strategy_online.json";
        }

        if (File.Exists(path))
        {
            TextAsset textAsset = null;

            if (Application.platform == RuntimePlatform.Android)
            {
                jsonString = File.ReadAllText(path);

                // Text shorter than three characters is treated as a failed download and replaced
                // by the built-in asset.
                if (jsonString == null || jsonString == string.Empty || jsonString.Length < 3)
                {
                    textAsset = ResourcesEx.Load<TextAsset>("json/rtp_strategy");
                    jsonString = textAsset.text;
                }

                setupStrategie(jsonString);
            }
            else
            {
                // Outside Android the file's existence only decides that the online Resources
                // asset is tried, with the built-in asset used when it can't be loaded.
                textAsset = ResourcesEx.Load<TextAsset>("rtp_strategy_online");
                if (textAsset == null)
                {
                    textAsset = ResourcesEx.Load<TextAsset>("json/rtp_strategy");
                }

                setupStrategie(textAsset.text);
            }
        }
        else
        {
            var textAsset = ResourcesEx.Load<TextAsset>("json/rtp_strategy");
            setupStrategie(textAsset.text);
        }
    }
}

/// <summary>
/// One RTP strategy: an optional per-day wheel list, the weights for the random draw (fractions
/// scaled by 1000 when rolled), and the report sent when it is first chosen.
/// </summary>
public class strategie
{
    public int[] days;
    public float[] probability;
    public StrategieReportInfo report;
}

public class StrategieReportInfo
{
    public int dimension;
    public string value;
}
