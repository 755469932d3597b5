/*
 * Samples Bezier curves for BaseBsrPathBuild: the cubic builder weights four control points and
 * the quadratic builder weights three. Both constructors start with an empty path of the given
 * capacity. The base Update fills the path by calling ComputePoint once per sample. For example,
 * the cubic at t = 0.5 gives the weights 1/8, 3/8, 3/8 and 1/8. The quadratic computes only x and
 * y, so the z of every point it returns is 0.
 */
using UnityEngine;

namespace slotgame.toolkit
{
    public class BsrPath4PointsBuild : BaseBsrPathBuild
    {
        public BsrPath4PointsBuild(int count)
        {
            SetupPath(count, false);
        }

        public override int GetControlPointsCount()
        {
            return 4;
        }

        override public Vector3 ComputePoint(float t, Vector3[] points)
        {
            // Reads only indexes 0 to 3, so the array needs at least four entries.
            return ComputePoint(t, points[0], points[1], points[2], points[3]);
        }

        public Vector3 ComputePoint(float t, Vector3 p0, Vector3 p1, Vector3 p2, Vector3 p3)
        {
            // At t = 0 this returns p0 and at t = 1 it returns p3; in between the four weights
            // always add up to 1.
            return p0 * Mathf.Pow((1 - t), 3)
                 + 3 * p1 * t * Mathf.Pow((1 - t), 2)
                 + 3 * p2 * Mathf.Pow(t, 2) * (1 - t)
                 + p3 * Mathf.Pow(t, 3);
        }
    }

    public class BsrPath3PointsBuild : BaseBsrPathBuild
    {
        public BsrPath3PointsBuild(int count)
        {
            SetupPath(count, false);
        }

        public override int GetControlPointsCount()
        {
            return 3;
        }

        override public Vector3 ComputePoint(float t, Vector3[] points)
        {
            Vector3 a;
            a = new Vector3();
            // The scratch vector starts as all zero and only its x and y are overwritten, which is
            // why z comes back as 0.
            return CalCurvePoint(t, ref a, points);
        }

        // 计算曲线 过渡点， t 是 从0-1，算出过渡点后，过渡点放在了stPt这个变量里
        private Vector3 CalCurvePoint(float t, ref Vector3 stPt, Vector3[] ctr)
        {
            //根据贝赛尔曲线的公式: B（t）=（1-t）^2 P0 + 2 t (1-t) P1 + t ^2 P2 , t ∈ [0,1]，这样就能算出曲线上在t处的坐标
            float x = ctr[0].x * Mathf.Pow(1 - t, 2) + ctr[1].x * t * (1 - t) * 2 + ctr[2].x * Mathf.Pow(t, 2);
            // The quadratic weights are (1-t)^2, 2t(1-t) and t^2; at t = 0.5 that is 0.25, 0.5 and
            // 0.25.
            float y = ctr[0].y * Mathf.Pow(1 - t, 2) + ctr[1].y * t * (1 - t) * 2 + ctr[2].y * Mathf.Pow(t, 2);
            stPt.x = x;
            stPt.y = y;
            return stPt;
        }
    }
}
