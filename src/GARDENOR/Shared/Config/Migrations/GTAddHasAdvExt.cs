/*
 * Migration number 2 creates TblGardenorStatus. The table has a non-identity Int64 Id key and a
 * non-null Value column that defaults to 0. Down does nothing.
 */
using FluentMigrator;
namespace GARDENOR.Shared.Config.Migrations;

[GTMigration("dev1", "9.0.1.0", 2)]
public class GTAddHasAdvExt : GTNoBackMigration
{
    public override void Up()
    {
        CreateGardenorStatus();
    }

    private void CreateGardenorStatus()
    {
        Create.Table("TblGardenorStatus")
              .WithColumn("Id").AsInt64().PrimaryKey()
              .WithColumn("Value").AsInt64().NotNullable().WithDefaultValue(0);
    }
}
