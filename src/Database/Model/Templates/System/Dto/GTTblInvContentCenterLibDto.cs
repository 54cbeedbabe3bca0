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
using System;
using System.IO;
using System.Windows.Input;

namespace Database.Model.Templates.System.Dto
{
    [NotifyPropertyChanged(ExcludeExplicitProperties = true)]
    public class GTTblInvContentCenterLibDto : GTBindableBaseNoValidation, IGTInvLibDto, ICloneable
    {
        private string _libFile;
        private GTSimpleCommand _textBoxButtonCmdWithParameter;

        public string AttachName { get; set; }

        public string DisplayName => LibFile;

        public long Id { get; set; }

        public string LibFile
        {
            get => _libFile;
            set
            {
                // SetProperty returns false when the value is unchanged, so the derived AttachName
                // and ServerName are only overwritten on a real change.
                if (!SetProperty(ref _libFile, value)) return;
                OnPropertyChanged(nameof(LibFile));
                // For example, "C:\Libs\Tubes.ipt" gives the attach name "Tubes".
                AttachName = Path.GetFileNameWithoutExtension(value);
                ServerName = "localhost";
            }
        }

        public GTInvLibType LibType => GTInvLibType.ContentCenter;

        public long? OriginalId { get; set; }

        public bool ReadOnly { get; set; }

        public string ServerName { get; set; }

        public ICommand TextBoxButtonCmdWithParameter
        {
            get
            {
                return _textBoxButtonCmdWithParameter ??= new GTSimpleCommand
                {
                    CanExecuteDelegate = _ => true,
                    ExecuteDelegate = x =>
                    {
                        // Only the string parameter "File" opens the dialog; any other parameter
                        // does nothing.
                        if (x is not string text) return;
                        if (text == "File") ChangeLibFile();
                    }
                };
            }
        }

        public long UsageId { get; set; }

        public GTUsageType UsageType { get; set; }

        public IGTInvLibDto Copy(long newId)
        {
            // LibFile is assigned before ServerName and AttachName so that the copied values
            // replace those its setter derives.
            var dto = new GTTblInvContentCenterLibDto
            {
                UsageId = newId,
                LibFile = LibFile,
                ReadOnly = ReadOnly,
                UsageType = UsageType,
                ServerName = ServerName,
                AttachName = AttachName
            };

            // If this lib is a system lib, as apposed to a custom user lib, keep track of the origin
            if (UsageType == GTUsageType.SysEnv)
            {
                // OriginalId ?? Id keeps the first system entry as the origin across chains of
                // copies.
                dto.OriginalId = OriginalId ?? Id;
            }

            return dto;
        }

        /// <summary>
        /// Reset the values a user can change to those of the given library.
        /// </summary>
        public void ResetChangeableValues(IGTInvLibDto dto)
        {
            // Libraries of any other type are ignored and nothing is reset.
            if (dto is not GTTblInvContentCenterLibDto ccLibDto) return;
            // LibFile is assigned first, so the values below replace the AttachName and
            // ServerName that its setter derives from a different file.
            LibFile = ccLibDto.LibFile;
            AttachName = ccLibDto.AttachName;
            ReadOnly = ccLibDto.ReadOnly;
            ServerName = ccLibDto.ServerName;
        }

        public object Clone()
        {
            return MemberwiseClone();
        }

        /// <summary>
        /// Open the windows file dialog box to allow the user to navigate to a new Content Center file.
        /// </summary>
        private void ChangeLibFile()
        {
            // The message is sent before the dialog opens, even if the user then cancels.
            GTMessenger.Send(new GTTextBoxCommandTriggered(this));

            // An empty LibFile starts browsing in the data folder, otherwise in the current file's
            // folder.
            var rootDir = LibFile.IsEmpty() ? GTAppUtil.GetDataFolder("inventor") : Path.GetDirectoryName(LibFile);
            var line = OpenFileDialog(rootDir);
            // A cancelled dialog leaves LibFile unchanged.
            if (line == null) return;

            LibFile = line;
        }

        private static string OpenFileDialog(string rootDir)
        {
            var dialog = new CommonOpenFileDialog
            {
                InitialDirectory = rootDir,
                IsFolderPicker = false,
                Multiselect = false
            };

            // Client has selected a file?
            return dialog.ShowDialog() == CommonFileDialogResult.Ok ? dialog.FileName : null;
        }
    }
}
