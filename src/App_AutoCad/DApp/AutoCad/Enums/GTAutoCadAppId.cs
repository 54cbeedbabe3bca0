using Shared.Enums.Attributes;

namespace App_AutoCad.DApp.AutoCad.Enums
{
    /// <summary>
    /// The programs of the AutoCAD family. GTApplicationType is the product switch (/product) and the name of the project image.
    /// </summary>
    public enum GTAutoCadAppId
    {
        [GTString("AutoCAD")]
        [GTApplicationType("ACAD")]
        [GTExec("acad.exe")]
        AutoCad,

        [GTString("AutoCAD LT")]
        [GTApplicationType("ACADLT")]
        [GTExec("acadlt.exe")]
        AutoCadLt,

        [GTString("AutoCAD Mechanical")]
        [GTApplicationType("ACADM")]
        [GTExec("acad.exe")]
        Mechanical,

        [GTString("AutoCAD Architecture")]
        [GTApplicationType("ACA")]
        [GTExec("acad.exe")]
        Architecture
    }
}
