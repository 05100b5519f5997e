namespace LanbeLia
{
    /// <summary>
    /// 命令：事件发出时由 HNMVC 新建并执行
    /// </summary>
    public abstract class HNController
    {
        public abstract void Execute(object data);
    }
}
