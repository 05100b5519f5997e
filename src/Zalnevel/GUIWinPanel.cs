/*
 * Slide-in panel announcing a win. Enable writes the amount into the WinTip label, plays the win
 * sound and slides the panel right by its own width over 0.3 s. Disable slides it back by the same
 * width. Both moves are relative to the current position, so the calls must alternate.
 */
using UnityEngine;
using UnityEngine.UI;

using DG.Tweening;

namespace Zalnevel
{
    public class GUIWinPanel : MonoBehaviour 
    {
        const float Anim_Time = 0.3f;
        Text m_Label;
        RectTransform Trans;
        // Use this for initialization
        void Awake ()
        {
            FindChild();
        }

        void FindChild()
        {
            m_Label = transform.FindChild("WinTip").GetComponent<Text>();
            Trans = gameObject.GetComponent<RectTransform>();
        }

        public void Enable(long _Result)
        {
            if(m_Label != null)
            {
                m_Label.text = string.Format("您赢了:{0}", _Result.ToString());
            }
            RouletteSoundStore.Instance.PlayCommon("win_hand");
            PlayShowTween();
        }

        public void Disable()
        {
            PlayHideTween();
        }

        void PlayShowTween()
        {
            Vector3 pos = Trans.localPosition;
            // The width comes from sizeDelta, so the slide distance follows the panel's size
            // rather than a fixed number.
            Trans.DOLocalMoveX(pos.x + Trans.sizeDelta.x, Anim_Time);
        }

        void PlayHideTween()
        {
            Vector3 pos = Trans.localPosition;
            Trans.DOLocalMoveX(pos.x - Trans.sizeDelta.x, Anim_Time);
        }
    }
}
