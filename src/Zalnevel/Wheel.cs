/*
 * Rotates the roulette wheel around its Y axis. It spins at the current track's constant start
 * speed until a track is set and its drop time passes, and then follows that track's recorded
 * wheel angles. Play sets the clock bases; after that the wheel is driven either by external
 * Sample calls or, after Stop, by Update on the real clock. Settings come from the Roulette
 * singleton, which receives this component in Awake, and each frame the measured rotation rate is
 * kept as WorldAngularVelocity. Timer only holds a duration and a sampled time.
 */
using UnityEngine;

namespace Zalnevel
{
    public class Timer
    {
        public Timer()
        {
        }

        public float Timeout { get; set; }
        public float Duration { get; set; }

        public void Init(float _Duration)
        {
            Duration = _Duration;
            Timeout = 0;
        }

        public void Sample(float _Time)
        {
            Timeout = _Time;
        }
    }

    public class Wheel : MonoBehaviour
    {
        public Renderer WheelRenderer;

        /// <summary>
        /// Time at which the track's wheel keys begin; before it the wheel spins at constant speed.
        /// </summary>
        private float   m_DropTime;
        /// <summary>
        /// Base time of the constant spin before the drop.
        /// </summary>
        private float   m_LoopTime;
        /// <summary>
        /// Last sampled time while driven from outside; after Stop it holds the offset Time.time
        /// minus the end time.
        /// </summary>
        private float   m_CurrTime;
        /// <summary>
        /// When true, Update samples the wheel from the real clock.
        /// </summary>
        private bool    m_Free;
        private float   m_PrevRotationY;
        private TrackDesc m_Track;

        public TrackDesc CurrentTrack { get { return Roulette.Instance.CurrentTrackDesc; } }
        public bool TrackReverse { get { return Roulette.Instance.TrackReverse; } }

        public Ball Ball { get { return Roulette.Instance.Ball; } }
        public float WorldAngularVelocity { get; private set; }

        /// <summary>
        /// Searches linearly and returns the first matching index, or -1 when the type is absent.
        /// </summary>
        public static int GetNumberIndexByCellType(CellType[] _WhellCells, CellType _Cell)
        {
            for (int i = 0; i < _WhellCells.Length; i++)
            {
                if (_WhellCells[i] == _Cell)
                {
                    return i;
                }
            }

            return -1;
        }

        /// <summary>
        /// When no track was playing, it keeps the elapsed spin time m_CurrTime - m_DropTime across
        /// the new begin time. Example: m_CurrTime 10 and m_DropTime 4 give 6, and Play(20, null)
        /// sets m_DropTime to 14, so the elapsed time at 20 is still 6. With a track, that 6 goes
        /// into m_LoopTime = 14 instead, and the drop time comes from the ball.
        /// </summary>
        public void Play(float _BeginTime, TrackDesc _Track, float _Angle)
        {
            if (m_Track == null)
            {
                float timeDelta = m_CurrTime - m_DropTime;
                if (_Track != null)
                {
                    m_LoopTime = _BeginTime - timeDelta;
                    m_DropTime = Ball.DropTime;
                }
                else
                {
                    m_DropTime = _BeginTime - timeDelta;
                }
            }
            else
            {
                // While a track is already playing, the new begin time becomes the drop time
                // directly.
                m_DropTime = _BeginTime;
            }
            m_Free = false;
            m_Track = _Track;
            m_CurrTime = _BeginTime;
            // Rotation is cleared, and the next sample sets the angle.
            transform.rotation = Quaternion.identity;
        }

        /// <summary>
        /// Afterwards Update samples at Time.time - m_CurrTime, which continues from _EndTime on
        /// the real clock. Example: Stop(8) at Time.time 100 stores 92, so one second later the
        /// wheel is sampled at 9.
        /// </summary>
        public void Stop(float _EndTime)
        {
            m_CurrTime = Time.time - _EndTime;
            m_Free = true;

            if (m_Track != null)
            {
                InnerSample(_EndTime);
            }
        }

        /// <summary>
        /// Drives the wheel from an outside clock; Update takes over only after Stop.
        /// </summary>
        public void Sample(float _Time)
        {
            m_CurrTime = _Time;

            InnerSample(_Time);
        }

        /// <summary>
        /// 修改外观
        /// </summary>
        /// <param name="_type"></param>
        public void ValidateView(CellArrayTypeInWheel _type)
        {
            // Enum values with no case leave the material unchanged.
            string materialName = null;
            switch (_type)
            {
                case CellArrayTypeInWheel.Normal:
                    materialName = "Wheel_38_Normal";
                    break;
                case CellArrayTypeInWheel.Reverse:
                    materialName = "Wheel_38_Reverse";
                    break;
                case CellArrayTypeInWheel.Other:
                    materialName = "Wheel_38_Other";
                    break;
                default:
                    break;
            }
            if (!string.IsNullOrEmpty(materialName))
            {
                Material mat = Tools.HNSingleton<ResourceCacheManager>.Instance.GetMaterial(materialName, 0);
                WheelRenderer.material = mat;           
                HNLogger.Log("更换转盘材质球:" + materialName, "Wheel", "ValidateView");
            }
        }

        private void Awake()
        {
            Roulette.Instance.Wheel = this;

            // Overwrites any inspector assignment with the first Renderer found on this object or
            // its children.
            WheelRenderer = transform.GetComponentInChildren<Renderer>();
        }

        private void Update()
        {
            UpdateW();

            if (m_Free && m_Track != null)
            {
                InnerSample(Time.time - m_CurrTime);
            }
        }

        private void UpdateW()
        {
            // Degrees per second, from the change in the Y angle over the last frame.
            float delta = transform.eulerAngles.y - m_PrevRotationY;
            m_PrevRotationY = transform.eulerAngles.y;
            WorldAngularVelocity = delta / Time.deltaTime;
        }

        private void InnerSample(float _Time)
        {
            // A destroyed Unity object compares equal to null, so sampling stops once the wheel is
            // destroyed.
            if (this == null || transform == null)
            {
                return;
            }

            // Time since the drop; negative before it.
            float time = _Time - m_DropTime;

            if (m_Track != null)
            {
                if (time >= 0)
                {
                    Vector3 euler = transform.eulerAngles;
					// Adds the constant spin from m_LoopTime up to the drop to the recorded angle.
					// The speed comes from CurrentTrack, not m_Track. When both are the same
					// description, the recorded angle at the drop equals StartWheelAngle, so this
					// matches the pre-drop formula below and the wheel does not jump.
					euler.y = CurrentTrack.WheelStartSpeed * Mathf.Rad2Deg * (m_DropTime - m_LoopTime) + m_Track.Track.ApproximateWhellAngle(time);
					if (TrackReverse)
                    {
                        // TrackReverse mirrors the rotation by negating the angle.
                        euler.y = -euler.y;
                    }
                    transform.eulerAngles = euler;
                }
				else
				{
                    Vector3 euler = transform.eulerAngles;
					euler.y = CurrentTrack.WheelStartSpeed * Mathf.Rad2Deg * (_Time - m_LoopTime) + CurrentTrack.StartWheelAngle;
					if (TrackReverse)
                    {
                        euler.y = -euler.y;
                    }
                    transform.eulerAngles = euler;
                }
            }
            else
            {
                Vector3 euler = transform.eulerAngles;
				// With no track, the wheel keeps spinning at constant speed counted from
				// m_DropTime.
				euler.y = CurrentTrack.WheelStartSpeed * Mathf.Rad2Deg * time + CurrentTrack.StartWheelAngle;
				if (TrackReverse)
                {
                    euler.y = -euler.y;
                }
                transform.eulerAngles = euler;
            }
        }
    }
}
