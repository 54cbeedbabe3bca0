namespace App_Inventor.DApp.Inventor.Enums
{
    /// <summary>
    /// Language codes of GTInventorLang as Windows language ids (LCID), the form that an Inventor
    /// add-in manifest uses in &lt;DisplayName Language="..."&gt;.
    /// </summary>
    public static class GTInventorLangExtensions
    {
        /// <summary>
        /// The LCID of the language as text, e.g. "1033" for English; empty for None and System,
        /// which have no language of their own.
        /// </summary>
        public static string GetInventorLangProductCode(this GTInventorLang lang)
        {
            switch (lang)
            {
                case GTInventorLang.English: return "1033";
                case GTInventorLang.German: return "1031";
                case GTInventorLang.French: return "1036";
                case GTInventorLang.Italian: return "1040";
                case GTInventorLang.Spanish: return "1034";
                case GTInventorLang.Portuguese: return "1046";
                case GTInventorLang.Russian: return "1049";
                case GTInventorLang.Polish: return "1045";
                case GTInventorLang.Czech: return "1029";
                case GTInventorLang.Japanese: return "1041";
                case GTInventorLang.Korean: return "1042";
                case GTInventorLang.ChineseSimple: return "2052";
                case GTInventorLang.ChineseTraditional: return "1028";
                default: return string.Empty;
            }
        }
    }
}
