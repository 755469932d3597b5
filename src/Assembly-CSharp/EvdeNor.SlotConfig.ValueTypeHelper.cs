namespace EvdeNor.SlotConfig {
	using System;

	/// <summary>
	/// Wraps one value so that JsonUtility, which reads only objects, can read a number or a bool.
	/// </summary>
	[Serializable]
	public class ValueTypeHelper<T> {
	    public T t;
	}
}
