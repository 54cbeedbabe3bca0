/*
 * Holds the editable settings of one Creo project for the UI, along with an indexer that returns
 * translated validation errors for selected fields. Once IsInit is true, changing Comment or
 * DisplayName calls UpdateProjectInRegistry. Changing IsHidden, IsLocked or ProjectImage hands the
 * stored _tblProject record to a new GTCreoProjectBuilder's CreateOne. These setters first store
 * the value with SetProperty and go on only when it reports a change.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using PostSharp.Patterns.Model;
using System.IO;
using Shared.DB;
using Shared.DB.DTO;
using Shared.Util;
using Shared;
using GARDENOR.Shared.DB;
using Shared.Enums.ELROTRA;
using GARDENOR.Shared;
using GARDENOR.Shared.ViewModel;
using GARDENOR.Shared.DB.DTO;
using Api.Enums.ELROTRA;
using Database.Model.Templates.System;
using Shared.AppStatus;
using GARDENOR.Shared.Util;
using Shared.DApp.Generic;
using Shared.Extensions;
using Shared.i18n;
using GARDENOR.Shared.DApp.Creo;


namespace GARDENOR.ViewModel
{
    [NotifyPropertyChanged(ExcludeExplicitProperties = true)]
    public partial class GTCreoProjectViewModel : GTAbstractProjectViewModel<GTCreoProjectToolTipViewModel>, IGTIsSortable
    {
        /// <summary>
        /// The choices of the minimum and maximum version; FetchData adds the project's own.
        /// </summary>
        public GTCreoProjectViewModel()
        {
            // CreoVersions starts out as the same list instance as _creoVersions, so items added
            // through the field appear through the property until someone assigns the property a
            // different list.
            _creoVersions = new List<string>();
            CreoVersions = _creoVersions;
        }

        public   string ApplProjectDir { get; set; }  
        public  GTCreoAppId AppType { get; set; }  
        public string Comment 
        { 
            get { return _comment; }  
            set
            { 
                // When SetProperty reports no change, or IsInit is false, the setter returns
                // before the registry update, so values assigned during setup are stored without
                // an update.
                if (!SetProperty(ref _comment, value) || !IsInit) return;
                UpdateProjectInRegistry();  
                OnPropertyChanged();
            }
        }
        /// <summary>
        /// While ProjectNameFocus is true, the setter ignores the assignment and _commentFocus
        /// keeps its old value.
        /// </summary>
        public bool CommentFocus { get { return _commentFocus; } set { if (!ProjectNameFocus) { SetProperty(ref _commentFocus, value); OnPropertyChanged(); } } }
        public string CreoAgentHome {get; set; }  
        public List<string> CreoVersions {get; set; }
        public string DataDir { get; set; }  
        public int? DefaultBorrowDuration {get; set; } 
        public string DisplayName 
        {
            get { return _displayName; }
            set
            {
                // Follows the same rule as Comment: the registry is updated after a real change,
                // and only once IsInit is true.
                if (!SetProperty(ref _displayName, value) || !IsInit) return;
                UpdateProjectInRegistry();
                OnPropertyChanged();
            }
        }
        public string ExternStartCmd { get; set; }
        public string ExternStartCmdArgs { get; set; }  
        public GTYesNo FilterCreoLang { get; set; }
        public GTCreoLicServerDto GlobalLicServer { get; set; }
        public IGTCreoSystemEnvs GlobalValues { get; set; }
        public int GroupPos { get; set; }
        public long Id {get; set; }
        public bool IsHidden  
        { 
            get { return _isHidden; }   
            set
            {
                // The rebuild passes the stored _tblProject to CreateOne; the new flag value
                // itself is not passed to it.
                if (SetProperty(ref _isHidden, value) && IsInit)
                {
                    OnPropertyChanged();
                    GTCreoProjectBuilder builder  = new GTCreoProjectBuilder();                   
                    builder.CreateOne(_tblProject);
                }                
            }
        }
        public bool IsLocked 
        { 
           get { return _isLocked; }
            set
            {
                if (SetProperty(ref _isLocked, value) && IsInit)
                {
                    OnPropertyChanged();
                    GTCreoProjectBuilder builder = new GTCreoProjectBuilder();
                    builder.CreateOne(_tblProject);
                }
            }
        } 
        
        /// <summary>
        /// Returns a translated message for an invalid field, or null otherwise. ProjectName and
        /// DisplayName must not be empty. ApplProjectDir, DataDir and ProeStdKey may be empty, but
        /// a non-empty value must pass IsValidPath. Any column not listed here returns null.
        /// </summary>
        public override string this[string columnName]
        {
            get 
            {         
                switch (columnName)
                {
                    case ("ProjectName"):
                        if (ProjectName.IsEmpty())
                            return GTLangUtil.GetTranslation("Validation_Required");
                        break;
                    case ("ApplProjectDir"):
                        if (!ApplProjectDir.IsEmpty() && !ApplProjectDir.IsValidPath())
                            return GTLangUtil.GetTranslation("Validation_No_Valid_Path");
                        break;
                    case ("DisplayName"):
                        if (DisplayName.IsEmpty())
                            return GTLangUtil.GetTranslation("Validation_Required");
                        break;
                    case ("DataDir"):
                        if (!DataDir.IsEmpty() && !DataDir.IsValidPath())
                            return GTLangUtil.GetTranslation("Validation_No_Valid_Path");
                        break;
                    case ("ProeStdKey"):
                        if (!ProeStdKey.IsEmpty() && !ProeStdKey.IsValidPath())
                            return GTLangUtil.GetTranslation("Validation_No_Valid_Path");
                        break;                    
                }
                return null;
            }
        } 
        
        public  Api.Enums.ELROTRA.GTCreoLangId Lang { get; set; }  
        
        public  GTCreoLicServerDto LicServer { get; set; }
        public  int? MaxBorrowDuration { get; set; }  
        public  string MaxVersion { get; set; }  
        public  string MinVersion { get; set; }  
        public string ProeDir { get; set; }  
        public string ProeStdKey { get; set; }  
        public   string ProeUserDir { get; set; }

        public  string ProjectImage  
        {
            get { return _projectImage; }
            set
            {
                if (!SetProperty(ref _projectImage, value) || !IsInit) return;                
                OnPropertyChanged();                
                // A non-empty image name triggers the rebuild only if the image file exists. An
                // empty name triggers the rebuild without any file check.
                if (!_projectImage.IsEmpty())
                {
                    // The image folder switches to the one under sync server 1's TxtPath only when
                    // that server exists, has a path, is active, and the app status contains
                    // neither Local nor Network.
                    GTSyncServerDto syncServer = GTDataBase.GetInstance().GetSyncServer(1);
                    string localPath = GTAppUtil.GetProjectsImageFolder();
                    if (syncServer != null && syncServer.TxtPath != null && syncServer.Active == GTYesNo.Yes
                        && !GTGlobals.AppStatus.Contains(GTAppStates.Local) && !GTGlobals.AppStatus.Contains(GTAppStates.Network)) localPath = GTAppUtil.GetProjectsImageFolder(syncServer.TxtPath, true);
                 
                    // GetFullPath resolves a relative folder against the current working
                    // directory. If _projectImage is itself a rooted path, Path.Combine discards
                    // dockPath and uses it unchanged.
                    String dockPath = Path.GetFullPath(localPath);
                    String imagePath = Path.Combine(dockPath, _projectImage);
                    if (imagePath.IsValidPath() && File.Exists(imagePath))
                        new GTCreoProjectBuilder().CreateOne(_tblProject);
                } else new GTCreoProjectBuilder().CreateOne(_tblProject);
            }  
        }


        private string _comment;
        private bool _commentFocus;
        private string _displayName;
        private string _projectImage;
        /// <summary>
        /// The project record handed to GTCreoProjectBuilder.CreateOne whenever IsHidden, IsLocked
        /// or ProjectImage changes after IsInit.
        /// </summary>
        private GTCreoProjectDto _tblProject; 
        private bool _isHidden;
        private bool _isLocked;
        private bool _projectNameFocus;
        /// <summary>
        /// Being readonly fixes only this reference; the list's contents can still change.
        /// </summary>
        private readonly List<string> _creoVersions;
    }
}
