using System;
using System.Linq;
using App_AutoCad.DApp.AutoCad.Enums;
using Database.Model.Templates.System;
using GARDENOR.Shared.DApp.Generic;
using GARDENOR.Shared.DB;
using Shared.DApp.Generic;
using Shared.DB.Model;
using Shared.Enums;
using Shared.Enums.ELROTRA;

namespace GARDENOR.Core.DApp.AutoCad
{
    /// <summary>
    /// Creates new AutoCAD projects and copies of one in the configurator.
    /// </summary>
    public class GTAutoCadProjectCreator : GTAbstractProjectCreator<GTAutoCadProjectBuilder, IGTAcadProject>
    {
        public GTAutoCadProjectCreator() : base(new GTAutoCadProjectBuilder())
        {
        }

        /// <summary>
        /// The copy gets a free "Copy of" name, no groups and the template's environment settings;
        /// the group settings follow only when the user agrees.
        /// </summary>
        public override IGTGenericProject Copy(object tpl)
        {
            var template = tpl as IGTAcadProject ?? new GTTblAutoCadProject();
            var db = new GTAutoCadDatabase();
            var prefix = FreeCopyPrefix(template.ProjectName, x => db.CheckProjectName(x, true));
            var copy = CopyInterface<IGTAcadProject>(template, new GTTblAutoCadProject());
            copy.ProjectId = 0;
            copy.ProjectName = prefix + " " + template.ProjectName;
            copy.DisplayName = prefix + " " + template.DisplayName;
            copy.UseGroups = GTYesNo.No;
            var saved = GTDataBase.GetInstance().Save(copy);
            db.CopyProjectEnvSettings(template.ProjectId, saved.ProjectId);
            if (template.UseGroups == GTYesNo.Yes)
                AskCopyGroups(() => new GTAutoCadDatabase().CopyProjectGroupSettings(template.ProjectId, saved.ProjectId));
            return Builder.CreateOne(saved);
        }

        public override void CreateNew(JalleMexGroup group)
        {
            var db = new GTAutoCadDatabase();
            var name = FreeNewName(x => db.CheckProjectName(x, true));
            // The group of a program is named after its app id.
            var appId = Enum.GetValues(typeof(GTAutoCadAppId)).Cast<GTAutoCadAppId>().FirstOrDefault(x => x.GetStringAttribute() == group.Name);
            IGTAcadProject project = new GTTblAutoCadProject { ProjectName = name, DisplayName = name, AppId = appId, IsHidden = GTYesNo.No, IsLocked = GTYesNo.No, UseGroups = GTYesNo.No };
            Builder.CreateOne(GTDataBase.GetInstance().Save(project));
            SendProjectsChanged();
        }
    }
}
