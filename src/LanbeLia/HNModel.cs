namespace LanbeLia
{
    /// <summary>
    /// 数据模型
    /// </summary>
    public abstract class HNModel
    {
        public abstract string Name { get; }
    }
}
