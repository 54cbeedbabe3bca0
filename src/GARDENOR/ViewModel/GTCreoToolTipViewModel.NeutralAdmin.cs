/*
 * Builds the tooltip texts for the neutral Creo administration dialog. The constructor passes its
 * three strings to the base tooltip view model, then fills ten tooltip properties. Each property
 * gets a title containing a "{0}" placeholder and a German description. The UI reads these texts
 * through the properties once the instance exists.
 */
using GARDENOR.Model;
using GARDENOR.Shared.ViewModel;
using NLog;
using System;

namespace GARDENOR.ViewModel
{
    /// <summary> 
    /// 
    /// Die View-Model-Klasse für Creo-Administration-Tool-Tips.
    /// <para/>
    /// 
    /// Erzeugt im Konstruktor einen Dialogtexte für die UI.
    /// Die Dialogtexte sind dann über Properties abrufbar.
    /// 
    /// </summary> 

    public partial class GTCreoToolTipViewModel : GTAbstractToolTipViewModel
    {

        #region Klassenelementen

        /// <summary>
        /// Field initializers run before the base constructor, so this logger is taken from the
        /// current shared log manager even before the base class sets itself up.
        /// </summary>
        private readonly Logger aLoggerToUse = GTLogManager.Current.aLogToReport;

        #endregion

        #region Konstruktor

        /// <summary>
        /// The three arguments go unchanged to the base class; none of the tooltip texts assigned
        /// below use them.
        /// </summary>
        public GTCreoToolTipViewModel(string argParameterNameDataItem, string argAttributeNameString, string argAttributeNameString2)
        : base(argParameterNameDataItem, argAttributeNameString, argAttributeNameString2)
        {
            #region Tooltipps für Creo Neutrale Administration

            // Every tooltip here is built the same way: a title with an unfilled "{0}"
            // placeholder, a description, false and two null arguments. Only the texts differ
            // between the ten entries.
            this.NameSiteInfo = new GTAdminParameterToolTip("{0} Ihr Name", "Ihr Name wird als Verantwortlicher im Log-File eingetragen.", false, null, null);
            this.VersionCreo = new GTAdminParameterToolTip("{0} Creo Version", "Die Creo Version.", false, null, null);
            this.CopyConfigUi = new GTAdminParameterToolTip("{0} Copy-Config-GUI", "Führt Aktionen im CC-GUI-Mode aus.", false, null, null);
            this.CopyConfigVal = new GTAdminParameterToolTip("{0} Missing CFGs", "Nur die Configs, die nicht im Home-Ordner aufgefundenen wurde, werden kopiert.", false, null, null);
            this.CopyConfigPro = new GTAdminParameterToolTip("{0} Migrate-Config-PRO", "Führt eine Migration der Pro/E-Dateien (*.MP, *.xp*) auf die Creo-Configs (*.CFGP*) durch.", false, null, null);
            this.CopyConfigSup = new GTAdminParameterToolTip("{0} Migrate-Config-Sup", "Führt eine Migration der UI-Dateien (UI*.*) auf die Creo-Configs (*.CFGP*) durch.", false, null, null);
            this.ConfigInHome = new GTAdminParameterToolTip("{0} Config-In-Home", "Kopiert/Migriert Configs in den Home Ordner ({GT_USER_HOME}).", false, null, null);
            this.ConfigFileLocation = new GTAdminParameterToolTip("{0} Config-File-Location", "Kopiert Configs in einen bestimmten Order.", false, null, null);
            this.CalcLicExtensions = new GTAdminParameterToolTip("{0} Calc-Lic-Extensions", "Die Funktion berechnet die Extensions für die Lizenzdatei-Generierung.", false, null, null);
            this.CreoAgentHome = new GTAdminParameterToolTip("{0} Creo-Agent-Home", "Gibt das Basis-Verzeichnis im Dialog vor.", false, null, null);
            #endregion
        }

        #endregion

        #region Eigenschaften

        /// <summary>
        /// Get-only, so NameSiteInfo and VersionCreo can be assigned only in the constructor and
        /// stay fixed for the instance's lifetime.
        /// </summary>
        public GTAdminParameterToolTip NameSiteInfo { get; }

        public GTAdminParameterToolTip VersionCreo { get; }

        /// <summary>
        /// This tooltip and the seven that follow have public setters, unlike the two above, so
        /// other code can replace them after construction.
        /// </summary>
        public GTAdminParameterToolTip CopyConfigUi { get; set; }

        public GTAdminParameterToolTip CopyConfigVal { get; set; }

        public GTAdminParameterToolTip CopyConfigPro { get; set; }

        public GTAdminParameterToolTip CopyConfigSup { get; set; }

        public GTAdminParameterToolTip ConfigInHome { get; set; }

        public GTAdminParameterToolTip ConfigFileLocation { get; set; }

        public GTAdminParameterToolTip CalcLicExtensions { get; set; }

        public GTAdminParameterToolTip CreoAgentHome { get; set; }

        #endregion
    }
}
