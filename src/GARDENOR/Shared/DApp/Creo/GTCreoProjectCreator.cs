using System;
using System.Linq;
using Api.Enums.ELROTRA;
using CreoApp.Database;
using GARDENOR.Shared.DApp.Generic;
using GARDENOR.Shared.DB;
using GARDENOR.Shared.DB.DTO;
using Shared.DApp.Generic;
using Shared.DB.Enums;
using Shared.Enums;
using Shared.Enums.ELROTRA;

namespace GARDENOR.Shared.DApp.Creo
{
    /// <summary>
    /// Creates new Creo projects and copies of one in the configurator.
    /// </summary>
    public class GTCreoProjectCreator : GTAbstractProjectCreator<GTCreoProjectBuilder, GTCreoProjectDto>
    {
        public GTCreoProjectCreator() : base(new GTCreoProjectBuilder())
        {
        }

        /// <summary>
        /// The copy gets a free "Copy of" name, no groups, the template's environment settings and
        /// PSF keys; the group settings follow only when the user agrees.
        /// </summary>
        public override IGTGenericProject Copy(object tpl)
        {
            var template = tpl as GTCreoProjectDto ?? new GTCreoProjectDto();
            var db = new GTCreoDatabase();
            var prefix = FreeCopyPrefix(template.TxtProjectName, x => db.CheckProjectName(x, true));
            var copy = (GTCreoProjectDto)template.Clone();
            copy.IntProjectId = 0;
            copy.TxtProjectName = prefix + " " + template.TxtProjectName;
            copy.TxtApplProiName = prefix + " " + template.TxtApplProiName;
            copy.BlnUseGroups = false;
            var saved = db.SaveProject(copy);
            db.CopyProjectEnvSettings(template.IntProjectId, saved.IntProjectId);
            db.CopyProjectPsfSettings(template.IntProjectId, saved.IntProjectId, GTAccessGroupType.Project);
            if (template.BlnUseGroups)
                AskCopyGroups(() => GTDataBase.GetInstance().CopyProjectGroupSettings(template.IntProjectId, saved.IntProjectId, JalleMexType.Creo));
            return Builder.CreateOne(saved);
        }

        /// <summary>
        /// A new project of the program the group is named after, for the newest release.
        /// </summary>
        public override void CreateNew(JalleMexGroup group)
        {
            var db = new GTCreoDatabase();
            var name = FreeNewName(x => db.CheckProjectName(x, true));
            var project = new GTCreoProjectDto { TxtProjectName = name, TxtApplProiName = name, BlnUseGroups = false };
            project.SetCreoType(Enum.GetValues(typeof(GTCreoAppId)).Cast<GTCreoAppId>().FirstOrDefault(x => x.GetStringAttribute() == group.Name));
            project.SetCreoRelease(Enum.GetValues(typeof(GTProePathId)).Cast<GTProePathId>().Last(x => x.GetDefinitionAttribute() != null));
            Builder.CreateOne(db.SaveProject(project));
            SendProjectsChanged();
        }
    }
}
