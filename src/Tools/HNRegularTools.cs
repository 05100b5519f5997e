using System.Text.RegularExpressions;

namespace Tools
{
	/// <summary>
	/// 表单输入的格式检查：手机号、身份证号、纯数字
	/// </summary>
	public static class HNRegularTools
	{
		/// <summary>
		/// 11 位手机号，1 开头
		/// </summary>
		public static bool IsHandset(string str)
		{
			return !string.IsNullOrEmpty(str) && Regex.IsMatch(str, @"^1[3-9]\d{9}$");
		}

		/// <summary>
		/// 15 位数字，或 17 位数字加一位数字或 X
		/// </summary>
		public static bool IsIDcard(string str)
		{
			return !string.IsNullOrEmpty(str) && Regex.IsMatch(str, @"^(\d{15}|\d{17}[\dXx])$");
		}

		public static bool IsNumber(string str)
		{
			return !string.IsNullOrEmpty(str) && Regex.IsMatch(str, @"^\d+$");
		}
	}
}
