using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Text;

namespace Tools
{
	/// <summary>
	/// Turns the Pack=1 message structs into bytes and back, and GBK text into sbyte arrays.
	/// </summary>
	public class HNNetToolKit : HNSingleton<HNNetToolKit>
	{
		private Encoding gb2312;

		private HNNetToolKit()
		{
			Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
			gb2312 = Encoding.GetEncoding(936);
		}

		public Encoding Gb2312
		{
			get { return gb2312; }
		}

		/// <summary>
		/// True when len is the marshalled size of t; logs the mismatch otherwise.
		/// </summary>
		public bool AssertSize(int len, Type t)
		{
			int size = ObjectSize(t);
			if (len != size)
			{
				HNLogger.ErrorInfo(string.Format("size not match:{0},receive:{1},struct:{2}", t.Name, len, size), "HNNetToolKit", "AssertSize");
				return false;
			}
			return true;
		}

		public int ObjectSize(Type t)
		{
			return Marshal.SizeOf(t);
		}

		public byte[] StructToBytes(object structObj)
		{
			int size = Marshal.SizeOf(structObj);
			byte[] bytes = new byte[size];
			IntPtr buffer = Marshal.AllocHGlobal(size);
			try
			{
				Marshal.StructureToPtr(structObj, buffer, false);
				Marshal.Copy(buffer, bytes, 0, size);
			}
			finally
			{
				Marshal.FreeHGlobal(buffer);
			}
			return bytes;
		}

		public object BytesToStruct(byte[] bytes, Type strcutType)
		{
			return BytesToStruct(bytes, 0, strcutType);
		}

		public object BytesToStruct(byte[] bytes, int offset, Type strcutType)
		{
			int size = Marshal.SizeOf(strcutType);
			if (bytes == null || bytes.Length - offset < size)
			{
				return null;
			}
			IntPtr buffer = Marshal.AllocHGlobal(size);
			try
			{
				Marshal.Copy(bytes, offset, buffer, size);
				return Marshal.PtrToStructure(buffer, strcutType);
			}
			finally
			{
				Marshal.FreeHGlobal(buffer);
			}
		}

		/// <summary>
		/// Reads as many whole records of the type as the bytes hold.
		/// </summary>
		public List<object> BytesToStructArray(byte[] bytes, Type strcutType)
		{
			List<object> list = new List<object>();
			int size = Marshal.SizeOf(strcutType);
			for (int offset = 0; bytes != null && offset + size <= bytes.Length; offset += size)
			{
				list.Add(BytesToStruct(bytes, offset, strcutType));
			}
			return list;
		}

		public int BytesToInt(byte[] bytes)
		{
			return BitConverter.ToInt32(bytes, 0);
		}

		/// <summary>
		/// GBK bytes of the text, without a terminator.
		/// </summary>
		public sbyte[] StringToSbyteArray(string str)
		{
			byte[] bytes = gb2312.GetBytes(str ?? string.Empty);
			sbyte[] result = new sbyte[bytes.Length];
			Buffer.BlockCopy(bytes, 0, result, 0, bytes.Length);
			return result;
		}

		/// <summary>
		/// GBK text up to the first zero byte.
		/// </summary>
		public string SbyteArrayToString(sbyte[] sbytes)
		{
			if (sbytes == null)
			{
				return string.Empty;
			}
			int len = Array.IndexOf(sbytes, (sbyte)0);
			if (len < 0)
			{
				len = sbytes.Length;
			}
			byte[] bytes = new byte[len];
			Buffer.BlockCopy(sbytes, 0, bytes, 0, len);
			return gb2312.GetString(bytes);
		}

		/// <summary>
		/// Copies src to the front of dst, as much as dst holds.
		/// </summary>
		public void memcpy<T>(T[] dst, T[] src)
		{
			Array.Copy(src, dst, Math.Min(dst.Length, src.Length));
		}

		public bool IsInteger(string value)
		{
			long result;
			return long.TryParse(value, out result);
		}

		/// <summary>
		/// '@' in the code's texts marks a line break.
		/// </summary>
		public string SliptString(string str)
		{
			return str == null ? null : str.Replace("@", "\n");
		}

		public string Print<T>(IEnumerable<T> list)
		{
			return list == null ? "null" : "[" + string.Join(",", list) + "]";
		}
	}
}
