/*
 * Loads the realisation strategy configuration from JSON, turns it into the RealisationStrategie
 * object tree, and picks one strategy per install. The JSON comes from a downloaded file on
 * Android or a Resources asset elsewhere. The built-in json/realisation_strategy asset is the
 * fallback whenever the source is missing, unparsable or lacks a strategies array. The first run
 * picks a strategy at random, stores its index in PlayerPrefs and reports it to StasticsReporter;
 * every later run reuses the stored index. initRealisationJson must run before selectedStrategie
 * is read, for example by SlotActionController.
 */
using System;
using System.IO;
using SimpleJSON;
using UnityEngine;

public class RealisationController : MonoBehaviour
{
    public RealisationStrategie[] allStrategies;
    public int selectedIndex;
    public RealisationStrategie selectedStrategie;

    /// <summary>
    /// Backing instance for the lazy singleton; Instance attaches the component to the
    /// MonoSingletionRoot object on first access, so that object must exist in the scene by then.
    /// </summary>
    private static RealisationController mIns = null;

    public static RealisationController Instance
    {
        get
        {
            if (mIns == null)
            {
                var singletionRoot = GameObject.Find("MonoSingletionRoot");
                mIns = singletionRoot.AddComponent<RealisationController>();
            }
            return mIns;
        }
    }

    // 一个策略[放在strategies]，有occasions和report
    // 一个Occasion[放在occasions]，有occasion和situations
    //   exit_slot: 离开slot时；
    //   spin_winning：旋转赢钱时
    // 一个situation[放在situations]，有conditions和sub_situations
    // 条件由parament和relation和value构成，
    // 如果条件中有多个，则需要所有条件同时满足。
    // 子条件组[放在sub_situations]，有conditions和actions，
    // actions用来控制满足条件后要执行的内容。
    // report用于上报选中的策略。

    /// <summary>
    /// 读取策略配置，并随机选中策略
    /// </summary>
    public void initRealisationJson()
    {
        TextAsset textAsset = null;

        var jsonString = string.Empty;
        var path = string.Empty;

        JSONNode rootNode = JSON.Parse(jsonString);

        // Android reads a downloaded copy from persistent storage; other platforms look for the
        // file inside the project's Resources folder, where it can be loaded as an asset.
        if (Application.platform == RuntimePlatform.Android)
        {
            path = Application.persistentDataPath + "/realisation_strategy_online.json";
        }
        else
        {
            path = Application.dataPath + "/Resources/realisation_strategy_online.json";
        }

        // Only the file's existence decides which source is tried; outside Android the file is
        // then loaded as a Resources asset rather than read directly.
        if (File.Exists(path))
        {
            if (Application.platform == RuntimePlatform.Android)
            {
                jsonString = File.ReadAllText(path);
                // A parse exception leaves rootNode null, which sends control to the built-in
                // fallback below.
                try
                {
                    rootNode = JSON.Parse(jsonString);
                }
                catch (Exception)
                {
                    rootNode = null; // a broken download: the built-in configuration below is used
                }
            }
            else
            {
                // Falls back to the built-in asset when the online asset is not present in
                // Resources.
                textAsset = ResourcesEx.Load<TextAsset>("realisation_strategy_online");
                if (textAsset == null)
                {
                    textAsset = ResourcesEx.Load<TextAsset>("json/realisation_strategy");
                }
                rootNode = JSON.Parse(textAsset.text);
            }
        }
        else
        {
            textAsset = ResourcesEx.Load<TextAsset>("json/realisation_strategy");
            rootNode = JSON.Parse(textAsset.text);
        }

        // Covers a parse that returned null instead of throwing, so the built-in configuration is
        // used.
        if (rootNode == null)
        {
            textAsset = ResourcesEx.Load<TextAsset>("json/realisation_strategy");
            rootNode = JSON.Parse(textAsset.text);
        }

        // A root without a strategies array is replaced by the built-in configuration, and
        // strategies is read again from it with no further check.
        var strategies = rootNode["strategies"].AsArray;
        if (strategies == null)
        {
            textAsset = ResourcesEx.Load<TextAsset>("json/realisation_strategy");
            rootNode = JSON.Parse(textAsset.text);
            strategies = rootNode["strategies"].AsArray;
        }

        // One RealisationStrategie per JSON entry, in file order, so the stored selected index
        // refers to a position in this array.
        allStrategies = new RealisationStrategie[strategies.Count];

        for (var i = 0; i < strategies.Count; i++)
        {
            var thisStrategie = new RealisationStrategie();
            var currentNode = strategies[i];

            //wrap occasions
            var _occasions = currentNode["occasions"].AsArray;
            RealisationOccasion[] occasionsArray = null;
            // Each nested array stays null when its JSON array is empty, and its loop then does
            // nothing; code that reads the model has to check for null before using Length.
            if (_occasions.Count > 0)
            {
                occasionsArray = new RealisationOccasion[_occasions.Count];
            }
            for (var j = 0; j < _occasions.Count; j++)
            {
                var occasionNode = _occasions[j];
                var currentOccasion = new RealisationOccasion();
                currentOccasion.occasion = (string)occasionNode["occasion"];

                //wrap situations
                var _situations = occasionNode["situations"].AsArray;
                RealisationSituation[] situationArray = null;
                if (_situations.Count > 0)
                {
                    situationArray = new RealisationSituation[_situations.Count];
                }
                for (var k = 0; k < _situations.Count; k++)
                {
                    var situationNode = _situations[k];
                    var currentSituation = new RealisationSituation();

                    //wrap conditions
                    var _conditions = situationNode["conditions"].AsArray;
                    RealisationCondition[] conditionArray = null;

                    if (_conditions.Count > 0)
                    {
                        conditionArray = new RealisationCondition[_conditions.Count];
                    }

                    for (var z = 0; z < _conditions.Count; z++)
                    {
                        var conditionNode = _conditions[z];
                        var currentCondition = new RealisationCondition();

                        currentCondition.parament = (string)conditionNode["parament"];
                        currentCondition.relation = (string)conditionNode["relation"];
                        currentCondition.value = (string)conditionNode["value"];
                        
                        // When value converts to an empty string, the same node is read as an
                        // array of strings into valueArray instead; region conditions are matched
                        // against that array.
                        if (currentCondition.value == string.Empty)
                        {
                            var valueArray = conditionNode["value"].AsArray;

                            currentCondition.valueArray = null;
                            if (valueArray.Count > 0)
                            {
                                currentCondition.valueArray = new string[valueArray.Count];
                            }

                            for (var w = 0; w < valueArray.Count; w++)
                            {
                                currentCondition.valueArray[w] = (string)valueArray[w];
                            }
                        }

                        conditionArray[z] = currentCondition;
                    }

                    //wrap sub_situations
                    var _sub_situations = situationNode["sub_situations"].AsArray;
                    RealisationSubSituation[] subSituationArray = null;
                    if (_sub_situations.Count > 0)
                    {
                        subSituationArray = new RealisationSubSituation[_sub_situations.Count];
                    }
                    for (var m = 0; m < _sub_situations.Count; m++)
                    {
                        var subSituationNode = _sub_situations[m];
                        var currentSubSituation = new RealisationSubSituation();

                        //wrap conditions
                        var _conditions2 = subSituationNode["conditions"].AsArray;
                        RealisationCondition[] conditionArray2 = null;
                        if (_conditions2.Count > 0)
                        {
                            conditionArray2 = new RealisationCondition[_conditions2.Count];
                        }
                        for (var x = 0; x < _conditions2.Count; x++)
                        {
                            var conditionNode2 = _conditions2[x];
                            var currentCondition = new RealisationCondition();

                            currentCondition.parament = (string)conditionNode2["parament"];
                            currentCondition.relation = (string)conditionNode2["relation"];
                            currentCondition.value = (string)conditionNode2["value"];
                            if (currentCondition.value == string.Empty)
                            {
                                var valueArray = conditionNode2["value"].AsArray;

                                currentCondition.valueArray = null;
                                if (valueArray.Count > 0)
                                {
                                    currentCondition.valueArray = new string[valueArray.Count];
                                }

                                for (var w = 0; w < valueArray.Count; w++)
                                {
                                    currentCondition.valueArray[w] = (string)valueArray[w];
                                }
                            }

                            conditionArray2[x] = currentCondition;
                        }

                        //wrap actions
                        var _actions = subSituationNode["actions"].AsArray;
                        RealisationAction[] actionArray = null;
                        if (_actions.Count > 0)
                        {
                            actionArray = new RealisationAction[_actions.Count];
                        }

                        for (var n = 0; n < _actions.Count; n++)
                        {
                            var actionNode = _actions[n];
                            var currentAction = new RealisationAction();

                            currentAction.type = (string)actionNode["type"];
                            currentAction.content = (string)actionNode["content"];

                            actionArray[n] = currentAction;
                        }

                        currentSubSituation.conditions = conditionArray2;
                        currentSubSituation.actions = actionArray;
                        subSituationArray[m] = currentSubSituation;
                    }

                    currentSituation.conditions = conditionArray;
                    currentSituation.sub_situations = subSituationArray;
                    situationArray[k] = currentSituation;
                }

                currentOccasion.situations = situationArray;

                occasionsArray[j] = currentOccasion;
            }

            thisStrategie.occasions = occasionsArray;

            // The report entry names which statistics dimension receives the strategy's value when
            // it is first selected.
            var reportNode = currentNode["report"];
            var reportInfo = new RealisationReportInfo();
            reportInfo.dimension = reportNode["dimension"].AsInt;
            reportInfo.value = (string)reportNode["value"];

            thisStrategie.report = reportInfo;

            allStrategies[i] = thisStrategie;
        }

        // Only the first run picks and reports a strategy; later runs go straight to reading the
        // stored index. Random.Range with int bounds excludes the upper bound, so with three
        // strategies it yields 0, 1 or 2.
        if (!PlayerPrefs.HasKey("RealisationStrategieSelectedIndex"))
        {
            var randomIndex = UnityEngine.Random.Range(0, allStrategies.Length);
            PlayerPrefs.SetInt("RealisationStrategieSelectedIndex", randomIndex);

            selectedStrategie = allStrategies[randomIndex];

            // Dimensions other than 1, 2 or 3 report nothing.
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

        // The stored index is re-read even right after choosing it. It is clamped to the last
        // strategy when the configuration now has fewer entries: a stored 4 with three strategies
        // selects index 2.
        var index = PlayerPrefs.GetInt("RealisationStrategieSelectedIndex", 0);
        if (index >= allStrategies.Length) index = allStrategies.Length - 1;
        selectedStrategie = allStrategies[index];
        selectedIndex = index;
    }
}
