/*
 * Turns server game events into client state and screen updates. Awake subscribes one handler per
 * DataEventID on the shared EventCenter, and OnDestroy removes the same set. Each handler copies
 * event fields into the GameConfig singleton and then refreshes UI managers, the camera, sounds
 * and table models. The four GameStation handlers restore a full table snapshot. BeginData,
 * CardPoint, KaiPai, Result and DengDai move the round through betting, dice, dealing, settlement
 * and waiting. Two delayed steps run as coroutines started by method name.
 */
using EventHandleModel;
using ShareData;
using System;
using System.Collections;
using System.Collections.Generic;
using Tools;
using UnityEngine;
namespace HundredBeef
{
    public class GameUIController : SingletonMono<GameUIController>
    {
        /// <summary>
        /// Public arrays are serialized by Unity and filled in the Inspector.
        /// </summary>
        public Sprite[] numberSprites;
        public Sprite[] tesuNuSprites;
        public Sprite[] luziImgs;
        public Sprite[] niuNImgs;
        public AudioClip[] niuMusucs;
        private void Awake()
        {
            // Subscribing in Awake registers the handlers as soon as the component exists. The
            // list must stay in step with RemoveListener.
            AddListener();
        }

        /// <summary>
        /// Each event ID is bound to exactly one handler here. Any handler added must also be
        /// removed in RemoveListener, or the event center keeps a reference to this object.
        /// </summary>
        private void AddListener()
        {
            EventCenter.Instance.AddEventListener((Enum)DataEventID.GameStationBase, GameStationBaseFun);
            EventCenter.Instance.AddEventListener((Enum)DataEventID.GameStationBet, GameStationBetFun);
            EventCenter.Instance.AddEventListener((Enum)DataEventID.GameStationOpenCard, GameStationOpenCardFun);
            EventCenter.Instance.AddEventListener((Enum)DataEventID.GameStationShowResult, GameStationShowResultFun);
            EventCenter.Instance.AddEventListener((Enum)DataEventID.CardPoint, CardPointFun);
            EventCenter.Instance.AddEventListener((Enum)DataEventID.ChangeNt, ChangeNtFun);
            EventCenter.Instance.AddEventListener((Enum)DataEventID.AwardInfoEx, AwardInfoExFun);
            EventCenter.Instance.AddEventListener((Enum)DataEventID.ShangZhuang, ShangZhuangFun);
            EventCenter.Instance.AddEventListener((Enum)DataEventID.XiaZhu, XiaZhuFun);
            EventCenter.Instance.AddEventListener((Enum)DataEventID.SuperSet, SuperSetFun);
            EventCenter.Instance.AddEventListener((Enum)DataEventID.DengDai, DengDaiFun);
            EventCenter.Instance.AddEventListener((Enum)DataEventID.IsSuperUser, IsSuperUserFun);
            EventCenter.Instance.AddEventListener((Enum)DataEventID.Result, ResultFun);
            EventCenter.Instance.AddEventListener((Enum)DataEventID.KaiPai, KaiPaiFun);
            EventCenter.Instance.AddEventListener((Enum)DataEventID.BeginData, BeginDataFun);
            EventCenter.Instance.AddEventListener((Enum)DataEventID.BankCheckOutIn, BankCheckOutInFun);
        }

        private void RemoveListener()
        {
            // If the event center is already gone when this object is destroyed, removal is
            // skipped instead of dereferencing null.
            if (EventCenter.Instance == null)
            {
                return;
            }
            EventCenter.Instance.RemoveEventListener((Enum)DataEventID.GameStationBase, GameStationBaseFun);
            EventCenter.Instance.RemoveEventListener((Enum)DataEventID.GameStationBet, GameStationBetFun);
            EventCenter.Instance.RemoveEventListener((Enum)DataEventID.GameStationOpenCard, GameStationOpenCardFun);
            EventCenter.Instance.RemoveEventListener((Enum)DataEventID.GameStationShowResult, GameStationShowResultFun);
            EventCenter.Instance.RemoveEventListener((Enum)DataEventID.CardPoint, CardPointFun);
            EventCenter.Instance.RemoveEventListener((Enum)DataEventID.ChangeNt, ChangeNtFun);
            EventCenter.Instance.RemoveEventListener((Enum)DataEventID.AwardInfoEx, AwardInfoExFun);
            EventCenter.Instance.RemoveEventListener((Enum)DataEventID.ShangZhuang, ShangZhuangFun);
            EventCenter.Instance.RemoveEventListener((Enum)DataEventID.XiaZhu, XiaZhuFun);
            EventCenter.Instance.RemoveEventListener((Enum)DataEventID.SuperSet, SuperSetFun);
            EventCenter.Instance.RemoveEventListener((Enum)DataEventID.DengDai, DengDaiFun);
            EventCenter.Instance.RemoveEventListener((Enum)DataEventID.IsSuperUser, IsSuperUserFun);
            EventCenter.Instance.RemoveEventListener((Enum)DataEventID.Result, ResultFun);
            EventCenter.Instance.RemoveEventListener((Enum)DataEventID.KaiPai, KaiPaiFun);
            EventCenter.Instance.RemoveEventListener((Enum)DataEventID.BeginData, BeginDataFun);
            EventCenter.Instance.RemoveEventListener((Enum)DataEventID.BankCheckOutIn, BankCheckOutInFun);
        }

        /// <summary>
        /// Unsubscribing here stops the event center from calling handlers on a destroyed
        /// component.
        /// </summary>
        private void OnDestroy()
        {
            RemoveListener();
        }

        // 游戏状态
        private void GameStationBaseFun(IEvent e)
        {
            // Full table snapshot for this station type. Unlike the Bet, OpenCard and ShowResult
            // variants, it leaves iZhongZhu untouched and sends the camera along path 1 instead of
            // path 0.
            TagGameStation_Base_Event baseEvent = e as TagGameStation_Base_Event;
            Singleton<GameConfig>.GetInstance.bMaxBase = baseEvent.data.bMaxBase;
            Singleton<GameConfig>.GetInstance.bCardShapeBase = baseEvent.data.bCardShapeBase;
            // Runs between the config writes, so at this point only bMaxBase and bCardShapeBase
            // hold the new values.
            SingletonMono<GameUI>.GetInstance.SetCardShapeBase();
            Singleton<GameConfig>.GetInstance.iFreeTime = baseEvent.data.iFreeTime;
            Singleton<GameConfig>.GetInstance.iKaiPaiTime = baseEvent.data.iKaiPaiTime;
            Singleton<GameConfig>.GetInstance.iXiaZhuTime = baseEvent.data.iXiaZhuTime;
            Singleton<GameConfig>.GetInstance.i64ShangZhuangLimit = baseEvent.data.i64ShangZhuangLimit;
            Singleton<GameConfig>.GetInstance.i64MaxNote = baseEvent.data.i64MaxNote;
            Singleton<GameConfig>.GetInstance.i64RectNoteMax = baseEvent.data.i64RectNoteMax;
            Singleton<GameConfig>.GetInstance.i64ChoumaValue = baseEvent.data.i64ChoumaValue;
            // ZhuangList keeps the same array that is handed to BankerListUIMgr further down.
            Singleton<GameConfig>.GetInstance.ZhuangList = baseEvent.data.idzhuangstation;
            Singleton<GameConfig>.GetInstance.iNowZhuang = baseEvent.data.iNowNtStation;

            // The countdown starts from the server's remaining time for the current phase, not
            // from a full phase length such as iFreeTime.
            Singleton<CountDownUIMgr>.GetInstance.SetCountDownUIData(baseEvent.data.iRemaindTime);
            Singleton<UserInfoUIMgr>.GetInstance.SetUserInfoData();
            Singleton<StateUIMgr>.GetInstance.SetStateUIData(baseEvent.data.byGameStaion);
            // The fourth argument is fixed at 0 in every snapshot handler. BeginDataFun passes
            // iNTdata[1] in that position.
            Singleton<BankerInfoUIMgr>.GetInstance.SetBankerInfoUIData(baseEvent.data.iNowNtStation, baseEvent.data.i64NtWin, baseEvent.data.iZhuangBaShu, 0);
            Singleton<GamesNumUIMgr>.GetInstance.SetGamesNumUIData(baseEvent.data.iGameCount, baseEvent.data.iGameBeen);
            Singleton<LuziInfoUIMgr>.GetInstance.SetLuziInfoUIData(baseEvent.data.iResultInfo);
            Singleton<BankerListUIMgr>.GetInstance.SetBankerListUIData(baseEvent.data.idzhuangstation);
            SingletonMono<CameraMove_3D>.GetInstance.CameraMoveByPath(1);
            Singleton<ApplyXiaZhuangMgr>.GetInstance.SetApplayXiaZhuangUIData();
        }

        private void GameStationBetFun(IEvent e)
        {
            // Same snapshot as the base station, but it also stores iZhongZhu and uses camera path
            // 0.
            TagGameStation_Bet_Event betEvent = e as TagGameStation_Bet_Event;
            Singleton<GameConfig>.GetInstance.bMaxBase = betEvent.data.bMaxBase;
            Singleton<GameConfig>.GetInstance.bCardShapeBase = betEvent.data.bCardShapeBase;
            SingletonMono<GameUI>.GetInstance.SetCardShapeBase();
            Singleton<GameConfig>.GetInstance.iFreeTime = betEvent.data.iFreeTime;
            Singleton<GameConfig>.GetInstance.iKaiPaiTime = betEvent.data.iKaiPaiTime;
            Singleton<GameConfig>.GetInstance.iXiaZhuTime = betEvent.data.iXiaZhuTime;
            Singleton<GameConfig>.GetInstance.i64ShangZhuangLimit = betEvent.data.i64ShangZhuangLimit;
            Singleton<GameConfig>.GetInstance.i64MaxNote = betEvent.data.i64MaxNote;
            Singleton<GameConfig>.GetInstance.i64RectNoteMax = betEvent.data.i64RectNoteMax;
            Singleton<GameConfig>.GetInstance.i64ChoumaValue = betEvent.data.i64ChoumaValue;
            Singleton<GameConfig>.GetInstance.iZhongZhu = betEvent.data.iZhongZhu;
            Singleton<GameConfig>.GetInstance.ZhuangList = betEvent.data.idzhuangstation;
            Singleton<GameConfig>.GetInstance.iNowZhuang = betEvent.data.iNowNtStation;


            Singleton<CountDownUIMgr>.GetInstance.SetCountDownUIData(betEvent.data.iRemaindTime);
            Singleton<UserInfoUIMgr>.GetInstance.SetUserInfoData();
            Singleton<StateUIMgr>.GetInstance.SetStateUIData(betEvent.data.byGameStaion);
            Singleton<BankerInfoUIMgr>.GetInstance.SetBankerInfoUIData(betEvent.data.iNowNtStation, betEvent.data.i64NtWin, betEvent.data.iZhuangBaShu, 0);
            Singleton<GamesNumUIMgr>.GetInstance.SetGamesNumUIData(betEvent.data.iGameCount, betEvent.data.iGameBeen);
            Singleton<LuziInfoUIMgr>.GetInstance.SetLuziInfoUIData(betEvent.data.iResultInfo);
            Singleton<BankerListUIMgr>.GetInstance.SetBankerListUIData(betEvent.data.idzhuangstation);
            SingletonMono<CameraMove_3D>.GetInstance.CameraMoveByPath(0);
            Singleton<ApplyXiaZhuangMgr>.GetInstance.SetApplayXiaZhuangUIData();
        }

        private void GameStationOpenCardFun(IEvent e)
        {
            // Same fields and UI refresh as the bet-station snapshot.
            TagGameStation_OpenCard_Event openCardEvent = e as TagGameStation_OpenCard_Event;

            Singleton<GameConfig>.GetInstance.bMaxBase = openCardEvent.data.bMaxBase;
            Singleton<GameConfig>.GetInstance.bCardShapeBase = openCardEvent.data.bCardShapeBase;
            SingletonMono<GameUI>.GetInstance.SetCardShapeBase();
            Singleton<GameConfig>.GetInstance.iFreeTime = openCardEvent.data.iFreeTime;
            Singleton<GameConfig>.GetInstance.iKaiPaiTime = openCardEvent.data.iKaiPaiTime;
            Singleton<GameConfig>.GetInstance.iXiaZhuTime = openCardEvent.data.iXiaZhuTime;
            Singleton<GameConfig>.GetInstance.i64ShangZhuangLimit = openCardEvent.data.i64ShangZhuangLimit;
            Singleton<GameConfig>.GetInstance.i64MaxNote = openCardEvent.data.i64MaxNote;
            Singleton<GameConfig>.GetInstance.i64RectNoteMax = openCardEvent.data.i64RectNoteMax;
            Singleton<GameConfig>.GetInstance.i64ChoumaValue = openCardEvent.data.i64ChoumaValue;
            Singleton<GameConfig>.GetInstance.iZhongZhu = openCardEvent.data.iZhongZhu;
            Singleton<GameConfig>.GetInstance.ZhuangList = openCardEvent.data.idzhuangstation;
            Singleton<GameConfig>.GetInstance.iNowZhuang = openCardEvent.data.iNowNtStation;


            Singleton<CountDownUIMgr>.GetInstance.SetCountDownUIData(openCardEvent.data.iRemaindTime);
            Singleton<UserInfoUIMgr>.GetInstance.SetUserInfoData();
            Singleton<StateUIMgr>.GetInstance.SetStateUIData(openCardEvent.data.byGameStaion);
            Singleton<BankerInfoUIMgr>.GetInstance.SetBankerInfoUIData(openCardEvent.data.iNowNtStation, openCardEvent.data.i64NtWin, openCardEvent.data.iZhuangBaShu, 0);
            Singleton<GamesNumUIMgr>.GetInstance.SetGamesNumUIData(openCardEvent.data.iGameCount, openCardEvent.data.iGameBeen);
            Singleton<LuziInfoUIMgr>.GetInstance.SetLuziInfoUIData(openCardEvent.data.iResultInfo);
            Singleton<BankerListUIMgr>.GetInstance.SetBankerListUIData(openCardEvent.data.idzhuangstation);
            SingletonMono<CameraMove_3D>.GetInstance.CameraMoveByPath(0);
            Singleton<ApplyXiaZhuangMgr>.GetInstance.SetApplayXiaZhuangUIData();
        }

        private void GameStationShowResultFun(IEvent e)
        {
            // Same snapshot as the bet station, plus a settlement panel built from the user and
            // banker scores.
            TagGameStation_ShowResult_Event showResultEvent = e as TagGameStation_ShowResult_Event;

            Singleton<GameConfig>.GetInstance.bMaxBase = showResultEvent.data.bMaxBase;
            Singleton<GameConfig>.GetInstance.bCardShapeBase = showResultEvent.data.bCardShapeBase;
            SingletonMono<GameUI>.GetInstance.SetCardShapeBase();
            Singleton<GameConfig>.GetInstance.iFreeTime = showResultEvent.data.iFreeTime;
            Singleton<GameConfig>.GetInstance.iKaiPaiTime = showResultEvent.data.iKaiPaiTime;
            Singleton<GameConfig>.GetInstance.iXiaZhuTime = showResultEvent.data.iXiaZhuTime;
            Singleton<GameConfig>.GetInstance.i64ShangZhuangLimit = showResultEvent.data.i64ShangZhuangLimit;
            Singleton<GameConfig>.GetInstance.i64MaxNote = showResultEvent.data.i64MaxNote;
            Singleton<GameConfig>.GetInstance.i64RectNoteMax = showResultEvent.data.i64RectNoteMax;
            Singleton<GameConfig>.GetInstance.i64ChoumaValue = showResultEvent.data.i64ChoumaValue;
            Singleton<GameConfig>.GetInstance.iZhongZhu = showResultEvent.data.iZhongZhu;
            Singleton<GameConfig>.GetInstance.ZhuangList = showResultEvent.data.idzhuangstation;
            Singleton<GameConfig>.GetInstance.iNowZhuang = showResultEvent.data.iNowNtStation;

            Singleton<CountDownUIMgr>.GetInstance.SetCountDownUIData(showResultEvent.data.iRemaindTime);
            Singleton<UserInfoUIMgr>.GetInstance.SetUserInfoData();
            Singleton<StateUIMgr>.GetInstance.SetStateUIData(showResultEvent.data.byGameStaion);
            Singleton<BankerInfoUIMgr>.GetInstance.SetBankerInfoUIData(showResultEvent.data.iNowNtStation, showResultEvent.data.i64NtWin, showResultEvent.data.iZhuangBaShu, 0);
            Singleton<GamesNumUIMgr>.GetInstance.SetGamesNumUIData(showResultEvent.data.iGameCount, showResultEvent.data.iGameBeen);
            Singleton<LuziInfoUIMgr>.GetInstance.SetLuziInfoUIData(showResultEvent.data.iResultInfo);
            Singleton<BankerListUIMgr>.GetInstance.SetBankerListUIData(showResultEvent.data.idzhuangstation);
            // The second and fourth arguments are 0 here. ResultFun instead passes SelfZongXiaZhu
            // as the second argument.
            Singleton<SettleMentUIMgr>.GetInstance.SetSettleMentUIData(showResultEvent.data.iUserFen, 0, showResultEvent.data.iZhuangFen, 0);
            SingletonMono<CameraMove_3D>.GetInstance.CameraMoveByPath(0);
            Singleton<ApplyXiaZhuangMgr>.GetInstance.SetApplayXiaZhuangUIData();
        }

        private void CardPointFun(IEvent e)
        {
            SEND_CARD_POSITION_Event sEND_CARD_POSITION_Event = e as SEND_CARD_POSITION_Event;
            // Reduces the server position to the range 0 to 4 for a non-negative value, and the
            // dice get 1 to 5. For example, data 7 stores 2 and calls PlayDic(3).
            Singleton<GameConfig>.GetInstance.iSendCardPosition = sEND_CARD_POSITION_Event.data % 5;
            SingletonMono<DicMode>.GetInstance.PlayDic(Singleton<GameConfig>.GetInstance.iSendCardPosition + 1);
        }

        private void ChangeNtFun(IEvent e)
        {
            CHANGE_NT_Event cHANGE_NT_Event = e as CHANGE_NT_Event;
            // The notice is always the same fixed text, whatever the event carries.
            SingletonMono<NoteUI>.GetInstance.Note("玩家换庄了");

        }

        private void AwardInfoExFun(IEvent e)
        {
            AwardInfo_Event awardInfo_Event = e as AwardInfo_Event;
            // Looks the user up by desk station using iUser_Id. If no user is found, no notice is
            // shown.
            IUserInfo userInfo = GameLogicTable.Instance.GetUserByDeskStation(awardInfo_Event.data.iUser_Id);
            if (userInfo == null)
            {
                return;
            }
            // Shows the user's nickname followed by the award amount in the fixed message text.
            SingletonMono<NoteUI>.GetInstance.Note(string.Format("{0}中得{1}大奖！", userInfo.NickName, awardInfo_Event.data.iAwardMoney));
        }

        private void ShangZhuangFun(IEvent e)
        {
            SHANG_ZHUANG_Event sHANG_ZHUANG_Event = e as SHANG_ZHUANG_Event;

            // The banker list UI is refreshed before ZhuangList is stored. The apply/leave banker
            // UI is refreshed after it.
            Singleton<BankerListUIMgr>.GetInstance.SetBankerListUIData(sHANG_ZHUANG_Event.data.dzhuangstation);
            Singleton<GameConfig>.GetInstance.ZhuangList = sHANG_ZHUANG_Event.data.dzhuangstation;
            Singleton<ApplyXiaZhuangMgr>.GetInstance.SetApplayXiaZhuangUIData();
        }

        private void XiaZhuFun(IEvent e)
        {
            TagXiaZhu_Event xiaZhu_Event = e as TagXiaZhu_Event;
            // The maximum bet from this event replaces i64MaxNote before the whole bet data goes
            // to BetModeMgr.
            Singleton<GameConfig>.GetInstance.i64MaxNote = xiaZhu_Event.data.iMaxZhu;
            Singleton<GameConfig>.GetInstance.iZhongZhu = xiaZhu_Event.data.iZhongZhu;
            Singleton<BetModeMgr>.GetInstance.SetBetModeData(xiaZhu_Event.data);
        }

        private void SuperSetFun(IEvent e)
        {
            TagSuperSet_Event tagSuperSet_Event = e as TagSuperSet_Event;
            // Any non-zero bSuccesse counts as success.
            if (tagSuperSet_Event.data.bSuccesse != 0)
            {
                SingletonMono<SuperUserUI>.GetInstance.SetNoteText(Singleton<GameConfig>.GetInstance.superSetSuc);
            }
            else
            {
                SingletonMono<SuperUserUI>.GetInstance.SetNoteText(Singleton<GameConfig>.GetInstance.superSetFail);
            }
        }

        private void DengDaiFun(IEvent e)
        {
            DENG_DAI_Event dENG_DAI_Event = e as DENG_DAI_Event;


            // Turns bet-much display off until BeginDataFun's coroutine turns it back on 3 seconds
            // into the next betting phase.
            Singleton<GameConfig>.GetInstance.isCanShowBetMuch = false;
            Singleton<GameConfig>.GetInstance.ZhuangList = dENG_DAI_Event.data.dzhuangstation;
            Singleton<GameConfig>.GetInstance.iNowZhuang = dENG_DAI_Event.data.iZhuang;

            // A banker round count of 0 selects GS_WAIT_NEXT, and any other count selects
            // GS_WAITNTANDENG.
            if (dENG_DAI_Event.data.iZhuangBaShu == 0)
            {
                Singleton<StateUIMgr>.GetInstance.SetStateUIData((int)GameState.GS_WAIT_NEXT);
            }
            else
            {
                Singleton<StateUIMgr>.GetInstance.SetStateUIData((int)GameState.GS_WAITNTANDENG);
            }

            // Uses iFreeTime stored by the last station snapshot, because this event carries no
            // time of its own.
            Singleton<CountDownUIMgr>.GetInstance.SetCountDownUIData(Singleton<GameConfig>.GetInstance.iFreeTime);

            // Clears the previous round's settlement panel and the chips on the table before the
            // next round.
            SingletonMono<SettleMentUI>.GetInstance.HideSettleMentUI();
            SingletonMono<BetMode>.GetInstance.DeletCoinList();
            Singleton<BankerInfoUIMgr>.GetInstance.SetBankerInfoUIData(dENG_DAI_Event.data.iZhuang, dENG_DAI_Event.data.iNtWin, dENG_DAI_Event.data.iZhuangBaShu, 0);
            Singleton<ApplyXiaZhuangMgr>.GetInstance.SetApplayXiaZhuangUIData();
            Singleton<BankerListUIMgr>.GetInstance.SetBankerListUIData(dENG_DAI_Event.data.dzhuangstation);
            // Passing false shows the bottom-left panel and leaves isKai true.
            SingletonMono<DownUIController>.GetInstance.DownUILeftUIOn_OffClicked(false);

        }

        private void IsSuperUserFun(IEvent e)
        {
            TagSuperUser_Event superUser_Event = e as TagSuperUser_Event;
            // Shows the super button only if the station matches the player's own logic seat and
            // the flag is non-zero.
            if (superUser_Event.data.byStation == Tools.HNSingleton<ShareData.PersonalData>.Instance.UserInfo.LogicSeat && superUser_Event.data.bIsSuper != 0)
            {
                SingletonMono<GameUI>.GetInstance.ShowSuperBtn();
            }
        }

        private void ResultFun(IEvent e)
        {
            tagResult_Event tagResult_Event = e as tagResult_Event;
            // Clears the round's total bet and the per-area bet display before the settlement.
            Singleton<GameConfig>.GetInstance.iZhongZhu = 0;
            SingletonMono<BetMoneyUI>.GetInstance.BetMoneyQingKongInfo();
            SingletonMono<NiuNumberUI>.GetInstance.HideNiuNumberUI();

            SingletonMono<CameraMove_3D>.GetInstance.CameraMoveByPath(1);
            Singleton<StateUIMgr>.GetInstance.SetStateUIData((int)GameState.GS_PLAY_GAME);
            // The countdown uses iJieSuanTime, which no handler in this class sets.
            Singleton<CountDownUIMgr>.GetInstance.SetCountDownUIData(Singleton<GameConfig>.GetInstance.iJieSuanTime);
            // Starts the coroutine by method name with the event as its one argument, so the
            // settlement appears after the delay.
            StartCoroutine("WaitToShowJieSuan", tagResult_Event);

        }

        IEnumerator WaitToShowJieSuan(tagResult_Event eve)
        {
            // If this component is disabled or destroyed during the 3-second wait, Unity stops the
            // coroutine and the settlement steps below never run.
            yield return new WaitForSeconds(3);
            // SelfZongXiaZhu is read after the delay, so the total from that moment is shown.
            Singleton<SettleMentUIMgr>.GetInstance.SetSettleMentUIData(eve.data.iUserFen, Singleton<GameConfig>.GetInstance.SelfZongXiaZhu, eve.data.iZhuangFen, 0);

            Singleton<LuziInfoUIMgr>.GetInstance.SetLuziInfoUIData(eve.data.iResultInfo);
            // Uses the two-argument form with the banker stored in GameConfig, not a value from
            // the result event.
            Singleton<BankerInfoUIMgr>.GetInstance.SetBankerInfoUIData(Singleton<GameConfig>.GetInstance.iNowZhuang, eve.data.iNtWin);
            // Clears the dealt cards only once the settlement is shown.
            SingletonMono<PaiMode>.GetInstance.DeletPaiList();
            // Loads the clip by resource path on each call.
            AudioClip clip = Singleton<ResoucesLoader>.GetInstance.LoadAudio("music/GameOver");
            HNAudioManager.Instance.Play(clip, false, 0.8f);
        }

        private void KaiPaiFun(IEvent e)
        {
            KAI_PAI_Event tagKaiPai_Event = e as KAI_PAI_Event;
            // Enters the card-dealing state with a countdown of iKaiPaiTime from the last
            // snapshot.
            Singleton<StateUIMgr>.GetInstance.SetStateUIData((int)GameState.GS_SEND_CARD);
            Singleton<CountDownUIMgr>.GetInstance.SetCountDownUIData(Singleton<GameConfig>.GetInstance.iKaiPaiTime);

            Singleton<PaiModeMgr>.GetInstance.SetPaiModeData(tagKaiPai_Event.data);

            // Stops the dice once the card data has been handed to PaiModeMgr.
            SingletonMono<DicMode>.GetInstance.StopDic();


        }

        private void BeginDataFun(IEvent e)
        {

            // The start sound plays before the event data is read.
            AudioClip clip = Singleton<ResoucesLoader>.GetInstance.LoadAudio("music/beginGame");
            HNAudioManager.Instance.Play(clip, false, 0.8f);

            BEGIN_DATA_Event tagBeginData_Event = e as BEGIN_DATA_Event;
            Singleton<GameConfig>.GetInstance.iNowZhuang = tagBeginData_Event.data.iNowNtStation;
            Singleton<GameConfig>.GetInstance.i64MaxNote = tagBeginData_Event.data.iMaxZhu;
            // Betting opens with a full iXiaZhuTime countdown, and the camera moves to path 0.
            Singleton<StateUIMgr>.GetInstance.SetStateUIData((int)GameState.GS_PLACE_JETTON);
            Singleton<CountDownUIMgr>.GetInstance.SetCountDownUIData(Singleton<GameConfig>.GetInstance.iXiaZhuTime);
            SingletonMono<CameraMove_3D>.GetInstance.CameraMoveByPath(0);

            // iNTdata holds seat, banker money, winnings and banker rounds in slots 0, 1, 2 and 3.
            // Slot 2 is passed as the winnings, slot 3 as the rounds and slot 1 as the money. The
            // array needs at least 4 entries.
            Singleton<BankerInfoUIMgr>.GetInstance.SetBankerInfoUIData((int)tagBeginData_Event.data.iNTdata[0], tagBeginData_Event.data.iNTdata[2], (int)tagBeginData_Event.data.iNTdata[3], (int)tagBeginData_Event.data.iNTdata[1]);
            Singleton<BankerListUIMgr>.GetInstance.SetBankerListUIData(tagBeginData_Event.data.iNTlist);
            Singleton<GamesNumUIMgr>.GetInstance.SetGamesNumUIData(tagBeginData_Event.data.iGameCount, tagBeginData_Event.data.iGameBeen);

            Singleton<ApplyXiaZhuangMgr>.GetInstance.SetApplayXiaZhuangUIData();
            // Passing true hides the bottom-left panel and leaves isKai false.
            SingletonMono<DownUIController>.GetInstance.DownUILeftUIOn_OffClicked(true);

            SingletonMono<BeiShuMode>.GetInstance.StopBeiShuEff();

            // A second clip starts in the same handler with the same volume and no loop.
            clip = Singleton<ResoucesLoader>.GetInstance.LoadAudio("music/xiazhubeijing");
            HNAudioManager.Instance.Play(clip, false, 0.8f);

            // The 3f is passed as the coroutine's single argument, which is the delay in seconds.
            StartCoroutine("WaitToShowBetMuch", 3f);
        }

        IEnumerator WaitToShowBetMuch(float s)
        {
            yield return new WaitForSeconds(s);
            // Re-enables the bet-much display that DengDaiFun turned off.
            Singleton<GameConfig>.GetInstance.isCanShowBetMuch = true;
        }

        private void BankCheckOutInFun(IEvent e)
        {
            BankCheckOutIn_Event tagBankCheckOutIn_Event = e as BankCheckOutIn_Event;
            // Room and bank balances are stored only for the player's own transfer. The notice and
            // the screen update below also only happen for the player's own ID.
            if (tagBankCheckOutIn_Event.data.dwUserID == PersonalData.Instance.UserInfo.UserID)
            {
                Singleton<GameConfig>.GetInstance.currentMoneyRoom = tagBankCheckOutIn_Event.data.moneyInRoom;
                Singleton<GameConfig>.GetInstance.currentMoneyBank = tagBankCheckOutIn_Event.data.moneyInBank;
                SingletonMono<NoteUI>.GetInstance.Note("操作成功！");
                // Refreshes the user info with the new room money, and the bank dialog with both
                // balances.
                Singleton<UserInfoUIMgr>.GetInstance.SetUserInfoData(tagBankCheckOutIn_Event.data.moneyInRoom);
                SingletonMono<BankUI>.GetInstance.UpdateBankUI(tagBankCheckOutIn_Event.data.moneyInRoom, tagBankCheckOutIn_Event.data.moneyInBank);
            }

        }
    }
}
