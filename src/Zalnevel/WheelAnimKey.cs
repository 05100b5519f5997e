/*
 * One wheel keyframe: a time in seconds and an angle in degrees.
 */
namespace Zalnevel
{
    public struct WheelAnimKey
    {
        public WheelAnimKey(float _Time, float _Angle)
        {
            Time = _Time;
            Angle = _Angle;
        }

        public float Time;
        public float Angle;
    }
}
