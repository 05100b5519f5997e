// Stands in for UnityEngine.Collider: the type the trigger messages (OnTriggerEnter/Exit) take.
namespace UnityEngine
{
    public class Collider : Component { }
}
