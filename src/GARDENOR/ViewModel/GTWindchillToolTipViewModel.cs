/*
 * Keeps one tooltip object per parameter property and fills a named one on request.
 * GenerateTooltip finds the property by reflection and clears its title and default value. It then
 * builds the tooltip either from a fresh Creo system env reset to defaults or from the standard
 * system env stored in the database. The stored flag set through IsGlobal picks the branch, so
 * IsGlobal must be called before GenerateTooltip.
 */
using Database.Model.System;
using Database.Model.Templates.System;
using GARDENOR.Shared;
using GARDENOR.Shared.DB;
using GARDENOR.Shared.ViewModel;
using PostSharp.Patterns.Model;
using Shared.DB.Model;
using System;

namespace GARDENOR.ViewModel
{
    [NotifyPropertyChanged(ExcludeExplicitProperties = true)]
    public class GTWindchillToolTipViewModel : GTAbstractToolTipViewModel
    {

        /// <summary>
        /// Set only by IsGlobal; it starts false, so the group branch runs until IsGlobal(true) is
        /// called.
        /// </summary>
        private bool _isGlobal;
        public GTAdminParameterToolTip AutoReg
        {
            get;
            set;
        }

        public GTAdminParameterToolTip CreoAgentHome
        {
            get;
            set;
        }

        public GTAdminParameterToolTip MaxHttpUpload
        {
            get;
            set;
        }

        public GTAdminParameterToolTip OptimizeActiveX
        {
            get;
            set;
        }

        public GTAdminParameterToolTip ProWtThreads
        {
            get;
            set;
        }

        public GTAdminParameterToolTip PtcWfCache
        {
            get;
            set;
        }

        public GTAdminParameterToolTip PtcWfRoot
        {
            get;
            set;
        }
        public GTAdminParameterToolTip ElrotraAutoRen
        {
            get;
            set;
        }

        public GTAdminParameterToolTip ElrotraWcContext
        {
            get;
            set;
        }

        public GTAdminParameterToolTip ElrotraWcContextType
        {
            get;
            set;
        }
        public GTAdminParameterToolTip ElrotraWcSetOnline
        {
            get;
            set;
        }

        public GTAdminParameterToolTip ElrotraWcSrvName
        {
            get;
            set;
        }

        public GTAdminParameterToolTip ElrotraWcSrvUrl
        {
            get;
            set;
        }
        public GTAdminParameterToolTip ElrotraWcWs
        {
            get;
            set;
        }
        public GTAdminParameterToolTip TbxSearchMode
        {
            get;
            set;
        }

        internal override void GenerateTooltip(string propertyName, string projectValue, bool isGlobal)
        {
            // Any exception during lookup or generation is swallowed, which can leave the tooltip
            // with only its cleared title and default.
            try
            {
                // An unknown name, a null value or a value of another type makes the pattern fail,
                // and nothing is done.
                if (GetType().GetProperty(propertyName)?.GetValue(this) is GTAdminParameterToolTip toolTip)
                {
                    // Clears values from an earlier call so they do not remain when the new
                    // content is built.
                    toolTip.SetTitle("");
                    toolTip.SetDefaultValue(string.Empty, string.Empty);


                    if (_isGlobal)
                    {
                        // Built in memory and reset to defaults to serve as the baseline for
                        // global values.
                        IGTCreoSystemEnvs defenv = new GTTblCreoSystemEnv().AsInterface();
                        defenv.SetToDefault();
                        GenerateGlobal(toolTip, propertyName, projectValue, defenv);
                    }
                    else
                    {
                        GenerateGroup(toolTip, propertyName, projectValue);
                    }

                }
            }
            catch (Exception)
            {
            }
        }
        private void GenerateGroup(GTAdminParameterToolTip tooltip, string propertyName, string projectValue)
        {
            // Group tooltips compare against the standard system env record with id 1.
            GenerateGroup(tooltip, propertyName, projectValue, GTDataBase.GetInstance().GetSystemEnv<IGTStandardSystemEnvs>(1L), false);
        }

        internal override GTAdminParameterToolTip GetToolTip(string propertyName)
        {
            return GTAbstractToolTipViewModel.GetToolTip(this, propertyName);
        }

        /// <summary>
        /// Affects only GenerateTooltip calls made after it.
        /// </summary>
        internal void IsGlobal(bool global)
        {
            _isGlobal = global;
        }
    }
}
