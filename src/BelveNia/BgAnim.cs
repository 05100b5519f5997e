using UnityEngine;

namespace BelveNia
{
    /// <summary>
    /// Slides a new background in over the old one (the wave in front of it), then reports the
    /// end through sceneFinish.
    /// </summary>
    public class BgAnim : MonoBehaviour
    {
        public FishGameScene.SceneChangeFinish sceneFinish;
        /// <summary>
        /// Local start of the slide, one background width to the right; it ends at the origin.
        /// </summary>
        public Vector3 from = new Vector3(10f, 0f, 0f);
        public float duration = 3f;
        private float time;
        private bool playing;

        public void Play()
        {
            time = 0f;
            playing = true;
            transform.localPosition = from;
        }

        void Update()
        {
            if (!playing)
                return;
            time += Time.deltaTime;
            transform.localPosition = Vector3.Lerp(from, Vector3.zero, time / duration);
            if (time >= duration)
            {
                playing = false;
                if (sceneFinish != null)
                {
                    sceneFinish();
                }
            }
        }
    }
}
