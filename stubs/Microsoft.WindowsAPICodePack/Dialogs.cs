// Stand-in for the Windows API Code Pack's file dialogs (not served here): a real file or folder
// dialog of WPF and Windows Forms, with the members GARDENOR uses.
using System.Windows.Forms;

namespace Microsoft.WindowsAPICodePack.Dialogs
{
    public enum CommonFileDialogResult
    {
        None = 0,
        Ok = 1,
        Cancel = 2
    }

    public class CommonOpenFileDialog
    {
        public string InitialDirectory { get; set; }

        /// <summary>
        /// Chooses a folder instead of a file.
        /// </summary>
        public bool IsFolderPicker { get; set; }

        public bool Multiselect { get; set; }

        /// <summary>
        /// The file or folder chosen (the first one where several were).
        /// </summary>
        public string FileName { get; private set; }

        public CommonFileDialogResult ShowDialog()
        {
            if (IsFolderPicker)
            {
                using (var dialog = new FolderBrowserDialog { SelectedPath = InitialDirectory ?? string.Empty })
                {
                    if (dialog.ShowDialog() != DialogResult.OK)
                    {
                        return CommonFileDialogResult.Cancel;
                    }

                    FileName = dialog.SelectedPath;
                    return CommonFileDialogResult.Ok;
                }
            }

            var fileDialog = new Microsoft.Win32.OpenFileDialog { InitialDirectory = InitialDirectory ?? string.Empty, Multiselect = Multiselect };
            if (fileDialog.ShowDialog() != true)
            {
                return CommonFileDialogResult.Cancel;
            }

            FileName = fileDialog.FileName;
            return CommonFileDialogResult.Ok;
        }
    }
}
