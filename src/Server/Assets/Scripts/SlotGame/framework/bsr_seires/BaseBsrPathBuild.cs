/*
 * Builds a polyline of count points along a curve given by control points. SetupPath sets the
 * sample count and allocates the list, optionally filled with zero vectors. Update clears the list
 * and evaluates the compute function at evenly spaced t from 0 to 1. Subclasses supply
 * ComputePoint and the number of control points they read.
 */
using System.Collections.Generic;
using UnityEngine;

namespace slotgame.toolkit
{
    public class BaseBsrPathBuild
    {
        public int count;
        public List<Vector3> path;

        public delegate Vector3 ComputeFunction(float t, Vector3[] points);

        public void SetupPath(int count, bool fillEmptyVector)
        {
            this.count = count;
            // The list starts empty unless fillEmptyVector is true; either way, Update clears it
            // before sampling.
            this.path = new List<Vector3>(count);
            if (fillEmptyVector)
            {
                for (int i = 0; i < count; i++)
                {
                    path.Add(new Vector3());
                }
            }
        }

        public virtual void Update(Vector3[] points)
        {
            // Uses the virtual ComputePoint, which returns zero here, so the base class yields
            // count zero vectors.
            Update(ComputePoint, points);
        }

        public virtual Vector3 ComputePoint(float t, Vector3[] points)
        {
            return Vector3.zero;
        }

        public void Update(ComputeFunction compute, Vector3[] points)
        {
            float t = 0;
            // The step is 1/(count − 1), e.g. count 5 samples t = 0, 0.25, 0.5, 0.75, 1. With
            // count 1 only t = 0 is sampled; with count 0 nothing is.
            float offset = 1.0f / (this.count - 1);

            int i = 0;
            path.Clear();
            while (i < this.count)
            {
                var p = compute(t, points);
                path.Add(p);
                i++;
                t += offset;
            }
        }

        public List<Vector3> GetPath()
        {
            // Returns the live list, so the next Update overwrites what the caller holds.
            return path;
        }

        public virtual int GetControlPointsCount()
        {
            return 0;
        }
    }
}
