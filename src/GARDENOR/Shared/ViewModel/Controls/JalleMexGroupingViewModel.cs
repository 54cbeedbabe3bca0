/*
 * Backs a WPF view for managing project groupings. It loads groupings from GTDataBase ordered by
 * Pos, then Name, then IntId, and lets the user select, create, delete and drag-reorder them,
 * alongside the projects taken from the global registry. Selecting a grouping rebuilds FilterFunc
 * for project lists and broadcasts the new selection through GTMessenger. Dropping a grouping
 * renumbers the Pos of every grouping, while dropping a project renumbers either the custom-group
 * positions stored in the database or SortPos for type-based groups. A text-box button command
 * picks an image file, copies it into the project image folder when needed, and stores its
 * relative path on the current grouping.
 */
using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using GongSolutions.Wpf.DragDrop;
using GARDENOR.Core;
using GARDENOR.Core.DApp.AutoCad;
using GARDENOR.Core.DApp.CoCreate;
using GARDENOR.Core.DApp.Creo;
using GARDENOR.Core.DApp.FreeStyle;
using GARDENOR.Core.DApp.Inventor;
using GARDENOR.Core.DApp.SolidWorks;
using GARDENOR.Shared.DApp;
using GARDENOR.Shared.DB;
using GARDENOR.Shared.DB.DTO;
using MahApps.Metro.Controls.Dialogs;
using NLog;
using PostSharp.Patterns.Model;
using Shared.AppStatus;
using Shared.DApp.Generic;
using Shared.DB.Model;
using Shared.Enums;
using Shared.Enums.ELROTRA;
using Shared.Extensions;
using Shared.Messages;
using Shared.Messages.Impl;
using Shared.Util;
using Shared.ViewModel;

namespace GARDENOR.Shared.ViewModel.Controls;

[NotifyPropertyChanged(ExcludeExplicitProperties = true)]
public class JalleMexGroupingViewModel : GTBindableBaseNoValidation, IGTHasFetch, IDropTarget
{
    private static readonly Logger Logger = LogManager.GetCurrentClassLogger();
    /// <summary>
    /// Read once in the constructor; LoadProjects dereferences it with no null check.
    /// </summary>
    private readonly JalleMexRegistry? _registry;

    private JalleMexGroupingDto? _currentGrouping;
    private JalleMexGroupingDto? _currentProjectGrouping;
    private ICommand _txTBoxButtonCmdWithParameter;
    /// <summary>
    /// Null until a non-null grouping is first selected, then replaced on each selection change by
    /// FilterProjects.
    /// </summary>
    public Func<object, bool>? FilterFunc { get; private set; }

    public ObservableCollection<IGTGenericProject> PrjList { get; set; } = [];

    public JalleMexGroupingViewModel()
    {
        _registry = GlobalRegistries.Registry;
    }


    public JalleMexGroupingDto? CurrentGrouping
    {
        get => _currentGrouping;
        // SetProperty returns false for an unchanged value, so reselecting the same grouping
        // neither rebuilds the filter nor resends the message. Setting null keeps the previous
        // FilterFunc, because FilterProjects returns early, and sends no message.
        set
        {
            if (!SetProperty(ref _currentGrouping, value))
                return;

            FilterProjects();
            if (value != null) GTMessenger.Send(new GTGroupingSelectionChanged(_currentGrouping!.IntId));
        }
    }

    public JalleMexGroupingDto? CurrentProjectGrouping
    {
        get => _currentProjectGrouping;
        // Forwarding to CurrentGrouping makes a selection here also update the filter and send the
        // selection message.
        set
        {
            SetProperty(ref _currentProjectGrouping, value);
            CurrentGrouping = value;
        }
    }

    public ObservableCollection<JalleMexGroupingDto> ProjectGroups { get; set; } = [];
    public IGTGenericProject? SelectedPrj { get; set; }

    public ICommand TextBoxButtonCmdWithParameter
    {
        get
        {
            // Created lazily and cached. Only a string parameter triggers the image change, and
            // its content is not used.
            return _txTBoxButtonCmdWithParameter ??= new GTSimpleCommand()
            {
                CanExecuteDelegate = _ => true,
                ExecuteDelegate = x =>
                {
                    if (x is not string) return;
                    ChangeImage();
                }
            };
        }
    }

    private void ChangeImage()
    {
        var str = OpenFileDialogForImg();
        // An empty result, from a cancelled dialog or a failed folder creation, keeps the existing
        // image. CurrentGrouping must be set before this runs.
        CurrentGrouping!.Image = str.IsEmpty() ? CurrentGrouping.Image : str;
    }

    public void DragEnter(IDropInfo dropInfo) { }

    /// <summary>
    /// Every drag shows an insert marker and a move effect, whatever the payload; Drop decides what
    /// actually happens.
    /// </summary>
    public void DragOver(IDropInfo dropInfo)
    {
        dropInfo.DropTargetAdorner = DropTargetAdorners.Insert;
        dropInfo.Effects = DragDropEffects.Move;
    }

    public void DragLeave(IDropInfo dropInfo) { }

    public void Drop(IDropInfo dropInfo)
    {
        // Only grouping and project payloads are handled; any other payload is dropped without
        // effect.
        switch (dropInfo.Data)
        {
            case JalleMexGroupingDto gtPrjGroup:
                DoDrop(gtPrjGroup, dropInfo);
                break;
            case IGTGenericProject prj:
                DoDrop(prj, dropInfo);
                break;
        }
    }

    public void FetchData()
    {
        ProjectGroups.Clear();
        // Ties in Pos are broken by Name and then IntId, which is the same key order DoDrop uses
        // when it renumbers.
        var sortedGroups = GTDataBase.GetInstance().GetProjectGrouping().OrderBy(x => x.Pos).ThenBy(x => x.Name)
            .ThenBy(x => x.IntId);
        foreach (var dto in sortedGroups)
        {
            ProjectGroups.Add(dto);
        }

        OnPropertyChanged(nameof(ProjectGroups));
    }

    public void CreateNew()
    {
        var newEntity = GTDataBase.GetInstance().CreateProjectGrouping();

        FetchData();
        // FetchData replaces the collection with fresh DTOs, so the new entity is found again by
        // IntId. First throws if the fetch does not return it.
        CurrentProjectGrouping = ProjectGroups.First(x => x.IntId == newEntity.IntId);
    }

    public void LoadProjects()
    {
        PrjList.Clear();
        foreach (var prj in _registry!)
        {
            PrjList.Add(prj);
        }
    }

    public void OnDelete(JalleMexGroupingDto key)
    {
        // A null key is ignored.
        if (key is null)
            return;

        GTDataBase.GetInstance().DeleteProjectGrouping(key);
        FetchData();

        // When the deleted group was the current one, the first remaining group is selected, or
        // none when no group is left.
        if (ProjectGroups.Contains(CurrentGrouping)) return;
        CurrentGrouping = ProjectGroups.FirstOrDefault();
    }

    private void DoDrop(JalleMexGroupingDto sourceItem, IDropInfo dropInfo)
    {
        // InsertIndex counts the dragged item still in place, and removing it shifts every later
        // item left by one. Example: with five groupings at Pos 0 to 4, dragging Pos 1 to
        // InsertIndex 4 gives 3, which puts it before the last item once it has been removed.
        var insertIndex = dropInfo.InsertIndex > sourceItem.Pos ? dropInfo.InsertIndex - 1 : dropInfo.InsertIndex;

        var sortedList = ProjectGroups.OrderBy(x => x.Pos)
            .ThenBy(x => x.Name).ThenBy(x => x.IntId).ToList();

        sortedList.Remove(sourceItem);


        // An index of -1 goes to the front and one past the end appends. An index equal to Count
        // is also an append, through Insert.
        if (insertIndex == -1) sortedList.Insert(0, sourceItem);
        else if (insertIndex > sortedList.Count) sortedList.Add(sourceItem);
        else sortedList.Insert(insertIndex, sourceItem);

        // Each grouping gets its index in the reordered list, so Pos becomes contiguous from 0,
        // and each grouping is saved on its own.
        foreach (var jalleMexGroupingDto in ProjectGroups
                     .OrderBy(x => x.Pos).ThenBy(x => x.Name).ThenBy(x => x.IntId))
        {
            jalleMexGroupingDto.Pos = sortedList.IndexOf(jalleMexGroupingDto);
            GTDataBase.GetInstance().SaveProjectGrouping(jalleMexGroupingDto);
        }

        GTMessenger.Send<GTSortChangedMessage>();
    }

    private void DoDrop(IGTGenericProject sourceItem, IDropInfo dropInfo)
    {
        // Custom groups keep per-group positions, while the other group types use the project's
        // own SortPos. This requires a current grouping.
        if (_currentGrouping!.GroupType == JalleMexGrouping.Custom)
            DoSortCustomGrouping(sourceItem, dropInfo);
        else DoSortStandardGrouping(sourceItem, dropInfo);

        GTMessenger.Send<GTSortChangedMessage>();
    }

    private void DoSortCustomGrouping(IGTGenericProject sourceItem, IDropInfo dropInfo)
    {
        // Same index shift as for groupings, measured against GroupPos.
        var insertIndex = dropInfo.InsertIndex > sourceItem.GroupPos ? dropInfo.InsertIndex - 1 : dropInfo.InsertIndex;

        var sortedList = PrjList
            .Where(x =>
            {
                // Custom groups are refreshed inside the filter, before the membership test, so
                // sortedList holds only the current group's projects.
                x.RefreshCustomGroups();
                return x.ContainsToCurrentGroup();
            }).OrderBy(x => x.GroupPos).ThenBy(x => x.Name).ThenBy(x => x.Id)
            .ToList();

        sortedList.Remove(sourceItem);


        if (insertIndex == -1) sortedList.Insert(0, sourceItem);
        else if (insertIndex > sortedList.Count) sortedList.Add(sourceItem);
        else sortedList.Insert(insertIndex, sourceItem);

        // This loop tests membership without refreshing again and relies on the refresh done
        // above. Each member's new index is stored on GroupPos and persisted by project id,
        // project type and grouping IntId.
        foreach (var gtGenericProject in PrjList
                     .OrderBy(x => x.GroupPos).ThenBy(x => x.Name).ThenBy(x => x.Id)
                     .Where(p => p.ContainsToCurrentGroup()))
        {
            gtGenericProject.GroupPos = sortedList.IndexOf(gtGenericProject);
            GTDataBase.GetInstance().SavePosToProjectGrouping(gtGenericProject.Id, gtGenericProject.ProjectType,
                _currentGrouping!.IntId, sortedList.IndexOf(gtGenericProject));
        }

        GTMessenger.Send<GTSortChangedMessage>();
    }

    private void DoSortStandardGrouping(IGTGenericProject sourceItem, IDropInfo dropInfo)
    {
        // Same index shift, measured against SortPos.
        var insertIndex = dropInfo.InsertIndex > sourceItem.SortPos ? dropInfo.InsertIndex - 1 : dropInfo.InsertIndex;

        // Null entries sort last through int.MaxValue.
        var sortedList = PrjList.Where(GetForCurrentGroup)
            .OrderBy(x => x?.SortPos ?? int.MaxValue).ToList();

        sortedList.Remove(sourceItem);


        if (insertIndex == -1) sortedList.Insert(0, sourceItem);
        else if (insertIndex > sortedList.Count) sortedList.Add(sourceItem);
        else sortedList.Insert(insertIndex, sourceItem);

        // One instance obtained from the dragged project is reused for every project: it fetches
        // each project by Id and then receives that project's new SortPos.
        var sortedProject = sourceItem.GetNewSortableViewModel();

        foreach (var gtGenericProject in PrjList
                     .Where(GetForCurrentGroup).Where(p => p != null))
        {
            gtGenericProject.SortPos = sortedList.IndexOf(gtGenericProject);
            sortedProject.FetchData(gtGenericProject.Id);
            sortedProject.SortPos = gtGenericProject.SortPos;
        }

        GTMessenger.Send<GTSortChangedMessage>();
    }

    private void FilterCustomGroup()
    {
        // The filter queries the database for the group's associations on every call, reading
        // CurrentGrouping at call time, with -1 when none is selected. A project matches when an
        // association has its Id and a project type whose mapped type its runtime type is
        // assignable from.
        FilterFunc = o =>
        {
            var assocs = GTDataBase.GetInstance().GetProjectsForCustomGroup(CurrentGrouping?.IntId ?? -1);

            if (o is not IGTGenericProject p)
                return false;

            var result = assocs.Where(x => x.PrjId == p.Id);

            var resultFilter = result.Select(assoc => JalleMexEnumHelper.GetProjectType(assoc.PrjType))
                .Any(t => p.GetType().IsAssignableFrom(t));


            return resultFilter;
        };
    }

    private void FilterProjects()
    {
        if (CurrentGrouping == null) return;

        // Each standard group type maps to a type test, and some also match on the app id.
        // Simulate, DirectDrafting and unlisted types match nothing.
        switch (CurrentGrouping.GroupType)
        {
            case JalleMexGrouping.Custom:
                FilterCustomGroup();
                break;
            case JalleMexGrouping.Parametric:
                FilterFunc = o => o is GTCreoProject { App.AppDefinition.AppId: Api.Enums.ELROTRA.GTCreoAppId.Parametric };
                break;
            case JalleMexGrouping.DirectModeling:
                FilterFunc = o => o is GTModelingProject;
                break;
            case JalleMexGrouping.SolidWorks:
                FilterFunc = o => o is GTSolidWorksProject;
                break;
            case JalleMexGrouping.Inventor:
                FilterFunc = o => o is GTInventorProject;
                break;
            case JalleMexGrouping.AutoCad:
                FilterFunc = o =>
                    o is GTAutoCadProject { App.AppDefinition.AppId: App_AutoCad.DApp.AutoCad.Enums.GTAutoCadAppId.AutoCad } ;
                break;
            case JalleMexGrouping.AutoCadArchitecture:
                FilterFunc = o =>
                    o is GTAutoCadProject { App.AppDefinition.AppId: App_AutoCad.DApp.AutoCad.Enums.GTAutoCadAppId.Architecture };
                break;
            case JalleMexGrouping.AutoCadMechanical:
                FilterFunc = o =>
                    o is GTAutoCadProject { App.AppDefinition.AppId: App_AutoCad.DApp.AutoCad.Enums.GTAutoCadAppId.Mechanical };
                break;
            case JalleMexGrouping.AutoCadLt:
                FilterFunc = o =>
                    o is GTAutoCadProject { App.AppDefinition.AppId: App_AutoCad.DApp.AutoCad.Enums.GTAutoCadAppId.AutoCadLt } ;
                break;
            case JalleMexGrouping.Apps:
                FilterFunc = o => o.GetType().IsAssignableFrom(typeof(GTFreeStyleProject)) ;
                break;

            case JalleMexGrouping.Simulate:
            case JalleMexGrouping.DirectDrafting:
            default:
                FilterFunc = _ => false;
                break;
        }
    }

    /// <summary>
    /// Repeats the standard predicates of FilterProjects for reordering. Custom and the unlisted
    /// types give false, and so does a missing grouping.
    /// </summary>
    private bool GetForCurrentGroup(IGTGenericProject o) => CurrentGrouping == null ? false :
        CurrentGrouping.GroupType switch
        {
            JalleMexGrouping.Parametric => o is GTCreoProject
            {
                App.AppDefinition.AppId: Api.Enums.ELROTRA.GTCreoAppId.Parametric
            },
            JalleMexGrouping.DirectModeling => o is GTModelingProject,
            JalleMexGrouping.SolidWorks => o is GTSolidWorksProject,
            JalleMexGrouping.Inventor => o is GTInventorProject,
            JalleMexGrouping.AutoCad => o is GTAutoCadProject
            {
                App.AppDefinition.AppId: App_AutoCad.DApp.AutoCad.Enums.GTAutoCadAppId.AutoCad
            },
            JalleMexGrouping.AutoCadArchitecture => o is GTAutoCadProject
            {
                App.AppDefinition.AppId: App_AutoCad.DApp.AutoCad.Enums.GTAutoCadAppId.Architecture
            },
            JalleMexGrouping.AutoCadMechanical => o is GTAutoCadProject
            {
                App.AppDefinition.AppId: App_AutoCad.DApp.AutoCad.Enums.GTAutoCadAppId.Mechanical
            },
            JalleMexGrouping.AutoCadLt => o is GTAutoCadProject
            {
                App.AppDefinition.AppId: App_AutoCad.DApp.AutoCad.Enums.GTAutoCadAppId.AutoCadLt
            },
            JalleMexGrouping.Apps => o.GetType().IsAssignableFrom(typeof(GTFreeStyleProject)),
            _ => false
        };

    /// <summary>
    /// Returns the chosen image's path relative to the image folder, or an empty string when the
    /// dialog is cancelled or the folder cannot be created.
    /// </summary>
    private static string OpenFileDialogForImg()
    {
        string str;
        var syncServers = GTDataBase.GetInstance().GetSyncServer(1);
        var projectsImageFolder = GTAppUtil.GetProjectsImageFolder();
        // The sync server's folder replaces the default one only when the record exists, has a
        // path, is active, and the app status lacks Local or Network.
        if (syncServers != null && syncServers.TxtPath != null && syncServers.Active == GTYesNo.Yes &&
            (!GTGlobals.AppStatus.Contains(GTAppStates.Local) ||
             !GTGlobals.AppStatus.Contains(GTAppStates.Network)))
            projectsImageFolder = GTAppUtil.GetProjectsImageFolder(syncServers.TxtPath, true);
        if (!GTFileUtil.DirectoryExists(projectsImageFolder))
        {
            try
            {
                Directory.CreateDirectory(projectsImageFolder);
            }
            catch
            {
                MessageBox.Show("Can not create folder " + projectsImageFolder + ". Please check permissions.");
                return string.Empty;
            }
        }

        var openFileDialog = new Microsoft.Win32.OpenFileDialog
        {
            InitialDirectory = projectsImageFolder,
            Filter = "Image files (*.jpg, *.png, *.svg) | *.jpg; *.png; *.svg"
        };
        var result = openFileDialog.ShowDialog();
        if (result != true) return string.Empty;

        var chosenFile = openFileDialog.FileName;
        var selectedFileFolder = Path.GetFullPath(GTPathUtil.GetParentDirectory(chosenFile) ?? string.Empty);
        var imgFolder = Path.GetFullPath(projectsImageFolder);

        // A file picked directly inside the image folder is used in place: removing the folder
        // plus its separator leaves the name, so C:\img\a.png with folder C:\img gives "a.png".
        if (string.Equals(selectedFileFolder, imgFolder, StringComparison.OrdinalIgnoreCase))
            str = chosenFile.Substring(projectsImageFolder.Length + 1);
        else
        {
            var destFileName = Path.Combine(projectsImageFolder, Path.GetFileName(chosenFile));
            // When the target name already exists, the user is asked through the messenger, and
            // the copy runs only in the callback after an affirmative answer.
            if (File.Exists(destFileName))
                GTMessenger.Send(new GTAskUserMessage("Dialog_File_Already_Exists",
                    "Dialog_File_Already_Exists_Overwrite", MessageDialogStyle.AffirmativeAndNegative, ret =>
                    {
                        if (ret != MessageDialogResult.Affirmative) return;
                        try
                        {
                            File.Copy(chosenFile, destFileName, true);
                            chosenFile = destFileName;
                            // A second copy mirrors the file under the same relative name into the
                            // default image folder, which differs from the target when the sync
                            // folder was chosen.
                            File.Copy(chosenFile,
                                Path.Combine(GTAppUtil.GetProjectsImageFolder(),
                                    chosenFile.Substring(projectsImageFolder.Length + 1)), true);
                        }
                        catch (Exception e)
                        {
                            Logger.Error(e.Message);
                        }
                    }, GTAskUserMessage.YesNoDialogSettings));

            else
                try
                {
                    File.Copy(chosenFile, destFileName, true);
                    chosenFile = destFileName;
                    File.Copy(chosenFile,
                        Path.Combine(GTAppUtil.GetProjectsImageFolder(),
                            chosenFile.Substring(projectsImageFolder.Length + 1)), true);
                }
                catch (Exception e)
                {
                    Logger.Error(e.Message);
                }

            // The name returned is the destination's name relative to the image folder.
            str = destFileName.Substring(projectsImageFolder.Length + 1);
        }

        return str;
    }
}
