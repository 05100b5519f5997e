/*
 * Declares contracts only, with no behavior. ISocketSevice is the outbound side: it lets one
 * ISocetConsumercs be set, read back and cleared, and exposes the send and request calls.
 * ISocetConsumercs is the inbound side, with one callback per server event. Because the consumer
 * contract folds in IGameMatch and IVipDesk, any consumer must also handle the match and VIP-desk
 * callbacks. ISocketSevice extends IRoomType for its room flags. IsMatchRoom appears in both
 * IGameMatch and IRoomType, so a single class implementing both would satisfy them with one
 * property.
 */
using UnityEngine;

using Common;
using ShareData;

namespace GameAdapter
{
    public interface IGameMatch
    {
        bool IsMatchRoom { get; }
        void OnMatchNotice(bool isBegin, int MatchPeople);
        void OnUserMatchInfo(int UserId, int MatchCount, long MatchScore, int RankNum, int RemainPeople, string Award);
        void OnMatchOver(int UserId, int Award, int AwardType);
        void OnMatchKick();
        void OnMatchWaitOver();
    }

    public interface IRoomType
    {
        bool IsWatchEnable { get; }
        bool IsTimingMatch { get; }
        bool IsFullBegin { get; }
        bool IsMatchRoom { get; }
    }

    /// <summary>
    /// Any implementer must supply every IGameMatch and IVipDesk member as well as the callbacks
    /// declared here.
    /// </summary>
    public interface ISocetConsumercs : IDestroy, IGameMatch, IVipDesk
    {
        void OnGameStartMessage(byte DeskNo);
        void OnGameEndMessage(byte DeskNo);
        void OnUserAgreeMessage(int DeskNo, int LogicSeat, bool IsAgree);
        void OnUserSitMessage(int UserID, int DeskNo, int LogicSeat, UserState UserState);
        void OnQueueUserSitMessage(byte deskNo, int[] Users, int[] stations, int len);
        void OnUserUpMessage(int UserID, int DeskNo, int LogicSeat, UserState UserState);
        void OnUserCutMessage(int dwUserID);
        void OnKickPlayerMessage(IProtocol package);
        void OnGameInfoMessage(byte bGameStation, byte bWaitTime, byte bWatchOther, string noticeMessage);
        void OnGameStationMessage(byte[] data);
        void OnGameNotifyMessage(IProtocol package);
        /// <summary>
        /// 请求之后 包保存在table的队列管理数据 
        /// </summary>
        /// <param name="package"></param>
        void OnVipDeskMessage(IProtocol package);
        /// <summary>
        /// 允许查看了银行信息
        /// </summary>
        /// <param name="package"></param>
        void OnGameBankMessage(IProtocol package);
        void OnGameQuitMessage();
        bool IsVipDesk { get; }
    }

    public interface ISocketSevice : IRoomType
    {
        bool isConnected { get; }
        bool isConnecting { get; }
        IRoomInfo SelectedRoom { get; }
        bool IsDissolved { get; }
        void SetConsumercs(ISocetConsumercs consumer);
        void ClearConsumercs();
        ISocetConsumercs GetConsumercs();
        /// <summary>
        /// The three overloads take AssID alone, AssID with a payload object, or mainID plus AssID
        /// with a payload.
        /// </summary>
        void SendGameData(uint AssID);
        void SendGameData(uint AssID, object structobject);
        void SendGameData(uint mainID, uint AssID, object structobject);
        void SendGameInfo();
        void RequestAgreeGame();
        void RequestForceQuit();
        void RequestLeaveUp();
        void RequestQueryVipDeskInfo(int deskNo);
        void RequestDissolve(int deskNo, int Uid);
        void RequestAgreeDissolve(bool isAgree);
        /// <summary>
        /// The optional parameters default to TargetId -1, DefaultIndex 0 and inGame true, so a
        /// caller can pass only the message text.
        /// </summary>
        void SendChatMessage(string msg, int TargetId = -1, int DefaultIndex = 0, bool inGame = true);
        void SendVoiceChatMessage(int userID, int voiceID);
        /// <summary>
        /// 对于静态的ISocketSevice会手动关闭断线的锁
        /// </summary>
        void ReConnect();

        void CloseRoom();

        bool IsQueueGame { get; }
        bool IsNoCheat { get; }
    }

    public interface IVipDesk
    {
        void OnVipDeskInfoMessage(int MaskterId, string Passwrod, int PlayCount);
    }
}
