/*
 * Holds one project path library entry as a bindable object whose change notifications are raised
 * by the PostSharp aspect. A command bound with the parameter "Path" opens a folder picker and
 * stores the chosen folder in LibPath. Copy builds an entry for another usage, and
 * ResetChangeableValues takes back the editable fields from another entry.
 */
using System;
using System.Windows.Input;
using App_Inventor.DApp.Inventor.Enums;
using GARDENOR.Messages;
using GARDENOR.Shared.DB.DTO;
using Microsoft.WindowsAPICodePack.Dialogs;
using PostSharp.Patterns.Model;
using Shared.DB.Enums;
using Shared.Extensions;
using Shared.Messages.Impl;
using Shared.Util;
using Shared.ViewModel;

namespace Database.Model.Templates.System.Dto
{
    [NotifyPropertyChanged(ExcludeExplicitProperties = true)]
    public class GTTblInvProjectPathLibDto : GTBindableBaseNoValidation, IGTInvLibDto, ICloneable
    {
        // simple command
        private GTSimpleCommand _textBoxButtonCmdWithParameter;

        public string DisplayName => LibPath;

        public long Id { get; set; }

        [DependsOn(nameof(PathName))]
        public string LibPath { get; set; }

        public GTInvLibType LibType => PathType;

        public long? OriginalId { get; set; }

        [DependsOn(nameof(PathName))]
        public string PathName { get; set; }

        public GTInvLibType PathType { get; set; }

        /// <summary>
        /// The command is created once on first read and cached, so every binding gets the same
        /// instance.
        /// </summary>
        public ICommand TextBoxButtonCmdWithParameter => _textBoxButtonCmdWithParameter ??
                                                         (_textBoxButtonCmdWithParameter = new GTSimpleCommand
                                                         {
                                                             CanExecuteDelegate = _ => true,
                                                             ExecuteDelegate = x =>
                                                             {
                                                                 // Any parameter that is not a string is ignored, and
                                                                 // so is any string other than "Path".
                                                                 if (!(x is string type))
                                                                     return;

                                                                 if (type == "Path") ChangePath();
                                                             }
                                                         });

        public long UsageId { get; set; }

        public GTUsageType UsageType { get; set; }

        public IGTInvLibDto Copy(long newId)
        {
            // Id is left at its default, so the copy is treated as a new record tied to newId
            // through UsageId.
            var result = new GTTblInvProjectPathLibDto
            {
                UsageId = newId,
                PathType = PathType,
                LibPath = LibPath,
                PathName = PathName,
                UsageType = UsageType
            };

            // OriginalId keeps the first id in a chain of copies: with Id 5 and OriginalId null,
            // the copy gets 5, and a copy of that copy keeps 5.
            if (UsageType == GTUsageType.SysEnv) result.OriginalId = OriginalId ?? Id;

            return result;
        }

        public void ResetChangeableValues(IGTInvLibDto dto)
        {
            // Entries of another IGTInvLibDto type are skipped without error.
            if (!(dto is GTTblInvProjectPathLibDto libDto))
                return;

            PathType = libDto.PathType;
            PathName = libDto.PathName;
            LibPath = libDto.LibPath;
        }

        public object Clone()
        {
            // Shallow copy: every field, including the cached command, is copied by reference.
            return MemberwiseClone();
        }

        private void ChangePath()
        {
            GTMessenger.Send(new GTTextBoxCommandTriggered(this));
            // With a set LibPath the dialog opens in its parent folder, so for C:\libs\a it opens
            // in C:\libs.
            var startPath = LibPath.IsEmpty()
                ? GTAppUtil.GetDataFolder("inventor")
                : global::System.IO.Path.GetDirectoryName(LibPath);
            var filepath = OpenFolderDialog(startPath);
            // A cancelled dialog returns null, which leaves LibPath as it was.
            if (filepath == null)
                return;

            LibPath = filepath;
        }

        private static string OpenFolderDialog(string rootDir)
        {
            CommonOpenFileDialog dialog = new CommonOpenFileDialog
            {
                InitialDirectory = rootDir,
                IsFolderPicker = true,
                Multiselect = false
            };
            return dialog.ShowDialog() == CommonFileDialogResult.Ok ? dialog.FileName : null;
        }
    }
}
