/*
 * Stop weights per reel position for one RTP level, with a probability.
 */
namespace RTP
{
    // 一个RTP等级的停止权重: base_map[reel][pos] 是这条reel停在pos的权重
    public class MapData
    {
        public float probability;
        public int[][] base_map;
    }
}
