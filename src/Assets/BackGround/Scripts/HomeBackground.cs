/*
 * Pulses the bloom intensity of the assigned post-processing profile. Start zeroes it and
 * schedules UpdateBloom thirty times a second, and each tick advances an angle and writes a
 * clipped sine back to the profile.
 */
using UnityEngine;
using UnityEngine.PostProcessing;

public class HomeBackground : MonoBehaviour
{
    public PostProcessingBehaviour ppb;
    BloomModel.Settings bloomSettings;
    private void Start()
    {
        bloomSettings = ppb.profile.bloom.settings;
        bloomSettings.bloom.intensity=0f;
        InvokeRepeating("UpdateBloom", 0, 1 / 30f);
    }

    float angle;
    float add = 2 * Mathf.PI / 100f;
    float max = 4;
    void UpdateBloom()
    {
        angle += add;
        // The negative half of the sine is clamped to zero, so bloom stays off for about half of
        // each cycle and peaks at max.
        bloomSettings.bloom.intensity = Mathf.Max(Mathf.Sin(angle * 1.3f), 0) * max;
        ppb.profile.bloom.settings = bloomSettings;
    }

}
