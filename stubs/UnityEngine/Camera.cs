// Stands in for UnityEngine.Camera and EventSystems.PhysicsRaycaster: settings holders; nothing is rendered or ray-cast.
namespace UnityEngine
{
    public sealed class Camera : Behaviour
    {
        public float fieldOfView { get; set; } = 60f;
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
