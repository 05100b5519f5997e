/*
 * Contract for fish formations: Draw spawns from switch data, Finish tears down.
 */
namespace BelveNia
{
    public abstract class FishArrayBase : UnityEngine.MonoBehaviour
    {
        public abstract void Finish();
        public abstract void Draw(CMD_S_SwitchScene data);
    }
}
