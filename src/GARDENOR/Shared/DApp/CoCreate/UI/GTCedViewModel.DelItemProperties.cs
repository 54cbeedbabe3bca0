using Database.Model.Templates.System;

using App_CED.DApp.CoCreate.Enum;
using GARDENOR.Shared.DApp.CoCreate.UI.ToolTips;

using PostSharp.Patterns.Model;

using Shared.Enums.ELROTRA;

namespace GARDENOR.Shared.DApp.CoCreate.UI
{
    public sealed partial class
        GTCedViewModel : ViewModel.GTAbstractProjectViewModel<UI.ToolTips.GTCedToolTipViewModel>,
            IGTCedSystemEnvs, IGTHasDefaults<IGTCedSystemEnvs>
    {
        /// <summary>
        /// Inner class GTCedDelItem
        /// </summary>
        public partial class GTCedDelItem : global::Shared.ViewModel.GTBindableBaseNoValidation
        {
            #region Properties for use by ViewModel

            /// <summary>
            /// Gets or sets the Id.
            /// </summary>
            /// <value>
            /// The Id.
            /// </value>
            public int Id
            {
                // The setter accepts any int, including zero, negatives and numbers already used
                // by another entry.
                get;
                set;
            }

            /// <summary>
            /// Gets or sets the path.
            /// </summary>
            public string Path
            {
                // Nothing here checks the path, so null, empty or duplicate paths are kept as
                // given.
                get;
                set;
            }

            #endregion
        }
    }
}
