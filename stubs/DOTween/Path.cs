// Working replacement of DOTween's path plugin and path options (outside code, not served by NuGet):
// a linear path from the target's position through the waypoints, walked at constant speed, with the
// target optionally turned to look a little ahead along it (SetLookAt).
using DG.Tweening.Plugins.Options;
using UnityEngine;

namespace DG.Tweening.Plugins.Options
{
    public struct PathOptions
    {
        public PathMode mode;
        public bool orientToPath;
        public float lookAhead;   // fraction of the path ahead of the target it looks at
        public Vector3 up;
        public Quaternion forward; // turns the target's own forward onto the path direction
    }
}

namespace DG.Tweening.Plugins
{
    public static class PathPlugin
    {
        internal const float MinLookAhead = 0.0001f;

        /// <summary>lengths[i] is the distance along the path from its start to points[i].</summary>
        internal static float[] Lengths(Vector3[] points)
        {
            float[] lengths = new float[points.Length];
            for (int i = 1; i < points.Length; i++) lengths[i] = lengths[i - 1] + Vector3.Distance(points[i - 1], points[i]);
            return lengths;
        }

        /// <summary>The point at a fraction (0..1) of the path's length.</summary>
        internal static Vector3 GetPoint(Vector3[] points, float[] lengths, float perc)
        {
            float total = lengths[lengths.Length - 1];
            if (total <= 0f) return points[points.Length - 1];
            float d = Mathf.Clamp01(perc) * total;
            int i = 1;
            while (i < points.Length - 1 && lengths[i] < d) i++;
            float segment = lengths[i] - lengths[i - 1];
            return segment <= 0f ? points[i] : Vector3.LerpUnclamped(points[i - 1], points[i], (d - lengths[i - 1]) / segment);
        }

        /// <summary>The rotation looking along the path at perc; null where the path has no direction.</summary>
        internal static Quaternion? Orientation(Vector3[] points, float[] lengths, float perc, PathOptions options)
        {
            float ahead = Mathf.Max(options.lookAhead, MinLookAhead);
            Vector3 dir = GetPoint(points, lengths, perc + ahead) - GetPoint(points, lengths, perc);
            if (dir.sqrMagnitude < 1e-12f) dir = GetPoint(points, lengths, perc) - GetPoint(points, lengths, perc - ahead);
            if (dir.sqrMagnitude < 1e-12f) return null;
            return Quaternion.LookRotation(dir, options.up) * options.forward;
        }
    }
}
