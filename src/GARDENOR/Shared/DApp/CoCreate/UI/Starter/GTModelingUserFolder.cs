using Database.Model.System;
using PostSharp.Patterns.Model;
using Shared.ViewModel;

namespace GARDENOR.Shared.DApp.CoCreate.UI.Starter
{
    /// <summary>
    /// The user customization folder of a Modeling project, shown and backed up by
    /// GTSaveRestoreModelingUserUi. The path may hold %VARIABLE% placeholders.
    /// </summary>
    [NotifyPropertyChanged(ExcludeExplicitProperties = true)]
    public class GTModelingUserFolder : GTBindableBaseNoValidation
    {
        public GTModelingUserFolder(string folderPath)
        {
            FolderPath = folderPath;
        }

        public string FolderPath { get; set; }

        /// <summary>
        /// Expands the environment variables in a setting; empty settings stay as they are.
        /// </summary>
        public string ResolveSetting(string setting)
        {
            return setting.ResolveSetting();
        }
    }
}
