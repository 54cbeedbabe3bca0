using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using GARDENOR.Shared.DApp.Creo;
using GARDENOR.ViewModel;
using Shared.DApp.Generic;
using Shared.Sync;

namespace GARDENOR.Shared.DApp.ViewModel
{
    /// <summary>
    /// The configuration files of one scope (global, unit, project, user ...) of a project: one
    /// JalleMexOptionsInfo a file.
    /// </summary>
    public class GTGenericConfigViewModel : ObservableCollection<JalleMexOptionsInfo>
    {
        private readonly ObservableCollection<GTAddOnViewModel> _addOnNames;

        public GTGenericConfigViewModel()
            : this(new ObservableCollection<GTAddOnViewModel>())
        {
        }

        /// <summary>
        /// The add-ons are shared by all scopes, so an add-on found in one is known in all.
        /// </summary>
        public GTGenericConfigViewModel(ObservableCollection<GTAddOnViewModel> addOnNames)
        {
            _addOnNames = addOnNames;
        }

        /// <summary>
        /// The folder of the file added last.
        /// </summary>
        public string Folder { get; set; }

        /// <summary>
        /// Adds the file of the project and gives its entry.
        /// </summary>
        public JalleMexOptionsInfo Add(IGTGenericProject prj, GTFileInfo fileInfo, JalleMexOptionsCustomizationContext customizationContext)
        {
            var info = new JalleMexOptionsInfo(customizationContext, prj, fileInfo, _addOnNames) { Folder = Folder };
            Add(info);
            return info;
        }

        /// <summary>
        /// The entry of the file, null when there is none.
        /// </summary>
        public JalleMexOptionsInfo Get(string file) =>
            this.FirstOrDefault(x => string.Equals(x.FullName, file, StringComparison.OrdinalIgnoreCase));

        /// <summary>
        /// The entry of the file as it is on disk now: none when the file has changed (its length
        /// or time) since it was read.
        /// </summary>
        public JalleMexOptionsInfo Find(string file, FileInfo fileInfo)
        {
            var info = Get(file);
            if (info?.FileInfo == null || fileInfo == null)
            {
                return info;
            }

            return info.FileInfo.Length == fileInfo.Length && info.FileInfo.LastWriteTimeUtc == fileInfo.LastWriteTimeUtc ? info : null;
        }
    }
}
