// Stand-in for the spline and easing library the plane uses (UniSplineComponent, BaseSpline, Ease):
// a Catmull-Rom path through control points, measured by arc length, whose offsets are wrapped
// with the project's own SplineUtil. Own code.
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class BaseSpline
{
    public enum SplineWrapMode { Once, Loop, PingPong, Repeat }

    private const int SamplesPerSegment = 16;

    public Vector3[] controlPoints;
    public SplineWrapMode wrapMode = SplineWrapMode.Once;

    /// <summary>Arc length of the whole path.</summary>
    public float Length
    {
        get
        {
            var samples = Samples();
            return samples[samples.Count - 1].distance;
        }
    }

    public SplineIterator GetIterator() => new SplineIterator(this);

    private Vector3 Point(int index)
    {
        int n = controlPoints.Length;
        return controlPoints[wrapMode == SplineWrapMode.Loop ? SplineUtil.WrapIndex(index, n) : SplineUtil.ClampIndex(index, n)];
    }

    private Vector3 Interpolate(int segment, float t)
    {
        Vector3 p0 = Point(segment - 1), p1 = Point(segment), p2 = Point(segment + 1), p3 = Point(segment + 2);
        float t2 = t * t, t3 = t2 * t;
        return 0.5f * (2f * p1 + (p2 - p0) * t + (2f * p0 - 5f * p1 + 4f * p2 - p3) * t2 + (3f * p1 - p0 - 3f * p2 + p3) * t3);
    }

    private List<(Vector3 point, float distance)> Samples()
    {
        int segments = wrapMode == SplineWrapMode.Loop ? controlPoints.Length : controlPoints.Length - 1;
        var samples = new List<(Vector3, float)> { (Point(0), 0f) };
        for (int s = 0; s < segments; s++)
            for (int i = 1; i <= SamplesPerSegment; i++)
            {
                var p = Interpolate(s, (float)i / SamplesPerSegment);
                samples.Add((p, samples[samples.Count - 1].Item2 + Vector3.Distance(samples[samples.Count - 1].Item1, p)));
            }
        return samples;
    }

    /// <summary>The point at an arc-length offset, wrapped by the spline's wrap mode.</summary>
    internal Vector3 PointAt(float offset)
    {
        var samples = Samples();
        float length = samples[samples.Count - 1].distance;
        offset = SplineUtil.WrapPosition(wrapMode, offset, length);
        int i = 1;
        while (i < samples.Count - 1 && samples[i].distance < offset) i++;
        var (a, da) = samples[i - 1];
        var (b, db) = samples[i];
        return db > da ? a + (b - a) * ((offset - da) / (db - da)) : b;
    }

    public sealed class SplineIterator
    {
        private readonly BaseSpline spline;
        private Transform transform;
        private float offset;

        internal SplineIterator(BaseSpline spline) { this.spline = spline; }

        /// <summary>Positions and tangents are given in the space of this transform.</summary>
        public void SetTransform(Transform t) => transform = t;
        public void SetOffset(float offset) => this.offset = offset;

        public Vector3 GetPosition()
        {
            var p = spline.PointAt(offset);
            return transform != null ? transform.TransformPoint(p) : p;
        }

        public Vector3 GetTangent()
        {
            const float step = 0.01f;
            var t = (spline.PointAt(offset + step) - spline.PointAt(offset - step)).normalized;
            if (t == Vector3.zero) t = (spline.PointAt(offset) - spline.PointAt(offset - 2 * step)).normalized;
            return transform != null ? transform.rotation * t : t;
        }
    }
}

public class UniSplineComponent : MonoBehaviour
{
    public BaseSpline Spline;
}

public static class Ease
{
    public enum Easing { Linear, QuadIn, QuadOut, QuadInOut, SineInOut }

    /// <summary>Eases t (0..1) from start to end.</summary>
    public static float EaseByType(Easing type, float start, float end, float t)
    {
        t = Mathf.Clamp01(t);
        float f = type switch
        {
            Easing.QuadIn => t * t,
            Easing.QuadOut => t * (2f - t),
            Easing.QuadInOut => t < 0.5f ? 2f * t * t : -1f + (4f - 2f * t) * t,
            Easing.SineInOut => 0.5f - 0.5f * MathF.Cos(t * MathF.PI),
            _ => t,
        };
        return start + (end - start) * f;
    }
}
