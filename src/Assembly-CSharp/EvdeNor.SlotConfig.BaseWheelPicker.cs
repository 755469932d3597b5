/*
 * Base for wheel pickers; it holds the RtpStrategy that decides which wheel set is active.
 */
namespace EvdeNor.SlotConfig {
	using UnityEngine;

	public abstract class BaseWheelPicker {
	    public RtpStrategy strategy;
	}
}
