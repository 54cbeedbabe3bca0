/*
 * Edits one stored Inventor project through a bindable view model. FetchData copies the record
 * from GTInventorDatabase while IsInit is off, so loading saves nothing. After that, each change
 * reaching ChangeSetting is checked by Validate and saved through GTDataBase when valid. The
 * explicit properties add their own effects: IsHidden, IsLocked and ProjectImage rebuild the
 * project with GTInventorProjectBuilder, and Comment and DisplayName update the JalleMexRegistry
 * entry and send a sort message.
 */
using App_Inventor.DApp.Inventor.Enums;
using CommunityToolkit.Mvvm.DependencyInjection;
using Database.Model.System;
using Database.Model.Templates.System;
using GARDENOR.Core;
using GARDENOR.Core.DApp.Inventor;
using GARDENOR.Shared.DApp.Inventor.UI.ToolTips;
using GARDENOR.Shared.DApp.Generic;
using GARDENOR.Shared.DB;
using GARDENOR.Shared.ViewModel;
using PostSharp.Patterns.Model;
using Shared.AppStatus;
using Shared.DApp;
using Shared.DApp.Generic;
using Shared.DB.DTO;
using Shared.Enums.ELROTRA;
using Shared.Extensions;
using Shared.i18n;
using Shared.Messages;
using Shared.Messages.Impl;
using Shared.Util;
using System;
using System.ComponentModel;
using System.IO;
using System.Windows.Input;
using GTSimpleCommand = GARDENOR.Shared.DB.DTO.GTSimpleCommand;

namespace GARDENOR.ViewModel
{
  /// <summary>
  /// Change notification is woven into the auto-properties only; the explicit properties below are
  /// excluded and raise their changes through SetProperty and OnPropertyChanged themselves.
  /// </summary>
  [NotifyPropertyChanged(ExcludeExplicitProperties = true)]
  public class GTInventorProjectViewModel : GTAbstractProjectViewModel<GTInventorProjectToolTipViewModel>, IGTIsSortable, IGTInvProject,
    IJalleMexConfiguration, ICloneable
  {
    /// <summary>
    /// Backing fields of the five explicit properties, whose setters act only after loading.
    /// </summary>
    private string _comment;

    private string _displayName;

    private GTYesNo _isHidden;

    private GTYesNo _isLocked;

    private string _projectImage;


    public string ContentCenterDir { get; set; }

    public short? FilterLang { get; set; }

    public GTInventorLang Lang { get; set; }

    public GTYesNo Pdm { get; set; }

    public GTYesNo UseReadOnlyMode { get; set; }

    public string DataDir { get; set; }

    public string ExternStartCmd { get; set; }

    public string ExternStartCmdArgs { get; set; }

    public int GroupPos { get; set; }

    public string InstallDir { get; set; }

    public string ProjectDir { get; set; }

    public long ProjectId { get; set; }

    public string ProjectName { get; set; }

    public int SortPos { get; set; }

    public string StartupFolder { get; set; }

    public short? SyncBeforeProjectStart { get; set; }

    /// <summary>
    /// Built once and cached in TxTBoxButtonCmdWithParameter. The parameter names the value to
    /// edit: for example "DataDir" opens the data folder dialog, and a non-string or unknown
    /// parameter does nothing.
    /// </summary>
    public ICommand TextBoxButtonCmdWithParameter => TxTBoxButtonCmdWithParameter ??= new GTSimpleCommand()
    {
      CanExecuteDelegate = _ => true,
      ExecuteDelegate = x =>
       {
         if (x is not string str) return;
         switch (str)
         {
           case "Image":
             ChangeImage();
             break;

           case "InstallDir":
             ChangeInstallDir();
             break;

           case "ProjectDir":
             ChangeProjectFolder();
             break;

           case "DataDir":
             ChangeDataFolder();
             break;

           case "StartupFolder":
             ChangeStartFolder();
             break;
         }
       }
    };

    public int? UseExternStart { get; set; }

    public GTYesNo UseGroups { get; set; }

    public GTInventorVersion Version { get; set; }

    public GTYesNo IsHidden
    {
      get => _isHidden;
      set
      {
        // SetProperty returns false when the value is unchanged, and IsInit is false during
        // FetchData, so neither a repeated value nor loading rebuilds the project.
        if (!SetProperty(ref _isHidden, value) || !IsInit) return;
        OnPropertyChanged(nameof(IsHidden));
        GTInventorProjectBuilder builder = new();
        builder.CreateOne(GTDabaseExtensions.AsInterface(this));
      }
    }

    public GTYesNo IsLocked
    {
      get => _isLocked;
      set
      {
        if (!SetProperty(ref _isLocked, value) || !IsInit) return;
        OnPropertyChanged(nameof(IsLocked));
        GTInventorProjectBuilder builder = new();
        builder.CreateOne(GTDabaseExtensions.AsInterface(this));
      }
    }

    public override string this[string columnName]
    {
      get
      {
        // Arms are tried in order, so an empty ProjectName reports Validation_Required before the
        // duplicate check queries the database with the current ProjectId. Null means no error;
        // paths are checked only in Validate.
        string message = columnName switch
        {
          nameof(ProjectName) when ProjectName.IsEmpty() => GTLangUtil.GetTranslation("Validation_Required"),
          nameof(ProjectName) when !new GTInventorDatabase().CheckProjectName(ProjectName, false, ProjectId) => GTLangUtil.GetTranslation("Validation_Prj_Already_Exists"),
          nameof(DisplayName) when DisplayName.IsEmpty() => GTLangUtil.GetTranslation("Validation_Required"),
          _ => null

        };

        return message;
      }
    }



    public string Comment
    {
      get => _comment;
      set
      {
        if (!SetProperty(ref _comment, value) || !IsInit) return;
        // Pushes the new text, as the Description of the registry entry, to the registry.
        UpdateProjectInRegistry();
      }
    }


    public string DisplayName
    {
      get => _displayName;
      set
      {
        if (!SetProperty(ref _displayName, value) || !IsInit) return;
        UpdateProjectInRegistry();
        // Raised after the registry entry already holds the new name.
        OnPropertyChanged(nameof(DisplayName));
      }
    }


    public string ProjectImage
    {
      get => _projectImage;
      set
      {
        if (!SetProperty(ref _projectImage, value) || !IsInit) return;
        OnPropertyChanged(nameof(ProjectImage));
        // An empty image skips the file check and goes straight to the builder.
        if (!_projectImage.IsEmpty())
        {
          GTSyncServerDto dto = GTDataBase.GetInstance().GetSyncServer(1);
          var path = GTAppUtil.GetProjectsImageFolder();
          // Sync server 1 supplies the folder only when it has a TxtPath, is active and the app
          // status lacks Local or Network; with both states present, the local image folder is
          // kept.
          if (dto?.TxtPath != null && dto.Active == GTYesNo.Yes)
            if (!GTGlobals.AppStatus.Contains(GTAppStates.Local) || !GTGlobals.AppStatus.Contains(GTAppStates.Network))
              path = GTAppUtil.GetProjectsImageFolder(dto.TxtPath, true);

          var folder = Path.GetFullPath(path);
          // For example, folder C:\Img and image logo.png give C:\Img\logo.png.
          var filepath = Path.Combine(folder, _projectImage);
          // A missing or invalid file stops here: the new name is already stored and announced,
          // but the builder is not called.
          if (!filepath.IsValidPath() || !File.Exists(filepath))
            return;
        }

        GTInventorProjectBuilder builder = new();
        builder.CreateOne(GTDabaseExtensions.AsInterface(this));
      }
    }

    public void FetchData(long id)
    {
      // Cleared first, so ChangeSetting and the setter side effects ignore every assignment below.
      IsInit = false;
      IGTInvProject gtInvProject = new GTInventorDatabase().GetProjectById(id);
      // An unknown id returns with IsInit still false, so later edits save nothing.
      if (gtInvProject == null)
        return;

      // Tool tips get this project before its values are copied and are filled by InitToolTips
      // afterwards.
      ToolTips.SetProject(GTDabaseExtensions.AsInterface(this));
      ProjectId = gtInvProject.ProjectId;
      ProjectName = gtInvProject.ProjectName;
      DataDir = gtInvProject.DataDir;
      Lang = gtInvProject.Lang;
      FilterLang = gtInvProject.FilterLang;
      Pdm = gtInvProject.Pdm;
      SortPos = gtInvProject.SortPos;
      ContentCenterDir = gtInvProject.ContentCenterDir;
      UseReadOnlyMode = gtInvProject.UseReadOnlyMode;
      ProjectDir = gtInvProject.ProjectDir;
      ProjectImage = gtInvProject.ProjectImage;
      Comment = gtInvProject.Comment;
      DisplayName = gtInvProject.DisplayName;
      InstallDir = gtInvProject.InstallDir;
      IsHidden = gtInvProject.IsHidden;
      IsLocked = gtInvProject.IsLocked;
      Version = gtInvProject.Version;
      SyncBeforeProjectStart = gtInvProject.SyncBeforeProjectStart;
      UseExternStart = gtInvProject.UseExternStart;
      ExternStartCmd = gtInvProject.ExternStartCmd;
      ExternStartCmdArgs = gtInvProject.ExternStartCmdArgs;
      StartupFolder = gtInvProject.StartupFolder;
      UseGroups = gtInvProject.UseGroups;
      InitToolTips(false);
      // Set last, so only edits made after the complete load are validated and saved.
      IsInit = true;
    }


    public object Clone()
    {
      // Shallow copy: reference-type members are shared with the original, not copied.
      return MemberwiseClone();
    }

    public override bool Equals(object obj)
    {
      // Identity is ProjectId alone, so any IGTInvProject with the same id compares equal;
      // GetHashCode matches this.
      return obj is IGTInvProject project && ProjectId == project.ProjectId;
    }

    public override int GetHashCode()
    {
      return ProjectId.GetHashCode();
    }

    protected override void ChangeSetting(string propertyName)
    {
      if (!IsInit)
        return;
      // Validate itself assigns IsValid, so changes to that property are skipped; any other change
      // is saved only when all checks pass.
      if (propertyName != nameof(IsValid))
        if (Validate())
          GTDataBase.GetInstance().Save<IGTInvProject>(GTDabaseExtensions.AsInterface(this));
    }

    /// <summary>
    /// Left empty; saving happens in ChangeSetting.
    /// </summary>
    protected override void Save(object sender, PropertyChangedEventArgs e)
    {
    }

    private void ChangeDataFolder()
    {
      string folder = GTGenericProjectAdminViewModel.OpenFolderDialog(GTAppUtil.GetDataFolder("inventor"), false);
      if (folder == null)
        return;
      // A folder inside the Inventor data folder is stored by its last name only: with data folder
      // D:\Data\inventor, picking D:\Data\inventor\ProjA stores ProjA. Any other folder keeps its
      // full path.
      DataDir = folder.StartsWith(GTAppUtil.GetDataFolder("inventor")) ? Path.GetFileName(folder) : folder;
    }

    private void ChangeImage()
    {
      string path = GTGenericProjectAdminViewModel.OpenFileDialogForImg();
      // An empty result assigns the current image again, so SetProperty reports no change and
      // nothing further happens.
      ProjectImage = path.IsEmpty() ? ProjectImage : path;
    }

    private void ChangeInstallDir()
    {
      // The dialog starts at the current install folder; a null result leaves InstallDir
      // unchanged.
      string folder = GTGenericProjectAdminViewModel.OpenFolderDialog(InstallDir, false);
      if (folder == null)
        return;
      InstallDir = folder;
    }

    private void ChangeProjectFolder()
    {
      string folder = GTGenericProjectAdminViewModel.OpenFolderDialog(GTAppUtil.GetProjectsFolder("inventor"), true);
      if (folder == null)
        return;
      ProjectDir = folder;
    }

    private void ChangeStartFolder()
    {
      string folder = GTGenericProjectAdminViewModel.OpenFolderDialog(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), false);

      if (folder == null)
        return;
      StartupFolder = folder;
    }


    private void UpdateProjectInRegistry()
    {
      // The registry is optional; without one, only the sort message is sent.
      JalleMexRegistry registry = Ioc.Default.GetService<JalleMexRegistry>();
      if (registry != null)
      {
        // The Inventor entry with this ProjectId gets both the current DisplayName and Comment,
        // whichever of them was edited.
        IGTGenericProject prj = registry.GetById(ProjectId, JalleMexType.Inventor);
        prj.DisplayName = DisplayName;
        prj.Description = Comment;
      }

      GTMessenger.Send<GTSortChangedMessage>();
    }

    private bool Validate()
    {
      // Starts valid; every check below runs and can only clear it, including the database
      // duplicate-name check.
      IsValid = true;
      if (ProjectName.IsEmpty())
        IsValid = false;
      if (!new GTInventorDatabase().CheckProjectName(ProjectName, false, ProjectId))
        IsValid = false;
      // Empty folders are accepted; only a non-empty path must be valid.
      if (!ProjectDir.IsEmpty() && !ProjectDir.IsValidPath())
        IsValid = false;
      if (!InstallDir.IsEmpty() && !InstallDir.IsValidPath())
        IsValid = false;
      if (DisplayName.IsEmpty())
        IsValid = false;

      return IsValid;
    }
  }
}
