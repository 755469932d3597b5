using System;
using UnityEngine;

/// <summary>
/// Pays coins with a show: the pile falls (when asked), the coins burst and fly to the balance; onArrive is told
/// when they reach it, onComplete after.
/// </summary>
public class CollectPileCoins : EasyMonoBehaviour
{
    public PileCoins pileCoins;
    public BoomCoins boomCoins;

    public void Collect(long coins, Action onArrive, Action onComplete, bool pile)
    {
        Action boom = () =>
        {
            boomCoins.onComplete = () =>
            {
                if (onArrive != null)
                {
                    onArrive();
                }
                if (onComplete != null)
                {
                    onComplete();
                }
            };
            boomCoins.StartBoomCoins(null);
        };
        if (pile && pileCoins != null)
        {
            pileCoins.Play(boom);
        }
        else
        {
            boom();
        }
    }
}
