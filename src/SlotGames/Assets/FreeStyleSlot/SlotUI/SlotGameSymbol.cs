/*
 * Shows one reel symbol by borrowing its visual from a SymbolCellPool keyed by symbol id, and
 * pulses it while it is on a payline. SetSymbol hands the old content back under the old id before
 * taking new content for the new symbol. Stopping the pulse first means the content goes back at
 * its original scale.
 */
using DG.Tweening;
using EvdeNor;
using slotgame.toolkit;
using UnityEngine;

public class SlotGameSymbol : MonoBehaviour
{
    [HideInInspector]
    public EvdeNor.SlotConfig.Symbol symbol;

    private GameObject cellContent;

    protected Transform symbolImgTf;

    private Sequence paylineSq;

    private Vector3 originScale = new Vector3(1f, 1f, 1f);

    public void ReturnCellContent(SymbolCellPool cellPool)
    {
        RollbackContent();
        if (cellContent != null)
        {
            cellPool.Return(symbol.id, cellContent);
        }
    }

    public void RollbackContent()
    {
        if (null != cellContent)
        {
            StopAnima();
        }
    }

    public GameObject GetCellContent()
    {
        return cellContent;
    }

    public void SetCellContent(GameObject content)
    {
        cellContent = content;
        symbolImgTf = cellContent.transform;
    }

    public void SetSymbol(EvdeNor.SlotConfig.Symbol symbol, SymbolCellPool cellPool)
    {
        ReturnCellContent(cellPool);
        this.symbol = symbol;
        SetCellContent(cellPool.New(symbol.id, base.transform));
    }

    public void StartAnima()
    {
        StopAnima();

        // Each loop is shrink 1 part, grow 2, shrink 2, settle 1 and rest 2, so eight parts fill
        // the configured duration; 1.6 s gives 0.2 s parts.
        var tz = SlotAnimationConfig.payline_symbol_anima_duration / 8f;
        paylineSq = DOTween.Sequence().
    Append(symbolImgTf.DOScale(0.925f, tz)).
    Append(symbolImgTf.DOScale(1.175f, tz * 2f)).
    Append(symbolImgTf.DOScale(0.925f, tz * 2f)).
    Append(symbolImgTf.DOScale(1f, tz)).
    AppendInterval(tz * 2f).
    SetEase(Ease.Linear).
    SetLoops(-1);
    }

    public void StopAnima()
    {
        DoTweenEUtils.SafeKill(paylineSq, false);
        paylineSq = null;
        // Requires SetCellContent to have run first, because symbolImgTf is read here.
        symbolImgTf.localScale = originScale;
    }
}
