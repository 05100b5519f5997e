/// <summary>
/// 无参数的回调
/// </summary>
public delegate void EVENT_VOID();
