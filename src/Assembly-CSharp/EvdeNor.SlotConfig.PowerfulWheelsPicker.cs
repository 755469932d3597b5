/*
 * Keeps one wheel set active out of several, chosen by the current level of the RTP strategy. It
 * exposes that set's base, free-spin, wild-streak and respin strips, so those properties change
 * whenever the level changes.
 */
namespace EvdeNor.SlotConfig {
	using UnityEngine;

	public class PowerfulWheelsPicker<T> : BaseWheelPicker where T : PowerfulWheels {
	    private T[] allWheels;

	    public T ActiveWheels { get; private set; }

	    public PowerfulWheelsPicker(T[] allWheels, RtpStrategy rtpStrategyConfig) {
	        this.allWheels = allWheels;
	        strategy = rtpStrategyConfig;

	        // UpdateRtp is registered as the strategy's level callback before the first update. A
	        // currentLevel of -1 leaves the initial choice to the strategy's own UpdateRtp, and
	        // any other level is applied directly.
	        rtpStrategyConfig.onLevelUpdate = UpdateRtp;
	        // 更新Rtp
	        if (rtpStrategyConfig.currentLevel == -1) {
	            rtpStrategyConfig.UpdateRtp();
	        } else {
	            UpdateRtp(rtpStrategyConfig.currentLevel);
	        }
	    }

	    public void UpdateRtp(int level) {
	        DLog.Log("PowerfulWheelsPicker================UpdateRtp");
	        // The level is used as an array index, so it must fall within allWheels.
	        ActiveWheels = allWheels[level];
	    }

	    public int[][] BaseWheel {
	        get { return ActiveWheels.base_wheel; }
	    }

	    public int[][] FreeSpinWheel {
	        get { return ActiveWheels.freespin_wheel; }
	    }

	    public int[][] WildStreakWheel {
	        get { return ActiveWheels.wildstreak_wheel; }
	    }

	    public int[][] ReSpinWheel {
	        get { return ActiveWheels.respin_wheel; }
	    }
	}
}
