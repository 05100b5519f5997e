/*
 * Gives message names to ProtocolID and MainId values, letting code switch on these enums; most
 * members copy a ProtocolID value, while two use their own literals.
 */
using HundredBeef;
using ClientPlat;

namespace Protocol
{
    /// <summary>
    /// 百人牛牛的消息号：与 HundredBeef.ProtocolID 同值，服务器与客户端共用
    /// </summary>
    public class GameCommonDefine
    {
        /// <summary>
        /// Client and server pairs share values (PLACE_JETTON, and APPLY_NT with USER_UP_LIST), so
        /// a value maps back to either name, and switch cases on both names of one pair do not
        /// compile.
        /// </summary>
        public enum GAMEMESSAGE
        {
            D_ASS_USER_NAME = 110,                                      //玩家庄家数据
            SUB_S_GAME_BEGIN = ProtocolID.ASS_GAME_BEGIN,               //游戏开始
            SUB_S_GAME_END = ProtocolID.ASS_KAI_PAI,                    //开牌
            SUB_S_GAME_RESULT = ProtocolID.ASS_RESULT,                  //游戏结局
            SUB_S_GAME_FREE = ProtocolID.ASS_FREE_TIME,                 //空闲时间
            SUB_S_ADVANCE_OPEN = ProtocolID.ASS_WU_ZHUANG,              //流局
            SUB_GM_SUPER_USER_RESP = ProtocolID.ASS_IS_SUPER_USER,      //超端信息
            SUB_GM_SUPER_USER_SET = ProtocolID.ASS_SUPER_SET,           //超端设置
            SUB_C_PLACE_JETTON = ProtocolID.ASS_XIA_ZHU,                //客户端下注
            SUB_S_PLACE_JETTON = ProtocolID.ASS_XIA_ZHU,                //下注结果
            SUB_C_APPLY_NT = ProtocolID.ASS_SHANG_ZHUANG,               //申请上下庄
            SUB_S_USER_UP_LIST = ProtocolID.ASS_SHANG_ZHUANG,           //上庄列表
            SUB_S_SEND_POSITION = ProtocolID.S_C_SHOW_SEND_CARD_POSITION, //发牌位置
            SUB_S_CHANGE_BANKER = ProtocolID.S_C_CHANGE_NT,             //换庄
            SUB_S_PALY_AWARD = ProtocolID.S_C_ADD_GAIN_AWARD_INFO,      //奖金
            SUB_S_WAIT_BANKER = 137,                                    //申请庄家人数
        }

        public enum MDM_GM_Bank
        {
            /// <summary>
            /// MainId needs an explicit int cast while ProtocolID values go in directly, so
            /// ProtocolID values already convert to int implicitly.
            /// </summary>
            MDM_GM_BANKDATA = (int)MainId.MDM_BANK,                     //房间银行
            ASS_GM_OPEN_BANK = ProtocolID.C_S_OPEN_BANK,
            ASS_GM_CHECK_OUT = ProtocolID.C_S_CHECK_OUT,
            ASS_GM_CHECK_IN = ProtocolID.C_S_CHECK_IN,
        }
    }
}
