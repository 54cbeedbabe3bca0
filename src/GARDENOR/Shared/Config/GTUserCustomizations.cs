using System.Collections.Generic;
using System.Linq;

namespace GARDENOR.Shared.Config
{
    /// <summary>
    /// The choices a user made for a project (language, start key ...), kept in config.db with
    /// one value per project and key.
    /// </summary>
    public class GTUserCustomizations
    {
        public List<GTTblProjectCustom> GetCustomizations(long projectId)
        {
            using var context = GTConfigContext.Create(GTConfigDb.GetDefaultPath());
            return context.TblProjectCustom.Where(x => x.ProjectId == projectId).ToList();
        }

        public void AddUserCustomization(long projectId, string key, string value)
        {
            using var context = GTConfigContext.Create(GTConfigDb.GetDefaultPath());
            var row = context.TblProjectCustom.FirstOrDefault(x => x.ProjectId == projectId && x.Key == key);
            if (row == null)
            {
                context.TblProjectCustom.Add(new GTTblProjectCustom { ProjectId = projectId, Key = key, Value = value });
            }
            else
            {
                row.Value = value;
            }

            context.SaveChanges();
        }
    }
}
