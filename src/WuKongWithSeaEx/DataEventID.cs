namespace WuKongWithSeaEx
{
    /// <summary>
    /// The game's event ids (as its sibling Fisherman numbers them), with the end of the special
    /// users' list.
    /// </summary>
    public enum DataEventID : int
    {
        FishTrace = 0,
        UserFire,
        CatchFish,
        FishArry,
        FishArryEnd,
        SweepFish,
        SweepFishRes,
        FishGroupTrace,
        UnLockFish,
        SuperConfig,
        UpdateOnLineUserInfo,
        UpdateStock,
        S_C_SWITCH_INFO_EVENT,
        S_C_FISH_NAME_EVENT,
        S_C_UPDATE_SPECIAL_INFO_SIG_EVENT,
        S_C_END_UPDATE_ONLINEUSER_INFO_SIG_EVENT,
        S_C_UPDATE_CONTROL_INFO_EVENT,
        SweepFishEx,
        S_C_UPDATE_SPECIAL_INFO_SIG_END
    }

    /// <summary>
    /// The game station of the game info: only GS_WAIT_SETGAME carries the station's data.
    /// </summary>
    public enum GameState : byte
    {
        GS_WAIT_SETGAME = 0,
        GS_WAIT_AGREE = 1,
    };
}
