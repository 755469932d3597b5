namespace RTP
{
    // 一个RTP等级的转轮: base_wheel[reel] 是这条reel上依次排列的symbol id
    public class WheelData
    {
        public int[][] base_wheel;
    }
}
