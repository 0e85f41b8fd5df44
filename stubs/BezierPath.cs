// Stand-in for BezierPath, the Bezier curve helper the tracing code's Bezier mode
// (DrawLineTest1/DrawLineTest11 RenderBezier) builds a stroke with. Written from those calls.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A piecewise cubic Bezier curve. The control points run anchor, handle, handle, anchor, handle,
/// handle, anchor...: points 3i..3i+3 make segment i, and neighbouring segments share an anchor.
/// One or two points left over after the last full segment make a straight or quadratic piece
/// to the last point, so the curve always runs from the first point to the last.
/// </summary>
public class BezierPath
{
    /// <summary>Points drawn per segment, besides the segment's start.</summary>
    const int SamplesPerSegment = 10;

    readonly List<Vector3> controlPoints = new List<Vector3>();

    public void SetControlPoints(List<Vector3> points)
    {
        controlPoints.Clear();
        if (points != null)
        {
            controlPoints.AddRange(points);
        }
    }

    /// <summary>
    /// A new list of points along the curve, from the first control point to the last, each
    /// segment sampled at even steps of its parameter. Empty for fewer than two control points.
    /// </summary>
    public List<Vector3> GetDrawingPoints2()
    {
        List<Vector3> drawing = new List<Vector3>();
        int n = controlPoints.Count;
        if (n < 2)
        {
            return drawing;
        }
        drawing.Add(controlPoints[0]);
        int i = 0;
        while (i < n - 1)
        {
            int left = n - 1 - i;
            int degree = left >= 3 ? 3 : left;
            for (int s = 1; s <= SamplesPerSegment; s++)
            {
                float t = s / (float)SamplesPerSegment;
                drawing.Add(s == SamplesPerSegment ? controlPoints[i + degree] : Point(i, degree, t));
            }
            i += degree;
        }
        return drawing;
    }

    /// <summary>The Bezier point at t of the piece of the given degree starting at control point i.</summary>
    Vector3 Point(int i, int degree, float t)
    {
        float u = 1f - t;
        Vector3 p0 = controlPoints[i];
        Vector3 p1 = controlPoints[i + 1];
        switch (degree)
        {
            case 1:
                return u * p0 + t * p1;
            case 2:
            {
                Vector3 p2 = controlPoints[i + 2];
                return u * u * p0 + 2f * u * t * p1 + t * t * p2;
            }
            default:
            {
                Vector3 p2 = controlPoints[i + 2];
                Vector3 p3 = controlPoints[i + 3];
                return u * u * u * p0 + 3f * u * u * t * p1 + 3f * u * t * t * p2 + t * t * t * p3;
            }
        }
    }
}
