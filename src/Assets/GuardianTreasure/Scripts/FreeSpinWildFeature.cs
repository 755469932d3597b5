/*
 * During free spins, finds grid cells holding any of the chosen temporary wild symbols and shows
 * an overlay of the original symbol in each one. It then waits before invoking
 * onAnimationComplete. The owner reads switchCoordinates in that callback to turn those cells into
 * wilds, then calls Clear to stop any pending wait and remove the overlays. slotResource must be
 * assigned before ApplyFeature, since it supplies the overlay sprites.
 */
namespace slot.DuradianTreasure
{
    using System.Collections.Generic;
    using slotgame.toolkit;
    using EvdeNor;
    using UnityEngine;
    using UnityEngine.UI;
    using System.Collections;
    using EvdeNor.SlotConfig;

    public class FreeSpinWildFeature
    {
        UnityEngine.MonoBehaviour monoCtx;
        public float duration = 0.8f;
        List<Symbol> tempWildSymbols = new List<Symbol>();
        public List<CellCoordinate> switchCoordinates = new List<CellCoordinate>();
        public System.Action onAnimationComplete;
        CheapGridCellLayout gridLayout;
        bool emitFeature;
        Coroutine tintCoroutine;
        public SlotsResource slotResource;
        public int chooseFreeSpinCount;

        public FreeSpinWildFeature(MonoBehaviour monoCtx, Transform root)
        {
            this.monoCtx = monoCtx;
            gridLayout = root.GetComponent<CheapGridCellLayout>();
        }

        public void SetTempWildSymbols(params Symbol[] symbols)
        {
            tempWildSymbols.Clear();
            tempWildSymbols.AddRange(symbols);
        }

        public void ApplyFeature(SymbolGrid grid)
        {
            switchCoordinates.Clear();
            emitFeature = false;
            // Only reels 1 to 4 and rows 0 to 2 are scanned, so reel 0 is never converted; the
            // grid must be at least 5 by 3.
            for(int x = 1; x < 5; x ++)
            {
                for(int y = 0; y < 3; y ++)
                {
                    var symbol = grid[x, y];
                    if(tempWildSymbols.Contains(symbol))
                    {
                        switchCoordinates.Add(new CellCoordinate(x, y));
                        var c = gridLayout.ShowNew(x, y);
                        Transform feature = c.Find("SrcImg");
                        feature.GetComponent<Image>().sprite = slotResource.GetSymbolSprite(symbol.id);
                    }
                }
            }
            emitFeature = switchCoordinates.Count > 0;
            // With no matching cell, the callback fires synchronously, so settlement proceeds at
            // once without the pause.
            if(emitFeature)
                tintCoroutine = monoCtx.StartCoroutine(StartAnimation());
            else if(onAnimationComplete != null)
                onAnimationComplete();
        }

        IEnumerator StartAnimation()
        {
            // The fixed 1.3 second pause lets the overlays show before the callback applies the
            // wilds.
            yield return new WaitForSeconds(1.3f);
            if(onAnimationComplete != null)
                onAnimationComplete();
        }

        public void Clear()
        {
            // Stopping the coroutine keeps a pending onAnimationComplete from firing after the
            // feature has been cleared.
            if(tintCoroutine != null)
            {
                monoCtx.StopCoroutine(tintCoroutine);
                tintCoroutine = null;
            }
            switchCoordinates.Clear();
            gridLayout.Clear();
        }
    }
}
