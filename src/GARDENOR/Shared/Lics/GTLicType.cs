namespace GARDENOR.Shared.Lics
{
    /// <summary>Enumeration of license type</summary>
    public enum GTLicType
    {
        /// <summary>Genius License (Licbench)</summary>
        Genius = 0,

        /// <summary>Creo License (Lmtools, Wlremd)</summary>
        Ptc = 1,

        /// <summary>SolidWorks License (Swlicsrvr)</summary>
        SolidWorks = 2,
    }
}
