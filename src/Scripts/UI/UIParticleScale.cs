/*
 * Shrinks every particle system under this object, inactive ones included, in proportion to the
 * aspect ratios when the screen is narrower than 1920 by 1080. Start-up scales are recorded in
 * Awake and every result is based on them; the scaling is computed once, in Start.
 */
using System.Collections.Generic;
using UnityEngine;

public class UIParticleScale : MonoBehaviour
{
    class ScaleData
    {
        public Transform transform;
        public Vector3 beginScale = Vector3.one;
    }

    List<ScaleData> scaleDatas = new List<ScaleData>();

    private void Awake()
    {
        var components = transform.GetComponentsInChildren<ParticleSystem>(true);
        foreach (var item in components)
        {
            scaleDatas.Add(new ScaleData
            {
                transform = item.transform,
                beginScale = item.transform.localScale
            });
        }
    }
    // Use this for initialization
    void Start()
    {
        float width = 1920;
        float height = 1080;

        float cmdScreen = width / height;
        float currentScreen = (float)Screen.width / Screen.height;
        foreach (var item in scaleDatas)
        {
            // Skips systems destroyed since Awake.
            if (item.transform != null)
            {
                if (currentScreen < cmdScreen)
                {

                    // Example: a 4:3 screen (1.333) against 16:9 (1.778) gives 0.75.
                    float deltaRate = currentScreen / cmdScreen;
                    item.transform.localScale = item.beginScale * deltaRate;
                }
                else
                {
                    item.transform.localScale = item.beginScale;
                }
            }
        }
    }
}
