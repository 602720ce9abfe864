using System;
using System.Collections.Generic;
using UnityEngine;

namespace ch.sycoforge.Decal.Demo
{
    public static class BezierUtil
    {
        /// <summary>
        /// Rounds each corner sharper than angleThreshold degrees with a quadratic curve of
        /// segments points. Paths under three points are returned unchanged as the same list.
        /// </summary>
        public static List<Vector3> InterpolatePath(List<Vector3> path, int segments, float radius, float angleThreshold)
        {
            if (path.Count >= 3)
            {
                List<Vector3> collector = new List<Vector3>();
                int max = path.Count - 1;
                collector.Add(path[0]);

                int i = 0;
                for (int a = 2; a < path.Count; a++)
                {
                    Vector3 p0 = path[a - 2];   // start
                    Vector3 p1 = path[a - 1];   // mid
                    Vector3 p2 = path[a];       // end

                    // Calculate incoming and outgoing direction
                    Vector3 incoming = (p1 - p0);
                    Vector3 outgoing = (p2 - p1);
                    float angle = Mathf.Abs(Vector3.Angle(incoming, outgoing));
                    // Near-straight corners add nothing. The corner point itself is never copied,
                    // only the first and last path points are.
                    if (angle <= angleThreshold)
                    {
                        continue;
                    }

                    float lenIn = incoming.magnitude;
                    float lenOut = outgoing.magnitude;
                    incoming.Normalize();
                    outgoing.Normalize();

                    // Each curve uses at most half of either neighbouring segment, capped at
                    // radius, so curves of adjacent corners do not overlap. With a 4-unit segment
                    // and radius 1, min(2, 1) gives 1.
                    lenIn = Mathf.Min(lenIn * 0.5f, radius);
                    lenOut = Mathf.Min(lenOut * 0.5f, radius);

                    Vector3 localStart = p1 - incoming * lenIn; //start position for bezier curve
                    Vector3 localMid = p1;   // mid positon for bezier curve approximation
                    Vector3 localEnd = p1 + outgoing * lenOut; // end position for bezier curve


                    // put the chained curve segments together
                    for (int s = 0; s < segments; s++)
                    {
                        // Bezier a to b to c (quadratic)
                        float t1 = s / (float)(segments - 1);
                        // t1 runs from 0 to 1 inclusive, so the first and last points land on
                        // localStart and localEnd.
                        float t2 = 1f - t1;
                        // The corner p1 is the control point, so the curve bends toward it without
                        // passing through it.
                        Vector3 pp = t2 * t2 * localStart + 2f * t2 * t1 * localMid + t1 * t1 * localEnd;
                        collector.Add(pp);
                    }

                    i = a;
                }

                // Add the remaining points from the original positions
                if (i <= max)
                {
                    collector.Add(path[max]);
                }

                return collector;
            }
            return path;
        }

        /// <summary>
        /// Returns an approximation of the given bezier curve points.
        /// </summary>
        public static Vector3[] GetBezierApproximation(Vector3[] controlPoints, int outputSegmentCount)
        {
            Vector3[] points = new Vector3[outputSegmentCount + 1];
            for (int i = 0; i <= outputSegmentCount; i++)
            {
                // t steps by 1/outputSegmentCount, so a count of 4 gives 0, 0.25, 0.5, 0.75 and 1.
                float t = (float)i / (float)outputSegmentCount;
                points[i] = GetBezierPoint(t, controlPoints, 0, controlPoints.Length);
            }

            return points;
        }

        public static Vector3 GetBezierPoint(float t, Vector3[] controlPoints, int index, int count)
        {
            // Recursion stops at count 1. Each level makes two calls, so the work grows as
            // 2^(count-1).
            if (count == 1)
            {
                return controlPoints[index];
            }

            // Recursivly determine bezier point from the curves of points index..index+count-2 and
            // index+1..index+count-1.
            var P0 = GetBezierPoint(t, controlPoints, index, count - 1);
            var P1 = GetBezierPoint(t, controlPoints, index + 1, count - 1);
            var B = (1 - t) * P0 + t * P1;

            return B;
        }
    }

}
