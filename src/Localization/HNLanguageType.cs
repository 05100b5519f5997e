namespace Localization
{
    /// <summary>
    /// The type of the language.
    /// </summary>
    public enum HNLanguageType
    {
        /// <summary>
        /// Values count up from 0 in declaration order; inserting an entry shifts every value after
        /// it.
        /// </summary>
        Simplified = 0,   //简体中文
        Traditional,      //繁体中文
        English,          //英文
        Japanese,         //日文
        Korean,           //韩文
    }
}
