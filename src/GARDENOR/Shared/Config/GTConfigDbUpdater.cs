/*
 * Brings the encrypted SQLite config database up to the current schema. DoWork first opens the
 * file with the password and reads the FluentMigrator VersionInfo table. If that table has no rows
 * or cannot be read, the file is replaced by the bundled template, which is then encrypted. The
 * database is then decrypted, because the migration runner connects without a password. All
 * pending migrations run, and a finally block encrypts the file again.
 */
using System;
using System.Data.Entity;
using System.Data.SQLite;
using FluentMigrator.Runner;
using FluentMigrator.Runner.Initialization;
using Microsoft.Extensions.DependencyInjection;
using NLog;
using GARDENOR.Shared.Config.Migrations;
using Shared.Util;
using GARDENOR.Properties;
using GARDENOR.Shared.Config.Model;

namespace GARDENOR.Shared.Config;

public static class GTConfigDbUpdater
{
  #region Constants

  private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

  #endregion

  #region Public Methods and Operators

  public static void DoWork(string db)
  {
    // CheckMigrationTable closes this connection; the using declaration only disposes it at the
    // end of DoWork.
    var connectionString = $"Data Source={GTFileUtil.NormalizePath(db)};Version=3;Password=<config-db-password>;";
    using var connection = new SQLiteConnection(connectionString);
    connection.Open();
    if (!CheckMigrationTable(connection))
    {
      CreateNewDb(db);
    }

    DoDbMigrations(db);
  }

  #endregion

  #region Methods

  /// <summary>
  /// Any error but a busy or locked file counts as missing; those two are passed on. The
  /// connection is always closed here, so the caller cannot use it afterwards.
  /// </summary>
  private static bool CheckMigrationTable(SQLiteConnection connection)
  {
    var tr = connection.BeginTransaction();
    try
    {
      var cmd = new SQLiteCommand("Select * FROM VersionInfo;", connection);
      using var reader = cmd.ExecuteReader();
      tr.Commit();
      // An existing but empty VersionInfo table also yields false and leads to a fresh database.
      return reader.HasRows;
    }
    catch (Exception e) when (!(e is SQLiteException { ResultCode: SQLiteErrorCode.Busy or SQLiteErrorCode.Locked }))
    {
      Logger.Error(e);
      return false;
    }
    finally
    {
      connection.Close();
    }
  }

  private static void CreateNewDb(string db)
  {
    // Renaming the file to .bak and then deleting it removes the old file. If a file with the .bak
    // name already exists, File.Move throws and no new database is written.
    if(System.IO.File.Exists(db))
    {
      System.IO.File.Move(db, db + ".bak");
      System.IO.File.Delete(db + ".bak");
    }
    Logger.Info("Create new config.db {0}.", db);
    // The template bytes are written unchanged, and EncryptDb opens them without a password, so
    // the bundled template is stored unencrypted.
    System.IO.File.WriteAllBytes(db, Resources.userConfig);
    EncryptDb(db);
  }

  private static IServiceProvider CreateServices(string db)
  {
    // The runner's connection string holds the raw path and no password, so it only works while
    // the file is decrypted.
    return new ServiceCollection()
                 // Add common FluentMigrator services
                 .AddFluentMigratorCore()
                 .ConfigureRunner(rb => rb
                                       // Add SQLite support to FluentMigrator
                                       .AddSQLite()
                                       // Set the connection string
                                       .WithGlobalConnectionString("Data Source=" + db)
                                       // Define the assembly containing the migrations
                                       .ScanIn(typeof(GTNoBackMigration).Assembly).For.Migrations())
                 .Configure<RunnerOptions>(opt =>
                 {
                   // All pending migrations share one transaction, so a failing migration rolls
                   // back the whole run.
                   opt.TransactionPerSession = true;
                 })
                 // Build the service provider
                 .BuildServiceProvider(true);
  }

  private static void DecryptDb(string db)
  {
    var oldConnectionString = $"Data Source={GTFileUtil.NormalizePath(db)};Version=3;Password=<config-db-password>;";
    var connection = new SQLiteConnection(oldConnectionString);

    try
    {
      connection.Open();
      // A null password removes the encryption from the file.
      connection.ChangePassword((byte[])null);
      connection.Close();
    }
    catch
    {
      connection.Close();
      throw;
    }

  }

  private static void DoDbMigrations(string db)
  {
    // If decryption throws, the exception leaves before the try block, so EncryptDb is not called
    // for that run.
    DecryptDb(db);
    var serviceProvider = CreateServices(db);

    // Put the database update into a scope to ensure
    // that all resources will be disposed.
    using (var scope = serviceProvider.CreateScope())
    {
      try
      {
        UpdateDatabase(scope.ServiceProvider);
      }
      finally
      {
        // Re-encrypts whether or not the migrations succeed.
        EncryptDb(db);
      }
    }
  }

  private static void EncryptDb(string db)
  {
    var connectionString = $"Data Source={GTFileUtil.NormalizePath(db)};Version=3";
    var connection = new SQLiteConnection(connectionString);
    try
    {
      connection.Open();
      connection.ChangePassword("<config-db-password>");
      connection.Close();
    }
    catch 
    {
      connection.Close();
      throw;
    }
  }

  private static void UpdateDatabase(IServiceProvider serviceProvider)
  {
    // Instantiate the runner
    var runner = serviceProvider.GetRequiredService<IMigrationRunner>();

    // MigrateUp applies each migration in the scanned assembly that is not yet recorded in
    // VersionInfo.
    runner.MigrateUp();
  }

  #endregion
}
