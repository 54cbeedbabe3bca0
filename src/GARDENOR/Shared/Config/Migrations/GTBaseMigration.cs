/*
 * Migration number 1 creates ten tables in a single Up pass. FluentMigrator orders migrations by
 * their numeric version, so this one runs before versions 2 and 3. Every table gets an
 * auto-incrementing Int64 Id primary key, and every other column is nullable, so rows can be
 * inserted with any subset of values. Text columns are fixed-length strings, which may be padded
 * to their declared width when stored. Down does nothing, so any schema change must come from a
 * later migration.
 */
using FluentMigrator;
using FluentMigrator.Builders.Create.Table;
namespace GARDENOR.Shared.Config.Migrations;

[GTMigration("dev1", "9.0.0.0", 1)]
public class GTBaseMigration : GTNoBackMigration
{
    /// <summary>
    /// None of these tables declares a foreign key, so the order of the calls below has no effect
    /// on the result.
    /// </summary>
    public override void Up()
    {
        CreateCreoPrjAnalysis();
        CreateLdapResponses();
        CreateProtkDatEntries();
        CreateTblConfig();
        CreateTblConfigHash();
        CreateTblLastSyncServer();
        CreateTblLastUnits();
        CreateTblProjectCustom();
        CreateTblProjectStarts();
        CreateTblReadMessage();
    }

    /// <summary>
    /// Path allows 2000 characters and Time allows 255. CountMapKeys is Int16 and can hold at most
    /// 32767, while CountToolKits and Length are Int64.
    /// </summary>
    private void CreateCreoPrjAnalysis()
    {
        Create.Table("TblCreoPrjAnalysis")
              .WithColumn("Id").AsInt64().PrimaryKey().Identity()
              .WithColumn("Path").AsFixedLengthString(2000).Nullable()
              .WithColumn("Time").AsFixedLengthString(255).Nullable()
              .WithColumn("CountMapKeys").AsInt16().Nullable()
              .WithColumn("CountToolKits").AsInt64().Nullable()
              .WithColumn("Length").AsInt64().Nullable();
    }

    /// <summary>
    /// GroupName and Dn each hold up to 2000 characters, and no constraint stops the same pair from
    /// being stored twice.
    /// </summary>
    private void CreateLdapResponses()
    {
        Create.Table("GTLdapResponses")
              .WithColumn("Id").AsInt64().PrimaryKey().Identity()
              .WithColumn("GroupName").AsFixedLengthString(2000).Nullable()
              .WithColumn("Dn").AsFixedLengthString(2000).Nullable();
    }

    /// <summary>
    /// AnalysisId is a plain nullable Int64, so the database never checks it against any other
    /// table.
    /// </summary>
    private void CreateProtkDatEntries()
    {
        Create.Table("GTProtkDatEntries")
              .WithColumn("Id").AsInt64().PrimaryKey().Identity()
              .WithColumn("AnalysisId").AsInt64().Nullable()
              .WithColumn("Entry").AsFixedLengthString(2000).Nullable();
    }

    /// <summary>
    /// Key allows 2000 characters but Value only 255. Key has no unique constraint, so the same key
    /// can appear in several rows.
    /// </summary>
    private void CreateTblConfig()
    {
        Create.Table("TblConfig")
              .WithColumn("Id").AsInt64().PrimaryKey().Identity()
              .WithColumn("Key").AsFixedLengthString(2000).Nullable()
              .WithColumn("Value").AsFixedLengthString(255).Nullable();
    }

    /// <summary>
    /// Hash is limited to 36 characters. The count and length columns follow the same layout as
    /// TblCreoPrjAnalysis.
    /// </summary>
    private void CreateTblConfigHash()
    {
        Create.Table("TblConfigHash")
              .WithColumn("Id").AsInt64().PrimaryKey().Identity()
              .WithColumn("Hash").AsFixedLengthString(36).Nullable()
              .WithColumn("File").AsFixedLengthString(2000).Nullable()
              .WithColumn("CountMapKeys").AsInt16().Nullable()
              .WithColumn("CountToolKits").AsInt64().Nullable()
              .WithColumn("Length").AsInt64().Nullable();
    }

    /// <summary>
    /// SyncInterval is stored as text up to 255 characters, and CheckSumValid is an Int64.
    /// </summary>
    private void CreateTblLastSyncServer()
    {
        Create.Table("TblLastSyncServer")
              .WithColumn("Id").AsInt64().PrimaryKey().Identity()
              .WithColumn("Destination").AsFixedLengthString(2000).Nullable()
              .WithColumn("ServerPath").AsFixedLengthString(255).Nullable()
              .WithColumn("SyncInterval").AsFixedLengthString(255).Nullable()
              .WithColumn("CheckSumValid").AsInt64().Nullable();
    }

    /// <summary>
    /// UnitId is a separate column from the identity Id, so a unit's own id is never taken from the
    /// generated key.
    /// </summary>
    private void CreateTblLastUnits()
    {
        Create.Table("GTTblLastUnits")
              .WithColumn("Id").AsInt64().PrimaryKey().Identity()
              .WithColumn("Name").AsFixedLengthString(2000).Nullable()
              .WithColumn("CountMapKeys").AsInt16().Nullable()
              .WithColumn("Level").AsInt64().Nullable()
              .WithColumn("UnitId").AsInt64().Nullable();
    }

    /// <summary>
    /// ProjectId has no constraint, so one project can have many Key/Value rows, including repeated
    /// keys.
    /// </summary>
    private void CreateTblProjectCustom()
    {
        Create.Table("TblProjectCustom")
              .WithColumn("Id").AsInt64().PrimaryKey().Identity()
              .WithColumn("Key").AsFixedLengthString(2000).Nullable()
              .WithColumn("Value").AsFixedLengthString(2000).Nullable()
              .WithColumn("ProjectId").AsInt64().Nullable();
    }

    /// <summary>
    /// Pid is Int16, so values above 32767 do not fit. LastStartTime is stored as a number rather
    /// than a date column.
    /// </summary>
    private void CreateTblProjectStarts()
    {
        Create.Table("GTTblProjectStarts")
              .WithColumn("Id").AsInt64().PrimaryKey().Identity()
              .WithColumn("Pid").AsInt16().Nullable()
              .WithColumn("LastStartTime").AsInt64().Nullable()
              .WithColumn("Count").AsInt64().Nullable();
    }

    /// <summary>
    /// LastChanged and TimeRead store times as text up to 2000 characters. Length is the only
    /// numeric column besides Id.
    /// </summary>
    private void CreateTblReadMessage()
    {
        Create.Table("GTTblReadMessage")
              .WithColumn("Id").AsInt64().PrimaryKey().Identity()
              .WithColumn("LastChanged").AsFixedLengthString(2000).Nullable()
              .WithColumn("MessagePath").AsFixedLengthString(2000).Nullable()
              .WithColumn("MessengerName").AsFixedLengthString(2000).Nullable()
              .WithColumn("TimeRead").AsFixedLengthString(2000).Nullable()
              .WithColumn("Length").AsInt64().Nullable();
    }
}
