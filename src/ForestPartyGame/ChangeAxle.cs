/*
 * Empty MonoBehaviour with no fields or behaviour.
 */
namespace ForestPartyGame
{
   public class ChangeAxle: UnityEngine.MonoBehaviour
    {

    }
}
