/// <summary>
/// 带一个参数的回调（平台插件回调等）
/// </summary>
public delegate void EVENT_ELEMENT(object param);
