/*
 * Registers a new HNtestModel each run, replacing any earlier one of that type.
 */
namespace LanbeLia
{
    /// <summary>
    /// 测试：注册测试模型
    /// </summary>
    public class HNtestComand : HNController
    {
        public override void Execute(object data)
        {
            HNMVC.RegisterModel(new HNtestModel());
        }
    }
}
