/*
 * Shows the loading screen between scenes. A return to the lobby opens the target scene at once.
 * The two 3x3 game types set a scene type, load the slotmenus bundle and then their own 3x3
 * bundle, and only then open the fixed 3x3 scene. All other slots load their shared and theme
 * bundles and then the routed scene. A per-slot loading page is shown from its own bundle and
 * released in OnDestroy, and Update turns whichever async steps exist into a percentage.
 */
using EvdeNor;
using import3x3slot.client;
using slotgame.toolkit;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using VeldaTix.Framework;

public class LoadSlotScrop : MonoBehaviour
{
    public Image icon;
    public Text progressText;
    AsyncOperation aop;
    string loadSlotBundleId;
    import3x3slot.client.Load3x3Bundle load3X3Bundle;

    void Start()
    {
        GameContext.slotAudios.SetupForLoadSlot();
        GameContext.slotAudios.Play_enter_slot_loading();

        // Going back to the lobby needs no slot bundles, so only the back-loading canvas is shown.
        if (GameRouting.nextScene == GameRouting.Lobby)
        {
            GameObject.Find("UI").transform
                .Find("BackLoadingCanvas").gameObject.SetActive(true);
            StartCoroutine(Load());
        }
        else
        {
            SlotsGameType slotGameType = GameContext.Instance.slotToLoad.slotGameType;

            // Only these two game types take the 3x3 path; every other type goes through LoadSlot.
            if (slotGameType == SlotsGameType.SlidingDiamond || slotGameType == SlotsGameType.MerryChirsmas)
            {
                Load3x3Slot();
            }
            else
            {
                LoadSlot();
            }
        }
    }

    void Load3x3Slot()
    {
        SlotsGameType slotGameType = GameContext.Instance.slotToLoad.slotGameType;
        GameObject switchMgrObject = GameObject.Find("MonoSingletionRoot");

        if (slotGameType == SlotsGameType.SlidingDiamond)
        {
            UISwitchManager uiMgr = switchMgrObject.GetComponent<UISwitchManager>();
            uiMgr.sceneType = 11;
        }
        else if (slotGameType == SlotsGameType.MerryChirsmas)
        {
            UISwitchManager uiMgr = switchMgrObject.GetComponent<UISwitchManager>();
            uiMgr.sceneType = 12;
        }

        LoadLoadingPage();
        GameContext.PresetBundles.onLoadedAll += OnSlotBundleLoadedFor3x3;
        GameContext.PresetBundles.Load(new string[] { PresetGameAssetBundle.slotmenus.ToString() });
    }

    void OnSlotBundleLoadedFor3x3(string[] ids)
    {
        // Unsubscribes first, so this handler reacts only to this one load and not to later
        // onLoadedAll events.
        GameContext.PresetBundles.onLoadedAll -= OnSlotBundleLoadedFor3x3;

        load3X3Bundle = new Load3x3Bundle();
        // ResourcesEx is initialised with the delivered bundle before the 3x3 scene starts
        // loading; aop then supplies the last 10% of the progress display.
        load3X3Bundle.Load(bundle =>
        {
            ResourcesEx.Instance.Init(bundle);
            aop = SceneManager.LoadSceneAsync("Slot33_2");
        }, this);
    }

    /// <summary>
    /// Releases the slotmenus bundle that Load3x3Slot requested; being static, it needs no instance
    /// of this loader.
    /// </summary>
    public static void ReleaseSlotBundleFor3x3()
    {
        GameContext.PresetBundles.Release(PresetGameAssetBundle.slotmenus.ToString());
    }

    /// <summary>
    /// The game type's name serves as both folder and prefab name: for a type named X, the prefab
    /// is Page/X_load/X.prefab inside the loading bundle. LoadBundle is tried when the bundle is
    /// absent, and the second Has check leaves the default icon visible if the bundle is still
    /// unavailable.
    /// </summary>
    void LoadLoadingPage()
    {
        SlotsGameType slotGameType = GameContext.Instance.slotToLoad.slotGameType;
        string streamingPath = slotGameType.ToString();
        loadSlotBundleId = PresetAssetBundleManager.GetLoadSlotBundleId(slotGameType);

        if (!GameContext.PresetBundles.Has(loadSlotBundleId))
        {
            GameContext.PresetBundles.LoadBundle(loadSlotBundleId);
        }

        if (GameContext.PresetBundles.Has(loadSlotBundleId))
        {
            icon.gameObject.SetActive(false);
            Transform parent = GameObject.Find("Canvas").transform;
            string assetPath = string.Format("Assets/_EvdeNor/LoadSlot/Page/{0}/{1}.prefab", streamingPath + "_load", streamingPath);
            GameContext.PresetBundles.Instantiate(loadSlotBundleId, parent, assetPath);
        }
    }

    void LoadSlot()
    {
        SlotsGameType slotGameType = GameContext.Instance.slotToLoad.slotGameType;
        LoadLoadingPage();
        GameContext.PresetBundles.onLoadedAll += OnSlotBundleLoaded;
        LoadSlotBundle(slotGameType);
    }

    void OnSlotBundleLoaded(string[] ids)
    {
        GameContext.PresetBundles.onLoadedAll -= OnSlotBundleLoaded;
        StartCoroutine(Load());
    }

    void Update()
    {
        if (load3X3Bundle != null)
        {
            // For 3x3 slots the bundle download counts for 90% and the scene load for 10%: with
            // www at 0.5 and aop at 0.4, the result is 0.45 + 0.04 = 0.49, shown as 49%.
            float progress = load3X3Bundle.www.progress * 0.9f;
            if (aop != null)
            {
                progress += aop.progress * 0.1f;
            }

            progressText.text = string.Format("{0}%", (int)(progress * 100));
        }
        else if (aop != null)
        {
            progressText.text = string.Format("{0}%", (int)(aop.progress * 100));
        }
    }

    IEnumerator Load()
    {
        aop = SceneManager.LoadSceneAsync(GameRouting.nextScene);
        yield return aop;
    }

    void OnDestroy()
    {
        GameContext.slotAudios.RecycleForLoadSlot();

        // This id is set only by LoadLoadingPage, so the return-to-lobby path releases nothing
        // here.
        if (!string.IsNullOrEmpty(loadSlotBundleId))
        {
            GameContext.PresetBundles.Release(loadSlotBundleId);
        }
    }

    public void LoadSlotBundle(SlotsGameType slotGameType)
    {
        // Simple-theme slots and PirateLife also need the simpleslot bundle; the slot's own bundle
        // id is derived from its game type.
        if (SlotMachineScrop.IsSimpleThemeSlot(slotGameType) || slotGameType == SlotsGameType.PirateLife)
        {
            GameContext.PresetBundles.Load(new
                string[] {
                    PresetGameAssetBundle.slotsshare.ToString(),
                    PresetGameAssetBundle.slotmenus.ToString(),
                    PresetGameAssetBundle.freespin.ToString(),
                    PresetGameAssetBundle.simpleslot.ToString(),
                    PresetAssetBundleManager.GetSlotBundleId(slotGameType)
                }
            );
        }
        else
        {
            GameContext.PresetBundles.Load(new
                string[] {
                    PresetGameAssetBundle.slotsshare.ToString(),
                    PresetGameAssetBundle.slotmenus.ToString(),
                    PresetGameAssetBundle.freespin.ToString(),
                    PresetAssetBundleManager.GetSlotBundleId(slotGameType)
                }
            );
        }
    }

    /// <summary>
    /// Releases the same set that LoadSlotBundle requests, in reverse order with the slot's own
    /// bundle first.
    /// </summary>
    public static void ReleaseSlotBundle(SlotsGameType slotGameType)
    {
        if (SlotMachineScrop.IsSimpleThemeSlot(slotGameType) || slotGameType == SlotsGameType.PirateLife)
        {
            GameContext.PresetBundles.Release(new
                string[] {
                    PresetAssetBundleManager.GetSlotBundleId(slotGameType),
                    PresetGameAssetBundle.simpleslot.ToString(),
                    PresetGameAssetBundle.freespin.ToString(),
                    PresetGameAssetBundle.slotmenus.ToString(),
                    PresetGameAssetBundle.slotsshare.ToString()
                }
            );
        }
        else
        {
            GameContext.PresetBundles.Release(new
                string[] {
                    PresetAssetBundleManager.GetSlotBundleId(slotGameType),
                    PresetGameAssetBundle.freespin.ToString(),
                    PresetGameAssetBundle.slotmenus.ToString(),
                    PresetGameAssetBundle.slotsshare.ToString()
                }
            );
        }
    }
}
