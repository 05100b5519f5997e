/*
 * A fire message packed byte by byte in field order; angle is a float and bIsRobot one byte.
 */
using System;
using System.Runtime.InteropServices;

namespace WuKongWithSeaEx
{
	[Serializable]
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct CMD_C_UserFire
	{
		public int bullet_kind;

		public float angle;

		public int bullet_mulriple;

		public int lock_fishid;

		public int bullet_id;

		public byte bIsRobot;
	}
}
