/*
 * Declares the enums for Creo apps, config file locations and languages. Attributes on each value
 * carry the strings it maps to: a name, a display name, an executable, an ISO code or a
 * command-line language argument. Member names and attribute strings differ, for example English
 * maps to "c" and "EN", so lookups must go through the attributes.
 */
using System.ComponentModel;
using Shared.Enums.Attributes;

namespace Api.Enums.ELROTRA
{
    #region Creo Apps

    public enum GTCreoAppId
    {
        [GTString("Creo Parametric")]
        [JalleMexCreator(typeof(GARDENOR.Shared.DApp.Creo.GTCreoProjectCreator))]
        [GTDisplayName("Creo Parametric")]
        [GTApplicationType("parametric")]
        [GTExec("parametric.exe")]
        [GTValidReleases("Creo2, Creo3, Creo4, Creo5, Creo6, Creo7, Creo8, Creo9, Creo10, Creo10Plus, Creo11")]
        Parametric = 0
    }

    #endregion

    #region Version

    /// <summary>
    /// The DefaultValue attribute names Inherit, which is also value 0, so an unset field and the
    /// declared default agree. Inherit's display name is empty.
    /// </summary>
    [DefaultValue(GTConfigFileLocation.Inherit)]
    public enum GTConfigFileLocation
    {
        [GTDisplayName("")]
        Inherit = 0,

        [GTDisplayName("Text")]
        Txt = 1,

        [GTDisplayName("Home")]
        Usr = 2,

        [GTDisplayName("Start")]
        Start = 3
    }
    #endregion

    #region

    /// <summary>
    /// Members have no explicit numbers, so they run from None = 0 through Portuguese = 12, and
    /// inserting or reordering members shifts every later value.
    /// </summary>
    public enum GTCreoLangId
    {
        [GTString("")]
        [GTDisplayName("Creo_Lang_Empty")]
        [GTIsoThreeLetterCode("")]
        [GTCreoLangCmdArg("")]
        None,

        [GTString("system")]
        [GTDisplayName("Creo_Lang_System")]
        [GTIsoThreeLetterCode("")]
        [GTCreoLangCmdArg("system")]
        System,

        [GTString("c")]
        [GTDisplayName("Creo_Lang_English")]
        [GTIsoThreeLetterCode("eng")]
        [GTCreoLangCmdArg("EN")]
        English,

        /// <summary>
        /// Some ISO codes hold two three-letter codes joined by a slash, here ger and deu, so a
        /// reader expecting exactly three letters must split on the slash.
        /// </summary>
        [GTString("german")]
        [GTDisplayName("Creo_Lang_German")]
        [GTIsoThreeLetterCode("ger/deu")]
        [GTCreoLangCmdArg("DE")]
        German,

        [GTString("italian")]
        [GTDisplayName("Creo_Lang_Italian")]
        [GTIsoThreeLetterCode("ita")]
        [GTCreoLangCmdArg("IT")]
        Italian,

        [GTString("french")]
        [GTDisplayName("Creo_Lang_French")]
        [GTIsoThreeLetterCode("fra/fre")]
        [GTCreoLangCmdArg("FR")]
        France,

        [GTString("spanish")]
        [GTDisplayName("Creo_Lang_Spanish")]
        [GTIsoThreeLetterCode("spa")]
        [GTCreoLangCmdArg("ES")]
        Spanish,

        [GTString("japanese")]
        [GTDisplayName("Creo_Lang_Japanese")]
        [GTIsoThreeLetterCode("jpn")]
        [GTCreoLangCmdArg("JA")]
        Japanise,

        [GTString("chs")]
        [GTDisplayName("Creo_Lang_Chinese_Simplified")]
        [GTIsoThreeLetterCode("chi")]
        [GTCreoLangCmdArg("ZH_CN")]
        ChinesiseSimple,

        [GTString("cht")]
        [GTDisplayName("Creo_Lang_Chinese_Traditional")]
        [GTIsoThreeLetterCode("zho")]
        [GTCreoLangCmdArg("ZH_TW")]
        Chinesise,

        [GTString("korean")]
        [GTDisplayName("Creo_Lang_Korean")]
        [GTIsoThreeLetterCode("kor")]
        [GTCreoLangCmdArg("KO")]
        Corean,

        [GTString("russian")]
        [GTDisplayName("Creo_Lang_Russian")]
        [GTIsoThreeLetterCode("rus")]
        [GTCreoLangCmdArg("RU")]
        Russian,

        [GTString("portuguese")]
        [GTDisplayName("Creo_Lang_Brazilian_Portuguese")]
        [GTIsoThreeLetterCode("por")]
        Portuguese,
    }
    #endregion
}
