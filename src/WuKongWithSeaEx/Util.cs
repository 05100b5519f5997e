/*
 * Lazily created singleton with two helpers. One is a signed angle between two directions. The
 * other maps a point in a 1400×900 layout with its origin at the top to world space through the
 * scene camera.
 */
using UnityEngine;

namespace WuKongWithSeaEx
{
    public class Util
    {

        /// <summary>
        /// 强制获取单例，如果不存在自动创建
        /// </summary>
        private static Util _instance;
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

        /// <summary>
        /// 计算1向量与2向量之间的夹角，3向量决定正负
        /// </summary>
        /// <param name="dir1"></param>
        /// <param name="dir2"></param>
        /// <param name="dir3"></param>
        /// <returns></returns>

        public float GetAngle(Vector3 dir1, Vector3 dir2, Vector3 dir3)
        {
            float anglePN = Vector3.Dot(dir1, dir3);

            // Acos of the dot product gives the angle only for unit vectors; 57.29578 converts
            // radians to degrees. For example, (1,0,0) and (0,1,0) give 90, which becomes -90 if
            // dir1 points along dir3.
            float ret = Vector3.Dot(dir1, dir2);
            ret = Mathf.Acos(ret) * 57.29578f;
            if (anglePN > 0)
            {
                ret = -ret;
            }
            return ret;
        }
        public Vector3 TransPos(Vector2 pos)
        {
            // The y axis is flipped and both axes are scaled to the screen. On a 1920×1080 screen,
            // (700, 0) becomes (960, 1080). z is zero when it is passed to ScreenToWorldPoint.
            pos.y = 900 - pos.y;
            pos.x = pos.x / 1400 * Screen.width;
            pos.y = pos.y / 900 * Screen.height;
            Vector3 ret = FishGameUI.instance.sceneCamera.ScreenToWorldPoint(pos);
            return ret;
        }
    }
}
