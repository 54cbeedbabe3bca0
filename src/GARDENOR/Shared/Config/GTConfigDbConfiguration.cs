/*
 * Configures Entity Framework migrations for GTConfigContext so schema changes run only through
 * explicitly written migrations.
 */
using System.Data.Common;
using System.Data.Entity;

namespace GARDENOR.Shared.Config
{
    internal sealed class GTConfigDbConfiguration : System.Data.Entity.Migrations.DbMigrationsConfiguration<GTConfigContext>
    {
        public GTConfigDbConfiguration()
        {
            AutomaticMigrationsEnabled = false;
        }
    }
}
