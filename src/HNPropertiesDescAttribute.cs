using System;

/// <summary>
/// The text shown for an enum member.
/// </summary>
[AttributeUsage(AttributeTargets.Field)]
public class HNPropertiesDescAttribute : Attribute
{
	public string Desc;

	public HNPropertiesDescAttribute(string desc)
	{
		Desc = desc;
	}
}
