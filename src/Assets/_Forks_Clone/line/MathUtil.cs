/*
 * Geometry helpers for drawing paylines over a reel grid in local 2D coordinates centred on a
 * RectTransform's rect. PaylineComputer turns a payline's per-column rows into cell-centre points,
 * adds an edge point at each side, and clips segments against a box with the Liang-Barsky method.
 * MathEx holds line, circle and vector helpers that use x and y only. PaylineComputer is reached
 * through its shared Instance.
 */
using UnityEngine;

namespace slotgame.toolkit.line
{
    public class PaylineComputer
    {
        public static readonly PaylineComputer Instance = new PaylineComputer();

        public Vector2 ComputeCellSize(RectTransform rectTransform, int xcount, int ycount)
        {
            var r1 = rectTransform.rect;
            // Splits the rect evenly, so a 500 by 300 rect with 5 columns and 3 rows gives 100 by
            // 100 cells.
            return new Vector2(r1.width / xcount, r1.height / ycount);
        }


        public Vector3[] BuildPaylineExpandPath(RectTransform rectTransform, int xcount, int ycount,
            int[] payline)
        {
            var rect = rectTransform.rect; //content's rect

            var cellSize = new Vector2(rect.width / xcount, rect.height / ycount);

            // Column i goes to slot i + 1, which leaves slot 0 and the last slot for the edge
            // points.
            var points = new Vector3[xcount + 2]; //2 for edge point
            for (int i = 0; i < xcount; i++)
            {
                // The payline must hold at least xcount row indexes.
                var y = payline[i];
                points[i + 1] = ComputeCoordinate(i, y, cellSize, xcount, ycount); //loop set point
            }

            // The edge points sit on the rect's left and right borders at the height of the first
            // and last columns, so the line spans the full width.
            points[0] = new Vector3(-rect.width / 2, points[1].y); //start edge point
            var lasptIndex = points.Length - 1;
            points[lasptIndex] = new Vector3(rect.width / 2, points[lasptIndex - 1].y); //end edge point
            return points;
        }

        public Vector3 ComputeCoordinate(int x, int y, Vector2 cellSize, int xcount, int ycount)
        {
            // Cell centres relative to the rect's middle, with row 0 at the bottom. For 5 columns
            // and 3 rows, cell (0, 0) gives (-2, -1) in cells, which is (-200, -100) with 100-unit
            // cells.
            var point = new Vector3(x + 0.5f - xcount / 2f, y + 0.5f - ycount / 2f);
            point.x *= cellSize.x;
            point.y *= cellSize.y;
            return point;
        }

        public Vector3 ComputeXY2D(Vector3 p1, Vector3 p2, float x)
        {
            return new Vector3(x, ComputeY(p1, p2, x));
        }

        public float ComputeY(Vector3 p1, Vector3 p2, float x)
        {
            // A horizontal line has the same y for any x.
            if (p1.y == p2.y)
            {
                return p1.y;
            }

            // A vertical line has no single y at x, so the midpoint of the two ends is returned.
            if (p1.x == p2.x)
            {
                return (p1.y + p2.y) / 2;
            }

            // Point-slope form through p2: with p1 (0, 0), p2 (2, 4) and x = 1, the slope is 2 and
            // y = 2*(1-2)+4 = 2.
            return (p1.y - p2.y) / (p1.x - p2.x) * (x - p2.x) +
                   p2.y; /*(x - p1.x) / (p1.x - p2.x) = (y - p1.y) / (p1.y - p2.y);*/
        }

        /// <summary>
        /// Clips the segment from the box centre to p. Because the segment starts inside the box,
        /// the entry point is the centre, and the exit point is where the segment leaves the box,
        /// or p itself if p lies inside. The endpoint nearer to p in x is returned, and a tie
        /// returns the exit point.
        /// </summary>
        public Vector3 ComputeXY2D(Vector3 center, Vector2 halfSize, Vector3 p)
        {
            /*
           (xmin, ymax)    (xmax, ymax)
           (xmin, ymin)    (xmax, ymin)
           */
            var v4 = liang_barsky_clipper(center.x - halfSize.x, center.y - halfSize.y, center.x + halfSize.x,
                center.y + halfSize.y, center.x, center.y, p.x, p.y);

            if (Mathf.Abs(p.x - v4.x) < Mathf.Abs(p.x - v4.z))
            {
                return new Vector3(v4.x, v4.y);
            }
            else
            {
                return new Vector3(v4.z, v4.w);
            }
        }


        //Liang-Barsky线段裁剪函数
        private Vector4 liang_barsky_clipper(float xmin, float ymin, float xmax, float ymax, float x1, float y1,
            float x2, float y2)
        {
            // dx is the negated x step, as the method's p terms use it; direction_x is the step
            // itself and is used to move along the segment.
            float dx = -(x2 - x1);
            float direction_x = -dx;
            float dy = -(y2 - y1);
            float direction_y = -dy;
            float p, q;
            // p2 collects entry ratios and p1 collects exit ratios; their first slots hold 0 and
            // 1, so the result stays within the segment's parameter range of 0 to 1.
            float[] p1 = new float[5], p2 = new float[5];
            int k1 = 1, k2 = 1;
            float x, y, x_, y_;
            float u = 0.0f, u1 = 1.0f;
            p1[0] = 1;
            p2[0] = 0.0f;
            if (dx != 0)
            {
                p = (x1 - xmin) / dx;
                q = (xmax - x1) / direction_x;
                // For rightward travel (dx < 0) the xmin ratio is an entry and the xmax ratio is
                // an exit, and leftward travel swaps them; the y block below does the same for
                // ymin and ymax.
                if (dx < 0)
                {
                    p2[k2++] = p;
                    p1[k1++] = q;
                }
                else
                {
                    p2[k2++] = q;
                    p1[k1++] = p;
                }
            }

            if (dy != 0)
            {
                p = (y1 - ymin) / dy;
                q = (ymax - y1) / direction_y;
                if (dy < 0)
                {
                    p2[k2++] = p;
                    p1[k1++] = q;
                }
                else
                {
                    p2[k2++] = q;
                    p1[k1++] = p;
                }
            }

            // The latest entry and the earliest exit bound the clipped segment. For (0, 0) to (3,
            // 0) in a box from -1 to 1, the entries are 0 and -1/3 and the exits are 1 and 1/3, so
            // u is 0, u1 is 1/3, and the exit is (1, 0).
            u = maxi(p2, k2);
            u1 = mini(p1, k1);
            x = x1 + direction_x * u;
            y = y1 + direction_y * u;
            x_ = x1 + direction_x * u1;
            y_ = y1 + direction_y * u1;
            return new Vector4(x, y, x_, y_);
        }

        private float maxi(float[] arr, int n)
        {
            //选择数组中较大的值
            var m = 0f;
            // Because the running maximum starts at 0, the result is never below 0.
            for (int i = 0; i < n; ++i)
                if (m < arr[i])
                    m = arr[i];
            return m;
        }

        private float mini(float[] arr, int n)
        {
            //选择数组中较小的值
            var m = 1f;
            // Because the running minimum starts at 1, the result is never above 1.
            for (int i = 0; i < n; ++i)
                if (m > arr[i])
                    m = arr[i];
            return m;
        }
    }

    public class MathEx
    {
        public static bool SameLine(Vector3 p1, Vector3 p2, Vector3 p3)
        {
            // True when p2 and p3 lie in the same direction from p1, not merely on one line: with
            // p1 (0, 0) and p2 (1, 1), p3 (2, 2) passes but p3 (-1, -1) does not. Only x and y are
            // compared.
            var v1 = p1 - p2;
            var v2 = p1 - p3;
            v1 = v1 / Length(v1);
            v2 = v2 / Length(v2);
            return Mathf.Approximately(v1.x, v2.x) && Mathf.Approximately(v1.y, v2.y);
        }

        public static float MoreNear(float v1, float v2, float v)
        {
            // On a tie v2 is returned.
            if (Mathf.Abs(v1 - v) < Mathf.Abs(v2 - v))
            {
                return v1;
            }

            return v2;
        }

        public static bool InRange(float v1, float v2, float v)
        {
            // The bounds are inclusive and may be given in either order.
            if (v1 < v2)
            {
                return v1 <= v && v <= v2;
            }

            return v2 <= v && v <= v1;
        }

        public static Vector2 ComputeCircleY(Vector3 c, float R, float x)
        {
            // Gives the two y values where the circle meets the vertical line at x: centre (0, 0),
            // R = 5 and x = 3 give dy = 4 and the pair (-4, 4). When |x - c.x| > R the square root
            // is of a negative number, which yields NaN.
            var dy = Mathf.Sqrt(Mathf.Pow(R, 2) - Mathf.Pow(x - c.x, 2));
            return new Vector2(c.y - dy, c.y + dy);
        }

        public static bool IsVerticalVector(Vector3 v1, Vector3 v2)
        {
            // A 2D dot product near zero means the vectors are perpendicular.
            return Mathf.Approximately(0, v1.x * v2.x + v1.y * v2.y);
        }

        public static Vector3 V1MulV2(Vector3 v1, Vector3 v2)
        {
            // Multiplies the x and y components pairwise; z is left at 0.
            return new Vector3(v1.x * v2.x, v1.y * v2.y);
        }

        public static Vector4 ComputeCircleCenter(float R, Vector3 p, float k)
        {
            return Vector4.one;
        }

        public static float ComputeY(float k, Vector3 p, float x)
        {
            // Gives the y on the line with slope k through p.
            return k * (x - p.x) + p.y;
        }

        public static float ComputeLineK(Vector3 p1, Vector3 p2)
        {
            // A vertical line reports an infinite slope and a horizontal one reports exactly 0.
            if (p1.x == p2.x)
            {
                return float.PositiveInfinity;
            }

            if (p1.y == p2.y)
            {
                return 0;
            }

            return (p1.y - p2.y) / (p1.x - p2.x);
        }

        public static float Length(Vector3 v)
        {
            // Length in the x-y plane, ignoring z.
            return Mathf.Sqrt(v.x * v.x + v.y * v.y);
        }

        public static Vector3 Move(Vector3 diretion, Vector3 p, float distance)
        {
            // Moves p by distance along the unit x-y direction; the result keeps p.z.
            var v1 = new Vector3(diretion.x, diretion.y) / Length(diretion);
            return v1 * distance + p;
        }
    }
}
