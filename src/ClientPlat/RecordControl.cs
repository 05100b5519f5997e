/*
 * Asks the server for the current user's record sheet and, when the reply arrives, checks its byte
 * size against the result struct, converts it and broadcasts it through the event centre as an
 * HNRecordEvent.
 */
using Common;
using Tools;
using HallEvent;

namespace ClientPlat
{
    /// <summary>
    /// 记录控制器
    /// </summary>
    public class RecordControl : HNSingleton<RecordControl>
    {
        public void RequestRecordData()
        {
            MSG_GP_S_GetRecordSheet get = new MSG_GP_S_GetRecordSheet();
            get.iUserID = HNSingleton<ShareData.PersonalData>.Instance.UserInfo.UserID;
            PlatFormSocket.Instance.SendData(136u, 8u, get, ListenRecord);
        }
        private void ListenRecord(IProtocol package)
        {
            byte[] pData = package.GetData();
            MSG_GP_S_GetRecordSheetResult result = new MSG_GP_S_GetRecordSheetResult();
            // A reply whose length does not match the struct is dropped silently, so no
            // HNRecordEvent fires for it.
            if (!HNNetToolKit.Instance.AssertSize(pData.Length, result.GetType()))
                return;
            result = (MSG_GP_S_GetRecordSheetResult)HNNetToolKit.Instance.BytesToStruct(pData, result.GetType());

            HNRecordEvent temp = new HNRecordEvent();
            temp.result = result;
            HNBehaviourSingleton<EventHandleModel.EventCenter>.Instance.TriggerEvent(temp);
        }
    }
}
