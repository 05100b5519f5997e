using System;
using System.Reflection;

namespace Tools
{
	public class HNPropertiesUtils
	{
		/// <summary>
		/// The member's HNPropertiesDesc text, or its name when it has none.
		/// </summary>
		public static string GetDescByProperties(Enum value)
		{
			FieldInfo field = value.GetType().GetField(value.ToString());
			if (field == null)
			{
				return value.ToString();
			}
			HNPropertiesDescAttribute attr = (HNPropertiesDescAttribute)Attribute.GetCustomAttribute(field, typeof(HNPropertiesDescAttribute));
			return attr == null ? value.ToString() : attr.Desc;
		}
	}
}
