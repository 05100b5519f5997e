// Stands in for UnityEngine.Physics, BoxCollider and RaycastHit: a ray hits the nearest enabled box
// collider of an active object, tested against the box's world bounds (rotation is not applied).
using System.Collections.Generic;

namespace UnityEngine
{
    public class BoxCollider : Collider
    {
        public bool enabled { get; set; } = true;
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;

        public Bounds bounds
        {
            get
            {
                Vector3 scale = transform.lossyScale;
                Vector3 s = Vector3.Scale(size, scale);
                return new Bounds(transform.position + Vector3.Scale(center, scale), new Vector3(Mathf.Abs(s.x), Mathf.Abs(s.y), Mathf.Abs(s.z)));
            }
        }
    }

    public struct RaycastHit
    {
        public Vector3 point { get; internal set; }
        public float distance { get; internal set; }
        public Collider collider { get; internal set; }
        public Transform transform => collider?.transform;
    }

    public static class Physics
    {
        public static bool Raycast(Ray ray, out RaycastHit hitInfo)
        {
            return Raycast(ray, out hitInfo, float.PositiveInfinity);
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = new RaycastHit();
            bool hit = false;
            foreach (GameObject root in Player.Roots())
                foreach (BoxCollider box in root.GetComponentsInChildren<BoxCollider>())
                {
                    float distance;
                    // As in Unity, a ray that starts inside a collider does not hit it.
                    if (!box.enabled || box.bounds.Contains(ray.origin) || !box.bounds.IntersectRay(ray, out distance)) continue;
                    if (distance > maxDistance || hit && distance >= hitInfo.distance) continue;
                    hitInfo = new RaycastHit { point = ray.GetPoint(distance), distance = distance, collider = box };
                    hit = true;
                }
            return hit;
        }
    }
}
