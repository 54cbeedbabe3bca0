/*
 * Checks free-style project names against the cached project list and saves a project by mapping
 * it to an entity, persisting it, resetting the project cache and mapping the stored entity back.
 */
using Shared.DB.Model;
using System.Linq;

namespace Database.Model.Templates.System
{
    public class GTFreestyleDatabase
    {
        public bool CheckProjectName(string prjName, bool isNew = false)
        {
            try
            {
                // A new project's name must match no cached project, while an existing one may
                // match once, counting itself.
                if (isNew)
                {
                    return GARDENOR.Shared.DB.GTDataBase.GetInstance().GetCache<GTFreeStyleProjectDto>().Where(x => x.ProjectName == prjName).ToList().Count == 0;
                }

                return GARDENOR.Shared.DB.GTDataBase.GetInstance().GetCache<GTFreeStyleProjectDto>().Where(x => x.ProjectName == prjName).ToList().Count <= 1;
            }
            catch 
            { 
                // Any failure reading the cache lets the name pass as valid.
                return true;
            }
        }
        public GTFreeStyleProjectDto SaveProject(GTFreeStyleProjectDto tblProject)
        {
            var result = GARDENOR.Shared.DB.GTDataBase.GetInstance().Save<GTFreeStyleProjectEntity>(GARDENOR.Shared.DB.GTAbstractDataBase.MapTo<GTFreeStyleProjectDto, GTFreeStyleProjectEntity>(tblProject));

            ((GARDENOR.Shared.DB.IGTDataBaseRead)GARDENOR.Shared.DB.GTDataBase.GetInstance()).ResetCache<GTFreeStyleProjectDto>(tblProject.GetType());

            // The saved entity, not the input DTO, is mapped back to the caller.
            return GARDENOR.Shared.DB.GTAbstractDataBase.MapTo<GTFreeStyleProjectEntity, GTFreeStyleProjectDto>(result);
        }
    }
}
