/*
 * Declares a small bindable item type nested in the CED view model that holds a numeric Id and a
 * Path string. It derives from a bindable base without validation and uses PostSharp's
 * NotifyPropertyChanged attribute.
 */
using Database.Model.Templates.System;
using GARDENOR.Shared.DApp.CoCreate.UI.ToolTips;
using GARDENOR.Shared.ViewModel;
using PostSharp.Patterns.Model;

namespace GARDENOR.Shared.DApp.CoCreate.UI
{
    #region Use-Case:CED-Änderungsverfahren; UMSTIEG CoCreate auf PDM
    public sealed partial class GTCedViewModel : GTAbstractProjectViewModel<GTCedToolTipViewModel>, IGTCedSystemEnvs, IGTHasStandardSystemEnvs, IGTSystemEnvs, IGTHasDefaults<IGTCedSystemEnvs>, IGTHasIdentifier
    {
        #region ----------------- delcar classes -------------
        [NotifyPropertyChanged(ExcludeExplicitProperties = true)]
        public partial class GTCedDelItem : global::Shared.ViewModel.GTBindableBaseNoValidation
        {
            #region ---------- Path --------

            /// <summary>
            /// Auto-property; nothing here checks its range or whether it is unique among items.
            /// </summary>
            public int Id { get; set; }

            private string pathValue;
            public string Path
            {
                get { return pathValue; }
                set
                {

                    // The setter stores any value, null or empty included, with no check and no
                    // explicit change notification.
                    pathValue = value;
                }
            }
            #endregion

        }

        #endregion

    }
    #endregion
}
