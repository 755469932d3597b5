/*
 * Handles scene changes for the slot screen. Awake registers the singleton, reads from scene info
 * whether asset bundles are used, and if so unloads every loaded bundle. SwitchToScene asks
 * SlotActionController whether an exit action must run first; if none is needed it loads the
 * destination directly, otherwise it gives the action a callback that later loads HomePage. Every
 * load shows the Canvas "Loading" panel on top and then loads asynchronously. FetchSceneData loads
 * strategy data and hands the scene name to GUISlotMachine.
 */
using UnityEngine;

using UnityEngine.SceneManagement;


public class SlotSceneManager : MonoBehaviour
{
    private static SlotSceneManager mIns = null;
    public AssetBundle sceneBundle;
    public bool useAssetBundle;

    public static SlotSceneManager Instance
    {
        // Set only in Awake, so this is null until a SlotSceneManager has woken.
        get { return mIns; }
    }

    void Awake()
    {
        mIns = this;
        // The value is parsed as an integer, so only "1" enables bundles; non-numeric text makes
        // int.Parse throw.
        useAssetBundle = int.Parse(SlotSceneInfo.getSceneValueForKey("assetBundleOnline")) == 1;
        if(useAssetBundle)
        {
            // Passing true also unloads objects already loaded from those bundles.
            AssetBundle.UnloadAllAssetBundles(true);
        }
    }

    //切换场景前各个策略检测
    public void SwitchToScene(string destinationScene)
    {
        if (canSwitch)
        {
            switchToSceneReal(destinationScene);
        }
        else
        {
            CannotSwitchHandle();
        }
    }
    //利益控制器给出决断条件
    bool canSwitch
    {
        get
        {
            return !ifAnythingElseNeedTodoBeforeSwitch;
        }
    }
    bool ifAnythingElseNeedTodoBeforeSwitch
    {
        get
        {
            return SlotActionController.Instance.IfExitSlotActionNeedPerfrom();
        }
    }

    //返回大厅所做的处理
    void CannotSwitchHandle()
    {
		//这里决断...
        SlotActionController.Instance.handleAction(0, SwitchToHome);
    }

    public void SwitchToHome()
    {
        switchToSceneReal("HomePage");
    }

    //需要切换场景处调用
    public void switchToSceneReal(string scene)//Texas or fireCannon or Camp
    {
        GameObject go = GameObject.Find("Canvas");
        Transform loading = go.transform.Find("Loading");
        // Moving it to the last sibling draws it above the other Canvas children while the load
        // runs.
        loading.SetAsLastSibling();
        loading.gameObject.SetActive(true);
        SceneManager.LoadSceneAsync(scene);
    }

    public static void FetchSceneData()
    {
        RTPStrategyController.Instance.loadJSON();
        RealisationController.Instance.initRealisationJson();
        GUISlotMachine.Instance.SlotScene = SlotSceneInfo.getSceneName();
        // The SlotScene setter on the previous line has already replaced sceneSymbolManager for
        // this name, so this fetch fills the new manager; swapping the two lines would fill the
        // old one.
        GUISlotMachine.Instance.sceneSymbolManager.fetchSymbolDataForScene(SlotSceneInfo.getSceneName());
    }
}
