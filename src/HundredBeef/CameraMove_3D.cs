/*
 * Plays one of several camera path animations set in the inspector, stopping any earlier one so
 * only one path runs.
 */
using UnityEngine;

namespace HundredBeef
{
    //相机移动
    public class CameraMove_3D : SingletonMono<CameraMove_3D>
    {

        [SerializeField]
        private CameraPathBezierAnimator[] pathAnimator;

        private CameraPathBezierAnimator playAni;


        public void CameraMoveByPath(int pathID)
        {
            if (playAni != null)
            {
                playAni.Stop();
            }
            // pathID indexes the serialized array; a null slot leaves no path playing.
            playAni = pathAnimator[pathID];
            if (playAni != null)
            {
                playAni.Play();
            }
        }
    }
}
