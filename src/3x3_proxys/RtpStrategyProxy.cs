/*
 * Exposes the current RTP level of GameContext's rtpStrategy, calling UpdateRtp before each read
 * so the returned currentLevel is recomputed on every query.
 */
namespace import3x3slot.proxy
{
    using VeldaTix.Framework;

    /// <summary>
    /// rtp子控制器代理
    /// </summary>
    public class RtpStrategyProxy
    {
        public static RtpStrategyProxy Instance = new RtpStrategyProxy();

        /// <summary>
        /// 获取当前rtp等级
        /// </summary>
        /// <returns></returns>
        public int GetRtpLevel()
        {
            MonoSingleton<GameContext>.Instance.rtpStrategy.UpdateRtp();
            return MonoSingleton<GameContext>.Instance.rtpStrategy.currentLevel;
        }
    }
}
