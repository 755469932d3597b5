/*
 * Singleton holding the two outline colours used for free spins and for the wild respin inside
 * free spins.
 */
using UnityEngine;

public class LeprechaunEffectConfig 
{
	private LeprechaunEffectConfig()
	{
	}

	public readonly Color leprechaunFreeSpinColor = ColorUtils.Convert(0xff41aa);
    public readonly Color leprechaunWildFreeSpinColor = ColorUtils.Convert(0xfff800aa);

    public static readonly LeprechaunEffectConfig Instance = new LeprechaunEffectConfig();
}
