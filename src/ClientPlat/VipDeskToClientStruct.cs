/*
 * Declares fixed wire layouts for VIP desk results and for using or giving props. Every struct
 * uses Pack = 1, so fields sit back to back with no padding, and each byte offset is the running
 * sum of the earlier field sizes. Character buffers are sbyte arrays of set length. When a struct
 * is marshalled to unmanaged memory, each array must hold exactly its SizeConst elements.
 */
namespace ClientPlat
{
    using System;
    using System.Runtime.InteropServices;

    #region CommstructH
    /// <summary>
    /// Six bytes: two single bytes, then the int at offset 2 (1 + 1 + 4).
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    [Serializable]
    internal struct VipDeskRunOut
    {
        /// BYTE->unsigned char
        [MarshalAs(UnmanagedType.U1)]
        public byte bSuccess;

        /// BYTE->unsigned char
        [MarshalAs(UnmanagedType.U1)]
        public byte byDeskIndex;

        /// int
        public int iUserID;
    } ;

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    [Serializable]
    internal struct VipDeskDismissAgree
    {
        /// BYTE->unsigned char
        [MarshalAs(UnmanagedType.U1)]
        public byte bAgree;
    } ;

    /// <summary>
    /// 29 bytes: 1 + 4 + 20 + 4, which puts iMasterID at offset 1 and iPlayCount at offset 25.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    [Serializable]
    internal struct VipDeskInfoResult
    {
        /// BYTE->unsigned char
        [MarshalAs(UnmanagedType.U1)]
        public byte byDeskIndex;

        /// int
        public int iMasterID;

        /// char[20]
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 20, ArraySubType = UnmanagedType.I1)]
        public sbyte[] szPassWord;

        /// int
        public int iPlayCount;
    } ;

    /// <summary>
    /// 78 bytes: seven ints (28) followed directly by the 50-byte name buffer at offset 28.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    [Serializable]
    public struct _TAG_USINGPROP
    {
        /// int
        public int dwUserID;

        /// int
        public int dwTargetUserID;

        /// int
        public int nPropID;

        /// int
        public int nPropActionAttrib;

        /// int
        public int nPropValueAttrib;

        /// int
        public int iDoubleTime;

        /// int
        public int iProtectTime;

        /// char[50]
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 50, ArraySubType = UnmanagedType.I1)]
        public sbyte[] szPropName;
    }

    /// <summary>
    /// 80 bytes: 4 + 32 + 32 + 4 + 4 + 4, so nPropID starts at offset 68.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    [Serializable]
    public struct _TAG_PROP_GIVE
    {
        /// int
        public int dwUserID;

        /// char[32]
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32, ArraySubType = UnmanagedType.I1)]
        public sbyte[] szUser;

        /// char[32]
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32, ArraySubType = UnmanagedType.I1)]
        public sbyte[] szTargetUser;

        /// int
        public int nPropID;

        /// int
        public int nGiveCount;

        /// int
        public int iPropValue;
    }

    #endregion
}
