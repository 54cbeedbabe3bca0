/*
 * Edits the Windchill and Creo workspace settings of either a system environment record or a
 * project record. Which one is decided at run time by the exact type of the wrapped object. The
 * constructor runs FetchData, which copies the record's values into the view-model properties and
 * fills GlobalValues. It then sets IsInit, so only later edits get past the guard in
 * ChangeSetting. ChangeSetting copies the properties back onto the wrapped record, and it
 * validates first only for system records. The indexer and Validate apply the same field rules,
 * and both skip those rules unless TbxSearchMode is Yes.
 */
using PostSharp.Extensibility;
using PostSharp.Patterns.Model;
using PostSharp.Aspects;
using PostSharp.Serialization;
using PostSharp.Patterns.Threading;
using PostSharp.Aspects.Advices;
using PostSharp.Reflection;
using Shared.i18n;
using Shared.Extensions;
using GARDENOR.Shared.Config;
using Shared.DB.Model;
using Shared.Enums.ELROTRA;
using GARDENOR.Shared.DB.DTO;
using GARDENOR.Shared.ViewModel;
using Api.Enums.ELROTRA;
using Database.Model.Templates.System;
using Database.Model.System;

namespace GARDENOR.ViewModel
{
    /// <summary>
    /// The PostSharp aspect supplies the change notification for the properties below, whose
    /// setters only store the backing field.
    /// </summary>
    [NotifyPropertyChanged(ExcludeExplicitProperties = true)]
    public class GTWindchillViewModel<T> : GTGenericViewModel<T, GTWindchillToolTipViewModel> where T : class
    {
        /// <summary>
        /// Loads the Windchill settings of a system template (IGTCreoSystemEnvs) or of a project
        /// (GTCreoProjectDto). The name is the group or unit shown above a template; projects pass
        /// null. Edits are written back only after loading has finished.
        /// </summary>
        public GTWindchillViewModel(T tbl, string name)
        {
            Tbl = tbl;
            Name = name;
            ToolTips = new GTWindchillToolTipViewModel();
            // FetchData runs before the handler is added and before IsInit is set. The values it
            // loads therefore neither trigger GenerateToolTips nor get written back by
            // ChangeSetting.
            FetchData();
            // Each PropertyChanged this instance raises from now on calls GenerateToolTips. The
            // subscription goes through the weak event manager instead of a direct event handler.
            System.Windows.WeakEventManager<GTAbstractHasToolTipViewModel<GTWindchillToolTipViewModel>, System.ComponentModel.PropertyChangedEventArgs>.AddHandler(this, nameof(PropertyChanged), GenerateToolTips);
            // This must stay the last step, because ChangeSetting returns early while IsInit is
            // false.
            IsInit = true;
        }

        private long _envId;
        /// <summary>
        /// Holds SystemEnvId for system records, and project records leave it at its default of 0.
        /// Validate checks fields only when it is 0, and FetchData compares it with 1 to pick how
        /// GlobalValues is filled.
        /// </summary>
        public long _id
        {
            get
            {
                return _envId;
            }
            private set
            {
                _envId = value;
            }
        }

        private GTYesNo _autoReg;
        public GTYesNo AutoReg
        {
            get
            {
                return _autoReg;
            }
            set
            {
                _autoReg = value;
            }
        }

        private string _CreoAgentHome;
        public string CreoAgentHome
        {
            get
            {
                return _CreoAgentHome;
            }
            set
            {
                _CreoAgentHome = value;
            }
        }

        /// <summary>
        /// No whole-object error is reported; field messages come from the indexer.
        /// </summary>
        public override string Error { get { return string.Empty; } }
        private IGTCreoSystemEnvs _GlobalValues;
        /// <summary>
        /// Holds the system environment record with id 1, or a default-filled record when this view
        /// model edits id 1 itself. It is set at the end of FetchData.
        /// </summary>
        public IGTCreoSystemEnvs GlobalValues
        {
            get { return _GlobalValues; }
            set { _GlobalValues = value; }
        }

        /// <summary>
        /// Returns a translated message for an invalid field, otherwise null.
        /// </summary>
        public override string this[string columnName]
        {
            get
            {
                // In any search mode other than Yes no field is reported, so a blank server name
                // is accepted then.
                if (TbxSearchMode != GTTbxSearchMode.Yes)
                    return null;

                // Server name and workspace are required. The URL and the three paths may be
                // empty, but a filled value must pass IsValidHttpUrl or IsValidPath. Any other
                // column name returns null. For example, search mode Yes with an empty
                // ElrotraWcSrvName returns the "Validation_Required" translation.
                switch (columnName)
                {
                    case "ElrotraWcSrvName":
                        if (ElrotraWcSrvName.IsEmpty())
                            return GTLangUtil.GetTranslation("Validation_Required");
                        break;
                    case "ElrotraWcSrvUrl":
                        if (!ElrotraWcSrvUrl.IsEmpty() && !ElrotraWcSrvUrl.IsValidHttpUrl(true))
                            return GTLangUtil.GetTranslation("Validation_No_Valid_Url");
                        break;
                    case "ElrotraWcWs":
                        if (ElrotraWcWs.IsEmpty())
                            return GTLangUtil.GetTranslation("Validation_Required");
                        break;
                    case "PtcWfRoot":
                        if (!PtcWfRoot.IsEmpty() && !PtcWfRoot.IsValidPath())
                            return GTLangUtil.GetTranslation("Validation_No_Valid_Path");
                        break;
                    case "PtcWfCache":
                        if (!PtcWfCache.IsEmpty() && !PtcWfCache.IsValidPath())
                            return GTLangUtil.GetTranslation("Validation_No_Valid_Path");
                        break;

                    case "CreoAgentHome":
                        if (!CreoAgentHome.IsEmpty() && !CreoAgentHome.IsValidPath())
                            return GTLangUtil.GetTranslation("Validation_No_Valid_Path");
                        break;

                }
                return null;
            }
        }

        private int? _MaxHttpUpload;
        /// <summary>
        /// This value is loaded and written back for system records only. The project branches
        /// leave it, OptimizeActiveX and ProWtThreads at whatever they were.
        /// </summary>
        public int? MaxHttpUpload
        {
            get
            {
                return _MaxHttpUpload;
            }
            set
            {
                _MaxHttpUpload = value;
            }
        }

        private string _Name;
        public string Name
        {
            get
            {
                return _Name;
            }
            set
            {
                _Name = value;
            }
        }

        private GTYesNo _OptimizeActiveX;
        public GTYesNo OptimizeActiveX
        {
            get
            {
                return _OptimizeActiveX;
            }
            set
            {
                _OptimizeActiveX = value;
            }
        }

        private int? _ProWtThreads;
        public int? ProWtThreads
        {
            get
            {
                return _ProWtThreads;
            }
            set
            {
                _ProWtThreads = value;
            }
        }

        private string _PtcWfCache;
        public string PtcWfCache
        {
            get
            {
                return _PtcWfCache;
            }
            set
            {
                _PtcWfCache = value;
            }
        }

        private string _PtcWfRoot;
        public string PtcWfRoot
        {
            get
            {
                return _PtcWfRoot;
            }
            set
            {
                _PtcWfRoot = value;
            }
        }

        private GTYesNo _ElrotraAutoRen;
        public GTYesNo ElrotraAutoRen
        {
            get
            {
                return _ElrotraAutoRen;
            }
            set
            {
                _ElrotraAutoRen = value;
            }
        }

        private string _ElrotraWcContext;
        public string ElrotraWcContext
        {
            get
            {
                return _ElrotraWcContext;
            }
            set
            {
                _ElrotraWcContext = value;
            }
        }

        private GTElrotraWcContextType _ElrotraWcContextType;
        public GTElrotraWcContextType ElrotraWcContextType
        {
            get
            {
                return _ElrotraWcContextType;
            }
            set
            {
                _ElrotraWcContextType = value;
            }
        }

        private GTYesNo _ElrotraWcSetOnline;
        public GTYesNo ElrotraWcSetOnline
        {
            get
            {
                return _ElrotraWcSetOnline;
            }
            set
            {
                _ElrotraWcSetOnline = value;
            }
        }

        private string _ElrotraWcSrvName;
        public string ElrotraWcSrvName
        {
            get
            {
                return _ElrotraWcSrvName;
            }
            set
            {
                _ElrotraWcSrvName = value;
            }
        }

        private string _ElrotraWcSrvUrl;
        public string ElrotraWcSrvUrl
        {
            get
            {
                return _ElrotraWcSrvUrl;
            }
            set
            {
                _ElrotraWcSrvUrl = value;
            }
        }

        private string _ElrotraWcWs;
        public string ElrotraWcWs
        {
            get
            {
                return _ElrotraWcWs;
            }
            set
            {
                _ElrotraWcWs = value;
            }
        }

        private GTTbxSearchMode _TbxSearchMode;
        public GTTbxSearchMode TbxSearchMode
        {
            get
            {
                return _TbxSearchMode;
            }
            set
            {
                _TbxSearchMode = value;
            }
        }

        /// <summary>
        /// Copies the property values onto the wrapped record after a change.
        /// </summary>
        protected override void ChangeSetting(string propertyName)
        {
            if (!IsInit)
                return;

            // A change to IsValid carries no setting, so nothing is copied for it.
            if (propertyName == "IsValid")
                return;

            // This is an exact type comparison, so an object of a subclass of either type matches
            // neither branch and nothing is written.
            if (Tbl.GetType() == typeof(GTTblCreoSystemEnv))
            {
                // If any checked field fails, the system record keeps its previous values, because
                // nothing in this branch is copied. Project records skip this check.
                if (!Validate())
                    return;

                var system = Tbl as IGTCreoSystemEnvs;
                if (system == null)
                    return;

                system.UsePdm = TbxSearchMode;
                system.WcSrvName = ElrotraWcSrvName;
                system.WcSrvUrl = ElrotraWcSrvUrl;
                system.WcWs = ElrotraWcWs;
                system.WcContext = ElrotraWcContext;
                system.WcContextType = ElrotraWcContextType;
                system.WcSetOnline = ElrotraWcSetOnline;
                system.PtcWfRoot = PtcWfRoot;
                system.PtcWfCache = PtcWfCache;
                system.AutoReg = AutoReg;
                system.AutoRen = ElrotraAutoRen;
                system.CreoAgentHome = CreoAgentHome;
                system.MaxHttpUpload = MaxHttpUpload;
                system.OptimizeActivex = OptimizeActiveX;
                system.ProWtThreads = ProWtThreads;
            }
            else if (Tbl.GetType() == typeof(GTCreoProjectDto))
            {
                // Tbl here is the copy FetchData reloaded from the database, not the object passed
                // to the constructor. Twelve fields are written back.
                var project = Tbl as GTCreoProjectDto;
                if (project == null)
                    return;

                project.TbxSearchMode = TbxSearchMode;
                project.ElrotraWcSrvName = ElrotraWcSrvName;
                project.ElrotraWcSrvUrl = ElrotraWcSrvUrl;
                project.ElrotraWcWs = ElrotraWcWs;
                project.ElrotraWcContext = ElrotraWcContext;
                project.ElrotraWcContextType = ElrotraWcContextType;
                project.ElrotraAutoReg = AutoReg;
                project.ElrotraAutoRen = ElrotraAutoRen;
                project.ElrotraWcSetOnline = ElrotraWcSetOnline;
                project.PtcWfRoot = PtcWfRoot;
                project.PtcWfCache = PtcWfCache;
                project.CreoAgentHome = CreoAgentHome;
            }
        }

        /// <summary>
        /// Copies the wrapped record into the properties, then sets GlobalValues. For projects it
        /// first reloads the record and swaps the new one into Tbl.
        /// </summary>
        public override void FetchData()
        {
            if (Tbl.GetType() == typeof(GTTblCreoSystemEnv))
            {
                var creoSys = Tbl as IGTCreoSystemEnvs;
                if (creoSys == null)
                    return;

                _id = creoSys.SystemEnvId;
                TbxSearchMode = creoSys.UsePdm;
                ElrotraWcSrvName = creoSys.WcSrvName;
                ElrotraWcSrvUrl = creoSys.WcSrvUrl;
                ElrotraWcWs = creoSys.WcWs;
                ElrotraWcContext = creoSys.WcContext;
                ElrotraWcContextType = creoSys.WcContextType;
                AutoReg = creoSys.AutoReg;
                ElrotraAutoRen = creoSys.AutoRen;
                ElrotraWcSetOnline = creoSys.WcSetOnline;
                PtcWfRoot = creoSys.PtcWfRoot;
                PtcWfCache = creoSys.PtcWfCache;
                CreoAgentHome = creoSys.CreoAgentHome;
                MaxHttpUpload = creoSys.MaxHttpUpload;
                OptimizeActiveX = creoSys.OptimizeActivex;
                ProWtThreads = creoSys.ProWtThreads;

                // System records pass true to both tooltip calls, and project records pass false.
                ToolTips.IsGlobal(true);
                InitToolTips(true);
            }
            else if (Tbl.GetType() == typeof(GTCreoProjectDto))
            {
                var creoProDto = Tbl as GTCreoProjectDto;
                if (creoProDto != null)
                {
                    var creoProData = new CreoApp.Database.GTCreoDatabase();
                    // The object handed in only supplies IntProjectId. Values come from the
                    // database copy, and later edits in ChangeSetting land on that copy.
                    creoProDto = creoProData.GetProjectById(creoProDto.IntProjectId);
                    Tbl = creoProDto as T;
                    TbxSearchMode = creoProDto.TbxSearchMode;
                    ElrotraWcSrvName = creoProDto.ElrotraWcSrvName;
                    ElrotraWcSrvUrl = creoProDto.ElrotraWcSrvUrl;
                    ElrotraWcWs = creoProDto.ElrotraWcWs;
                    ElrotraWcContext = creoProDto.ElrotraWcContext;
                    ElrotraWcContextType = creoProDto.ElrotraWcContextType;
                    AutoReg = creoProDto.ElrotraAutoReg;
                    ElrotraAutoRen = creoProDto.ElrotraAutoRen;
                    ElrotraWcSetOnline = creoProDto.ElrotraWcSetOnline;
                    PtcWfRoot = creoProDto.PtcWfRoot;
                    PtcWfCache = creoProDto.PtcWfCache;
                    CreoAgentHome = creoProDto.CreoAgentHome;
                    ToolTips.IsGlobal(false);
                    InitToolTips(false);


                }
            }
            // For a project _id is still 0, so record 1 is loaded from the shared database, and a
            // system record with id 5 loads it the same way. Only when record 1 itself is edited
            // is a new default-filled record used instead.
            if (_id != 1L)
            {
                GlobalValues = GARDENOR.Shared.DB.GTDataBase.GetInstance().GetSystemEnv<IGTCreoSystemEnvs>(1L);
            }
            else
            {
                GlobalValues = new GTTblCreoSystemEnv().AsInterface();
                GlobalValues.SetToDefault();
            }


        }

        /// <summary>
        /// Sets IsValid and returns it, using the same rules as the indexer. A field the view flags
        /// therefore also blocks ChangeSetting for system records.
        /// </summary>
        private bool Validate()
        {
            IsValid = true;

            // The checks run only in search mode Yes with _id 0, and any other case returns true
            // at once. For example, search mode Yes with _id 3 and an empty server name still
            // returns true.
            if (TbxSearchMode != GTTbxSearchMode.Yes || _id != 0)
                return IsValid;

            // Each failing rule only clears the flag, so every rule runs and the result is false
            // if any one of them fails.
            if (ElrotraWcSrvName.IsEmpty())
                IsValid = false;
            // As in the indexer, an empty URL is accepted. Only a non-empty value has to be a
            // valid http URL.
            if (!ElrotraWcSrvUrl.IsEmpty() && !ElrotraWcSrvUrl.IsValidHttpUrl(true))
                IsValid = false;
            if (ElrotraWcWs.IsEmpty())
                IsValid = false;
            if (!PtcWfRoot.IsEmpty() && !PtcWfRoot.IsValidPath())
                IsValid = false;
            if (!PtcWfCache.IsEmpty() && !PtcWfCache.IsValidPath())
                IsValid = false;
            if (!CreoAgentHome.IsEmpty() && !CreoAgentHome.IsValidPath())
                IsValid = false;

            // The result is true only when no rule above cleared the flag.
            return IsValid;
        }
    }
}
