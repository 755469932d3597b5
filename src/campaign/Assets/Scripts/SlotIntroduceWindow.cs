/*
 * Opens the introduction prefab for the slot about to load, or for devSlotGameType when no slot is
 * set. It loads the prefab from that slot's bundle, places it under the current SlotMenus, and
 * wires its close button to play a sound and hide it.
 */
using UnityEngine;
using UnityEngine.UI;
using EvdeNor;

public class SlotIntroduceWindow : MonoBehaviour
{
    public SlotsGameType devSlotGameType;


    public void OnIntroduceButtonClick()
    {
        SlotInformation info = GameContext.Instance.slotToLoad;
        // The fallback to devSlotGameType lets the button work when GameContext has no slot to
        // load.
        var type = info == null ? devSlotGameType : info.slotGameType;
        //get load info

        string gameName = type.ToString();
        string resPath;
        // Prefab paths differ by slot kind. For PirateLife the path becomes
        // Assets/_Slots/PirateLife/Prefab/PirateLife_Introduce.prefab, while a slot named X
        // outside both branches uses Assets/_Slots/X/Prefab/IntroduceX.prefab.
        if (SlotMachineScrop.IsSimpleThemeSlot(type))
        {
            resPath = string.Format("Assets/_Slots/SimpleSlot/Prefab/{0}/{0}_Introduce.prefab", gameName);
        }
        else if(type == SlotsGameType.PirateLife)
        {
            resPath = string.Format("Assets/_Slots/PirateLife/Prefab/{0}_Introduce.prefab", gameName);
        }else{
			resPath = string.Format("Assets/_Slots/{0}/Prefab/Introduce{0}.prefab", gameName);
        }

        string loadSlotBundleId = PresetAssetBundleManager.GetSlotBundleId(type);
        GameObject slotInstroducePrefab = GameContext.PresetBundles.Prefab(loadSlotBundleId, resPath);
		
        // need load and instantiate

        if (slotInstroducePrefab != null)
        {
            // SlotMenus.Current is set only after a SlotMenus has run Start, so this relies on the
            // slot scene's menus already existing.
            Transform parent = SlotMenus.Current.transform;
            GameObject go;
            go = Instantiate(slotInstroducePrefab, parent);
            ShowHideView menu = go.GetComponent<ShowHideView>();
            go.transform.Find("YellowGradientCloseBtn").GetComponent<Button>()
                .onClick.AddListener(() =>
                {
					GameContext.slotAudios.Play_close_click();
                    menu.Hide();
                });

        }

    }
}
