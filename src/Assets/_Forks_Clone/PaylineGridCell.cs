/*
 * Runs two spark objects in endless linear loops around the border of the SparkParent rect while
 * the component is enabled, and kills both tweens when it is disabled. Both paths trace the same
 * rectangle in the same direction, but the second starts at the opposite corner, so the sparks
 * stay half a lap apart.
 */
using DG.Tweening;
using EvdeNor;
using UnityEngine;

public class PaylineGridCell : MonoBehaviour
{
    private RectTransform sparkParent;
    private Transform spark;
    private Transform spark1;

    private Tweener tr;
    private Tweener tr1;

    private Vector3[] path = new Vector3[5];
    private Vector3[] path1 = new Vector3[5];

    private void Awake()
    {
        sparkParent = transform.Find("SparkParent") as RectTransform;
        spark = transform.Find("SparkParent/Spark");
        spark1 = transform.Find("SparkParent/Spark (1)");

        var r = sparkParent.rect;
        // Shifting by half the size puts the corners relative to the rect's middle, so a 100 by 40
        // rect starts at (-50, -20).
        var offset = new Vector3(-r.width / 2, -r.height / 2);

        path[0] = offset;
        path[1] = new Vector3(0, r.height) + offset;
        path[2] = new Vector3(r.width, r.height) + offset;
        path[3] = new Vector3(r.width, 0) + offset;
        // Repeating the first corner closes the loop, so each lap ends where the next one starts.
        path[4] = path[0];

        path1[0] = path[2];
        path1[1] = path[3];
        path1[2] = path[0];
        path1[3] = path[1];
        path1[4] = path[2];
    }

    /// <summary>
    /// Builds the same two loops as Awake, but with the origin at a corner instead of at the
    /// middle.
    /// </summary>
    private void InilizePath()
    {
        var r = sparkParent.rect;
        path[0] = Vector3.zero;
        path[1] = new Vector3(0, r.height);
        path[2] = new Vector3(r.width, r.height);
        path[3] = new Vector3(r.width, 0);
        path[4] = path[0];

        path1[0] = path[2];
        path1[1] = path[3];
        path1[2] = path[0];
        path1[3] = path[1];
        path1[4] = path[2];
    }

    private void OnEnable()
    {
        tr = PlayPath(spark, path);
        tr1 = PlayPath(spark1, path1);
    }

    private void OnDisable()
    {
        Kill(tr);
        Kill(tr1);
    }

    private Tweener PlayPath(Transform spark, Vector3[] path)
    {
        if (spark == null)
        {
            return null;
        }

        spark.localPosition = path[0];
        // Loops of -1 repeat without end; one lap lasts 1.6 times the configured per-payline grid
        // duration.
        return spark.DOLocalPath(path, SlotAnimationConfig.one_payline_gird_duration * 1.6f, PathType.Linear,
            PathMode.Full3D, 10).SetLoops(-1).SetEase(Ease.Linear);
    }

    private void Kill(Tween tr)
    {
        // Only a tween that is still playing is killed; a null tween from a missing spark is
        // skipped.
        if (tr != null && tr.IsPlaying())
        {
            tr.Kill();
        }
    }
}
