// Stands in for the Unity community wiki's Bezier script (a cubic curve from p0 to p3 whose handles
// are given relative to their end points: p0 + p1 and p3 + p2). Called members only.
using UnityEngine;

public class Bezier
{
    public Vector3 p0;
    public Vector3 p1;
    public Vector3 p2;
    public Vector3 p3;

    public Bezier(Vector3 v0, Vector3 v1, Vector3 v2, Vector3 v3)
    {
        p0 = v0;
        p1 = v1;
        p2 = v2;
        p3 = v3;
    }

    public Vector3 GetPointAtTime(float t)
    {
        Vector3 c = 3f * p1;
        Vector3 b = 3f * ((p3 + p2) - (p0 + p1)) - c;
        Vector3 a = p3 - p0 - c - b;
        return a * (t * t * t) + b * (t * t) + c * t + p0;
    }
}
