/*
 * Builds one Inventor XML settings file out of fragment files and writes it when the application
 * starts. OnValidate takes the destination from the project, searches the project's inventor
 * folder through the base class, and logs all its steps as one batch under the project. OnBeforeDo
 * and OnDo pass the copy switch from the system settings to the base class. Which files count as
 * fragments is set by the two predicates given to the base constructor.
 */
using System;
using System.Collections.Concurrent;
using System.IO;
using Database.Model.Templates.System;
using GARDENOR.Shared.DApp.Generic;
using GARDENOR.Shared.DApp.Inventor;
using GARDENOR.Shared.Logging;
using Shared.DApp;
using Shared.DApp.Generic;
using Shared.Enums.ELROTRA;
using Shared.Util;

namespace GARDENOR.Core.DApp.Inventor
{
    /// <summary>
    /// Writes UserApplicationOptions.xml, or with isUiFile InventorCustomization.xml, from the
    /// fragments of the standard, PDM, unit, project and user folders. Runs after the clean-up
    /// task, whose validation stores the destination on the project and whose before-start step
    /// deletes the old file. A fragment is named like the file it goes into, with optional tags
    /// before the extension, e.g. UserApplicationOptions.DEV.xml.
    /// </summary>
    internal class GTInvConfigAppenderTask : GTAbstractInvConfigAppenderTask
    {
        private readonly bool _isUiFile;
        private readonly string _fileName;

        /// <summary>
        /// The first predicate also requires an xml ending with the given tags, checked by
        /// ContainsAppendix; the second checks only the name. Both capture isUiFile, so one
        /// instance serves one target file.
        /// </summary>
        public GTInvConfigAppenderTask(bool isUiFile)
            : base((x, tagList) => IsFragment(x, isUiFile) && ContainsAppendix(Path.GetFileName(x), "xml", tagList),
                   x => IsFragment(x, isUiFile))
        {
            _isUiFile = isUiFile;
            _fileName = isUiFile ? GTInventorConsts.CustomizationFile : GTInventorConsts.ApplOptionsFile;
        }

        public override void OnValidate(IGTBasicProject<IGTInvProject, IGTInvSystemEnvs, GTInventorLicenseContext> prj, GTInventorApp app)
        {
            // Messages collect in a thread-safe bag and go to the logger once, in finally, so they
            // are logged even when validation fails.
            var logMessages = new ConcurrentBag<string> { "**********", "\tStart calculate " + _fileName };
            try
            {
                var project = (GTInventorProject)prj;
                TargetConfigFile = _isUiFile ? project.InvCustomDestination : project.InvAppOptionsDestination;
                logMessages.Add("\t\tLocation " + TargetConfigFile);
                SearchAndAnalyze(prj, app, logMessages, GTAppUtil.GetProjectFolder(prj.Prj.ProjectDir, "inventor"), _isUiFile);
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
                // Every failure is rethrown as a validation error with code ERR-3.
                // GTInventorApp.OnValidate catches it and puts its error object on the app and the
                // project.
                throw new GTValidationException("ERR-3", "Error during config file handling " + ex.Message, GTErrorObject.GTSeverity.Error);
            }
            finally
            {
                logMessages.Add("\tFinished calculate " + _fileName);
                logMessages.Add("**********");
                JalleMexLogger.GetInstance().AddMessage(prj.Prj.ProjectId, JalleMexType.Inventor, logMessages);
            }
        }

        public override void OnBeforeDo(IGTBasicProject<IGTInvProject, IGTInvSystemEnvs, GTInventorLicenseContext> prj, GTInventorApp app) =>
            BeforeCopy(prj, IsCopyEnabled(prj));

        public override void OnDo(IGTBasicProject<IGTInvProject, IGTInvSystemEnvs, GTInventorLicenseContext> prj, GTInventorApp app) =>
            DoCopy(prj, app, IsCopyEnabled(prj), _isUiFile);

        /// <summary>
        /// Copying happens only when the matching system setting is Yes: CopyCustomFile for the UI
        /// file, CopyApplConfig for the options file.
        /// </summary>
        private bool IsCopyEnabled(IGTBasicProject<IGTInvProject, IGTInvSystemEnvs, GTInventorLicenseContext> prj) =>
            (_isUiFile ? prj.SysEnv.CopyCustomFile : prj.SysEnv.CopyApplConfig) == GTYesNo.Yes;

        /// <summary>
        /// Compares the text before the first dot with the target's name without extension,
        /// ignoring case. For example, "userapplicationoptions.DEV.xml" gives
        /// "userapplicationoptions" and matches the options file.
        /// </summary>
        private static bool IsFragment(string path, bool isUiFile) =>
            string.Equals(Path.GetFileName(path).Split('.')[0],
                          Path.GetFileNameWithoutExtension(isUiFile ? GTInventorConsts.CustomizationFile : GTInventorConsts.ApplOptionsFile),
                          StringComparison.OrdinalIgnoreCase);
    }
}
