/*
 * Two scene-specific line managers fill in the shared SlotLineManager hooks: tile scale, wheel
 * data lookup, random start positions and a halo when a line stops. Both read wheel data from
 * their own scene's symbol-entity manager and call LineHaloMask for the halos. The MerryChirsmas
 * manager also tidies the middle tiles before each spin.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class MerryChirsmasLineManager:SlotLineManagerFactory<MerryChirsmasLineManager>
{
    void Start()
    {
        GameEventHandler.Instance.onGamePrepareSpin += OnBeforeSpin;
    }

    public override void Init()
    {
        // The body runs once per component; it writes to the static instance instead of this, so
        // the values land on the component that Instance returns.
        if (didInit)
        {
            return;
        }
        didInit = true;
        instance.tileLocalScale = new Vector3(1.5f, 1.5f, 1.86f);
        instance.ghostDivideTile = 0.5f;
    }

    void OnDestroy()
    {

        GameEventHandler.Instance.onGamePrepareSpin -= OnBeforeSpin;
        // Clearing the statics makes the next Instance access search for Canvas again instead of
        // returning a destroyed component.
        instance = null;
        animationRoot = null;
    }

    void OnBeforeSpin()
    {
        // For each line whose middle symbol (OutCome[1]) is not the ghost symbol, the middle
        // tile's extra images that now hang under another parent are cleaned before the reels
        // move.
        for (int i = 0; i <GUISlotMachine.Instance.AllLines.Length; i++)
        {
            if(GUISlotMachine.Instance.AllLines[i].OutCome[1] != SymbolEntityManagerFactory<MerryChirsmasSymbolEntityManager>.Instance.ghostIdx)
            {
             var middleTile = GUISlotMachine.Instance.AllLines[i].tiles[1];
             if(middleTile.otherImages.Count != 0 && middleTile.otherImages[0].transform.parent != middleTile.transform)
             {
                SlotTileManagerFactory<MerryChirsmasTileManager>.Instance.cleanTileOthersImage(GUISlotMachine.Instance.AllLines[i].tiles[1]);
             }
            }
        }
    }

    public override void LineFinishSpinCheck(int indexAtSlot) {
        LineHaloMask.Instance.AnimateHalo(indexAtSlot, 0, 5);
    }

    public override int[] selectdWheelAt(int indexAtSlot) {
        return SymbolEntityManagerFactory<MerryChirsmasSymbolEntityManager>.Instance.selectedWheel.base_wheel[indexAtSlot];
    }

    public override int randomLocationForIndex(int indexAtSlot) {
        // Picks one entry of the line's wheelIndexLocateList with equal chance; the integer
        // Random.Range excludes its maximum, so indices 0 to Count-1 can come up. An empty list
        // gives Range(0,0) = 0, and the indexer then throws.
        return SymbolEntityManagerFactory<MerryChirsmasSymbolEntityManager>.Instance.wheelIndexLocateList[indexAtSlot][UnityEngine.Random.Range(0, SymbolEntityManagerFactory<MerryChirsmasSymbolEntityManager>.Instance.wheelIndexLocateList[indexAtSlot].Count)];
    }
}

public class SlidingDiamondLineManager : SlotLineManagerFactory<SlidingDiamondLineManager> {
    // Use this for initialization
    public override void Init() {
        if (didInit) {
            return;
        }
        didInit = true;
        instance.tileLocalScale = new Vector3(1.7f, 1.7f, 1.7f);
        instance.ghostDivideTile = 0.5f;
    }

    void OnDestroy()
    {
        instance = null;
        animationRoot = null;
    }

    public override void LineFinishSpinCheck(int indexAtSlot) {
        LineHaloMask.Instance.AnimateHalo(indexAtSlot, 0, 5);
    }

    public override int[] selectdWheelAt(int indexAtSlot) {
        return SymbolEntityManagerFactory<SlidingDiamondSymbolEntityManager>.Instance.selectedWheel.base_wheel[indexAtSlot];
    }

    public override int randomLocationForIndex(int indexAtSlot) {
        return SymbolEntityManagerFactory<SlidingDiamondSymbolEntityManager>.Instance.wheelIndexLocateList[indexAtSlot][UnityEngine.Random.Range(0,SymbolEntityManagerFactory<SlidingDiamondSymbolEntityManager>.Instance.wheelIndexLocateList[indexAtSlot].Count)];
    }

    public override bool ShouldLineHaloAnimate(int indexAtSlot) {
        int outCome = GUISlotMachine.Instance.AllLines[indexAtSlot].OutCome[1];
        int count = 0;
        for (int i = 0; i <= indexAtSlot; i++) {
            int outCome2 = GUISlotMachine.Instance.AllLines[i].OutCome[1];
            if (SymbolEntityManagerFactory<SlidingDiamondSymbolEntityManager>.Instance.symbolIsWild(outCome2) || SymbolEntityManagerFactory<SlidingDiamondSymbolEntityManager>.Instance.symbolIsSeven(outCome2)) {
                count++;
            }
        }
        return (count - 1 == indexAtSlot);
    }

    public override void ShowLineHaloAnimation(int indexAtSlot) {
        // Plays one short pulse with mode 0 sprites; it is not added to SequenceList.
        LineHaloMask.Instance.AnimateHaloForLoop(indexAtSlot, 0, 1);
    }
}
