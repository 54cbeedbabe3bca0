/*
 * Defines a migration attribute that records an author and a target version string alongside the
 * numeric version FluentMigrator orders by. Also defines a base class whose empty Down makes
 * derived migrations one-way.
 */
using FluentMigrator;
#pragma warning disable 618

namespace GARDENOR.Shared.Config.Migrations;

public class GTMigrationAttribute : MigrationAttribute
{
    public string Author { get; }
    public string TargetVersion { get; }

    /// <summary>
    /// The version and transaction behaviour go to MigrationAttribute; Author and TargetVersion are
    /// only stored on this attribute.
    /// </summary>
    public GTMigrationAttribute(string author, string targetVersion, int version,
        TransactionBehavior transaction = TransactionBehavior.Default)
        : base(version, transaction)
    {
        Author        = author;
        TargetVersion = targetVersion;
    }
}

public abstract class GTNoBackMigration : Migration
{
    public override void Down()
    {
    }
}
