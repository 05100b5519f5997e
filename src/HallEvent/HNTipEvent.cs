/*
 * Base class that adds a result flag and tip text; the bank events derive from it.
 */
namespace HallEvent
{
	/// <summary>
	/// 带结果和提示文字的事件（银行的各种结果）
	/// </summary>
	public abstract class HNTipEvent : HNHallEvent
	{
		public bool Result;
		public string Tip;
	}
}
