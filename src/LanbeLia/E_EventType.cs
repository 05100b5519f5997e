/*
 * Enum whose member names act as HNMVC event keys, so renaming a member changes which commands and
 * views an event reaches.
 */
namespace LanbeLia
{
    /// <summary>
    /// 命令事件名（以 ToString() 作为事件名）
    /// </summary>
    public enum E_EventType
    {
        E_LoadSecen,
        E_LoadGameUI,
        E_Test,
        E_GameStateTwo,
        E_GameBegin,
        E_GameSendAllCard,
        E_GameSendAllCardFinish,
        E_ChatUIView,
        E_VoiceChat,
    }
}
