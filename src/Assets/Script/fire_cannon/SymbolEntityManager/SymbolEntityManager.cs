/*
 * Serves as the base for per-scene symbol managers. It holds the parsed reel, payout and window
 * data, offers static helpers that copy SimpleJSON arrays into C# arrays, and locates a scene's
 * JSON config. SymbolManagerForScene maps two scene names to their factory singletons and returns
 * null for any other name. Subclasses fill the fields in fetchSymbolDataForScene, and the virtual
 * hooks here return 0 or false.
 */
using UnityEngine;
using SimpleJSON;
using System.Collections.Generic;
using System.IO;

public class SymbolEntityManager : MonoBehaviour
{
    /// <summary>
    /// Callers must handle null for any scene other than the two named below.
    /// </summary>
    public static SymbolEntityManager SymbolManagerForScene(string sceneName)
    {
        if (sceneName.Equals("SlidingDiamond"))
        {
            return SlidingDiamondSymbolEntityManager.Instance;
        }
		else if (sceneName.Equals ("MerryChirsmas"))
        {
            return MerryChirsmasSymbolEntityManager.Instance;
        }
        else
        {
            return null;
        }
    }

    /// <summary>
    /// On Android, a &lt;scene&gt;_online.json file in persistent data is read directly. On other
    /// platforms, if &lt;scene&gt;_online.json exists under the project's Resources folder, the
    /// &lt;scene&gt;_online resource is loaded instead. The bundled json/&lt;scene&gt; resource is
    /// used when the file is absent, when that resource is missing, or when parsing yields null.
    /// </summary>
    public static JSONNode getJsonNodeForScene(string sceneName)
    {
        TextAsset sceneJsonText = null;
        string sceneJsonString = string.Empty;
        string path = Application.dataPath + "/Resources/" + sceneName + "_online.json";
        JSONNode _dataNode = JSON.Parse(sceneJsonString);
        if (Application.platform == RuntimePlatform.Android)
        {
            path = Application.persistentDataPath + "/" + sceneName + "_online.json";
        }
        if (File.Exists(path))
        {
            if (Application.platform == RuntimePlatform.Android)
            {
                sceneJsonString = File.ReadAllText(path);
                if (null == sceneJsonString)
                {
                    sceneJsonText = ResourcesEx.Load<TextAsset>("json/" + sceneName);
                    sceneJsonString = sceneJsonText.text;
                }
                _dataNode = JSON.Parse(sceneJsonString);
            }
            else
            {
                // On these platforms the file check only decides whether to try this resource; the
                // text comes from Resources, not from the file.
                sceneJsonText = ResourcesEx.Load<TextAsset>(sceneName + "_online");
                if (null == sceneJsonText)
                {
                    sceneJsonText = ResourcesEx.Load<TextAsset>("json/" + sceneName);
                    _dataNode = JSON.Parse(sceneJsonText.text);
                }
                else
                {
                    _dataNode = JSON.Parse(sceneJsonText.text);
                }
            }
        }
        else
        {
            sceneJsonText = ResourcesEx.Load<TextAsset>("json/" + sceneName);
            _dataNode = JSON.Parse(sceneJsonText.text);
        }

        // The last fallback is the bundled json/<scene> resource.
        if (_dataNode == null)
        {
            sceneJsonText = ResourcesEx.Load<TextAsset>("json/" + sceneName);
            _dataNode = JSON.Parse(sceneJsonText.text);
        }

        return _dataNode;
    }

    /** Common properties **/
    public int windowHeight;
    public int windowWidth;
    public SymbolEntity[] symbols;
    public int[][] payways;
    public float[] paybacks;
    public int[][] paylines;

    public bool[] payways_multiply_wild_multiplier;
    /// <summary>
    /// These are the defaults for scenes whose manager does not replace them in Awake.
    /// </summary>
    public int[] animationLevel = new int[] { 1, 3, 10, 30 };
    public int ghostIdx;

    public bool HaveFreeSpinFeature; //是否具备FreeSpin的功能
    public int[] scatter_payback;

    public int[] freespin_table; //freespin在1/freespin_table的概率触发
    public int[] freespin_table_freespin; //freespin可以被获取freespin_table_freespin_count次

    public int freespin_win_multiplier = 1; //freespin的倍率
    public virtual void fetchSymbolDataForScene(string sceneName)
    {
    }

    public virtual int specialSymbolCntBeforeLine(List<List<int>> lineOutCome)
    {
        return 0;
    }

    public virtual bool symbolCanTriggerAnticipation(int symbolIdx)
    {
        return false;
    }

    /// <summary>
    /// Replaces array with a jagged array of one row per JSON entry, converting each row with
    /// initArrayWithData.
    /// </summary>
    public static void init2DIntArrayWithData(ref int[][] array, JSONArray data)
    {
        array = new int[data.Count][];
        for (int i = 0; i < data.Count; i++)
        {
            int[] line = new int[1];
            initArrayWithData(ref line, data[i].AsArray);
            array[i] = line;
        }
    }

    /// <summary>
    /// Discards whatever array was passed in and allocates one sized to data, reading each element
    /// with AsInt.
    /// </summary>
    public static void initArrayWithData(ref int[] array, JSONArray data)
    {
        array = new int[data.Count];
        for (int i = 0; i < data.Count; i++)
        {
            array[i] = data[i].AsInt;
        }
    }

    public static void initFloatArrayWithData(ref float[] array, JSONArray data)
    {
        array = new float[data.Count];
        for (int i = 0; i < data.Count; i++)
        {
            array[i] = data[i].AsFloat;
        }
    }

    public virtual int ScatterCntForResult(int[][] resultMatrix)
    {
        return 0;
    }
}
