using Api.Enums.ELROTRA;

namespace Shared.XtOpHandle
{
    /// <summary>
    /// Names for the kinds of Creo application a project can start (the programs run by xtop).
    /// The values are constants of GTCreoAppId, so they can be used as case labels when switching
    /// over GTCreoProjectDto.GetCreoType().
    /// </summary>
    public static class CreoTypes
    {
        /// <summary>
        /// Creo Parametric, the only Creo application id there is.
        /// </summary>
        public const GTCreoAppId Creo = GTCreoAppId.Parametric;
    }
}
