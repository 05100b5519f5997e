/*
 * A shot report packed byte by byte in field order, so the two-byte chair_id sits between 4-byte
 * fields without padding.
 */
using System;
using System.Runtime.InteropServices;

namespace WuKongWithSeaEx
{
	[Serializable]
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct CMD_S_UserFire
	{
		public int bullet_kind;

		public int bullet_id;

		public short chair_id;

		public float angle;

		public int bullet_mulriple;

		public int lock_fishid;

		/// <summary>
		/// The shooter's score after the shot.
		/// </summary>
		public long fish_score;

		public byte bIsRobot;
	}
}
