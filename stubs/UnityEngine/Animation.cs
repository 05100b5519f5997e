// Stands in for UnityEngine.Animation (legacy clips): no motion; Play keeps the name of the clip played.
namespace UnityEngine
{
    public class Animation : Behaviour
    {
        internal string clip;

        public bool Play(string animation)
        {
            clip = animation;
            return true;
        }
    }
}
