/*
 * Holds the ball's audio clips in public arrays, grouped by kind of strike or loop and assigned
 * outside the code, as a singleton component that Ball looks up on Awake.
 */
namespace Zalnevel
{
    using Tools;
    using UnityEngine;

    [AddComponentMenu("Scripts/Common/BallSoundStore")]
    public class BallSoundStore : HNBehaviourSingleton<BallSoundStore>
    {
        public AudioClip[] m_BallStrike1;
        public AudioClip[] m_BallStrike2;
        public AudioClip[] m_BallStrike3;
        public AudioClip[] m_BallStrikeOut;
        public AudioClip[] m_BallStrikeDot;
        public AudioClip[] m_BallLoopWood;
        public AudioClip[] m_BallLoopPlastic;
        public AudioClip[] m_BallLoopOut;
        public AudioClip[] m_BallLaunch;

        /// <summary>
        /// Drops every clip reference when the component is destroyed, so the store holds no clips
        /// afterwards.
        /// </summary>
        private void OnDestroy()
        {
            this.m_BallStrike1 = null;
            this.m_BallStrike2 = null;
            this.m_BallStrike3 = null;
            this.m_BallStrikeOut = null;
            this.m_BallStrikeDot = null;
            this.m_BallLoopWood = null;
            this.m_BallLoopPlastic = null;
            this.m_BallLoopOut = null;
            this.m_BallLaunch = null;
        }
    }
}
