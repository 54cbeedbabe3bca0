using Shared.Enums.Attributes;

namespace App_SolidWorks.DApp.SolidWorks.Enums
{
    /// <summary>
    /// The language SolidWorks starts in.
    /// </summary>
    public enum GTSolidWorksLang
    {
        [GTString("")]
        None,

        [GTString("system")]
        System
    }
}
