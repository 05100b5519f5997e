/*
 * One row of the dissolve vote panel, showing a player's nickname and vote state, which starts as
 * waiting (等待选择). Init binds a uid and resets the state, and ShowAgree sets the state to agree or
 * refuse.
 */
using UnityEngine;
using HallEvent;

using EventHandleModel;
using UnityEngine.UI;

namespace LanbeLia
{
    public class HNWaitAgreeItem : MonoBehaviour
    {
        Text NickNameText;
        Text AgreeStateText;
        public int uid;
        // Use this for initialization
        void Awake()
        {
            NickNameText = transform.FindChild("nickname").GetComponent<Text>();
            AgreeStateText = transform.FindChild("Agree").GetComponent<Text>();
            AgreeStateText.text = "等待选择";
        }

        public void Init(int uid)
        {
            this.uid = uid;
            // The nickname is found through the logic seat of the uid, not from the uid directly.
            int logicSeat = HNGameLogicTable.Instance.GetLogicSeatByUserID(uid);
            NickNameText.text = HNGameLogicTable.Instance.GetNickNamebyLogicSeat(logicSeat);
            AgreeStateText.text = "等待选择";
        }

        public void ShowAgree(bool isAgree)
        {
            if (isAgree)
            {
                AgreeStateText.text = "同意";
            }
            else
            {
                AgreeStateText.text = "拒绝";
            }
        }
    }
}
