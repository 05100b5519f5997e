using System;
using Common;

namespace Sockets
{
	/// <summary>
	/// One message: a 20-byte head (size, main id, ass id, handle code, reserve) and the body.
	/// </summary>
	public class HNPackage : IProtocol
	{
		public const int HeadSize = 20;

		private readonly byte[] data;

		public uint MainID { get; private set; }
		public uint AssID { get; private set; }
		public uint HandleCode { get; private set; }
		public uint Reserve { get; private set; }

		public HNPackage(uint mainID, uint assID, uint handleCode, uint reserve, byte[] data)
		{
			MainID = mainID;
			AssID = assID;
			HandleCode = handleCode;
			Reserve = reserve;
			this.data = data ?? new byte[0];
		}

		/// <summary>
		/// Reads a package from its head and body bytes.
		/// </summary>
		public static HNPackage Parse(byte[] head, byte[] body)
		{
			return new HNPackage(BitConverter.ToUInt32(head, 4), BitConverter.ToUInt32(head, 8), BitConverter.ToUInt32(head, 12), BitConverter.ToUInt32(head, 16), body);
		}

		/// <summary>
		/// The whole message size that a head gives.
		/// </summary>
		public static int ReadSize(byte[] head)
		{
			return (int)BitConverter.ToUInt32(head, 0);
		}

		public byte[] GetData()
		{
			return data;
		}

		public int GetDataSize()
		{
			return data.Length;
		}

		public byte[] Getpackage()
		{
			byte[] bytes = new byte[HeadSize + data.Length];
			BitConverter.GetBytes((uint)bytes.Length).CopyTo(bytes, 0);
			BitConverter.GetBytes(MainID).CopyTo(bytes, 4);
			BitConverter.GetBytes(AssID).CopyTo(bytes, 8);
			BitConverter.GetBytes(HandleCode).CopyTo(bytes, 12);
			BitConverter.GetBytes(Reserve).CopyTo(bytes, 16);
			data.CopyTo(bytes, HeadSize);
			return bytes;
		}
	}
}
