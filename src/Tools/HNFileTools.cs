using System.IO;
using UnityEngine;

namespace Tools
{
	/// <summary>
	/// 本地文件读写
	/// </summary>
	public class HNFileTools : MonoBehaviour
	{
		/// <summary>
		/// 读取文件，文件不存在时返回 null
		/// </summary>
		public static byte[] ReadFile(string path)
		{
			if (!File.Exists(path))
			{
				return null;
			}
			return File.ReadAllBytes(path);
		}

		/// <summary>
		/// 写入文件（覆盖）
		/// </summary>
		public static void WriteFile(string path, byte[] data)
		{
			Directory.CreateDirectory(Path.GetDirectoryName(path));
			File.WriteAllBytes(path, data);
		}
	}
}
