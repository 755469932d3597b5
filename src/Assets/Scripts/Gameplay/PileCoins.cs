/*
 * Treats every FallCoinsWithoutPhysic below this object as one pile. UpdateConfig copies the
 * shared settings into each one, and ShowEnd and HideEnd toggle each one's End sprite. ShowAll,
 * Play and Clear are forwarded to each one.
 */
using System;
using UnityEngine;

public class PileCoins : EasyMonoBehaviour
{
    public float size; //分三个区域, 越下面堆叠越多
    public float offset; //堆叠的偏移量
    public float power; // 反弹的力量 1
    public float power1; // 反弹的力量 2
    public float fallSpeed; //读取速度
    public float interval; //堆叠的间隔
    public float bonuceDuration; //反弹动画的时长
    public float offsetX = 0.1f;
    public float offsetY = 0.05f;

    /// <summary>
    /// Queried anew on each access, so every call sees the current children.
    /// </summary>
    FallCoinsWithoutPhysic[] fallCoinsArray => GetComponentsInChildren<FallCoinsWithoutPhysic>();

    public void UpdateConfig()
    {
        foreach (var fallCoin in fallCoinsArray)
        {
            fallCoin.offsetX = offsetX;
            fallCoin.offsetY = offsetY;
            fallCoin.size = size;
            fallCoin.offset = offset;
            fallCoin.power = power;
            fallCoin.power1 = power1;
            fallCoin.fallSpeed = fallSpeed;
            fallCoin.interval = interval;
            fallCoin.bonuceDuration = bonuceDuration;
        }
    }

    public void ShowEnd()
    {
        // Each pile needs a child named End with a SpriteRenderer.
        foreach (var fc in fallCoinsArray)
            fc.transform.Find("End").GetComponent<SpriteRenderer>().enabled = true;
    }

    public void HideEnd()
    {
        foreach (var fc in fallCoinsArray)
            fc.transform.Find("End").GetComponent<SpriteRenderer>().enabled = false;
    }

    public void ShowAll()
    {
        foreach (var fc in fallCoinsArray)
            fc.ShowAll();
    }

    public void Play()
    {
        foreach (var fc in fallCoinsArray)
            fc.ShowOrdered();
    }

    public void Play(Action onComplete)
    {
        if (onComplete == null)
        {
            Play();
            return;
        }

        var maxDuration = 0f;
        foreach (var fc in fallCoinsArray)
        {
            fc.ShowOrdered();
            // The callback waits for the slowest pile: estimates of 1.2 s and 1.8 s delay it by
            // 1.8 s.
            maxDuration = Mathf.Max(maxDuration, fc.ComputeDuration());
        }

        DelayInvoke(maxDuration, onComplete);
    }

    public void Clear()
    {
        foreach (var fc in fallCoinsArray)
            fc.Clear();
    }

    public void ClearPool()
    {
        // Clears every ObjectPoolSimple found under this object.
        var objectPools = transform.GetComponentsInChildren<ObjectPoolSimple>();

        foreach (var pool in objectPools)
            pool.Clear();
    }
}
