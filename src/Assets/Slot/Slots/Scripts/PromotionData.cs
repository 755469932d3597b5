/*
 * Holds one coin-pack offer: coins, prices, VIP points, store purchase id and button text.
 */
using System;
public class PromotionData
{
    public long coins;
    public float originPrice;
    public float price;
    public int vipPoint;
    public string purchaseId;
    public string buyBtnText;
    public long originCoins;


    public enum Type
    {
        p099,
        p199,
        p499,
        p899
    }

    /// <summary>
    /// Takes vipPoint before price and button text before purchase id, unlike the other
    /// constructor; originPrice and originCoins stay zero.
    /// </summary>
    public PromotionData(long coins, int vipPoint, float price, string buyBtnText, string purchaseId)
    {
        this.coins = coins;
        this.vipPoint = vipPoint;
        this.price = price;
        this.buyBtnText = buyBtnText;
        this.purchaseId = purchaseId;
    }

    /// <summary>
    /// originCoins stays zero unless set afterwards.
    /// </summary>
    public PromotionData(long coins, float originPrice, float price, int vipPoint, string purchaseId, string buyBtnText)
    {
        this.coins = coins;
        this.originPrice = originPrice;
        this.price = price;
        this.vipPoint = vipPoint;
        this.purchaseId = purchaseId;
        this.buyBtnText = buyBtnText;
    }
}
