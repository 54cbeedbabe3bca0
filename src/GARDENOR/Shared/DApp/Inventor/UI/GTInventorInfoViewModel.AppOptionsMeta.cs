/*
 * Holds state the Inventor info view model keeps: two config view models, three add-in lists,
 * installed languages, directories and text metadata about app options. Every member here is an
 * auto-property with no logic, so the class-level change-notification aspect raises
 * PropertyChanged whenever one is reassigned.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Xml.Serialization;
using App_Inventor.DApp.Inventor.Enums;
using GARDENOR;
using GARDENOR.Enums.Inventor;
using GARDENOR.Shared.DApp.Generic.ViewModel;
using GARDENOR.Shared.DApp.Helper;
using GARDENOR.Shared.DApp.ViewModel;
using GARDENOR.Shared.Generic.Helper;
using GARDENOR.ViewModel;
using NLog;
using PostSharp.Patterns.Model;
using PostSharp.Patterns.Xaml;
using Enum = System.Enum;

namespace GARDENOR.Shared.DApp.Inventor.UI
{
    [NotifyPropertyChanged(ExcludeExplicitProperties=true)]
    public partial class GTInventorInfoViewModel:GTGenericInfoViewModel
    {
        public GTGenericConfigViewModel GlobalXmlViewModel { get; private set;} 

        public GTGenericConfigViewModel GlobalUiXmlViewModel { get; private set;} 

        #region Inventor Info

        /// <summary>
        /// The private setter means only this class can replace the collection, though outside code
        /// can still add or remove its items.
        /// </summary>
        public ObservableCollection<GTAddOnViewModel> GlobalAddInsDependent { get; private set;} 

        public ObservableCollection<GTAddOnViewModel> GlobalAddInsIndependent { get; private set;} 

        public ObservableCollection<GTAddOnViewModel> GardenorAddIns { get; private set;} 

        /// <summary>
        /// Unlike the add-in lists, this collection can be replaced from outside the class.
        /// </summary>
        public ObservableCollection<GTInventorLang> InstalledLang { get; set;} 

        public string DataDir { get; set;} 

        #endregion Inventor Info

        #region node app option meta data

        public string InstallDir { get; set;} 

        /// <summary>
        /// Dates and length are plain strings, so nothing is parsed or checked on assignment.
        /// </summary>
        public string InvAppOptionsChangeDate { get; set;} 

        public string InvAppOptionsDestination { get; set;} 

        public string InvAppOptionsLength { get; set;} 

        public string InvAppOptionsOldChangeDate { get; set;} 

        #endregion
    }
}
