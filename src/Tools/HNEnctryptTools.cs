using System.Security.Cryptography;
using System.Text;

namespace Tools
{
	public class HNEnctryptTools
	{
		/// <summary>
		/// MD5 of the UTF-8 text as 32 lowercase hex characters.
		/// </summary>
		public static string MD5Encrypt(string str)
		{
			byte[] hash = MD5.HashData(Encoding.UTF8.GetBytes(str ?? string.Empty));
			StringBuilder builder = new StringBuilder();
			foreach (byte b in hash)
			{
				builder.Append(b.ToString("x2"));
			}
			return builder.ToString();
		}
	}
}
