/*
 * Holds HundredBeef round state shared through Singleton<GameConfig>.GetInstance: phase timings,
 * banker list, betting limits, flags and prompt strings. Every field is public and is set or read
 * by other code as a round goes on.
 */
using System.Collections.Generic;
using UnityEngine;

namespace HundredBeef {

    public class GameConfig : Singleton<GameConfig>
    {
        /// <summary>
        /// 发牌起始位置
        /// </summary>
        public int iSendCardPosition;
        public byte[] bCardShapeBase;
        public byte bMaxBase;

        public int iXiaZhuTime;
        public int iKaiPaiTime;
        /// <summary>
        /// Only the settlement time has a default of 5; the other timings stay 0 until set.
        /// </summary>
        public int iJieSuanTime = 5;
        public int iFreeTime;
        /// <summary>
        /// 庄家列表
        /// </summary>
        public short[] ZhuangList = new short[362];
        /// <summary>
        /// Starts at -1, a value no array index can take.
        /// </summary>
        public int iNowZhuang = -1;

        /// <summary>
        /// 最低上庄金额
        /// </summary>
        public long i64ShangZhuangLimit;
        /// <summary>
        /// 最高下注金额
        /// </summary>
        public long i64MaxNote;
        /// <summary>
        /// 区域最高下注金额
        /// </summary>
        public long[] i64RectNoteMax;

        /// <summary>
        /// 筹码限制
        /// </summary>
        public long[] i64ChoumaValue;

        /// <summary>
        /// 筹码底注
        /// </summary>
        public int iChouMaType;
        /// <summary>
        ///庄总注
        /// </summary>
        public long iZhongZhu;
        /// <summary>
        /// 自己在每个区域的下注 
        /// </summary>
        public long SelfZongXiaZhu;
        public int iState;
        /// <summary>
        /// Keyed by int and holds scene Transforms. Unity reports a Transform as null once
        /// destroyed, so entries can go stale.
        /// </summary>
        public Dictionary<int, Transform> paiAllShow = new Dictionary<int, Transform>();//最终显示
        /// <summary>
        /// 超级玩家设置有效
        /// </summary>
        public int[] supersWin = new int[4];
        /// <summary>
        /// 是否屏蔽机器人下注
        /// </summary>
        public bool isShieldAiXiaZhu;
        /// <summary>
        /// 开始发牌
        /// </summary>
        public bool isBeginFanPai;

        /// <summary>
        /// isKai and isblKai both start true, while the other bool fields start false.
        /// </summary>
        public bool isKai = true;
        public bool isblKai = true;

        public long currentMoneyRoom;
        public long currentMoneyBank;

        /// <summary>
        /// Contains a {0} placeholder, so string.Format must fill in the amount before the text is
        /// shown.
        /// </summary>
        public string shangZhuangMoneyLos = "玩家申请上庄最少{0}金币";

        public string nextXiaZuang = "您当前正在庄上，下局开始前自动下庄!";
        public string superSetSuc = "设置成功！";
        public string superSetFail = "设置失败！";
        public string superToSet = "请设置.....";

        public bool isCanShowBetMuch;
    }

}
