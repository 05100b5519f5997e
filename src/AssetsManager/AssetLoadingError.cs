namespace AssetsManager
{
    /// <summary>
    /// 资源加载错误（None 与 NONE 是同一个值）
    /// </summary>
    public enum AssetLoadingError
    {
        None = 0,
        NONE = None,
        //读文件错误
        IOError,
        //创建AssetBundle错误
        CreatError,
    }
}
