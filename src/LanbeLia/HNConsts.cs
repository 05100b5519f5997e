/*
 * Two fixed pools of display names, four for boys and four for girls.
 */
namespace LanbeLia
{
    /// <summary>
    /// 防作弊场显示的名字
    /// </summary>
    public static class HNConsts
    {
        public static string[] boyName = new string[] { "帅哥", "少侠", "大侠", "公子" };
        public static string[] girlName = new string[] { "美女", "女侠", "佳人", "姑娘" };
    }
}
