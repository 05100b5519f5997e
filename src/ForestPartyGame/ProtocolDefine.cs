/*
 * Defines the Forest Party network protocol: message ids, and packed sequential structs whose
 * fixed-size arrays are marshalled inline so their bytes follow the declared field order. Structs
 * with array fields need their init method, or explicit allocation, before array copies.
 * GameEndResult keeps a class copy of a finish result.
 */
using UnityEngine;
using System.Runtime.InteropServices;
using System;

namespace ForestPartyGame
{
    public class GameEndResult
    {
        public byte Point;
        public byte[] byColor = new byte[24];
        public byte[] byAnimal = new byte[24];
        public long i64dWinMoney;
        public long i64dNoteMoney;
        public long iOwerNote;
        public long iOwerMoney;

        public GameEndResult()
        {

        }
        /// <summary>
        /// Copies into newly allocated arrays, so later changes to the source packet's arrays do
        /// not affect this result.
        /// </summary>
        public void clone(T_SC_GameFinishResult other)
        {
            byColor = new byte[other.byColor.Length];
            Array.Copy(other.byColor, byColor, other.byColor.Length);
            byAnimal = new byte[other.byAnimal.Length];
            Array.Copy(other.byAnimal, byAnimal, other.byColor.Length);
            i64dWinMoney = other.i64dWinMoney;
            i64dNoteMoney = other.i64dNoteMoney;
            iOwerNote = other.iOwerNote;
            iOwerMoney = other.iOwerMoney;
        }
    }
    public class ProtocolDefine
    {
        /// <summary>
        /// Message ids for game requests and responses; some are uint and some are int.
        /// </summary>
        public const uint ASS_GAME_STATION = 2; /// < 获取游戏状态

        public const uint ASS_BEGIN = 55; /// < 初始化场景数据
        public const uint ASS_XIAZHU = 56; /// < 玩家下注
        public const uint ASS_XIAZHU_RESULT = 57; /// < 玩家下注（结果）
        public const uint ASS_PLAY_GAME = 58; /// < 开始游戏（发牌）
        public const uint ASS_NEWTURN_START = 59; /// < 开始新的一局

        public const uint ASS_EXCHANGE = 60; /// < 玩家兑换
        public const uint ASS_EXCHANGE_RESULT = 61; /// < 玩家兑换（结果）


        public const uint ASS_S_C_ISSUPER = 62; /// < 获取超端信息（客户端请求）

        public const uint T_C_S_SUPERCONTROL = 63; /// < 超端控制（客户端请求）
        public const uint T_S_C_SUPERCONTROL_RES = 64; /// < 超端控制（服务器回应）

        public const uint S_C_CHANGE_MULTIPLY = 66; /// < 通知改变彩金倍率
        public const uint C_S_SET_JACKPOTS = 67; /// < 设置彩金倍率
        public const int C_S_GET_USER_BET_MONEY = 68; /// < 获取玩家下注倍数
        public const uint C_S_GET_ALL_INFOR = 69; /// < 获取全部信息


        public const int S_C_SET_JACKPOTS_RESULT = 167; /// < 设置彩金倍率 返回
        public const int S_C_GET_USER_BET_MONEY_RESULT = 168; /// < 获取玩家下注倍数 返回

        public const uint C_S_GET_ALL_INFOR_RESULT = 169; /// < 获取彩池


    }

    /// <summary>
    /// Pack = 1 removes padding, so this struct takes four bytes in declared order.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    [Serializable]
    public struct THistory
    {
        public byte byHistoryPic;     //历史图片 
        public byte byMultiple;     //倍数 
        public byte byChildStep;		//阶段
        public byte byBankerEquAndFreeHome;//天降红雨,庄家家通赔，免庄特殊大小

        public void init()
        {
            this.byHistoryPic = 0;
            this.byMultiple = 0;
            this.byBankerEquAndFreeHome = 0;
        }
        public void clone(THistory t)
        {
            this.byHistoryPic = t.byHistoryPic;
            this.byMultiple = t.byMultiple;
            this.byChildStep = t.byChildStep;
            this.byBankerEquAndFreeHome = t.byBankerEquAndFreeHome;
        }
    }


    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    [Serializable]
    public struct T_Client_Result
    {
        public byte Index;
        public byte FingerPosition;
        public byte AnimalType;
        public byte ColorType;
        /// <summary>
        /// ByValArray with SizeConst 24 marshals the array inline as exactly 24 bytes, so the array
        /// must hold 24 elements when sent.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 24)]
        public byte[] AnimalOrder;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 24)]
        public byte[] ColorOrder;

        /// <summary>
        /// Allocates both 24-byte arrays; SetAnimalOrder and SetColorOrder copy into them and fail
        /// on a null array if Init has not run.
        /// </summary>
        public void Init()
        {
            Index = 0;
            FingerPosition = 0;
            AnimalType = 0;
            ColorType = 0;
            AnimalOrder = new byte[24];
            ColorOrder = new byte[24];
        }

        public void SetAnimalOrder(byte[] ao)
        {
            // Any length other than 24 is logged and the current order is left unchanged.
            if (ao.Length != 24)
            {
                HNLogger.ErrorInfo("error-->T_Client_Result-->SetAnimalOrder-->ao.Length!=24--->ao.Length:" + ao.Length);
                return;
            }
            System.Array.Copy(ao, this.AnimalOrder, ao.Length);
        }

        public void SetColorOrder(byte[] co)
        {
            if (co.Length != 24)
            {
                HNLogger.ErrorInfo("error-->T_Client_Result-->SetAnimalOrder-->co.Length!=24--->co.Length:" + co.Length);
                return;
            }
            System.Array.Copy(co, this.ColorOrder, co.Length);
        }

    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    [Serializable]
    public struct T_SC_GameFinishResult
    {
        /// <summary>
        /// Both arrays are fixed at 24 inline bytes, and the longs that follow are packed with no
        /// alignment padding.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 24)]
        public byte[] byColor;		//结果颜色牌
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 24)]
        public byte[] byAnimal;        //结果动物牌
        public byte Point;		//鹏
        public long i64dWinMoney;//下家赢的钱
        public long i64dNoteMoney;//下家下注的钱
        public long iOwerNote;	    // 庄家下注钱
        public long iOwerMoney;  //庄家赢的钱
        /// <summary>
        /// Replaces this struct's arrays with new copies rather than sharing the source arrays; the
        /// numeric fields are assigned directly.
        /// </summary>
        public void clone(T_SC_GameFinishResult other)
        {
            byColor = new byte[other.byColor.Length];
            System.Array.Copy(other.byColor, byColor, other.byColor.Length);
            byAnimal = new byte[other.byAnimal.Length];
            System.Array.Copy(other.byAnimal, byAnimal, other.byColor.Length);
            i64dWinMoney = other.i64dWinMoney;
            i64dNoteMoney = other.i64dNoteMoney;
            iOwerNote = other.iOwerNote;
            iOwerMoney = other.iOwerMoney;
        }
    }



    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    [Serializable]
    public struct T_CSC_Exchange
    {
        public long iNote;
        public void init()
        {
            this.iNote = 0;
        }
    }
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    [Serializable]
    public struct T_CSC_Exchange_Result
    {
        public long CurruntChip;
        public long CurruntGold;

        public void init()
        {
            this.CurruntGold = 0;
            this.CurruntChip = 0;
        }

    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    [Serializable]
    public struct T_CSC_UpdateMoney
    {
        public long CurruntGold;
        public long CurruntChip;

        public void init()
        {
            this.CurruntGold = 0;
            this.CurruntChip = 0;
        }
    }



    /*
     * @note 通知玩家下注信息
     * ![no]:byDesk-----------------------------通知位置
     */
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    [Serializable]
    struct T_SC_NoticBetMsg
    {
        public byte byDesk;		//通知位置
        public void init()
        {
            this.byDesk = 0;
        }
    }
    /*
     * @note 玩家下注数据包
     * ![no]:iBetArea------------------------------下注数据,0为第16个区域下注，以此类推
     */
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    [Serializable]
    public struct T_CS_BetPackage
    {
        /// <summary>
        /// Sixteen bet amounts sent inline; init allocates the array at that size.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
        public int[] iBetArea;
        public void init()
        {
            this.iBetArea = new int[16];
        }
    }

    /*
     * @note 玩家下注结果
     * ![no]:iBetArea------------------------------下注数据,0为第16个区域下注，以此类推
     */
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    [Serializable]
    public struct T_SC_BetPackageResult
    {
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
        public int[] iBetArea;
        public int iOwerRestBet;

        public void init()
        {
            this.iOwerRestBet = 0;
            this.iBetArea = new int[16];
        }
    }


    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    [Serializable]
    public struct T_SC_GameStation
    {
        public byte byGameStation;
        public void init()
        {
            this.byGameStation = 0;
        }
    }
    //超端
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    [Serializable]
    public struct T_SC_chaoduankongzhi
    {
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 12)]
        public byte[] byArea;

        public void init()
        {
            this.byArea = new byte[12];
            // Sets all 12 area bytes to 255 instead of the default zero.
            for (int i = 0; i < 12; i++)
            {
                this.byArea[i] = 255;
            }
        }
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    [Serializable]
    public struct C_S_SuperControlData
    {
        public byte byChildStep;	//阶段
        public byte bySelectAnimalOrColor;//动物颜色
        public byte byBank;			//庄家
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 12)]
        public byte[] byArea;
        public void Init()
        {
            // All 12 area bytes start at 255 and byBank at 2; byChildStep and
            // bySelectAnimalOrColor keep their default zero.
            byArea = new byte[] { 255, 255, 255, 255, 255, 255, 255, 255, 255, 255, 255, 255 };
            byBank = 2;
        }
    }
}
