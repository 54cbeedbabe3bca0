/*
 * Holds the values a configuration control binds to: a folder path and its shortened display form,
 * a settings view model, a title and the upload button's visibility. FolderShort is recomputed
 * from Folder on every read.
 */
using GARDENOR.Shared.DApp.ViewModel;
using PostSharp.Patterns.Model;
using Shared.Util;
using Shared.ViewModel;
using System.Windows;

namespace GARDENOR.Shared.DApp.Generic.UI
{
    [NotifyPropertyChanged(ExcludeExplicitProperties = true)]
    public class GTConfigUcDataContext : GTBindableBaseNoValidation
    {
        private Visibility uploadButtonVisibility;

        public string Folder { get; set; }

        public string FolderShort { get => ShortenFolder(); }

        public GTGenericConfigViewModel List { get; set; }

        public string Title { get; set; }

        public Visibility UploadButtonVisibility
        {
            get
            {
                return uploadButtonVisibility;
            }

            set
            {
                uploadButtonVisibility = value;
            }
        }

        /// <summary>
        /// Only non-read-only JalleMexOptionsInfo items pass; any other type is hidden.
        /// </summary>
        private static bool FilterModel(object obj)
        {
            if (obj is not JalleMexOptionsInfo typeObject) return false;
            return !typeObject.IsReadOnly;
        }

        private string ShortenFolder()
        {
            string parent = GTPathUtil.GetParentDirectory(Folder);
            // With no parent directory to strip, the full folder path is shown.
            if(parent == null) return Folder;
            // A folder ending in PDM keeps one more level, e.g. C:\A\B\PDM with parent C:\A\B
            // strips C:\A, giving B\PDM.
            if (Folder.EndsWith("PDM"))
            {
                var fixedParent = GTPathUtil.GetParentDirectory(parent);
                if(fixedParent !=null)parent = fixedParent;
            }
            // Replace removes every occurrence of the parent string, not only the leading one.
            var short_folder = Folder?.Replace(parent, "");
            // Drops the one separator left at the start, so the result reads as a relative path.
            return short_folder?.StartsWith("\\") == true ? short_folder.Substring(1) : short_folder;
        }
    }
}
