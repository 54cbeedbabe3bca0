/*
 * Entity Framework 6 context over the password-protected SQLite config database, with one DbSet
 * per table. Callers get it only through Create, which builds the connection string with the fixed
 * password. Database initialization is switched off, so the schema must already exist when the
 * context is used.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Data.Entity;
using System.Data.SQLite;
using GARDENOR.Shared.Config.Model;
using GARDENOR.Shared.DApp.Generic;

namespace GARDENOR.Shared.Config;

#nullable enable

internal class GTConfigContext : DbContext
{
  #region Public Properties

  public virtual DbSet<GTTblConfig> TblConfig  { get; set; } = null!;

  public virtual DbSet<GTTblConfigHash> TblConfigHash { get; set; } = null!;

  public virtual DbSet<GTCreoPrjAnalysis> TblCreoPrjAnalysis { get; set; } = null!;

  public virtual DbSet<GTTblGardenorStatus> TblGardenorStatus { get; set; } = null!;

  public virtual DbSet<GTTblLastSyncServer> TblLastSyncServer { get; set; } = null!;

  public virtual DbSet<GTTblLastUnits> TblLastUnits { get; set; } = null!;

  public virtual DbSet<GTTblLastUser> TblLastUser { get; set; } = null!;

  public virtual DbSet<GTLdapResponses> TblLdapResponses { get; set; } = null!;

  public virtual DbSet<GTTblProjectCustom> TblProjectCustom { get; set; } = null!;

  public virtual DbSet<GTTblProjectStarts> TblProjectStarts { get; set; } = null!;

  public virtual DbSet<GTProtkDatEntries> TblProtkDatEntries { get; set; } = null!;

  public virtual DbSet<GTTblReadMessage> TblReadMessages { get; set; } = null!;

  #endregion

  #region Constructors and Destructors

  /// <summary>
  /// Passing true to the base constructor makes the context own the SQLiteConnection, so disposing
  /// the context also disposes the connection.
  /// </summary>
  private GTConfigContext(string connectionString, bool activateAutoMigration) : base(
    new SQLiteConnection
    {
      ConnectionString = connectionString
    }, true)
  {
    // A null initializer stops EF from creating or checking the database on first use; the tables
    // have to be there already.
    System.Data.Entity.Database.SetInitializer<GTConfigContext?>(null);
    // With proxies and lazy loading off, queries return plain entity instances and related data is
    // never loaded on access.
    Configuration.ProxyCreationEnabled = false;
    Configuration.LazyLoadingEnabled = false;
    Configuration.AutoDetectChangesEnabled = true;
    // Save-time validation is off, so annotations such as StringLength are not checked by
    // SaveChanges.
    Configuration.ValidateOnSaveEnabled = false;
  }

  #endregion

  #region Methods

  protected override void OnModelCreating(DbModelBuilder modelBuilder)
  {
    base.OnModelCreating(modelBuilder);

    // IsUnicode(false) marks these string columns as non-Unicode in the model.
    modelBuilder.Entity<GTTblConfig>().Property(e => e.Key).IsUnicode(false);

    modelBuilder.Entity<GTTblConfig>().Property(e => e.Value).IsUnicode(false);

    modelBuilder.Entity<GTTblConfigHash>().Property(e => e.Hash).IsUnicode(false);

    modelBuilder.Entity<GTTblConfigHash>().Property(e => e.File).IsUnicode(false);

    modelBuilder.Entity<GTTblLastSyncServer>().Property(e => e.ServerPath).IsUnicode(false);

    modelBuilder.Entity<GTTblLastSyncServer>().Property(e => e.Destination).IsUnicode(false);

    modelBuilder.Entity<GTTblProjectCustom>().Property(e => e.Key).IsUnicode(false);

    modelBuilder.Entity<GTTblProjectCustom>().Property(e => e.Value).IsUnicode(false);

    modelBuilder.Entity<GTLdapResponses>().Property(e => e.Dn).IsUnicode(false);

    modelBuilder.Entity<GTLdapResponses>().Property(e => e.GroupName);
    
  }

  public static GTConfigContext Create(string db)
  {
    // Each pair of backslashes in the path is doubled before it goes into the connection string,
    // so a UNC path starting with \\server becomes \\\\server. Single backslashes stay as they
    // are.
    return new ($@"data source={db.Replace("\\\\", "\\\\\\\\")};Version=3;Password=<config-db-password>", true);
  }

  #endregion
}
