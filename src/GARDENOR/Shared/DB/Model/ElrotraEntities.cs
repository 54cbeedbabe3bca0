/*
 * Copies a SQLite configuration database from a shared location into the per-user application
 * folder, puts a password on that copy and opens it as an Entity Framework 6 context. Changes can
 * later be pushed back to the server. Create builds the local copy and returns the context.
 * SaveChanges writes only when the gardenor:admin argument is present. CopyDbToServer uploads the
 * local file to both the server path and databasePath, but not when the local executable's version
 * is lower than the server's, unless an override argument is passed. Create and CopyDbToServer
 * both name the local file by the source file's name inside the user app folder, so they refer to
 * the same file.
 */
using System;
using System.Data.Common;
using System.Data.Entity;
using System.Data.Entity.Infrastructure;
using System.Data.Entity.ModelConfiguration;
using System.Data.SQLite;
using System.Data.SQLite.EF6;
using System.IO;
using System.Threading.Tasks;
using Database.Model;
using Database.Model.Config;
using Shared;
using Shared.DB.Model;
using Shared.Messages;
using Shared.Messages.Impl;
using Shared.Util;

namespace GARDENOR.Shared.DB.Model
{
    /// <summary>
    /// EF6 takes its code-based configuration from GTDbConfiguration whenever this context type is
    /// used.
    /// </summary>
    [DbConfigurationType(typeof(GTDbConfiguration))]
    public class ElrotraEntities : DbContext
    {
        /// <summary>
        /// Private, so a context is only built through Create, after the local file is in place and
        /// has passed through Encrypt. The second base argument, true, makes the context own the
        /// connection and dispose it with itself.
        /// </summary>
        private ElrotraEntities(string connectionString) : base(new SQLiteConnection { ConnectionString = connectionString }, true)
        {
            // A null initializer stops EF from creating, checking or migrating the schema, so the
            // copied file must already hold every mapped table.
            System.Data.Entity.Database.SetInitializer<ElrotraEntities>(null);

            // Important for SQLite performance... ~10x
            Configuration.ProxyCreationEnabled = false;
            // With proxies and lazy loading off, navigation properties stay empty unless loaded
            // with Include or explicitly.
            Configuration.LazyLoadingEnabled = false;
            // Change detection stays on, so entities edited in place are picked up by SaveChanges
            // without setting their state by hand.
            Configuration.AutoDetectChangesEnabled = true;
            // Entity validation is skipped on save, so bad data surfaces only as a database
            // exception, which SaveChanges catches.
            Configuration.ValidateOnSaveEnabled = false;
        }

        /// <summary>
        /// Each set maps one entity type to a table of the copied file; the settings above make its
        /// entities plain objects rather than proxies.
        /// </summary>
        public virtual DbSet<GTTblAcadSystemEnv> TblAcadSystemEnv { get; set; }

        public virtual DbSet<GTTblAccessGroup> TblAccessGroup { get; set; }

        public virtual DbSet<GTAccessGroupMemberEntity> TblAccessGroupMembers { get; set; }

        public virtual DbSet<GTAccessGroupUsageEntity> TblAccessGroupUsage { get; set; }

        public virtual DbSet<GTTblAutoCadProject> TblAutoCadProject { get; set; }

        public virtual DbSet<GTTblAutoCadProjectEnvAdd> TblAutoCadProjectEnvAdd { get; set; }

        public virtual DbSet<GTTblCedProject> TblCedProject { get; set; }

        public virtual DbSet<GTTblCedProjectEnvAdd> TblCedProjectEnvAdd { get; set; }

        public virtual DbSet<GTTblCedSystemEnv> TblCedSystemEnv { get; set; }

        public virtual DbSet<GTComputerEntity> TblComputer { get; set; }

        public virtual DbSet<GTComputerGroupEntity> TblComputergroup { get; set; }

        public virtual DbSet<GTTblCreoLicFiles> TblCreoLicFiles { get; set; }

        public virtual DbSet<GTTblCreoLicServer> TblCreoLicServer { get; set; }

        public virtual DbSet<GTTblCreoSystemEnv> TblCreoSystemEnv { get; set; }

        public virtual DbSet<GTTblProjectGrouping> TblCustomProjectGroup { get; set; }

        public virtual DbSet<GTCustomProjectGroupAssocEntity> TblCustomProjectGroupAssociation { get; set; }

        public virtual DbSet<GTCustomUserGroupAssocEntity> TblCustomUserGroupAssoc { get; set; }

        public virtual DbSet<GTFreeStyleProjectEntity> TblFreeStyleProject { get; set; }

        public virtual DbSet<GTTblFreeStyleSystemEnvs> TblFreeStyleSystemEnv { get; set; }

        public virtual DbSet<GARDENORLicServer> TblGARDENORLicServer { get; set; }

        public virtual DbSet<GTGardenorStatusEntity> TblGardenorStatus { get; set; }

        public virtual DbSet<GTTblInvContentCenterLib> TblInvContentCenterLib { get; set; }

        public virtual DbSet<GTTblInventorProject> TblInventorProject { get; set; }

        public virtual DbSet<GTTblInventorProjectEnvAdd> TblInventorProjectEnvAdd { get; set; }

        public virtual DbSet<GTTblInvProjectPathLib> TblInvProjectPathLib { get; set; }

        public virtual DbSet<GTTblInvProteinLib> TblInvProteinLib { get; set; }

        public virtual DbSet<GTTblInvSystemEnv> TblInvSystemEnv { get; set; }

        public virtual DbSet<GTLdapQueryEntity> TblLdapQuery { get; set; }

        public virtual DbSet<GTMultiUnitEntity> TblMultiUnitAggregation { get; set; }

        public virtual DbSet<GTTblProject> TblProject { get; set; }

        public virtual DbSet<GTTblProjectEnvAdd> TblProjectenvadd { get; set; }

        public virtual DbSet<GTPsfFileAggregationEntity> TblPsfFileAggregation { get; set; }

        public virtual DbSet<GTRoleProjectAssoc> TblRoleProjectAssoc { get; set; }

        public virtual DbSet<GTRoleRightAssoc> TblRoleRightAssoc { get; set; }

        public virtual DbSet<GTShadowCustomGroupEntity> TblShadowCustomGroup { get; set; }

        public virtual DbSet<GTShadowCustomUserEntity> TblShadowCustomUser { get; set; }

        public virtual DbSet<GTShadowUserEntity> TblShadowUser { get; set; }

        public virtual DbSet<GTTblSolidWorksProject> TblSolidWorksProject { get; set; }

        public virtual DbSet<GTTblSolidWorksProjectEnvAdd> TblSolidWorksProjectEnvAdd { get; set; }

        public virtual DbSet<GTTblSwxSystemEnv> TblSwxSystemEnv { get; set; }

        public virtual DbSet<GTSyncServer> TblSyncserver { get; set; }

        public virtual DbSet<GTSyncServerEnvRelationEntity> TblSyncserverenvrelation { get; set; }

        public virtual DbSet<GTTblSystemEnv> TblSystemenv { get; set; }

        public virtual DbSet<GTTblSystemEnvAdd> TblSystemenvadd { get; set; }

        public virtual DbSet<GTUnit> TblUnit { get; set; }

        public virtual DbSet<GTUserEntity> TblUser { get; set; }

        public virtual DbSet<GTUserGroupEntity> TblUsergroup { get; set; }

        public virtual DbSet<GTUserRightGroupAssocEntity> TblUserRightGroupAssociation { get; set; }

        /// <summary>
        /// Despite its name, providerConnectionString is used as a file path. Its file name picks
        /// the local copy, and if that file exists its content is copied there. If it does not
        /// exist, the current local copy is opened as it is. Example: "\\srv\share\cfg.db" becomes
        /// cfg.db in the user app folder.
        /// </summary>
        public static ElrotraEntities Create(string providerConnectionString)
        {
            // The work runs on a pool task, but r.Result below blocks the caller until it ends,
            // and an exception from inside comes out wrapped in an AggregateException.
            Task<ElrotraEntities> r = Task<ElrotraEntities>.Factory.StartNew(() =>
            {
                // The user app folder must exist before the copy and its backup can be written
                // into it.
                if (!GTFileUtil.DirectoryExists(GARDENOR.Shared.Util.GTStageUtil.GetUserAppFolderWithStage(true)))
                {
                    Logger.Debug("Create User folder {0}", GARDENOR.Shared.Util.GTStageUtil.GetUserAppFolderWithStage(true));
                    Directory.CreateDirectory(GARDENOR.Shared.Util.GTStageUtil.GetUserAppFolderWithStage(true));
                }

                string localDbFile = GenerateLocalDbFile(providerConnectionString);
                try
                {
                    // The old local copy is set aside only when a source file is there to replace
                    // it. If a .bak already exists, the move throws and is ignored, and the old
                    // file stays for the overwrite below.
                    if (File.Exists(localDbFile) && File.Exists(providerConnectionString))
                    {
                        Logger.Debug("Move old database {0}", localDbFile);
                        File.Move(localDbFile, localDbFile + ".bak");
                    }
                }
                catch
                {
                    // too bad
                }

                try
                {
                    if (File.Exists(providerConnectionString))
                    {
                        Logger.Debug("Copy database {0} to {1}", providerConnectionString, localDbFile);

                        // Overwrite is allowed because the move above may have failed and left the
                        // old local file in place.
                        File.Copy(GTFileUtil.NormalizePath(providerConnectionString), localDbFile, true);
                        // The backup is removed only after the copy has succeeded.
                        if (File.Exists(localDbFile + ".bak"))
                        {
                            Logger.Debug("Delete old database");
                            File.Delete(localDbFile + ".bak");
                        }
                    }
                }
                catch (System.Exception ex)
                {
                    Logger.Error("Can not copy database to user dir");
                    Logger.Debug(ex);
                    try
                    {
                        // If the copy failed after the old file was moved aside, the backup is put
                        // back so that Create still has a database to open.
                        if (!File.Exists(localDbFile) && File.Exists(localDbFile + ".bak"))
                            File.Move(localDbFile + ".bak", localDbFile);
                    }
                    catch (System.Exception restoreEx)
                    {
                        Logger.Debug(restoreEx);
                    }
                }

                Logger.Info("Using db {0}", localDbFile);

                // Each copy goes through Encrypt before the context is built, so that the file
                // matches the password in the connection string below.
                Encrypt(localDbFile);

                return new ElrotraEntities("data source=" + localDbFile.Replace("\\\\", "\\\\\\\\") +
                                       ";Version=3;Password=<db-password>");
            });
            return r.Result;
        }

        /// <summary>
        /// Without the gardenor:admin argument nothing is written and 0 is returned. Changes stay
        /// tracked in the context.
        /// </summary>
        public override int SaveChanges()
        {
            // Only save data for admin on client
            if (!GTAbstractGlobals.CmdArgs.ContainsKey("gardenor:admin"))
                return 0;

            // A failed save returns 0, just like a call without admin or a save with nothing to
            // write, so callers cannot tell these cases apart by the result. The exception text
            // goes out in a GTSuccessSyncMessage instead.
            try
            {
                // GTDbAfterSaveMessage is sent only when EF reports at least one written entry, so
                // listeners are not notified after empty saves.
                int res = base.SaveChanges();
                // No changes if 0
                if (res > 0)
                    GTMessenger.Send<GTDbAfterSaveMessage>();
                return res;
            }
            catch (System.Exception ex)
            {
                Logger.Debug(ex);
                GTMessenger.Send(new GTSuccessSyncMessage(ex.ToString()));
                return 0;
            }
        }

        internal void Close()
        {
            Dispose(false);
        }

        /// <summary>
        /// Returns false only when the version check blocks the upload. A null databasePath counts
        /// as success, and nothing is copied.
        /// </summary>
        internal static bool CopyDbToServer(string databasePath, string serverDatabasePath, bool asBackup)
        {
            if (databasePath == null)
            {
                // no db availiable. Continue!
                return true;
            }

            Logger.Info("Start copy database back to {0}", serverDatabasePath);


            // Same path that GenerateLocalDbFile gives for this file name, i.e. the copy the
            // context has been editing.
            string workingDbFile = Path.Combine(GARDENOR.Shared.Util.GTStageUtil.GetUserAppFolderWithStage(true),
                Path.GetFileName(databasePath));

            string serverdbPath = serverDatabasePath;
            // serverDatabasePath may be a folder or the full file path. Example: "\\srv\gt" with
            // databasePath "C:\x\cfg.db" gives "\\srv\gt\cfg.db", while "\\srv\gt\cfg.db" is kept
            // as it is.
            if (!serverDatabasePath.EndsWith(Path.GetFileName(databasePath)))
            {
                serverdbPath = Path.Combine(serverDatabasePath, Path.GetFileName(databasePath));

                Logger.Debug("Database path {0}", serverdbPath);
            }

            //Major version between software and serverdatabase
            string localExecutable =
                GTAppUtil.GetExecutable(null);
            string serverExecutable =
                GTAppUtil.GetExecutable(GTAppUtil.GetRootDir(serverDatabasePath));

            // Versions are compared as longs taken from the two executables' file versions. A
            // local exe older than the server's blocks the upload unless gardenor:inneose509 is
            // passed.
            if (GTVersionUtil.FileVersionFromExeToLong(localExecutable) <
                GTVersionUtil.FileVersionFromExeToLong(serverExecutable) && !GTAbstractGlobals.CmdArgs.ContainsKey("gardenor:inneose509"))
            {
                // The dialog's answer is not read here; the method returns false whichever button
                // is pressed.
                GTMessenger.Send(new GTAskUserMessage("Config_Software_Too_Old",
                    "Config_Software_Too_Old_Msg",
                    MahApps.Metro.Controls.Dialogs.MessageDialogStyle.Affirmative,
                    GTAskUserMessage.OkCancelDialogSettings));

                Logger.Info("Local Software older than server software");
                Logger.Info("Forbidden: Copy database back to server");

                return false;
            }

            // The file is written to serverdbPath, where the database is read from.
            CopyDbBack(workingDbFile, serverdbPath);
            // The same working copy then also overwrites databasePath, after the server file has
            // been written.
            CopyDbBack(workingDbFile, databasePath);

            Logger.Info("Finished copy database back");

            return true;
        }

        private static void CopyDbBack(string dbToCopy, string destinationDb)
        {
            Logger.Info("Copy database to {0}", destinationDb);

            // Overwrite is allowed, so the destination is replaced as a whole file, with no merge
            // of edits made there in the meantime.
            GTFileUtil.Copy(dbToCopy, destinationDb, true);
        }


        /// <summary>
        /// Opens the file without a password and sets one. Any failure while opening or changing
        /// the password is swallowed, so Create goes on to build its context regardless.
        /// </summary>
        private static void Encrypt(string db)
        {
            string connectString = "Data Source=" + GTFileUtil.NormalizePath(db) +
                                    ";Version=3";

            SQLiteConnection conn = new SQLiteConnection(connectString);

            try
            {
                conn.Open();
                conn.ChangePassword("<db-password>");
            }
            catch
            {
            }
            finally
            {
                // Closing in finally releases the file even when the password change fails, before
                // Create opens its own connection.
                conn.Close();
            }
        }

        /// <summary>
        /// Path.GetFileName returns null only for a null path, which is turned into an
        /// InvalidOperationException here.
        /// </summary>
        private static string GenerateLocalDbFile(string originalDbPath)
        {
            return Path.Combine(GARDENOR.Shared.Util.GTStageUtil.GetUserAppFolderWithStage(true),
                Path.GetFileName(originalDbPath) ?? throw new InvalidOperationException());
        }

        /// <summary>
        /// One NLog logger, shared by the instance and static members of the class.
        /// </summary>
        private static readonly NLog.Logger Logger = NLog.LogManager.GetCurrentClassLogger();
    }
}
