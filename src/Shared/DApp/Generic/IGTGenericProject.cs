/*
 * Defines a project as the launcher lists it. It holds editable display data such as names,
 * description, sort and group positions, and flags for errors, warnings, lock, hidden, debug and
 * borrowing. It also exposes two UI elements, one for configuration and one for information.
 * Getter methods such as GetName, GetHidden and GetLocked exist next to the Name, IsHidden and
 * IsLocked properties, and the interface does not say how each pair relates. Start takes a license
 * context, and StarterLicenseContext holds one as well.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows;
using CreoApp.DApp.Creo;
using MahApps.Metro.IconPacks;
using Shared.AppStatus;
using Shared.Enums;
using Shared.License;
using GARDENOR.Shared.DApp.Creo;
using GARDENOR.Shared.DApp.Generic;
using GARDENOR.Shared.DApp.ViewModel;

namespace Shared.DApp.Generic
{
    public interface IGTGenericProject
    {
        string BorrowEndDate { get; set; }
        UIElement ConfigArea { get; }
        string Description { get; set; }
        Visibility DescriptionVisibility { get; set; }
        string DisplayName { get; set; }
        GTErrorObject ErrorObject { get; set; }
        string FreeLics { get; set; }
        int GroupPos { get; set; }
        bool HasErrors { get; set; }
        bool HasWarnings { get; set; }
        long Id { get; set; }
        UIElement InformationUi { get; }
        bool IsBorrowed { get; set; }
        bool IsDebug { get; set; }
        bool IsHidden { get; set; }
        bool IsLocked { get; set; }
        /// <summary>
        /// IsSyncRunning is one of four read-only properties, so callers can read it but cannot set
        /// it through this interface.
        /// </summary>
        bool IsSyncRunning { get; }
        string Name { get; set; }
        string PrjCmdArgs { get; set; }
        string PrjName { get; set; }
        ObservableCollection<JalleMexOptionsInfo> ProjectChooseKeys { get; set; }
        JalleMexType ProjectType { get; }
        Action ReassignTemplate { get; set; }
        string Release { get; set; }
        int SortPos { get; set; }
        int StarterGroupPos { get; set; }
        GTAbstractLicenseContext StarterLicenseContext { get; set; }
        GTTagList TagList { get; set; }
        bool ContainsToCurrentGroup();
        JalleMexGrouping GetDefaultGrouping();
        string GetDescription();
        JalleMexGroup GetGroup();
        bool GetHidden();
        UIElement GetInformationUi();
        long GetKey();
        bool GetLocked();
        string GetName();
        IGTIsSortable GetNewSortableViewModel();
        /// <summary>
        /// Returns nested lists of objects, the same shape that
        /// IGTViewModelHandler.GetSelectionPages returns.
        /// </summary>
        System.Collections.Generic.List<System.Collections.Generic.List<object>> GetSelectionPages();
        void RefreshCustomGroups();
        void ReValidateModel(bool fullValidation);
        void ReValidateProject(bool fullValidation);
        void ReValidateSelectables();
        void SendProgressDetail(string msg);
        void SetError(GTErrorObject error);
        void Start(GTAbstractLicenseContext starterContext);
    }
}
