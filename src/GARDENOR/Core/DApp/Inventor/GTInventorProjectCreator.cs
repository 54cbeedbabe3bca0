using Database.Model.Templates.System;
using GARDENOR.Shared.DApp.Generic;
using GARDENOR.Shared.DB;
using Shared.DApp.Generic;
using Shared.DB.Model;
using Shared.Enums.ELROTRA;

namespace GARDENOR.Core.DApp.Inventor
{
    /// <summary>
    /// Creates new Inventor projects and copies of one in the configurator.
    /// </summary>
    public class GTInventorProjectCreator : GTAbstractProjectCreator<GTInventorProjectBuilder, IGTInvProject>
    {
        public GTInventorProjectCreator() : base(new GTInventorProjectBuilder())
        {
        }

        /// <summary>
        /// The copy gets a free "Copy of" name, no groups, the template's environment settings and
        /// libraries; the group settings follow only when the user agrees.
        /// </summary>
        public override IGTGenericProject Copy(object tpl)
        {
            var template = tpl as IGTInvProject ?? new GTTblInventorProject();
            var db = new GTInventorDatabase();
            var prefix = FreeCopyPrefix(template.ProjectName, x => db.CheckProjectName(x, true));
            var copy = CopyInterface<IGTInvProject>(template, new GTTblInventorProject());
            copy.ProjectId = 0;
            copy.ProjectName = prefix + " " + template.ProjectName;
            copy.DisplayName = prefix + " " + template.DisplayName;
            copy.UseGroups = GTYesNo.No;
            var saved = GTDataBase.GetInstance().Save(copy);
            db.CopyProjectEnvSettings(template.ProjectId, saved.ProjectId);
            db.CopyPrjLibEntries(saved.ProjectId, template.ProjectId);
            if (template.UseGroups == GTYesNo.Yes)
                AskCopyGroups(() => new GTInventorDatabase().CopyProjectGroupSettings(template.ProjectId, saved.ProjectId));
            return Builder.CreateOne(saved);
        }

        public override void CreateNew(JalleMexGroup group)
        {
            var db = new GTInventorDatabase();
            var name = FreeNewName(x => db.CheckProjectName(x, true));
            IGTInvProject project = new GTTblInventorProject { ProjectName = name, DisplayName = name, IsHidden = GTYesNo.No, IsLocked = GTYesNo.No, UseGroups = GTYesNo.No };
            Builder.CreateOne(GTDataBase.GetInstance().Save(project));
            SendProjectsChanged();
        }
    }
}
