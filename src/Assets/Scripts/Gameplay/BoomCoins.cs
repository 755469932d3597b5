/*
 * Runs a coin burst: it spawns count coin prefabs in a random ring around this object and starts
 * the particle effect. After addForceDelay it kicks each coin outward with a 2D impulse and grows
 * it by a random factor. After boomDuration more, it freezes each coin, tweens it to targetTf
 * (farther coins take longer) and destroys it on arrival. The steps are chained with DelayInvoke
 * and share childs and rds, which StartBoomCoins fills and the later steps read by index, so
 * StartBoomCoins must run first; onComplete fires once, when the last coin is gone.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using VeldaTix.Happy;
using UnityEngine;
using Random = UnityEngine.Random;

public class BoomCoins : EasyMonoBehaviour
{
    public GameObject prefab_boomCoin;
    public Transform targetTf;
    public Transform explorsionTf;
    public GameObject particleFX;
    public int count = 26;
    public float translateDuration = 2f;
    public float addForceDelay = 0.3f;
    public float boomDuration = 2f;
    public float explosionForce = 5f;
    public Vector2 positionRange = new Vector2(0.5f, 1.5f);
    public Ease translateEase = Ease.Linear;
    /// <summary>
    /// Fraction of a coin's flight time spent on X; below 1 the coin reaches the target's X first,
    /// so its path bends.
    /// </summary>
    public float xDurationPercentage = 0.9f;
    public Vector2 scaleRange = new Vector2(0.8f, 1.2f);

    List<Transform> childs = new List<Transform>();
    /// <summary>
    /// Angle in radians of each coin's spawn offset, kept so the later impulse points the same way.
    /// </summary>
    float[] rds;

    public Action onComplete;

    void PlayFX(bool play)
    {
        var fxs = particleFX.GetComponentsInChildren<ParticleSystem>();
        foreach (var fx in fxs)
            if (play)
                fx.Play();
            else
                fx.Stop();
    }

    public void StartBoomCoins(Transform targetTf = null)
    {
        if (targetTf != null) this.targetTf = targetTf;
        PlayFX(true);

        childs.Clear();
        rds = new float[count];
        for (var i = 0; i < count; i++)
        {
            var child = Instantiate(prefab_boomCoin, transform).transform;
            var frameAnimator = child.GetChild(0).GetComponent<Animator>();
            var clips = frameAnimator.runtimeAnimatorController.animationClips;
            // Each coin plays a clip picked by RandomItem from its Animator's controller, so the
            // coins don't animate in step.
            var clip = clips.RandomItem();
            frameAnimator.Play(clip.name);
            childs.Add(child);

            child.localPosition = BuildCirclePos(positionRange, i);
            child.localRotation = Quaternion.Euler(0, 0, Random.Range(0, 180));
        }

        DelayInvoke(addForceDelay, AddFore2D);
    }

    Vector3 BuildPos(Vector2 posRangeX, Vector2 posRangeY)
    {
        var x = Random.Range(posRangeX.x, posRangeX.y);
        var y = Random.Range(posRangeY.x, posRangeY.y);
        return new Vector3(ReverseHalf(x), ReverseHalf(y));
    }

    Vector3 BuildCirclePos(Vector2 range, int i)
    {
        // Example: rd = π/2 and mod = 1 give (1, 0), to the right of this object; mod is drawn
        // between range.x and range.y.
        var rd = Random.Range(0, 2 * Mathf.PI);
        var mod = Random.Range(range.x, range.y);

        rds[i] = rd;
        return new Vector3(Mathf.Sin(rd) * mod, Mathf.Cos(rd) * mod);
    }

    float ReverseHalf(float v)
    {
        return v * (Random.Range(0, 2) == 1 ? 1 : -1);
    }

    Vector2 BuildExplosionForce(Vector2 forceX, Vector2 foreceY)
    {
        return new Vector2(Random.Range(forceX.x, forceX.y),
            Random.Range(foreceY.x, foreceY.y));
    }

    Vector2 BuildExplosionForce(float force, int i)
    {
        // Uses the angle stored for coin i, so the push runs straight out along the same line as
        // that coin's spawn offset.
        return new Vector2(force * Mathf.Sin(rds[i]), force * Mathf.Cos(rds[i]));
    }

    Vector2 BuildExplosionForce(Vector2 forceX, Vector2 forceY, Vector3 pos)
    {
        var xRateBase = pos.x > 0 ? 1 : -1;
        var yRateBase = pos.y > 0 ? 1 : -1;

        return new Vector2(Random.Range(forceX.x, forceX.y) * xRateBase,
            Random.Range(forceY.x, forceY.y) * yRateBase);
    }

    void AddFore2D()
    {
        // The impulse acts at explorsionTf's position rather than at the coin's centre, so coins
        // can also start to spin.
        for (var i = 0; i < count; i++)
            childs[i].GetComponent<Rigidbody2D>().AddForceAtPosition(
                BuildExplosionForce(explosionForce, i), explorsionTf.position, ForceMode2D.Impulse);


        foreach (var child in childs)
        {
            var rate = Random.Range(scaleRange.x, scaleRange.y);
            var scale = child.localScale;
            scale.x *= rate;
            scale.y *= rate;
            child.DOScale(scale, boomDuration);
        }

        DelayInvoke(boomDuration, TranslateToTarget);
    }

    public float[] ComputeDurations()
    {
        var distances = new float[count];
        var durations = new float[count];
        for (var i = 0; i < count; i++)
        {
            var curPos = childs[i].position;
            var targetPos = targetTf.position;
            // This is the squared distance, so duration grows with the square of distance: squared
            // distances 1 and 4 with translateDuration 2 give 0.5 s and 2 s.
            distances[i] = Mathf.Pow(curPos.x - targetPos.x, 2) + Mathf.Pow(curPos.y - targetPos.y, 2);
        }

        var max = Mathf.Max(distances);

        for (var i = 0; i < count; i++)
            durations[i] = distances[i] / max * translateDuration;

        return durations;
    }

    public void TranslateToTarget()
    {
        var durations = ComputeDurations();

        for (var i = 0; i < count; i++)
        {
            var child = childs[i];
            var body = child.GetComponent<Rigidbody2D>();
            // Static keeps the physics simulation from moving the coin while the tweens drive it.
            body.bodyType = RigidbodyType2D.Static;
            var duration = durations[i];
            child.DOMoveX(targetTf.position.x, duration * xDurationPercentage).SetEase(translateEase);
            // Completion hangs on the Y tween, the longer one when xDurationPercentage is below 1;
            // onComplete is cleared after it runs, so it fires only once.
            child.DOMoveY(targetTf.position.y, duration).SetEase(translateEase)
                .OnComplete(() =>
                {
                    childs.Remove(child);
                    Destroy(child.gameObject);

                    if (childs.Count == 0)
                        if (onComplete != null)
                        {
                            onComplete();
                            onComplete = null;
                        }
                });
        }
    }
}
