/*
 * Provides a lazily created shared instance with two helpers for the fish scene: a signed angle
 * between directions and a conversion from a 1400×900 top-left layout position to a world point.
 */
using UnityEngine;

namespace BelveNia
{
    public class Util
    {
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

        private static Util _instance;

        public float GetAngle(Vector3 dir1, Vector3 dir2, Vector3 dir3)
        {
            // dir2 must be unit length relative to dir1, because a dot product outside [-1, 1]
            // makes Acos return NaN. The angle is made negative when dir1 points along dir3.
            float Dir = Vector3.Dot(dir1, dir3);
            float Angle = Vector3.Dot(dir1, dir2);
            Angle = Mathf.Acos(Angle) * 57.29578f;
            if (Dir > 0)
            {
                Angle = -Angle;
            }

            return Angle;
        }
        public Vector3 TransPos(Vector2 pos)
        {
            // 左上角为原点
            pos.y = 900 - pos.y;
            // 拉伸布局
            pos.x = pos.x / 1400 * Screen.width;
            pos.y = pos.y / 900 * Screen.height;

            Vector3 curPos = FishGameUI.instance.sceneCamera.ScreenToWorldPoint(pos);

            return curPos;
        }

    }
}
