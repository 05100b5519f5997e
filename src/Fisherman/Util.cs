/*
 * Lazily created singleton with two helpers: one for the signed angle between directions and one
 * for mapping a 1400×900 top-left-origin position to world space through the scene camera.
 */
using UnityEngine;

namespace Fisherman
{
    public class Util
    {
        static Util _instance;

        public static Util instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new Util();
                }
                return _instance;
            }
        }
        //求z轴方向旋转角
        public float GetAngle(Vector3 dir1, Vector3 dir2, Vector3 dir3)
        {
            // Acos needs a dot product in [-1, 1], so dir1 and dir2 are expected to be unit
            // vectors. The sign comes from dir3: the result is negated when dir1 leans toward
            // dir3.
            float dot2 = Vector3.Dot(dir1, dir3);//1到3的投影向量长度
            float dot1 = Vector3.Dot(dir1, dir2);//1到2的投影向量长度
            dot1 = Mathf.Acos(dot1) * Mathf.Rad2Deg;//转换
            if (dot2 > 0) dot1 = -dot1;//如果是1到3的投影大于0，为有向量差
            return dot1;
        }

        public Vector3 TransPos(Vector2 pos)
        {
            // Flips y to a bottom-left origin and then scales to the screen. For example, (700,
            // 450) becomes (Screen.width/2, Screen.height/2), the screen centre.
            pos.y = 900 - pos.y;
            pos.x = pos.x / 1400f * Screen.width;
            pos.y = pos.y / 900f * Screen.height;

            Vector3 vec = FishGameUI.instance.sceneCamera.ScreenToWorldPoint(pos);
            return vec;
        }


    }
}
