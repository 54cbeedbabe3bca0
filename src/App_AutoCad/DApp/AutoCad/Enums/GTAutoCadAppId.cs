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
        [GTProductId("01")]
        [GTExec("acad.exe")]
        AutoCad,

        [GTString("AutoCAD LT")]
        [GTApplicationType("ACADLT")]
        [GTProductId("01")]
        [GTExec("acadlt.exe")]
        AutoCadLt,

        [GTString("AutoCAD Mechanical")]
        [GTApplicationType("ACADM")]
        [GTProductId("05")]
        [GTExec("acad.exe")]
        Mechanical,

        [GTString("AutoCAD Architecture")]
        [GTApplicationType("ACA")]
        [GTProductId("04")]
        [GTExec("acad.exe")]
        Architecture
    }
}
