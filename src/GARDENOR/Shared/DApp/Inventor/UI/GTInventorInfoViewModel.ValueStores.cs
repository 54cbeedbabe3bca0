/*
 * Holds the data side of an inventory info view model as plain auto-properties with public getters
 * and setters, with no logic of its own. It groups single configuration view models, lists of
 * options and add-ons, string-keyed configuration dictionaries, a yes/no choice and a target
 * version. None of the properties has an initializer, so each reference-typed one reads null until
 * something assigns it.
 */
using App_Inventor.DApp.Inventor.Enums;
using System.Collections.ObjectModel;
using GARDENOR.ViewModel;
using Shared.Enums.ELROTRA;
using GARDENOR.Shared.DApp.ViewModel;
using System.Security.Authentication;
using PostSharp.Patterns.Model;

using System.Collections.Concurrent;
using GARDENOR.Shared.DApp.Generic.ViewModel;

namespace GARDENOR.Shared.DApp.Inventor.UI
{
    public partial class GTInventorInfoViewModel : GTGenericInfoViewModel
    {
        public string InventoryTitle { get; set; }


        public GTGenericConfigViewModel PrimaryConfig { get; set; }

        public GTGenericConfigViewModel SecondaryConfig { get; set; }

        /// <summary>
        /// Nested collection: each inner collection is one group of option entries.
        /// </summary>
        public ObservableCollection<ObservableCollection<JalleMexOptionsInfo>> OptionGroups { get; set; }
        public ObservableCollection<JalleMexOptionsInfo> PrimaryOptions { get; set; }
        public ObservableCollection<JalleMexOptionsInfo> SecondaryOptions { get; set; }



        /// <summary>
        /// The four dictionaries share one key and value type but are separate stores, so a key in
        /// one says nothing about the others.
        /// </summary>
        public GTObservableConcurrentDictionary<string, GTGenericConfigViewModel> PrimaryConfigs { get; set; }

        public GTObservableConcurrentDictionary<string, GTGenericConfigViewModel> SecondaryConfigs { get; set; }

        public GTObservableConcurrentDictionary<string, GTGenericConfigViewModel> TertiaryConfigs { get; set; }

        public GTObservableConcurrentDictionary<string, GTGenericConfigViewModel> ExtraConfigs { get; set; }


        public ObservableCollection<GTAddOnViewModel> PrimaryAddOns { get; set; }

        public ObservableCollection<GTAddOnViewModel> SecondaryAddOns { get; set; }

        public GTYesNo YesNoChoice { get; set; }


        public GTGenericConfigViewModel HeaderConfig { get; set; }

        public GTGenericConfigViewModel FooterConfig { get; set; }

        public GTGenericConfigViewModel LeftConfig { get; set; }

        public GTGenericConfigViewModel RightConfig { get; set; }

        public GTInventorVersion TargetVersion { get; set; }
    }
}
