/*
 * Builds and sends prop requests (broadcasts, saved-prop lookup and purchases) and handles the
 * server's replies. Request methods fill a message struct with the current user's ID from
 * PersonalData and send it on PlatFormSocket with a listener; small broadcasts are the exception
 * and go on RoomSocket with no listener. Each listener checks the payload size before converting
 * the bytes to a struct and returns silently on a mismatch. It then updates PropManager and, for
 * purchases and big broadcasts, raises an event on EventCenter. Purchase prices come from
 * PropManager, so that cache must already hold the prop.
 */
using Common;
using System;
using System.Runtime.InteropServices;
using Tools;

namespace ClientPlat
{
    public class PropLogic : HNSingleton<PropLogic>
    {
        public PropLogic()
        {
        }

        /// <summary>
        /// Prop ID 5 is sent for big broadcasts and 4 for small ones. Color defaults to white
        /// (255,255,255) when omitted or null. The sender's nickname and user ID go into the
        /// message so listeners can tell the user's own broadcasts from others'.
        /// </summary>
        public void SendBoardCast(string content, [Optional, DefaultParameterValue(null)] RGB color, [Optional, DefaultParameterValue(TrumpetType.Big)] TrumpetType type)
        {
            _TAG_BOARDCAST tAG_BOARDCAST = default(_TAG_BOARDCAST);
            tAG_BOARDCAST.Init();
            tAG_BOARDCAST.nPropID = 5;
            if (type == TrumpetType.Small)
            {
                tAG_BOARDCAST.nPropID = 4;
            }
            // memcpy copies the encoded bytes into the message's fixed buffer, and iLength records
            // the encoded length cast to short.
            sbyte[] array = HNNetToolKit.Instance.StringToSbyteArray(content);
            HNNetToolKit.Instance.memcpy<sbyte>(tAG_BOARDCAST.szMessage, array);
            tAG_BOARDCAST.iLength = (short)array.Length;
            if (color == null)
            {
                color = new RGB(255, 255, 255);
            }
            tAG_BOARDCAST.crColor = color.ToCOLORREF();
            sbyte[] array2 = HNNetToolKit.Instance.StringToSbyteArray(HNSingleton<ShareData.PersonalData>.Instance.UserInfo.NickName);
            HNNetToolKit.Instance.memcpy<sbyte>(tAG_BOARDCAST.szUserName, array2);
            tAG_BOARDCAST.dwUserID = HNSingleton<ShareData.PersonalData>.Instance.UserInfo.UserID;
            // Only Big registers BigTrumpetBoardCastListen; a small broadcast is sent with no
            // reply handler.
            switch (type)
            {
                case TrumpetType.Big:
                    PlatFormSocket.Instance.SendData(140u, 7u, tAG_BOARDCAST, new PrecessPackage(this.BigTrumpetBoardCastListen));
                    break;
                case TrumpetType.Small:
                    RoomSocket.Instance.SendData(160u, 8u, tAG_BOARDCAST);
                    break;
            }
        }

        public void ExecuteProp(byte propID, uint targerUserID)
        {
            // Delegates to the three-argument overload with command 1.
            this.ExecuteProp(1u, propID, targerUserID);
        }

        public void ExcuteKickUser(byte PropID, uint targetUserID)
        {
        }

        public void ExecuteProp(uint command, byte propID, uint targetUserID)
        {
        }

        public void OpenProp()
        {
            MSG_PROP_C_GETSAVED mSG_PROP_C_GETSAVED;
            mSG_PROP_C_GETSAVED = new MSG_PROP_C_GETSAVED();
            mSG_PROP_C_GETSAVED.dwUserID = HNSingleton<ShareData.PersonalData>.Instance.UserInfo.UserID;
            // The reply is handled by OpenPropListen.
            PlatFormSocket.Instance.SendData(140u, 1u, mSG_PROP_C_GETSAVED, new PrecessPackage(this.OpenPropListen));
        }

        public void OpenPropListen(IProtocol package)
        {
            MSG_PROP_S_GETPROP mSG_PROP_S_GETPROP;
            mSG_PROP_S_GETPROP = default(MSG_PROP_S_GETPROP);
            // A payload whose size doesn't match the struct is ignored and nothing is updated.
            if (!HNNetToolKit.Instance.AssertSize(package.GetDataSize(), mSG_PROP_S_GETPROP.GetType()))
            {
                return;
            }
            mSG_PROP_S_GETPROP = (MSG_PROP_S_GETPROP)HNNetToolKit.Instance.BytesToStruct(package.GetData(), mSG_PROP_S_GETPROP.GetType());
            HNSingleton<PropManager>.Instance.AddOrUpdateProp(mSG_PROP_S_GETPROP);
        }

        /// <summary>
        /// The unit price is the normal price, or the VIP price while VIP time remains. A prop that
        /// PropManager hasn't cached yet is priced at 0.
        /// </summary>
        public void BuyProp(PropType prop, int PropCount)
        {
            _TAG_PROP_BUY tAG_PROP_BUY;
            tAG_PROP_BUY = new _TAG_PROP_BUY();
            tAG_PROP_BUY.dwUserID = HNSingleton<ShareData.PersonalData>.Instance.UserInfo.UserID;
            tAG_PROP_BUY.nPropID = (int)prop;
            tAG_PROP_BUY.nPropBuyCount = PropCount;

            int price = HNSingleton<PropManager>.Instance.GetPropPrice(prop);
            // VipRemainTime is read as seconds past the Unix epoch, converted to local time; VIP
            // pricing applies when that moment is later than now.
            int vipTime = HNSingleton<ShareData.PersonalData>.Instance.UserInfo.VipRemainTime;

            var d = TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1));
            d = d.AddSeconds(vipTime);
            if (d > DateTime.Now)
            {
                price = HNSingleton<PropManager>.Instance.GetPropVipPrice(prop);
            }
            // For example, 3 units at price 10 and VIP price 8 give 30 without VIP and 24 with it.
            tAG_PROP_BUY.iPropPayMoney = price * PropCount;
            PlatFormSocket.Instance.SendData(140u, 3u, tAG_PROP_BUY, new PrecessPackage(this.BuyPropListen));
        }

        /// <summary>
        /// Requests one unit to be bought and used at once, leaving payment at 0. The extra mark
        /// argument is 1 in game and 0 otherwise.
        /// </summary>
        public void BuyAndUserProp(PropType prop, bool inGame)
        {
            _TAG_PROP_BUY tAG_PROP_BUY = new _TAG_PROP_BUY();
            tAG_PROP_BUY.dwUserID = HNSingleton<ShareData.PersonalData>.Instance.UserInfo.UserID;
            tAG_PROP_BUY.nPropID = (int)prop;
            tAG_PROP_BUY.iPropPayMoney = 0;
            tAG_PROP_BUY.nPropBuyCount = 1;
            tAG_PROP_BUY.bUse = 1;
            uint mark = 0u;
            if (inGame)
            {
                mark = 1u;
            }
            PlatFormSocket.Instance.SendData(140u, 11u, mark, tAG_PROP_BUY, new PrecessPackage(this.BuyPropAndUseListen));
        }

        /// <summary>
        /// Handle codes 80 and 81 count as success and carry updated prop data. Code 20 gets an
        /// insufficient-bank-gold message and any other code a generic failure message. Only 80
        /// sets a success tip, so 81 raises a success event with a null tip.
        /// </summary>
        private void BuyPropListen(IProtocol package)
        {
            uint HandleCode = package.HandleCode;
            string errorTip = null;
            bool isSuccess = false;
            if (HandleCode != 80u && HandleCode != 81u)
            {
                isSuccess = false;
                if (HandleCode == 20u)
                {
                    errorTip = " 购买道具失败！您的游戏银行帐号中金币不足，请充值或存入足够的金币到银行后再购买！";
                }
                else
                {
                    errorTip = " 购买道具失败！";
                }
            }
            else
            {
                isSuccess = true;
                MSG_PROP_S_GETPROP mSG_PROP_S_GETPROP;
                mSG_PROP_S_GETPROP = new MSG_PROP_S_GETPROP();
                // On a size mismatch the method returns before raising the event, so listeners
                // receive no result.
                if (!HNNetToolKit.Instance.AssertSize(package.GetDataSize(), mSG_PROP_S_GETPROP.GetType()))
                {
                    return;
                }
                mSG_PROP_S_GETPROP = (MSG_PROP_S_GETPROP)HNNetToolKit.Instance.BytesToStruct(package.GetData(), mSG_PROP_S_GETPROP.GetType());
                HNSingleton<PropManager>.Instance.AddOrUpdateProp(mSG_PROP_S_GETPROP);
                if (HandleCode == 80u)
                {
                    errorTip = " 购买道具成功！";
                }
            }

            var evt = new HallEvent.HNPropBuyResEvent();
            evt.IsSuccess = isSuccess;
            evt.Tip = errorTip;
            HNBehaviourSingleton<EventHandleModel.EventCenter>.Instance.TriggerEvent(evt);
        }

        /// <summary>
        /// Applies the same handle-code rules as BuyPropListen but only logs the outcome and raises
        /// no event.
        /// </summary>
        private void BuyPropAndUseListen(IProtocol package)
        {
            uint HandleCode = package.HandleCode;
            if (HandleCode != 80u && HandleCode != 81u)
            {
                if (HandleCode == 20u)
                {
                    HNLogger.Log(" 购买道具失败！您的游戏银行帐号中金币不足，请充值或存入足够的金币到银行后再购买！", null, null);
                }
                else
                {
                    HNLogger.Log(" 购买道具失败！", null, null);
                }
            }
            else
            {
                MSG_PROP_S_GETPROP mSG_PROP_S_GETPROP;
                mSG_PROP_S_GETPROP = new MSG_PROP_S_GETPROP();
                if (!HNNetToolKit.Instance.AssertSize(package.GetDataSize(), mSG_PROP_S_GETPROP.GetType()))
                {
                    return;
                }
                mSG_PROP_S_GETPROP = (MSG_PROP_S_GETPROP)HNNetToolKit.Instance.BytesToStruct(package.GetData(), mSG_PROP_S_GETPROP.GetType());
                HNSingleton<PropManager>.Instance.AddOrUpdateProp(mSG_PROP_S_GETPROP);
                if (HandleCode == 80u)
                {
                    HNLogger.Log(" 购买道具成功！", null, null);
                }
                if (package.AssID == 11u)
                {
                    switch (mSG_PROP_S_GETPROP.attribAction)
                    {
                        case 0:
                            break;
                        case 1:
                            break;
                    }
                }
            }
        }

        private void BigTrumpetBoardCastListen(IProtocol package)
        {
            _TAG_BOARDCAST tAG_BOARDCAST;
            tAG_BOARDCAST = default(_TAG_BOARDCAST);
            if (!HNNetToolKit.Instance.AssertSize(package.GetDataSize(), tAG_BOARDCAST.GetType()))
            {
                return;
            }
            tAG_BOARDCAST = (_TAG_BOARDCAST)HNNetToolKit.Instance.BytesToStruct(package.GetData(), tAG_BOARDCAST.GetType());
            var evt = new HallEvent.HNBigTrumpetChatEvent();
            // Failure is reported only when the code isn't 80 and the broadcast is the current
            // user's own; a broadcast from another user is treated as successful whatever its
            // code.
            if (package.HandleCode != 80u && tAG_BOARDCAST.dwUserID == HNSingleton<ShareData.PersonalData>.Instance.UserInfo.UserID)
            {
                evt.IsSuccess = false;
                evt.ErrorTip = "对不起，打开道具箱出错";
            }
            else
            {
                PropType prop = (PropType)tAG_BOARDCAST.nPropID;
                // Only the sender's own count drops by one, which keeps PropManager in step
                // without fetching a fresh prop list.
                if (tAG_BOARDCAST.dwUserID == HNSingleton<ShareData.PersonalData>.Instance.UserInfo.UserID)
                {
                    HNSingleton<PropManager>.Instance.AddPropCount(prop, -1);
                }
                string name = HNNetToolKit.Instance.SbyteArrayToString(tAG_BOARDCAST.szUserName);
                string content = HNNetToolKit.Instance.SbyteArrayToString(tAG_BOARDCAST.szMessage);

                evt.IsSuccess = true;
                evt.UserId = tAG_BOARDCAST.dwUserID;
                evt.color = tAG_BOARDCAST.crColor;
                evt.UserName = name;
                evt.Content = content;
            }

            // The event fires from both branches, so every correctly sized reply reaches
            // listeners.
            HNBehaviourSingleton<EventHandleModel.EventCenter>.Instance.TriggerEvent(evt);
        }
    }
}
