/*
 * Destroyable object with an enabled flag, a settable priority and an update callback.
 */
namespace Common
{
    public interface IUpdateable : IDestroy
    {
        bool IsEnable { get; }

        int Priority { get; set; }

        void OnUpdate();
    }
}
