/*
 * Shows dealer messages in a panel that slides in from its resting position and back. Message maps
 * a key to display text, tweens the panel left by its own width plus 20 units, and schedules
 * HideMessage, which tweens it back to the x recorded in Awake.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace Zalnevel
{
    /// <summary>
    /// 荷官提示：从右边滑入显示一句话，几秒后滑回去
    /// </summary>
    public class GUIDealer : MonoBehaviour
    {
        const float Anim_Time = 0.3f;
        const float Show_Time = 2f;

        static readonly Dictionary<string, string> Messages = new Dictionary<string, string>
        {
            { "PlaceBets", "请下注" },
            { "LastBets", "最后下注" },
            { "FinishBets", "停止下注" },
        };

        Text m_Label;
        RectTransform Trans;
        float m_HideX;

        void Awake()
        {
            m_Label = transform.FindChild("Message").GetComponent<Text>();
            Trans = gameObject.GetComponent<RectTransform>();
            // The resting x is the hidden position. For example, a 300-wide panel resting at 0
            // slides to -320 when shown.
            m_HideX = Trans.localPosition.x;
        }

        public void Message(string key)
        {
            string text;
            // Unknown keys are displayed as given, so a caller can pass literal text.
            m_Label.text = Messages.TryGetValue(key, out text) ? text : key;
            // 从屏幕右边外滑入
            Trans.DOLocalMoveX(m_HideX - Trans.sizeDelta.x - 20, Anim_Time);
            // Cancelling the pending hide first means a new message restarts the 2-second timer,
            // instead of being hidden early by the previous message's call.
            CancelInvoke("HideMessage");
            Invoke("HideMessage", Show_Time);
        }

        void HideMessage()
        {
            Trans.DOLocalMoveX(m_HideX, Anim_Time);
        }
    }
}
