/*
 * Holds the state of the Inventor info view model as public properties: string pairs of current
 * and old lengths and change dates, a destination, license servers, a name and language, four
 * config sub-view-models and a link to the project.
 */
using Autodesk.Inventor;

using GARDENOR.Core.DApp.Inventor;
using GARDENOR.Core.DApp.Inventor.Config.Extensions;
using GARDENOR.Core.DApp.Inventor.Model;
using GARDENOR.Core.DApp.Inventor.SkpParser.Extensions;
using GARDENOR.Shared.DApp.Events;
using GARDENOR.Shared.DApp.Generic.ViewModel;
using GARDENOR.Shared.DApp.Inventor.Extensions;
using GARDENOR.Shared.DApp.ViewModel;
using GARDENOR.Shared.Extensions;

using PostSharp.Patterns.Model;

using System;
using System.Management;

namespace GARDENOR.Shared.DApp.Inventor.UI
{
    [NotifyPropertyChanged(ExcludeExplicitProperties = true)]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE1006:Naming Styles", Justification = "<Ausstehend>")]
    public partial class GTInventorInfoViewModel : GARDENOR.Shared.DApp.Generic.ViewModel.GTGenericInfoViewModel
    {
        public string InvAppOptionsOldLength { get; set; }

        public string InvCustomChangeDate { get; set; }

        public string InvCustomDestination { get; set; }

        public string InvCustomLength { get; set; }

        public string InvCustomOldChangeDate { get; set; }

        public string InvCustomOldLength { get; set; }

        /// <summary>
        /// Only this class or subclasses can assign it, so it is read-only from outside the class
        /// hierarchy.
        /// </summary>
        public string LicServers { get; protected set; }

        public string Name { get; set; }

        /// <summary>
        /// Get-only, so it can be set only by a constructor or initializer.
        /// </summary>
        public string OrigLang { get; }

        public GTGenericConfigViewModel PdmUiXmlViewModel { get; protected set; }

        public GTGenericConfigViewModel PdmXmlViewModel { get; protected set; }

        public GTGenericConfigViewModel PrivateUiXmlViewModel { get; protected set; }

        public GTGenericConfigViewModel PrivateXmlViewModel { get; protected set; }

        /// <summary>
        /// A weak reference does not keep the project alive, so callers must use TryGetTarget and
        /// handle a project that has already been collected.
        /// </summary>
        public WeakReference<GTInventorProject> Prj { get; }
    }
}
