/*
 * Provides the shared base for a database access layer: read accessors return lists held in a
 * GTDataBaseCache, and the other queries, creates, updates and deletes are left abstract for
 * subclasses. The concrete code finds and opens the database file and keeps a lock file in the
 * main sync server's database folder, so only the session that owns it edits. It also copies the
 * database from and back to that server and drives the shutdown dialogs that offer to save
 * changes. Messenger registrations link these parts: a selected-database message opens Entities,
 * and an admin-mode message hooks the shutdown, save and after-save messages. A static lock object
 * keeps opening, copying, locking and lock-file removal from overlapping.
 */
#region

using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using CommunityToolkit.Mvvm.Messaging;
using Database.Model.Templates.System;
using GARDENOR.Comm;
using GARDENOR.Configurator.ViewModel;
using GARDENOR.Shared.DApp.Generic;
using GARDENOR.Shared.DB.DTO;
using GARDENOR.Shared.DB.Model;
using GARDENOR.Shared.Import;
using GARDENOR.Shared.Util;
using MahApps.Metro.Controls.Dialogs;
using NLog;
using Shared.DApp;
using Shared.DApp.Generic;
using Shared.DB.DTO;
using Shared.DB.Enums;
using Shared.DB.Model;
using Shared.Enums.ELROTRA;
using Shared.Extensions;
using Shared.i18n;
using Shared.Messages;
using Shared.Messages.Impl;
using Shared.Util;
using Shared.ViewModel;

#endregion


namespace GARDENOR.Shared.DB
{
    /// <summary>
    /// Implements the read, create, delete and update interfaces together; concrete subclasses
    /// supply every abstract member and share the cache, entities and session-state fields declared
    /// here.
    /// </summary>
    public abstract class GTAbstractDataBase : IGTDataBase, IGTDataBaseRead, IGTDataBaseCreate, IGTDataBaseDelete, IGTDataBaseUpdate
    {
        internal const string Pwd         = "<database-password>";
        /// <summary>
        /// Name of the lock file placed in the main database folder; its text is "user@machine" of
        /// the session that created it.
        /// </summary>
        private const  string DbLock      = ".lock";
        protected static readonly Logger Logger = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// Static, so one lock is shared by every instance; CreateEntities, CopyDbFromMain,
        /// TryLockOnMain and DeleteLockFile all take it, so replacing Entities and touching the
        /// lock file never run at the same time.
        /// </summary>
        private static readonly   object Obj    = new();

        /// <summary>
        /// Assigned in the constructor after the message registrations; the GetAll accessors below
        /// read from it without querying Entities.
        /// </summary>
        protected readonly GTDataBaseCache Cache;

        /// <summary>
        /// Set by each GTDbAfterSaveMessage once admin mode is on. It is cleared when a database is
        /// opened or copied in from the main server, and after a successful copy to the server.
        /// CopyDbBack reads it to decide whether shutdown needs a save prompt.
        /// </summary>
        private bool _hasChanges;
        /// <summary>
        /// Set by TryLockOnMain to whether the lock file belongs to another user@machine; while
        /// true, shutdown neither prompts nor deletes the lock file.
        /// </summary>
        private bool _isReadOnly;
        /// <summary>
        /// Stops AskSaveDataBase from opening a second prompt. It is reset on abort, on a cancelled
        /// or failed test login, when the user declines closing after a failed copy, and when a
        /// database is opened.
        /// </summary>
        private bool _wasEntered;

        /// <summary>
        /// Opening a database is message-driven, so any sender of GTDbSelectedMessage reaches
        /// CreateEntities; shutdown handling is hooked only later, when an admin-mode message
        /// arrives.
        /// </summary>
        protected GTAbstractDataBase()
        {
            GTMessenger.Register<GTDbSelectedMessage>(this, CreateEntities);
            GTMessenger.Register<GTAdminModeMessage>(this, RegisterShutdownHook);
            Cache = new GTDataBaseCache();
        }

        /// <summary>
        /// Full path of the open database file. CheckMultipleDbs and CreateEntities set it; copies
        /// to the server use it as the source, and CopyDbFromMain uses it as the target.
        /// </summary>
        public string DatabasePath { get; private set; }

        /// <summary>
        /// Static path of the lock file last checked by CheckDbLockFile, recorded whether or not
        /// this session owns it.
        /// </summary>
        public static string DbLockFile { get; private set; }

        /// <summary>
        /// Replaced on each open. ChangeDatabase(string) closes and clears the previous instance
        /// first, while CreateEntities and CopyDbFromMain assign a new instance directly.
        /// </summary>
        internal ElrotraEntities Entities { get; set; }

        #region Cache...

        /// <summary>
        /// Like the other accessors down to GetAllAccessGroupUsages, this returns the cache member
        /// as it stands, with no query against Entities and without taking the lock.
        /// </summary>
        public List<GTComputerEntity> GetAllComputer()
        {
            return Cache.TblComputerDto;
        }

        public IEnumerable<GTComputerGroupEntity> GetAllComputerGroups()
        {
            return Cache.TblComputergroupDto;
        }

        public List<GARDENORLicServer> GetAllGardenorLicServer()
        {
            return Cache.TblGardenorLicServer;
        }

        public List<GTTblProjectEnvAddDto> GetAllProjectenvadd()
        {
            return Cache.TblProjectenvaddDto;
        }

        public List<GTRoleProjectDto> GetAllProjectRights()
        {
            return Cache.RoleProjectDto;
        }

        public List<GTSyncServerDto> GetAllSyncServer()
        {
            return Cache.TblSyncserverDto;
        }

        public List<IGTStandardSystemEnvs> GetAllSystemEnv()
        {
            return Cache.TblSystemenvDto;
        }

        public List<GTTblSystemEnvAddDto> GetAllSystemEnvAdd()
        {
            return Cache.TblSystemenvaddDto;
        }

        public List<GTUserEntity> GetAllUser()
        {
            return Cache.TblUserDto;
        }

        public List<GTCreoProjectDto> GetAllProjects()
        {
            return Cache.TblProjectDto;
        }

        public List<GTRoleRightDto> GetAllRightGroupsRights()
        {
            return Cache.RoleRightDto;
        }

        public List<GTUserRightGroupAssocEntity> GetAllUserRightGroups()
        {
            return Cache.TblUserRightGroupAssociationDto;
        }

        public List<GTShadowUserEntity> GetAllShadowUsers()
        {
            return Cache.TblShadowUserDto;
        }

        public List<GTLdapQueryEntity> GetAllLdapQuery()
        {
            return Cache.TblLdapQueryDto;
        }

        public IEnumerable<GTGardenorStatusEntity> GetAllGardenorStati()
        {
            return Cache.TblGardenorStatusDto;
        }

        public List<GTTblAccessGroupDto> GetAllAccessGroups()
        {
            return Cache.TblAccessGroupDto;
        }

        public List<GTAccessGroupMemberEntity> GetAllGroupMembers()
        {
            return Cache.TblAccessGroupMembersDto;
        }

        public List<GTAccessGroupUsageEntity> GetAllAccessGroupUsages()
        {
            return Cache.TblAccessGroupUsageDto;
        }

        /// <summary>
        /// Each abstract member from here on must be implemented by a concrete subclass. This class
        /// itself calls GetUserByName, SaveUser, AddNamedUserToAdmin and GetSystemEnv through
        /// GTDataBase.GetInstance() rather than on this instance.
        /// </summary>
        public abstract IEnumerable<long> GetAllChildUnits();

        public abstract GTUnitDto GetUnitById(long id);

        public abstract IEnumerable<String> GetAllUnitTypes();

        public abstract bool HasLdapQueries();

        public abstract List<GTCustomProjectGroupAssocEntity> GetProjectGroupingAssoc();

        public abstract IEnumerable<GTSimpleProjectDto> GetAllProjectsNotInProjectGroup(long groupId);

        public abstract List<GTTreeViewUnitItemDto> GetAllRootUnits();

        public abstract IEnumerable<GTTblSystemEnvAddDto> GetEnvSettingsForUnit(long currentUnitIntId);

        public abstract IEnumerable<GTUserGroupEntity> GetAllUserGroup();

        public abstract long CountProjectConfigRights();

        public abstract IEnumerable<GTPsfKeyUsageDto> GetPsfKeyUsage(long id, GTAccessGroupType type);

        public abstract IEnumerable<GTRoleRightDto> GetRightGroupRights(long groupId);

        public abstract IEnumerable<T> GetCache<T>();

        public abstract void ResetCache<T>(Type type);

        public abstract bool CheckChildUnitIsInTree(long ancestorId, long unitId);

        public abstract List<GTMultiUnitEntity> CheckChildUnitIsLeaf(long intId);

        public abstract bool CheckEveryoneForProject(long intProjectId, JalleMexType prjType);

        public abstract bool ComputerNameExists(long ownId, string name);

        public abstract IEnumerable<GTRoleRightDto> GetEverybodyRights();

        public abstract IEnumerable<GTRoleRightDto> GetUserRights(string userName);

        public abstract IEnumerable<GTSimpleGroupEntryDto> GetAllComputerAsList();

        public abstract IEnumerable<GTSimpleGroupEntryDto> GetAllComputerNotInGroupAsList(GTSimpleGroupDto group);

        public abstract IEnumerable<GTSimpleGroupEntryDto> GetAllNamedComputerNotInGroupAsList(long groupId);

        public abstract IEnumerable<GTSimpleGroupEntryDto> GetAllUsersAsList();

        public abstract IEnumerable<GTSimpleGroupEntryDto> GetAllUsersNotInGroupAsList(GTSimpleGroupDto group);

        public abstract IEnumerable<GTSimpleGroupEntryDto> GetAllNamedUsersNotInGroupAsList(long groupId);

        public abstract IEnumerable<GTConfigGroup> GetConfigGroups();

        public abstract IEnumerable<GTTblSystemEnvAddDto> GetEnvSettingsForComputer(string machineName);

        public abstract IEnumerable<GTTblSystemEnvAddDto> GetEnvSettingsForUser(string userName);

        public abstract IEnumerable<GTSimpleProjectDto> GetProjectGroupsEntriesAsList(long groupId);

        public abstract List<GTCustomProjectGroupAssocEntity> GetProjectsForCustomGroup(long customGroupId);

        public abstract IEnumerable<GTSimpleProjectDto> GetProjectsForCustomGroupAsSimpleGroup(long groupIntId);

        public abstract GTSyncServerDto GetSyncServer(long id);

        public abstract List<IGTStandardSystemEnvs> GetSysEnvs();

        public abstract I GetSystemEnvForComputer<I>(string machineName) where I : class, IGTHasIdentifier;

        public abstract I GetSystemEnvForUser<I>(string userName) where I : class, IGTHasIdentifier;

        public abstract IEnumerable<GTUserGroupEntity> GetUserGroups();

        public abstract bool UsernameExists(long ownId, string name);

        public abstract List<GTFreeStyleProjectDto> GetFreeStyleProjects();

        public abstract List<GTCustomProjectGroupAssocEntity> GetGroupsForGrouping(long id, JalleMexType projectType);

        public abstract GARDENORLicServer GetGardenorLicServer(long envId);

        public abstract GTComputerGroupEntity GetComputerGroup(long id);

        public abstract GTComputerGroupEntity GetComputerGroupForCurrentMachine();

        public abstract IEnumerable<GTSimpleGroupDto> GetComputerGroupsAsList();

        public abstract IEnumerable<GTSimpleGroupEntryDto> GetComputerGroupsEntriesAsList(long id);

        public abstract IEnumerable<GTSimpleGroupEntryDto> GetNamedComputerGroupsEntriesAsList(long id);

        public abstract IEnumerable<JalleMexGroupingDto> GetProjectGrouping();

        public abstract IEnumerable<GTTblSystemEnvAddDto> GetEnvSettings(long systemEnvId);

        public abstract List<GTSyncServerDto> GetSyncServers();

        public abstract Dictionary<string, List<IJalleMexConfiguration>> GetProjectForUser(string userName);

        public abstract GTUserEntity GetUserById(long userId);

        public abstract GTUserEntity GetUserByName(string userName);

        public abstract GTUserGroupEntity GetUserGroup(long id);

        public abstract GTUserGroupEntity GetUserGroupForCurrentUser();

        public abstract IEnumerable<GTSimpleGroupDto> GetUserGroupsAsList();

        public abstract IEnumerable<GTSimpleGroupEntryDto> GetUserGroupsEntriesAsList(long id);

        public abstract IEnumerable<GTSimpleGroupEntryDto> GetNamedUserGroupsEntriesAsList(long id);

        public abstract IEnumerable<GTSimpleGroupEntryDto> GetAllUsersNotInUnitAsList();

        public abstract IEnumerable<string> GetChildTypes(long id);

        public abstract IEnumerable<GTRoleRightDto> GetUserRightsForComputer(string name);

        public abstract IEnumerable<GTRoleRightDto> GetUserRightsForAuthGroup(string userId);

        public abstract IEnumerable<GTRoleRightDto> GetUserRightsForLdap();

        public abstract GTFreeStyleProjectDto GetFreeStyleProjectById(long id);

        public abstract GARDENORLicServer GetCurrentLicServers();

        public abstract IEnumerable<string> GetCustomAuthGroupsForUser(string userId);

        public abstract IEnumerable<GTUnitDto> GetAllUnits();

        public abstract GTUnitDto GetUnitGroup(long configGroupId);

        public abstract GTShadowUserEntity GetShadowUser(string sid);

        public abstract IEnumerable<GTLdapQueryEntity> GetLdapQueries(long groupId);

        public abstract IEnumerable<GTShadowCustomGroupEntity> GetCustomAuthGroups(long roleId);

        public abstract GTShadowCustomGroupEntity GetCustomAuthGroupById(long groupId);

        public abstract IEnumerable<GTShadowCustomUserEntity> GetUsersForCustomAuthGroup(string groupId);

        public abstract IEnumerable<GTUserEntity> GetUsersForUnit(long unitId);

        public abstract IEnumerable<string> GetLdapForUnit(long unitId);

        public abstract IEnumerable<string> GetCustomAuthGroupsForProject(long intProjectId, JalleMexType prjType);

        public abstract IEnumerable<string> GetCustomAuthGroupsForUnit(long unitId);

        public abstract IEnumerable<GTComputerEntity> GetComputerForUnit(long unitId);

        public abstract IEnumerable<GTTblAccessGroupDto> GetAllAuthorizationGroupViewModel();

        public abstract GTTblAccessGroupDto GetAccessGroupForGroup(long unitIntId, GTAccessGroupType unit);

        public abstract void CreateSystemEnv();

        public abstract GTComputerGroupEntity CreateComputerGroup(string name = null, string comment = null);

        public abstract GTUserGroupEntity CreateUserGroup(string name = null, string comment = null);

        public abstract void ImportCmps(IEnumerable<GTImportCmp> cmpList);

        public abstract void ImportUsers(IEnumerable<GTImportUsr> usrList);

        public abstract void RemoveFromMultiUnitTree(GTTreeViewUnitItem itemToRemove);

        public abstract void SaveMultiUnitTree(GTUnitTreeViewModel model);

        public abstract void AddProjectToProjectGroup(long id, JalleMexType prjType, long groupId);

        public abstract void AddUnitToRoot(GTConfigGroup g);

        public abstract JalleMexGroupingDto CreateProjectGrouping();

        public abstract GTUnitDto CreateUnit(string name, string comment, string unitType, string configFolder);

        public abstract GTShadowUserEntity CreateShadowUser(GTShadowUserEntity shadowUser);

        public abstract GTShadowCustomUserEntity CreateShadowCustomUser(GTShadowCustomUserEntity user);

        public abstract GTShadowCustomGroupEntity CreateShadowCustomGroup(GTShadowCustomGroupEntity group);

        public abstract GTCustomUserGroupAssocEntity CreateCustomUserGroupAssoc(GTCustomUserGroupAssocEntity assoc);

        public abstract GTTblAccessGroupDto CreateAccessGroup(string name = null);

        public abstract void RemoveComputerFromGroup(long id);

        public abstract void RemoveComputerFromRole(long cid, long rid);

        public abstract void RemoveUserFromGroup(long id);

        public abstract void RemoveUserFromRole(long uid, long rid);

        public abstract void DeleteProjectGrouping(JalleMexGroupingDto key);

        public abstract void RemoveProjFromGrouping(JalleMexGroupingDto currentGrouping, IGTGenericProject selectedPrj);

        public abstract void RemoveUserFromRightGroup(long userId, long groupId);

        public abstract void DeleteSyncServer(long srvIntId);

        public abstract void ClearComputerGroups();

        public abstract void ClearComputers();

        public abstract void ClearUserGroups();

        public abstract void ClearUsers();

        public abstract void DeleteComputer(long id);

        public abstract void DeleteComputerGroup(long id);

        public abstract void DeleteAuthGroupAssoc(long groupId, long roleId, GTAccessType accessType);

        public abstract bool DeleteEnvSetting(GTTblSystemEnvAddDto itemToDelete);

        public abstract GTFreeStyleProjectDto DeleteFreeStyleProjectById(long id);

        public abstract void DeleteUser(long id);

        public abstract void DeleteUserGroup(long id);

        public abstract void DeleteUnit(long groupId);

        public abstract void DeleteAccessGroup(GTTblAccessGroupDto groupToDelete);

        public abstract void DeleteQueryString(GTLdapQueryEntity entry);

        public abstract void DeleteQueryStringById(long queryId);

        public abstract JalleMexGroupingDto SaveProjectGrouping(JalleMexGroupingDto g);

        public abstract void AddComputerToGroup(long id, GTSimpleGroupDto group);

        public abstract void AddNamedComputerToGroup(long id, long groupId);

        public abstract void AddUserToGroup(long id, GTSimpleGroupDto group);

        public abstract void ModifyGroupRightRight(long groupId, int rightId, bool value);

        public abstract GTSyncServerDto SaveSyncServer(GTSyncServerDto tblSyncServer);

        public abstract IGTStandardSystemEnvs SaveSystemEnv(IGTStandardSystemEnvs tblSystemEnv);

        public abstract GARDENORLicServer SaveGardenorLicServer(GARDENORLicServer tblLicServer);

        public abstract GTSimpleGroupEntryDto SaveComputer(GTSimpleGroupEntryDto element);

        public abstract GTComputerGroupEntity SaveComputerGroup(GTComputerGroupEntity compGroup);

        public abstract GTTblSystemEnvAddDto SaveEnvSetting(GTTblSystemEnvAddDto itemToSave);

        public abstract void SavePosToProjectGrouping(long pId, JalleMexType groupType, long groupId, int pos);

        public abstract GTSimpleGroupEntryDto SaveUser(GTSimpleGroupEntryDto element);

        public abstract GTUserGroupEntity SaveUserGroup(GTUserGroupEntity userGroup);

        public abstract void UpdateShadowUser(GTSimpleGroupEntryDto ctx);

        public abstract void SaveUnitGroup(GTUnitDto unit);

        public abstract GTLdapQueryEntity SaveLdapQuery(GTLdapQueryEntity query, long groupId, bool isLocked);

        public abstract GTShadowCustomGroupEntity SaveCustomAuthGroup(GTShadowCustomGroupEntity group, long roleId);

        public abstract void MakeAdvancedExtensions();

        public abstract GTAccessGroupUsageEntity SaveAccessGroupForGroup(long userId, GTTblAccessGroupDto accessGroup, GTAccessGroupType type);

        public abstract void UpdateShadowCustomUser(GTSimpleGroupEntryDto ctx);

        public abstract void UpdateAccessGroup(GTTblAccessGroupDto currentGroup);

        public abstract void AddNamedUserToGroup(long id, long groupId);

        public abstract void AddNamedUserToAdmin(long userId);

        public abstract void AddLdapToGroup(long id, long groupId);

        public abstract void CopyProjectGroupSettings(long templateId, long newProjectId, JalleMexType prjType);

        public abstract IEnumerable<string> GetComputerForProject(long intProjectId, JalleMexType prjType);

        public abstract IEnumerable<string> GetLdapQueriesForProject(long intProjectId, JalleMexType prjType);

        public abstract IEnumerable<string> GetUsersForProject(long intProjectId, JalleMexType prjType);

        public abstract void RemoveProjectFromProjectGroup(long id, JalleMexType prjType, long groupId);

        public abstract void AddProjectToGrouping(long id, JalleMexType projectType, JalleMexGroupingDto group);

        public abstract IEnumerable<GTTreeViewUnitItemDto> GetChildUnits(long id);

        public abstract GTTreeViewUnitItemDto GetChildUnit(long ancestorId, long level);

        public abstract IEnumerable<GTTblProjectEnvAddDto> GetPrjEnvSettings(long prjId, Type t);

        public abstract void Delete<I>(I content) where I : class;

        public abstract I GetSystemEnv<I>(long id) where I : class, IGTHasIdentifier;

        public abstract I Save<I>(I content) where I : class;

        public abstract IEnumerable<GTRoleProjectDto> GetProjectsForRole(long groupId);

        /// <summary>
        /// Searches the usual locations and opens a database via CheckFoundDbs. Any exception while
        /// searching or opening is logged and answered with a GTShutdownMessage, which requests
        /// shutdown instead of continuing without a database.
        /// </summary>
        public void ChangeDatabase()
        {
            try
            {
                CheckMultipleDbs();
            }
            catch (Exception e)
            {
                Logger.Error(e);

                GTMessenger.Send(new GTShutdownMessage());
            }
        }

        /// <summary>
        /// Unlike the parameterless overload, exceptions from the search or open propagate to the
        /// caller here.
        /// </summary>
        public void ChangeDatabase(string dbFile)
        {
            if (Entities != null)
            {
                try
                {
                    // Errors from Close are ignored, so a broken context cannot stop the switch to
                    // another file.
                    Entities.Close();
                }
                catch
                {
                    // ignored
                }

                Entities = null;
            }

            // The normalised path is used both for the existence checks and as the value that
            // becomes DatabasePath.
            CheckMultipleDbs(GTFileUtil.NormalizePath(dbFile));
        }

        /// <summary>
        /// Copies the current database into a backup folder. The folder comes from the main sync
        /// server's path only when that server has a path and is active; otherwise it is derived
        /// from DatabasePath with false. All errors are swallowed, so a failed backup never reaches
        /// the caller.
        /// </summary>
        public void SaveBeforeUpgrade()
        {
            try
            {
                // First throws when no sync server is marked main; the catch below then skips the
                // backup.
                var srv = GTGlobals.GetSyncServer.First(x => x.IsMain);

                var srvPath = srv.TxtPath != null && srv.Active == GTYesNo.Yes
                    ? GTAppUtil.GetDatabaseBackupFolder(srv.TxtPath, true)
                    : GTAppUtil.GetDatabaseBackupFolder(DatabasePath, false);

                ElrotraEntities.CopyDbToServer(DatabasePath, srvPath, true);
            }
            catch
            {
                // ignore
            }
        }

        /// <summary>
        /// Some Systems use "UserNameChanges", this is a problem wen ELROTRA is running on an AlwaysOn Server. Therefore there
        /// should a backup file every time the GUI is opened by a user. This backup file will be named "Backup_Auth" + date.
        /// </summary>
        public void SaveBeforeAuthChange()
        {
            // Works like SaveBeforeUpgrade, except the target comes from
            // GetDatabaseBackupAuthFolder; errors are swallowed the same way.
            try
            {
                var srv = GTGlobals.GetSyncServer.First(x => x.IsMain);

                var srvPath = srv.TxtPath != null && srv.Active == GTYesNo.Yes
                    ? GTAppUtil.GetDatabaseBackupAuthFolder(srv.TxtPath, true)
                    : GTAppUtil.GetDatabaseBackupAuthFolder(DatabasePath, false);

                ElrotraEntities.CopyDbToServer(DatabasePath, srvPath, true);
            }
            catch
            {
                // ignore
            }
        }

        /// <summary>
        /// Replaces the local database with the copy in the main server's database folder and
        /// reopens it. Nothing happens when sync is not active in the system environment, when no
        /// main server exists or it has no path, or when the server file is absent. Afterwards
        /// _hasChanges is cleared because local and server copies match. Listeners get
        /// GTDatabaseLoaded with throttle 0 and no callback, and a listener failure is only logged.
        /// </summary>
        public void CopyDbFromMain()
        {
            lock (Obj)
            {
                if (GTGlobals.SystemEnvHandler.GetSysEnv<IGTStandardSystemEnvs>().SyncActive != GTYesNo.Yes)
                {
                    return;
                }

                GTSyncServerDto server;
                try
                {
                    server = GTGlobals.GetSyncServer.First(x => x.IsMain);
                }
                catch
                {
                    server = null;
                }

                if (server?.TxtPath == null)
                {
                    return;
                }

                // true makes the folder derive from the server path, the same way TryLockOnMain
                // and DeleteLockFile resolve it.
                var dbFolder  = GTAppUtil.GetDatabaseFolder(server.TxtPath, true);
                var serverDb  = Path.Combine(dbFolder, "elrotra.db");
                if (!File.Exists(serverDb))
                {
                    return;
                }

                // Overwrite is true, so the local file is replaced even though Entities may still
                // refer to it until the next line.
                GTFileUtil.Copy(serverDb, DatabasePath, true);

                Entities = ElrotraEntities.Create(GTFileUtil.NormalizePath(DatabasePath));
                _hasChanges = false;

                try
                {
                    GTMessenger.Send(new GTDatabaseLoaded(DatabasePath, 0, null));
                }
                catch (Exception e)
                {
                    Logger.Error(e);
                }
            }
        }

        /// <summary>
        /// Decides whether this session may edit. It resolves the main server's database folder, or
        /// the default folder when there is no main server or path, then checks or creates the lock
        /// file there. Only the lock's owner backs up the main database. Returns true when this
        /// session owns the lock. An exception also returns true and leaves _isReadOnly at its
        /// previous value.
        /// </summary>
        public bool TryLockOnMain()
        {
            lock (Obj)
            {
                try
                {
                    GTSyncServerDto server;
                    try
                    {
                        server = GTGlobals.GetSyncServer.First(x => x.IsMain);
                    }
                    catch
                    {
                        server = null;
                    }

                    var mainPath = server != null && server.TxtPath != null
                        ? GTAppUtil.GetDatabaseFolder(server.TxtPath, true)
                        : GTAppUtil.GetDatabaseFolder(null, false);

                    // Example: the lock file holds "user1@host1" and this session is
                    // "USER1@HOST1"; the texts match ignoring case, so _isReadOnly is false and a
                    // backup is made. A lock file holding "user2@host1" gives true and no backup.
                    _isReadOnly = CheckDbLockFile(Path.Combine(mainPath, DbLock));
                    if (!_isReadOnly)
                    {
                        BackUpDb(mainPath);
                    }

                    return !_isReadOnly;
                }
                catch
                {
                    return true;
                }
            }
        }

        /// <summary>
        /// Wraps the shared mapper so subclasses convert between entities and DTOs with one call; S
        /// is the source type and T the target type.
        /// </summary>
        protected internal static T MapTo<S, T>(S src)
        {
            return GTGlobals.Mapper.Map<S, T>(src);
        }
        #endregion

        #region Multiple data base handling

        /// <summary>
        /// Makes sure the logged-in user has a user record and adds that record to the admin role.
        /// When GetUserByName finds none, a record is saved from the current user's name (passed
        /// twice), alternate name, full name, email and locked flag, with GTGroupType.User, and its
        /// new Id is used. Without a current user nothing happens.
        /// </summary>
        private static void AddToAdminRole()
        {
            var user = GTGlobals.CurrentUser;
            if (user == null)
            {
                return;
            }

            var tblUser  = GTDataBase.GetInstance().GetUserByName(user.Name);
            var intUser  = tblUser?.IntUserId ?? GTDataBase.GetInstance().SaveUser(new GTSimpleGroupEntryDto(user.Name,
                user.Name,
                user.AlternateUserName1,
                user.FullName,
                string.Empty,
                user.Email,
                user.Locked == GTYesNo.Yes, false, GTGroupType.User, 0L, -1L, string.Empty)).Id;

            GTDataBase.GetInstance().AddNamedUserToAdmin(intUser);
        }

        /// <summary>
        /// Shows a yes/no/abort prompt about saving the changed database. Abort only resets
        /// _wasEntered and does not invoke the shutdown callback. Yes goes to StartSaveDb, which
        /// may require a test login first. Any other result, including no, removes the lock file
        /// and invokes the callback without saving.
        /// </summary>
        private void AskSaveDataBase(GTPreShutdownMessage obj)
        {
            if (_wasEntered)
            {
                // showing a dialog twice causes weird behaviour, dialog is shown but not accepted
                return;
            }

            // Set before the prompt is sent, so a second pre-shutdown message that arrives while
            // it is open returns early.
            _wasEntered = true;

            GTMessenger.Send(new GTAskUserMessage(
                "Dialog_Database_Changed",
                "Dialog_Database_Changed_Save",
                MessageDialogStyle.AffirmativeAndNegativeAndSingleAuxiliary,
                ret =>
                {
                    switch (ret)
                    {
                        case MessageDialogResult.FirstAuxiliary:
                            // Abort, just don't close and reset flag
                            _wasEntered = false;
                            break;
                        case MessageDialogResult.Affirmative:
                            StartSaveDb(obj);
                            break;
                        default:
                            DeleteLockFile();

                            obj.InvokeCallback();
                            break;
                    }
                }, GTAskUserMessage.YesNoAbortDialogSettings
            ));
        }

        /// <summary>
        /// CreateDirectory does nothing when the Backup folder already exists, so repeated backups
        /// only add or replace files.
        /// </summary>
        private void BackUpDb(string dbPath)
        {
            Directory.CreateDirectory(Path.Combine(dbPath, "Backup"));
            // The minute-precision name, e.g. elrotra_20240131_0915.db, makes two backups in the same
            // minute overwrite each other, which is why overwrite is true.
            GTFileUtil.Copy(Path.Combine(dbPath, "elrotra.db"),
                Path.Combine(dbPath, "Backup", $"elrotra_{DateTime.Now:yyyyMMdd_HHmm}.db"), true);
        }

        /// <summary>
        /// Returns true when the lock belongs to someone else. If the file exists, its whole text
        /// is compared with this session's "user@machine", ignoring case. If it is absent, it is
        /// created with that text in UTF-8, and this session becomes the owner.
        /// </summary>
        private static bool CheckDbLockFile(string dbLockFile)
        {
            DbLockFile = dbLockFile;

            if (File.Exists(dbLockFile))
            {
                return !string.Equals(GTAppUtil.GetUserName() + "@" + Environment.MachineName,
                            File.ReadAllText(dbLockFile), StringComparison.OrdinalIgnoreCase);
            }

            // File.Create would truncate an existing file, but this point is reached only when
            // none existed at the check above.
            using var stream = File.Create(dbLockFile);
            var bytes        = Encoding.UTF8.GetBytes(GTAppUtil.GetUserName() + "@" + Environment.MachineName);
            stream.Write(bytes, 0, bytes.Length);

            return false;

        }

        /// <summary>
        /// Picks which found database to open: the expected path if it is among the results,
        /// otherwise the first result. With no results it creates the expected folder, logs an
        /// error and opens nothing, leaving Entities and DatabasePath unchanged.
        /// </summary>
        private void CheckFoundDbs(IReadOnlyList<string> list, string dbDir)
        {
            // The expected file is <dir>\configuration\database\elrotra.db. When the folder already
            // ends with that suffix, only the file name is appended, so the suffix is not doubled.
            // The check is case-sensitive.
            var config = dbDir.EndsWith("configuration\\database")
                ? Path.Combine(dbDir, "elrotra.db")
                : Path.Combine(dbDir, "configuration\\database", "elrotra.db");
            // The pattern is true both for a null list and for an empty one, so both create the
            // folder and return.
            if (list is not { Count: > 0 })
            {
                var dir = Path.GetDirectoryName(config);
                if (!GTFileUtil.DirectoryExists(dir))
                {
                    Directory.CreateDirectory(dir ?? throw new InvalidOperationException());
                }

                Logger.Error($"No database found");

                return;
            }

            if (list.Count < 1)
            {
                return;
            }

            // Contains compares exact strings, so the same file found with different letter case
            // or separators counts as absent. Example: dbDir "D:\data" with results
            // ["D:\data\x\a.db"] makes config "D:\data\configuration\database\elrotra.db", which
            // is not listed, so "D:\data\x\a.db" is opened.
            if (!list.Contains(config))
            {
                config = list[0];
            }

            Logger.Info($"Found database {config}");
            // config is a full path here, but CreateEntities still gets the right file:
            // Path.Combine returns its second argument unchanged when that argument is rooted.
            CreateEntities(null, new GTDbSelectedMessage(dbDir, config, 0));
        }

        /// <summary>
        /// Opens dbFile directly when it exists, or when a file with the same name exists in the
        /// stage user app folder; in both cases the path opened is dbFile itself. Otherwise the
        /// file's directory is searched and CheckFoundDbs chooses.
        /// </summary>
        private void CheckMultipleDbs(string dbFile)
        {
            if (!File.Exists(dbFile) && !File.Exists(Path.Combine(GTStageUtil.GetUserAppFolderWithStage(true), Path.GetFileName(dbFile) ?? "elrotra.db")))
            {
                var dbDir = Path.GetDirectoryName(dbFile);
                var list  = GTDataBaseUtil.SearchDirectory(dbDir);
                CheckFoundDbs(list, dbDir);

                return;
            }

            DatabasePath = dbFile;
            // CreateEntities sets DatabasePath again from directory plus file name, which gives
            // back the same path as the line above.
            CreateEntities(null, new GTDbSelectedMessage(Path.GetDirectoryName(dbFile), Path.GetFileName(dbFile), 0));
        }

        /// <summary>
        /// Used by the parameterless ChangeDatabase; the search result is judged against the
        /// default database folder.
        /// </summary>
        private void CheckMultipleDbs()
        {
            Logger.Info($"Searching for database");

            var list = GTDataBaseUtil.SearchForDBs();
            CheckFoundDbs(list, GTAppUtil.GetDatabaseFolder(null, false));
        }

        /// <summary>
        /// Handles GTPreShutdownMessage and is registered only while admin mode is active. The
        /// non-prompt branch invokes the message callback here; on the prompt branch the dialog
        /// handlers invoke it, or withhold it to keep the application open.
        /// </summary>
        private void CopyDbBack(object recipient, GTPreShutdownMessage obj)
        {
            // The save prompt appears only when a save notification arrived after the last load or
            // copy and this session holds the lock. Otherwise shutdown continues straight away,
            // and the lock is released only by its owner.
            if (_hasChanges && !_isReadOnly)
            {
                AskSaveDataBase(obj);
            }
            else
            {
                if (!_isReadOnly) DeleteLockFile();

                obj.InvokeCallback();
            }
        }

        /// <summary>
        /// Serves both as the GTDbSelectedMessage handler and as the direct target of the open
        /// helpers, which pass a null recipient. Throttle and callback from the message are
        /// forwarded in GTDatabaseLoaded. A listener exception is only logged, so the new Entities
        /// stays in place.
        /// </summary>
        private void CreateEntities(object recipient, GTDbSelectedMessage message)
        {
            lock (Obj)
            {
                var dbPath = Path.Combine(message.Path, message.Db);
                DatabasePath = dbPath;
                Logger.Debug($"Set database path {dbPath}");

                Entities = ElrotraEntities.Create(GTFileUtil.NormalizePath(dbPath));
                _hasChanges = false;
                // The save prompt may ask again for the database now opened.
                _wasEntered = false;

                try
                {
                    GTMessenger.Send(new GTDatabaseLoaded(DatabasePath, message.Throttle, message.Callback));
                }
                catch (Exception e)
                {
                    Logger.Error(e);
                }
            }
        }

        /// <summary>
        /// Resolves the main folder the same way TryLockOnMain does and deletes the lock there
        /// without checking its owner. Every call in this class lies on a path entered only while
        /// _isReadOnly is false.
        /// </summary>
        private void DeleteLockFile()
        {
            lock (Obj)
            {
                GTSyncServerDto server;
                try
                {
                    server = GTGlobals.GetSyncServer.First(x => x.IsMain);
                }
                catch
                {
                    server = null;
                }

                var mainPath = server != null && server.TxtPath != null
                    ? Path.Combine(GTAppUtil.GetDatabaseFolder(server.TxtPath, true), DbLock)
                    : Path.Combine(GTAppUtil.GetDatabaseFolder(null, false), DbLock);

                if (File.Exists(mainPath))
                {
                    GTFileUtil.Delete(mainPath, true, true);
                }
            }
        }

        /// <summary>
        /// Copies the database to the server through SaveDb and finishes shutdown from its result
        /// callback. On success the lock is released and the callback invoked. On failure the user
        /// chooses whether to close anyway.
        /// </summary>
        private void DoSaveDb(GTPreShutdownMessage obj)
        {
            SaveDb(null, new GTSaveDatabaseMessage((result, _) =>
            {
                // The project-validation send is started for both results and runs on its own
                // thread, so this callback continues without waiting for it.
                new Thread(GTCommMainSender.SendValidateProjectsStarter).Start();

                if (!result)
                {
                    GTMessenger.Send(new GTAskUserMessage(
                        "Dialog_Error_CopyDatabase",
                        "Dialog_Close_Anyway",
                        MessageDialogStyle.AffirmativeAndNegative,
                        res =>
                        {
                            // Declining "close anyway" sets StopShutdown, keeps the lock and lets
                            // the admin close again later. The callback is still invoked so the
                            // shutdown sequence can see the stop request.
                            if (res != MessageDialogResult.Affirmative)
                            {
                                obj.StopShutdown = true;
                                _wasEntered = false;
                            }
                            else
                            {
                                DeleteLockFile();
                            }

                            obj.InvokeCallback();
                        }, GTAskUserMessage.YesNoDialogSettings
                    ));
                }
                else
                {
                    DeleteLockFile();

                    obj.InvokeCallback();
                }
            }));
        }

        /// <summary>
        /// Maps the login response to the message shown: "2" gives the offline text, "0" the wrong
        /// username or password text, and anything else is shown as returned. Yes records the
        /// entered name as last used with false and saves the database anyway. No resets
        /// _wasEntered and ends without invoking the shutdown callback.
        /// </summary>
        private void HandleTestLoginFailed(GTPreShutdownMessage obj, string response, string userName)
        {
            var msg = response switch
            {
                "2" => GTLangUtil.GetTranslation("Login_Error_Offline"),
                "0" => GTLangUtil.GetTranslation("Login_Error_WrongUsernamePw"),
                _ => response
            };

            GTMessenger.Send(new GTAskUserMessage(
                "Login_Failed_Title",
                "Login_Failed_Save_Quit",
                null, msg,
                MessageDialogStyle.AffirmativeAndNegative,
                ret =>
                {
                    if (ret == MessageDialogResult.Affirmative)
                    {
                        GTGlobals.GardenorConfig.SaveLastUsedUser(userName, false);
                        DoSaveDb(obj);
                    }
                    else
                    {
                        _wasEntered = false;
                    }
                }, GTAskUserMessage.YesNoDialogSettings));
        }

        /// <summary>
        /// Asks for credentials before saving after an authentication change. A cancelled dialog
        /// (null result) resets _wasEntered and stops. A response other than "1" goes to
        /// HandleTestLoginFailed. On "1" the user is added to the admin role and recorded as last
        /// used with true. The database is saved once the success dialog is confirmed.
        /// </summary>
        private void PerformTestLogin(GTPreShutdownMessage obj)
        {
            GTMessenger.Send(new GTShowLoginMessage(
                "Login_Title",
                "Login_Text",
                new LoginDialogSettings
                {
                    ColorScheme = App.Wnd.MetroDialogOptions.ColorScheme,
                    DialogResultOnCancel = MessageDialogResult.Canceled,
                    InitialUsername = string.Empty,
                    EnablePasswordPreview = false,
                    OwnerCanCloseWithDialog = true,
                    RememberCheckBoxVisibility = Visibility.Collapsed,
                    DefaultButtonFocus = MessageDialogResult.Affirmative,
                    UsernameCharacterCasing = CharacterCasing.Normal,
                    NegativeButtonVisibility = Visibility.Visible,
                    NegativeButtonText = GTLangUtil.GetTranslation("Global_Cancel")
                }, ret =>
                {
                    if (ret == null)
                    {
                        _wasEntered = false;
                        return;
                    }

                    // Stored globally, replacing any earlier requester; ExecuteLogin runs on the
                    // line below inside the dialog callback.
                    GTGlobals.CustomAuthRequester = new GTCustomAuthRequester(ret.Username, ret.Password);
                    var response = GTGlobals.CustomAuthRequester.ExecuteLogin();

                    if (response != "1")
                    {
                        HandleTestLoginFailed(obj, response, ret.Username);

                        return;
                    }

                    AddToAdminRole();

                    GTGlobals.GardenorConfig.SaveLastUsedUser(ret.Username, true);

                    GTMessenger.Send(new GTAskUserMessage("Login_Success_Title", "Login_Success_Message",
                        MessageDialogStyle.Affirmative, _ => DoSaveDb(obj), null));
                }));
        }

        /// <summary>
        /// Turning admin mode on hooks the pre-shutdown, save and after-save messages. Turning it
        /// off unregisters only the pre-shutdown hook, so SaveDb and the change flag stay
        /// subscribed.
        /// </summary>
        private void RegisterShutdownHook(object recipient, GTAdminModeMessage o)
        {
            if (o.Active)
            {
                GTMessenger.Register<GTPreShutdownMessage>(this, CopyDbBack);
                GTMessenger.Register<GTSaveDatabaseMessage>(this, SaveDb);
                // Any save notification marks changes as pending, so the next shutdown offers to
                // copy the database back.
                GTMessenger.Register<GTDbAfterSaveMessage>(this, (_, _) => _hasChanges = true);
            }
            else
            {
                GTMessenger.Unregister<GTPreShutdownMessage>(this);
            }
        }

        /// <summary>
        /// Copies the local database to the chosen server's database folder, or onto DatabasePath
        /// itself when no server or path is found. obj may be null, as with direct calls; then only
        /// the copy happens. Exceptions are logged at debug level and reported through obj as a
        /// failure.
        /// </summary>
        private void SaveDb(object recipient, GTSaveDatabaseMessage obj)
        {
            try
            {
                GTSyncServerDto server;
                try
                {
                    // The first server in list order that is main or has a non-empty RestBase
                    // wins. Example: [A (not main, RestBase set), B (main)] picks A.
                    server = GTGlobals.GetSyncServer.First(x => x.IsMain || !x.RestBase.IsEmpty());
                }
                catch
                {
                    server = null;
                }

                var result = ElrotraEntities.CopyDbToServer(DatabasePath,
                    server != null && server.TxtPath != null ? GTAppUtil.GetDatabaseFolder(server.TxtPath, true) : DatabasePath, false);
                // The changed flag is cleared only when the copy succeeded.
                if (result)
                {
                    _hasChanges = false;
                    obj?.Execute(true, string.Empty);
                    return;
                }
                // On a false copy result the message callback is run with a false result and
                // marked as executed.
                obj?.Execute(false, "Database could not be written to server!");
                if (obj != null) obj.WasExecuted = true;
            }
            catch (Exception e)
            {
                Logger.Debug(e);
                obj?.Execute(false, "Database could not be written to server!");
            }
        }

        /// <summary>
        /// A test login is required only when authentication changed in this session and the
        /// provider of system environment 1 differs from "Windows User". The comparison is ordinal
        /// and case-sensitive. A missing environment gives a null provider, which is not equal, so
        /// that case also needs the test login.
        /// </summary>
        private void StartSaveDb(GTPreShutdownMessage obj)
        {
            var authProvider = GTDataBase.GetInstance().GetSystemEnv<IGTStandardSystemEnvs>(1L)?.AuthProvider;

            if (GTGlobals.AuthChanged && !string.Equals(authProvider, "Windows User"))
            {
                PerformTestLogin(obj);
            }
            else
            {
                DoSaveDb(obj);
            }
        }

        #endregion
    }
}
