using Shared.Enums.Attributes;

namespace App_Inventor.DApp.Inventor.Enums
{
    /// <summary>
    /// The language Inventor starts in. GTIsoThreeLetterCode is Inventor's language folder and its /language= switch; GTString is the value kept in a project customisation. None and System start Inventor without a language of its own.
    /// </summary>
    public enum GTInventorLang
    {
        [GTString("")]
        [GTIsoThreeLetterCode("")]
        None,

        [GTString("system")]
        [GTIsoThreeLetterCode("")]
        System,

        [GTString("english")]
        [GTIsoThreeLetterCode("ENU")]
        English,

        [GTString("german")]
        [GTIsoThreeLetterCode("DEU")]
        German,

        [GTString("french")]
        [GTIsoThreeLetterCode("FRA")]
        French,

        [GTString("italian")]
        [GTIsoThreeLetterCode("ITA")]
        Italian,

        [GTString("spanish")]
        [GTIsoThreeLetterCode("ESP")]
        Spanish,

        [GTString("portuguese")]
        [GTIsoThreeLetterCode("PTB")]
        Portuguese,

        [GTString("russian")]
        [GTIsoThreeLetterCode("RUS")]
        Russian,

        [GTString("polish")]
        [GTIsoThreeLetterCode("PLK")]
        Polish,

        [GTString("czech")]
        [GTIsoThreeLetterCode("CSY")]
        Czech,

        [GTString("japanese")]
        [GTIsoThreeLetterCode("JPN")]
        Japanese,

        [GTString("korean")]
        [GTIsoThreeLetterCode("KOR")]
        Korean,

        [GTString("chinese_simple")]
        [GTIsoThreeLetterCode("CHS")]
        ChineseSimple,

        [GTString("chinese_traditional")]
        [GTIsoThreeLetterCode("CHT")]
        ChineseTraditional
    }
}
