/*
 * Migration number 3 creates TblLastUser with an identity key and nullable columns for user name,
 * an Int16 login result, and a login time. The login time is stored as fixed-length text rather
 * than a date type. Down is empty, so the migration cannot be rolled back.
 */
using FluentMigrator;

namespace GARDENOR.Shared.Config.Migrations;

[GTMigration("dev2", "10.0.1.0", 3)]
public class GTAddTblLastUser : GTNoBackMigration
{
    public override void Up()
    {
        CreateTblLastUser();
    }

    private void CreateTblLastUser()
    {
        Create.Table("TblLastUser")
              .WithColumn("Id").AsInt64().PrimaryKey().Identity()
              .WithColumn("UserName").AsFixedLengthString(2000).Nullable()
              .WithColumn("LoginSuccess").AsInt16().Nullable()
              .WithColumn("LoginTime").AsFixedLengthString(2000).Nullable();
    }
}
