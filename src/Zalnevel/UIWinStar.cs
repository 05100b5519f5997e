/*
 * One twinkling star in a win effect. StartAnimation activates it after an optional delay and
 * picks a random growth amount. Each Update then fades it in and out over 0.5 s while it grows,
 * and deactivates it once that half second is over.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Zalnevel
{
    public class UIWinStar : MonoBehaviour 
    {
        private const float SHOW_TIME = 0.5f;

        float m_StartTime = 0;
        float m_MinScale = 0;
        float m_MaxScale = 0;

        Image Star;

        // Use this for initialization
        void Awake () 
        {
            Star = gameObject.GetComponent<Image>();
        }
        
        // Update is called once per frame
        void Update () 
        {
            UpdateAnimations();
            if(Time.time - m_StartTime > SHOW_TIME)
                gameObject.SetActive(false);
        }

        public void StartAnimation(float _Delay)
        {
            gameObject.SetActive(true);
            // The delay pushes the start time ahead. Until then the fade value is negative and
            // clamped to 0, so the star stays transparent.
            m_StartTime = Time.time + _Delay;
            m_MinScale = 0.4f;
            // Extra scale of 0–0.6 gained over SHOW_TIME, so the final size lands between 0.4 and
            // 1.0.
            m_MaxScale = Random.Range(0f, 0.6f);
            UpdateAnimations();
        }

        /// <summary>
        /// Alpha rises linearly from 0 to 1 over the first 0.25 s and falls back to 0 over the next
        /// 0.25 s, so 0.125 s in, alpha is 0.5. Scale grows linearly; with an extra scale of 0.6,
        /// at 0.25 s in it is 0.4 + 0.6 × 0.5 = 0.7.
        /// </summary>
        private void UpdateAnimations()
        {
            float ALPHA_TIME = 0.25f;
            float AnimTime = m_StartTime + ALPHA_TIME;
            float alpha = 1.0f - (AnimTime - Time.time) / ALPHA_TIME;
            if (Time.time > AnimTime)
                alpha = 1.0f - (Time.time - AnimTime) / ALPHA_TIME;
            Star.color = new Color(1f,1f,1f,Mathf.Clamp01(alpha));

            float val = m_MinScale + m_MaxScale * (Time.time - m_StartTime) / SHOW_TIME;
            transform.localScale = new Vector3(val, val, 1);
        }
    }
}
