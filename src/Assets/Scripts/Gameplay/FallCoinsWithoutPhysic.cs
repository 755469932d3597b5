/*
 * Builds a coin pile without physics by tweening pooled coins into stacked slots above end. The
 * coins list is shared by every step: its count picks the next slot, each slot one size - offset
 * step higher plus random jitter. ShowOrdered hands stepOps a step and delay, and that step has
 * cycleRun call ShowWithAnimation once per missing coin, interval apart. Each coin moves linearly
 * down from start, then bounces along a path. ShowAll places the missing coins at once, and Clear
 * stops pending work and returns every coin to objectPool.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using slotgame.toolkit;
using slotgame.toolkit.coroutine;
using UnityEngine;
using Random = UnityEngine.Random;

public class FallCoinsWithoutPhysic : EasyMonoBehaviour
{
    public ObjectPoolSimple objectPool;
    public float size; //分三个区域, 越下面堆叠越多
    public float offset; //堆叠的偏移量
    public float power; // 反弹的力量 1
    public float power1; // 反弹的力量 2
    public float fallSpeed; //读取速度
    public float interval; //堆叠的间隔
    public float bonuceDuration; //反弹动画的时长
    public Transform start;
    public Transform end;
    public Vector3 itemRotate;
    public int count;
    public float delay;
    public float offsetX = 0.1f;
    public float offsetY = 0.05f;

    private List<GameObject> coins = new List<GameObject>();

    private RunPlan cycleRun = new RunPlan();
    private FlowStepOps stepOps = new FlowStepOps();

    void Awake()
    {
        if (start == null) start = transform.Find("Start");
        if (end == null) end = transform.Find("End");

        cycleRun.Builder1(this, count);
        stepOps.MonoCtx = this;
    }

    void OnDisable()
    {
        stepOps.Cancel();
        cycleRun.Stop();
    }

    public void ShowAll()
    {
        // Starts at coins.Count, so coins already placed stay and only the rest, up to count, are
        // added.
        for (var i = coins.Count; i < count; i++)
        {
            var item = NewCoinItem();
            item.transform.localPosition = ComputeNextPosition();
            coins.Add(item);
        }
    }

    public float ComputeDuration()
    {
        var height = size - offset;
        // Uses the top slot, count - 1, with freshly drawn jitter, so it can differ from the slot
        // a coin actually took.
        var duration = ComputeDuration(ComputeNextPosition(count - 1, height, end.localPosition));

        // Example: delay 0.5, interval 0.1, count 5 and a 1 s last fall give 1.9 s.
        return delay + interval * (count - 1) + duration;
    }

    GameObject NewCoinItem()
    {
        var nitem = objectPool.New();
        nitem.transform.SetParent(transform);
        nitem.transform.GetChild(0).localRotation = Quaternion.Euler(itemRotate);
        return nitem;
    }

    void ReturnCoinItem(GameObject g)
    {
        // Animator, inner rotation and position are reset so a reused coin starts out neutral.
        var animator = g.GetComponentInChildren<Animator>();
        if (animator.enabled) animator.enabled = false;

        g.transform.GetChild(0).localRotation = Quaternion.Euler(Vector3.zero);
        g.transform.localPosition = Vector3.zero;
        objectPool.Return(g);
    }

    public void ShowOrdered()
    {
        stepOps.NextStep(() =>
        {
            var toFall = count - coins.Count;
            if (toFall > 0)
            {
                cycleRun.loop = toFall;
                cycleRun.Start(new Action[] {ShowWithAnimation}, new float[] {0, interval});
            }
        }, delay);
    }

    public void ShowWithAnimation()
    {
        var item = NewCoinItem();
        item.transform.localPosition = start.localPosition;
        coins.Add(item);
        Fall(item.transform);
    }

    public void Clear()
    {
        stepOps.Cancel();
        cycleRun.Stop();
        foreach (var item in coins)
        {
            // Killing the tweens first keeps a returned coin from being moved by a fall or bounce
            // still running.
            item.transform.DOKill();
            ReturnCoinItem(item);
        }

        coins.Clear();
    }

    void Fall(Transform child)
    {
        // ShowWithAnimation adds the coin before calling this, so the first animated coin takes
        // slot 1, while the first coin from ShowAll takes slot 0.
        var next = ComputeNextPosition();
        child.DOLocalMove(next, ComputeDuration(next)).SetEase(Ease.Linear)
            .OnComplete(() => { Bonuce(child); });
    }

    void Bonuce(Transform child)
    {
        var animator = child.GetComponentInChildren<Animator>();
        animator.enabled = true;
        var pos = child.localPosition;
        // Each peak is fallSpeed times the power: fallSpeed 2 and power 0.1 lift the coin by 0.2.
        var vects = new Vector3[]
        {
            new Vector3(pos.x, pos.y + ComputeBonuce(power, fallSpeed, 1), 0), //反弹的位置
            child.localPosition,
            new Vector3(pos.x, pos.y + ComputeBonuce(power1, fallSpeed, 1), 0),
            child.localPosition,
        };
        child.DOLocalPath(vects, bonuceDuration, PathType.Linear, PathMode.Full3D);
        DelayInvoke(0.3f, () => { animator.enabled = false; });
    }

    float ComputeBonuce(float power, float speed, int count)
    {
        return speed * Mathf.Pow(power, count);
    }

    float ComputeDuration(Vector3 pos)
    {
        var ly = Mathf.Abs(start.localPosition.y - pos.y);
        // Only the vertical gap counts: going from y 5 to y 1 at fallSpeed 4 takes 1 s.
        return ly / fallSpeed;
    }

    Vector3 ComputeNextPosition()
    {
        var count = coins.Count;
        var height = size - offset;
        return ComputeNextPosition(count, height, end.localPosition);
    }

    Vector3 ComputeNextPosition(int count, float height, Vector3 endPos)
    {
        // Example: size 0.2 and offset 0.05 give a height of 0.15, so slot 3 sits 0.45 plus 0.025
        // to 0.075 above end, and within offsetX to either side.
        var pos = endPos + new Vector3(Random.Range(-offsetX, offsetX),
                      height * count + Random.Range(offsetY * 0.5f, offsetY * 1.5f), 0f);
        return pos;
    }
}
