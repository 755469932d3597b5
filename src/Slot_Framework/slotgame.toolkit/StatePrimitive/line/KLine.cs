/*
 * A 2D straight line in one of three forms: y = k*x + d, a vertical line at a fixed x, or a
 * horizontal line at a fixed y. The two flags record which form is active. The LineX and LineY
 * setters switch the form. Setup derives k and d from a point and a slope, or from two points.
 * ComputeY, ComputeX, ComputeIntersection and GetVerticalLine branch on the flags before they use
 * k and d.
 */
using UnityEngine;

namespace slotgame.toolkit.line
{
    public class KLine
    {
        /// <summary>
        /// Slope, used only while neither isXLine nor isYLine is set.
        /// </summary>
        public float k;
        public float d;

        public bool isXLine = false;
        public bool isYLine = false;

        public KLine() { }

        private float _lineX;
        public float LineX
        {
            get { return _lineX; }
            set
            {
                // Assigning LineX makes the line vertical and clears the horizontal flag, so only
                // one special form is ever flagged.
                isXLine = true;
                isYLine = false;
                _lineX = value;
            }
        }

        private float _lineY;
        public float LineY
        {
            get { return _lineY; }
            set
            {
                isYLine = true;
                isXLine = false;
                _lineY = value;
            }
        }

        /// <summary>
        /// y = k * x+d  
        /// </summary>
		public void Setup(float k, Vector3 p)
        {
            this.k = k;
            // Solves y = k*x + d for d through p; for k = 2 and p = (1, 5), d = 5 - 2 = 3.
            this.d = p.y - k * p.x;
        }

        public void Setup(Vector3 p1, Vector3 p2)
        {
            // Equal x (including two identical points) gives a vertical line and equal y a
            // horizontal one, so the slope helper only sees points that differ in both
            // coordinates.
            if (p1.x == p2.x)
            {
                LineX = p1.x;
            }
            else if (p1.y == p2.y)
            {
                LineY = p1.y;
            }
            else
            {
                Setup(MathEx.ComputeLineK(p1, p2), p1);
            }
        }

        /// <summary>
        /// Y = k*x + d 
        /// k=0时退化为Y=d
        /// </summary>
        public float ComputeY(float x)
        {
            if (isXLine)
            {
                return 0;
            }
            if (isYLine)
            {
                return LineY;
            }
            else
            {
                return k * x + d;
            }
        }

        /// <summary>
        /// k*x + d = y
        /// </summary>
        public float ComputeX(float y)
        {
            if (isXLine)
            {
                return LineX;
            }
            if (isYLine)
            {
                return 0;
            }
            else
            {
                // Inverts y = k*x + d; when the line comes from two-point Setup, equal y has
                // already been turned into a horizontal line, so k is nonzero here.
                return (y - d) / k;
            }
        }

        public Vector3 ComputeIntersection(KLine kLine)
        {
            // When either line is vertical or horizontal, the fixed coordinate is fed into the
            // other line's ComputeY or ComputeX instead of solving the general equation.
            if (isXLine)
            {
                return new Vector3(LineX, kLine.ComputeY(LineX));
            }
            if (isYLine)
            {
                return new Vector3(kLine.ComputeX(LineY), LineY);
            }


            if (kLine.isXLine)
            {
                return new Vector3(kLine.LineX, ComputeY(kLine.LineX));
            }
            if (kLine.isYLine)
            {
                return new Vector3(ComputeX(kLine.LineY), kLine.LineY);
            }


            // Sets k1*x + d1 = k2*x + d2 and solves for x; for y = 2x + 1 and y = -x + 4, x = (4 -
            // 1) / (2 + 1) = 1 and y = 3.
            float x = (kLine.d - d) / (k - kLine.k);
            var y = ComputeY(x);
            return new Vector3(x, y);
        }

        /// <summary>
        /// Returns the line through p that is perpendicular to this one: a vertical line gives a
        /// horizontal one, a horizontal line gives a vertical one, and otherwise the slope is the
        /// negative reciprocal.
        /// </summary>
        public KLine GetVerticalLine(Vector3 p)
        {
            KLine kLine = new KLine();
            if (isXLine)
            {
                kLine.LineY = p.y;
            }
            else if (isYLine)
            {
                kLine.LineX = p.x;
            }
            else
            {
                // Perpendicular slopes multiply to -1; k = 2 gives -0.5 through p.
                kLine.Setup(-1 / k, p);
            }
            return kLine;
        }
    }
}
