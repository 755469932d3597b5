/*
 * After a delay, spawns count FallCoin prefabs under startPos one by one, interval seconds apart;
 * Append adds one more at once.
 */
using System.Collections;
using UnityEngine;

public class FallCoins : MonoBehaviour
{
    public GameObject prefab_FallCoin;
    public Transform startPos;
    public float delay;
    public int count = 8;
    public float interval = 0.1f;

    private void Awake()
    {
        // The delay set in the inspector is replaced by a random value from 0.5 to 2 s.
        delay = Random.Range(0.5f, 2f);
        if (startPos == null) startPos = transform;
    }

    void Start()
    {
        Fall(count);
    }

    public void Fall(int count)
    {
        if (count >= 0 && prefab_FallCoin != null)
            StartCoroutine(_Fall(count));
    }

    public IEnumerator _Fall(int count)
    {
        yield return new WaitForSeconds(delay);
        while (count > 0)
        {
            // Coins are named by the countdown, so the first one spawned gets the highest number.
            Instantiate(prefab_FallCoin, startPos).name = count.ToString();
            count--;
            yield return new WaitForSeconds(interval);
        }
    }

    public void Append()
    {
        Instantiate(prefab_FallCoin, startPos).name = startPos.childCount.ToString();
    }
}
