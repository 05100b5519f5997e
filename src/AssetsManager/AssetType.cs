namespace AssetsManager
{
    /// <summary>
    /// 资源包类型（由资源包名得出，见 AssetBundleStr.GetAssetType）
    /// </summary>
    public enum AssetType
    {
        //平台配置（AssetBundleManifest）
        Config = 0,
        //大厅资源
        Hall,
        //大厅其他公用资源
        Others,
        //游戏图标
        GameIconItem,
        //游戏加载图标
        GameLoadingIcon,
        //游戏房间
        Room,
        //游戏桌子
        Desk,
        //游戏资源
        GameItem,
    }
}
