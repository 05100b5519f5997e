/// <summary>When a UITweener plays: only when asked, or each time its object is enabled.</summary>
public enum TweenPlayType
{
	Manual,
	OnEnablePlay
}
