/*
 * Spawns an active copy of the wave prefab under this object on each Show.
 */
using UnityEngine;

public class CoinsWaveCircle : MonoBehaviour
{

    public GameObject circleWavePrefab;
    public void Show()
    {
        GameObject go = GameObject.Instantiate(circleWavePrefab,transform);
        go.SetActive(true);
    }

}
