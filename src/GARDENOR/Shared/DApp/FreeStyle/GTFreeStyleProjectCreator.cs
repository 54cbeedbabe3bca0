/*
 * Creates free-style projects in the configurator. Each new or copied configuration is first saved
 * through the free-style database, after name checks against it pick a free name, and is then
 * built by the builder, which adds it to the project registry.
 */
using Database.Model.Templates.System;
using GARDENOR.Core.DApp.FreeStyle;
using GARDENOR.Shared.DApp.Generic;
using GARDENOR.Shared.DB;
using Shared.DApp.Generic;
using Shared.DB.Model;
using Shared.Enums.ELROTRA;

namespace GARDENOR.Shared.DApp.FreeStyle
{
    /// <summary>
    /// Creates new free-style projects and copies of one in the configurator.
    /// </summary>
    public class GTFreeStyleProjectCreator : GTAbstractProjectCreator<GTFreeStyleProjectBuilder, GTFreeStyleProjectDto>
    {
        public GTFreeStyleProjectCreator() : base(new GTFreeStyleProjectBuilder())
        {
        }

        /// <summary>
        /// The copy gets a free "Copy of" name and no groups; the group settings follow only when
        /// the user agrees.
        /// </summary>
        public override IGTGenericProject Copy(object tpl)
        {
            // A template that is not a free-style DTO gives a copy of an empty DTO.
            var template = tpl as GTFreeStyleProjectDto ?? new GTFreeStyleProjectDto();
            var db = new GTFreestyleDatabase();
            // If "Copy of X" is taken, "Copy (1) of X" is checked next, and so on.
            var prefix = FreeCopyPrefix(template.ProjectName, x => db.CheckProjectName(x, true));
            var copy = (GTFreeStyleProjectDto)template.Clone();
            copy.IntId = 0;
            copy.ProjectName = prefix + " " + template.ProjectName;
            copy.DisplayName = prefix + " " + template.DisplayName;
            // The copy starts without groups. If the user agrees, the template's group settings
            // are copied using the saved copy's id, so saving must come first.
            copy.UseProjectGroup = GTYesNo.No;
            var saved = db.SaveProject(copy);
            if (template.UseProjectGroup == GTYesNo.Yes)
                AskCopyGroups(() => GTDataBase.GetInstance().CopyProjectGroupSettings(template.IntId, saved.IntId, JalleMexType.FreeStyle));
            return Builder.CreateOne(saved);
        }

        public override void CreateNew(JalleMexGroup group)
        {
            var db = new GTFreestyleDatabase();
            var name = FreeNewName(x => db.CheckProjectName(x, true));
            Builder.CreateOne(db.SaveProject(new GTFreeStyleProjectDto
            {
                ProjectName = name, DisplayName = name, Hidden = GTYesNo.No, Locked = GTYesNo.No, UseProjectGroup = GTYesNo.No
            }));
            // Tells listeners on the UI thread that the project list changed.
            SendProjectsChanged();
        }
    }
}
