/*
 * Draws a polyline in blue with GL immediate mode, using the material's first pass. A thickness at
 * or below Mathf.Epsilon emits plain line pairs; anything larger emits one quad per segment,
 * widened sideways relative to Camera.main.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace ch.sycoforge.Decal.Demo
{
    /// <summary>
    /// Provides drawing utilities.
    /// </summary>
    public static class LineUtil
    {
        public static void DrawPath(float thickness, Material material, List<Vector3> path)
        {
            // A null path or one with fewer than two points draws nothing, and GL.Begin is never
            // called.
            if (path == null || (path != null && path.Count < 2))
                return;

            material.SetPass(0);
            if (thickness <= Mathf.Epsilon)
                GL.Begin(GL.LINES);
            else
                GL.Begin(GL.QUADS);

            GL.Color(Color.blue);

            Vector3 from = path[0];
            for (int i = 1; i < path.Count; i++)
            {
                Vector3 to = path[i];
                DrawLine(thickness, from, to);
                from = to;
            }

            GL.End();
        }

        static void DrawLine(float thickness, Vector3 start, Vector3 end)
        {
            if (thickness <= Mathf.Epsilon)
            {
                GL.Vertex(start);
                GL.Vertex(end);
            }
            else
            {
                Camera c = Camera.main;
                Vector3 lineDir = (end - start).normalized;
                Vector3 dir = (start - c.transform.position).normalized;
                // The cross product is perpendicular to both the view ray and the segment, giving
                // a sideways offset of half the thickness on each side; a thickness of 0.2 gives
                // 0.1. The view ray is taken at start and reused for the end corners.
                Vector3 cross = Vector3.Cross(dir, lineDir) * (thickness / 2f);
                GL.Vertex(start - cross);
                GL.Vertex(start + cross);
                GL.Vertex(end + cross);
                GL.Vertex(end - cross);
            }
        }
    }
}
