// Stands in for UnityEngine.Animator: no motion; Play keeps the name of the state played.
namespace UnityEngine
{
    public class Animator : Behaviour
    {
        internal string state;

        public void Play(string stateName) { state = stateName; }
    }
}
