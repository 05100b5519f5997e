// Stands in for UnityEngine.Camera and EventSystems.PhysicsRaycaster: settings holders; nothing is rendered.
// The camera maps between the screen and the world with Unity's projection math (orthographic or perspective).
namespace UnityEngine
{
    public sealed class Camera : Behaviour
    {
        public float fieldOfView { get; set; } = 60f;
        public bool orthographic { get; set; }
        public float orthographicSize { get; set; } = 5f;
        public float nearClipPlane { get; set; } = 0.3f;
        public float aspect => (float)Screen.width / Screen.height;

        /// <summary>Half the view's height at a distance along the camera's forward axis.</summary>
        float HalfHeight(float depth)
        {
            return orthographic ? orthographicSize : depth * System.MathF.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
        }

        /// <summary>A screen point (pixels, z = distance from the camera) in the world.</summary>
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float h = HalfHeight(position.z);
            Vector3 local = new Vector3((position.x / Screen.width * 2f - 1f) * h * aspect, (position.y / Screen.height * 2f - 1f) * h, position.z);
            return transform.position + transform.rotation * local;
        }

        /// <summary>A world point on the screen (pixels, z = distance from the camera).</summary>
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float h = HalfHeight(local.z);
            return new Vector3((local.x / (h * aspect) + 1f) * 0.5f * Screen.width, (local.y / h + 1f) * 0.5f * Screen.height, local.z);
        }

        /// <summary>The ray from the camera through a screen point.</summary>
        public Ray ScreenPointToRay(Vector3 position)
        {
            if (orthographic) return new Ray(ScreenToWorldPoint(new Vector3(position.x, position.y, nearClipPlane)), transform.forward);
            return new Ray(transform.position, ScreenToWorldPoint(new Vector3(position.x, position.y, 1f)) - transform.position);
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class PhysicsRaycaster : UIBehaviour
    {
        /// <summary>The layers whose colliders take pointer events.</summary>
        public int eventMask { get; set; } = -1;
    }
}
