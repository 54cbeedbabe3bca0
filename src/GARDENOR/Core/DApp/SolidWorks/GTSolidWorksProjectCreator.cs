using Database.Model.Templates.System;
using GARDENOR.Shared.DApp.Generic;
using GARDENOR.Shared.DB;
using Shared.DApp.Generic;
using Shared.DB.Model;
using Shared.Enums.ELROTRA;

namespace GARDENOR.Core.DApp.SolidWorks
{
    /// <summary>
    /// Creates new SolidWorks projects and copies of one in the configurator.
    /// </summary>
    public class GTSolidWorksProjectCreator : GTAbstractProjectCreator<GTSolidWorksProjectBuilder, IGTSwxProject>
    {
        public GTSolidWorksProjectCreator() : base(new GTSolidWorksProjectBuilder())
        {
        }

        /// <summary>
        /// The copy gets a free "Copy of" name, no groups and the template's environment settings;
        /// the group settings follow only when the user agrees.
        /// </summary>
        public override IGTGenericProject Copy(object tpl)
        {
            var template = tpl as IGTSwxProject ?? new GTTblSolidWorksProject();
            var db = new GTSolidWorksDatabase();
            var prefix = FreeCopyPrefix(template.ProjectName, x => db.CheckProjectName(x, true));
            var copy = CopyInterface<IGTSwxProject>(template, new GTTblSolidWorksProject());
            copy.ProjectId = 0;
            copy.ProjectName = prefix + " " + template.ProjectName;
            copy.DisplayName = prefix + " " + template.DisplayName;
            copy.UseGroups = GTYesNo.No;
            var saved = GTDataBase.GetInstance().Save(copy);
            db.CopyProjectEnvSettings(template.ProjectId, saved.ProjectId);
            if (template.UseGroups == GTYesNo.Yes)
                AskCopyGroups(() => new GTSolidWorksDatabase().CopyProjectGroupSettings(template.ProjectId, saved.ProjectId));
            return Builder.CreateOne(saved);
        }

        public override void CreateNew(JalleMexGroup group)
        {
            var db = new GTSolidWorksDatabase();
            var name = FreeNewName(x => db.CheckProjectName(x, true));
            IGTSwxProject project = new GTTblSolidWorksProject { ProjectName = name, DisplayName = name, IsHidden = GTYesNo.No, IsLocked = GTYesNo.No, UseGroups = GTYesNo.No };
            Builder.CreateOne(GTDataBase.GetInstance().Save(project));
            SendProjectsChanged();
        }
    }
}
