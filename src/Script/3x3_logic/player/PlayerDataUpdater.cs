/*
 * Writes an absolute coin balance to PlayerData.Instance.Money, as RealisationStrategyProxy does
 * after a coin purchase event.
 */
namespace import3x3slot.proxy
{
    /// <summary>
    /// 用于数据更新
    /// </summary>
    public class PlayerDataUpdater
    {
        public static PlayerDataUpdater Instance = new PlayerDataUpdater();

        public void UpdateMoney(long value)
        {
            PlayerData.Instance.Money = value;
        }
    }
}
