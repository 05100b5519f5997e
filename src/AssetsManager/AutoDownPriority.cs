/*
 * Ranks automatic downloads: every selected-game kind (6 to 10) outranks every unselected kind (1
 * to 5), and HeadSelect is highest.
 */
namespace AssetsManager
{
    /// <summary>
    /// 自动下载优先级，值越大越先下载
    /// </summary>
    public enum AutoDownPriority
    {
        Lowest = 0,
        UnSelectGameResource,
        UnSelectedLoadingIcon,
        UnSelectDeskIcon,
        UnSelectRoomIcon,
        UnSelectGameIcon,
        SelectGameResource,
        SelectedLoadingIcon,
        SelectedDeskIcon,
        SelectedRoomIcon,
        SelectedGameIcon,
        //被打断的下载任务
        HeadSelect,
    }
}
