namespace GARDENOR.Shared.DApp.Creo.Definitions.ConfigValidation
{
    using System.IO;
    using System.Linq;
    using System.Collections.ObjectModel;
    using GARDENOR.Shared.DApp.Creo.Definitions.ConfigValidation.ViewModel;
    using GARDENOR.Shared.DApp.ViewModel;
    using PostSharp.Patterns.Model;
    using global::Shared.ViewModel;

    [NotifyPropertyChanged(ExcludeExplicitProperties = true)]
    public class JalleMexDetailViewModel : GTBindableBaseNoValidation
    {
        public ObservableCollection<GTBatchFileDetail> Batches { get; set; }
        public ObservableCollection<GTConfgProDetail> ConfigPros { get; set; }
        public string ProjectName { get; set; }

        private void AddBatchFile(
            string path,
            string needle,
            GTDetailLocation location,
            GTDetailType type)
        {
            // Any failure to read the folder, such as a missing path or denied access, is
            // swallowed, so that folder adds nothing.
            try
            {
                // Only files directly in the folder whose names match the pattern are taken;
                // subfolders are not searched. Every file found is recorded as in use.
                var batchFiles = Directory.GetFiles(path, needle);
                foreach (var file in batchFiles)
                {
                    Batches.Add(new GTBatchFileDetail(file, location, type, true));
                }
            }
            catch { }
        }

        private void AddConfigProOrSub(GTGenericConfigViewModel entries, GTDetailLocation location, GTDetailType type, bool used)
        {
            try
            {
                // A failure part way through keeps the entries already added and drops the rest.
                foreach (JalleMexOptionsInfo configPro in entries)
                {
                    ConfigPros.Add(new GTConfgProDetail(configPro.FullName, location, type, used, configPro));
                }
            }
            catch { }
        }

        private void AddConfigProOrSub(System.Collections.Generic.IDictionary<string, GTGenericConfigViewModel> entries, GTDetailLocation location, GTDetailType type, bool used)
        {
            try
            {
                // All sources are flattened into one list, so entries from different keys are
                // added in dictionary order with no duplicate check.
                foreach (JalleMexOptionsInfo configPro in entries.SelectMany(kvp => kvp.Value))
                {
                    ConfigPros.Add(new GTConfgProDetail(configPro.FullName, location, type, used, configPro));
                }
            }
            catch { }
        }
    }
}
