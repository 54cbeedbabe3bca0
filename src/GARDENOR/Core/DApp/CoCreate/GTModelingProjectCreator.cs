/*
 * Creates and copies modeling project records in the CED database and turns each saved record into
 * a project through the builder. Copy and CreateNew both probe CheckProjectName with a numbered
 * candidate name until one is accepted, save the record, and pass the saved record to
 * Builder.CreateOne. When copying, environment settings follow the save because they need the new
 * record's Id. If the template uses groups, the user is asked whether group settings should be
 * copied as well. CreateNew then tells the UI to refresh its project data.
 */
using GARDENOR.Shared.DApp.Generic;
using GARDENOR.Shared.DB;
using MahApps.Metro.Controls.Dialogs;
using Shared.DApp.Generic;
using Shared.DB.Model;
using Shared.Enums.ELROTRA;
using Shared.Messages;
using Shared.Messages.Impl;
using Shared.Threading;
using System;

namespace GARDENOR.Core.DApp.CoCreate
{

    /// <summary>
    /// Project creator for "Modeling Projects"
    /// </summary>
    public class GTModelingProjectCreator : GTAbstractProjectCreator<GTModelingProjectBuilder, GTTblCedProjectDTO>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="GTModelingProjectCreator"/> class.
        /// </summary>
        public GTModelingProjectCreator() : base(new GTModelingProjectBuilder())
        {
            return;
        }

        /// <summary>
        /// Copies the specified template.
        /// </summary>
        /// <param name="tpl">The template.</param>
        /// <returns></returns>
        public override IGTGenericProject Copy(object tpl)
        {
            // A null or non-DTO argument falls back to an empty DTO, so copying still goes ahead
            // using that DTO's default values.
            GTTblCedProjectDTO template = tpl as GTTblCedProjectDTO ?? new GTTblCedProjectDTO();
            IGTGenericProject newProject = CopyProject(template);

            // If the project uses groups, ask user if he wants to copy the settings
            if (template.UseGroups == GTYesNo.Yes)
            {
                // The project is already saved before the question is sent, so answering No keeps
                // the copy, just without project group settings.
                GTMessenger.Send(new GTAskUserMessage(
                    "Copy_Project_WithProjectgroups_Title",
                    "Copy_Project_WithProjectgroups_Text",
                    MessageDialogStyle.AffirmativeAndNegative,
                    ret =>
                    {
                        // Any result other than Affirmative leaves the copy as it is.
                        if (ret == MessageDialogResult.Affirmative)
                        {
                            CopyWithProjectgroup(template, newProject);
                        }
                    },
                    GTAskUserMessage.YesNoDialogSettings));
            }

            return newProject;
        }

        /// <summary>
        /// Copies the project.
        /// </summary>
        /// <param name="template">The template.</param>
        /// <param name="prefix">The prefix.</param>
        /// <returns></returns>
        public static GTTblCedProjectDTO CopyProject(GTTblCedProjectDTO template, string prefix)
        {  
            // UseGroups is forced to No even when the template uses groups, so group settings
            // reach the copy only through CopyWithProjectgroup. Id is not copied; the Id used
            // afterwards comes from the object that SaveProject returns. Example: prefix "Copy of"
            // and Name "Foo" give Name "Copy of Foo", and DisplayName is prefixed the same way.
            return new GTTblCedProjectDTO
            {
                // Copy settings
                Name = prefix + " " + template.Name,
                Locked = template.Locked,
                UseGroups = GTYesNo.No,
                Hidden = template.Hidden,
                Version = template.Version,
                Type = template.Type,
                WorkDir = template.WorkDir,
                ProjectImage = template.ProjectImage,
                DisplayName = prefix + " " + template.DisplayName,
                Comment = template.Comment,
                SortPos = template.SortPos,
                SyncBeforeProjectStart = template.SyncBeforeProjectStart,
                InstallDir = template.InstallDir,
                ProjectDir = template.ProjectDir,
                UserDir = template.UserDir,
                Lang = template.Lang,
                CorpDir = template.CorpDir,
                SiteDir = template.SiteDir,
                LicServer = template.LicServer,
                TimeoutLicServer = template.TimeoutLicServer,
                ShowLics = template.ShowLics,
                GetUsedBy = template.GetUsedBy,
                UseTsPro = template.UseTsPro,
                TsProDir = template.TsProDir,
                SolidPowerParts = template.SolidPowerParts,
                UsePdm = template.UsePdm,
                WmdtProfile = template.WmdtProfile,
                WmdtDir = template.WmdtDir,
                WmdtDirCustom = template.WmdtDirCustom,
                WgmHome = template.WgmHome,
                JavaHome = template.JavaHome
            };
        }

        /// <summary>
        /// Creates new instance of the Modeling Project 
        /// </summary>
        /// <param name="group"></param>
        public override void CreateNew(JalleMexGroup group)
        {
            // Check the uniqueness of the name
            string defaultName = "New Project";
            // Appended numbers start at 1. The loop continues while CheckProjectName returns
            // false, so if "New Project" and "New Project (1)" are both taken, the name chosen is
            // "New Project (2)".
            int cnt = 1;
            var db = new App_CED.Database.GTCedDatabase();
            while (!db.CheckProjectName(defaultName, App_CED.DApp.CoCreate.Enum.GTCedType.Modeling, true))
            {
                defaultName = string.Format("New Project ({0})", cnt);
                cnt++;
            }

            var newProject = GenerateNewProject(defaultName);
            // The DTO passed to the builder is the one SaveProject returns, not the unsaved one
            // built above; a refresh message is then sent on the UI thread.
            Builder.CreateOne(new App_CED.Database.GTCedDatabase().SaveProject(newProject));

            // Notify to refres project data.
            GTDispatcherHelper.CheckBeginInvokeOnUI(GTMessenger.Send<JalleMexChangedMessage>);
        }

        /// <summary>
        /// Copies the template into a new project with a unique name.
        /// </summary>
        private IGTGenericProject CopyProject(GTTblCedProjectDTO template)
        {
            int cnt = 1;

            // Only the prefix changes between attempts, and the name tested is rebuilt from it
            // with a space in the same way CopyProject(template, prefix) builds Name.
            string prefix = "Copy of";
            string newName = prefix + " " + template.Name;
              
            var db = new App_CED.Database.GTCedDatabase();
            // Example: if "Copy of Foo" is taken, the next attempt is "Copy (1) of Foo", then
            // "Copy (2) of Foo", and so on.
            while (!db.CheckProjectName(newName, App_CED.DApp.CoCreate.Enum.GTCedType.Modeling, true))
            {
                prefix = string.Format("Copy ({0}) of", cnt);
                newName = prefix + " " + template.Name;
                cnt++;
            }

            // The final prefix is passed along, so the saved Name matches the one CheckProjectName
            // accepted.
            var newTemplate = CopyProject(template, prefix);
            var newProject = new App_CED.Database.GTCedDatabase().SaveProject(newTemplate);
            // This must run after SaveProject, because it needs the new record's Id as the target
            // for the template's environment settings.
            new App_CED.Database.GTCedDatabase().CopyProjectEnvSettings(template.Id, newProject.Id);

            // Copy later takes the Id from this returned project when copying group settings.
            return Builder.CreateOne(newProject);
        }

        /// <summary>
        /// Copies the projectgroup global settings.
        /// </summary>
        /// <param name="template">The template.</param>
        /// <param name="newProject">The new project.</param>
        private static void CopyWithProjectgroup(GTTblCedProjectDTO template, IGTGenericProject newProject)
        {
            // Group settings go through the GTDataBase instance rather than GTCedDatabase, and are
            // copied from the template's Id to the copy's Id under the Modeling type.
            GTDataBase.GetInstance().CopyProjectGroupSettings(template.Id, newProject.Id, JalleMexType.Modeling);
        }

        /// <summary>
        /// Generates a new default project
        /// </summary>
        private GTTblCedProjectDTO GenerateNewProject(string newName)
        {
            // Default record: Version is DM204 and Type is Modeling, while ShowLics, GetUsedBy,
            // UseTsPro and UsePdm are set to Inherit. Name and DisplayName share the unique name,
            // and members not set here, such as SortPos and ProjectImage, keep the DTO's own
            // defaults.
            return new GTTblCedProjectDTO()
            {
                Name = newName,
                Locked = GTYesNo.No,
                UseGroups = GTYesNo.No,
                Hidden = GTYesNo.No,
                Version = App_CED.DApp.CoCreate.Enum.GTCedVersion.DM204,
                Type = App_CED.DApp.CoCreate.Enum.GTCedType.Modeling,
                WorkDir = string.Empty,
                DisplayName = newName,
                Comment = string.Empty,
                InstallDir = string.Empty,
                ProjectDir = string.Empty,
                UserDir = string.Empty,
                Lang = string.Empty,
                CorpDir = string.Empty,
                SiteDir = string.Empty,
                LicServer = string.Empty,
                ShowLics = GTYesNo.Inherit,
                GetUsedBy = GTYesNo.Inherit,
                UseTsPro = GTYesNo.Inherit,
                TsProDir = string.Empty,
                SolidPowerParts = string.Empty,
                UsePdm = App_CED.DApp.CoCreate.Enum.GTCedPdm.Inherit,
                WmdtProfile = string.Empty,
                WmdtDir = string.Empty,
                WmdtDirCustom = string.Empty,
                WgmHome = string.Empty,
                JavaHome = string.Empty
            };
        }
    }
}
