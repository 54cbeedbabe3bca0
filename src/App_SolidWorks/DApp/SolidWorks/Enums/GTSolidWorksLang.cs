using Shared.Enums.Attributes;

namespace App_SolidWorks.DApp.SolidWorks.Enums
{
    /// <summary>
    /// The language SolidWorks starts in. GTString is the language's folder in the installation
    /// (lang\&lt;name&gt;) and the value kept in a project customisation. None and System leave
    /// SolidWorks in the language of the system.
    /// </summary>
    public enum GTSolidWorksLang
    {
        [GTString("")]
        None,

        [GTString("system")]
        System,

        [GTString("english")]
        English,

        [GTString("german")]
        German,

        [GTString("french")]
        French,

        [GTString("italian")]
        Italian,

        [GTString("spanish")]
        Spanish,

        [GTString("portuguese-brazilian")]
        Portuguese,

        [GTString("russian")]
        Russian,

        [GTString("polish")]
        Polish,

        [GTString("czech")]
        Czech,

        [GTString("turkish")]
        Turkish,

        [GTString("japanese")]
        Japanese,

        [GTString("korean")]
        Korean,

        [GTString("chinese-simplified")]
        ChineseSimple,

        [GTString("chinese")]
        ChineseTraditional
    }
}
