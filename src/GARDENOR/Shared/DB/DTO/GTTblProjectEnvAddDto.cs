/*
 * Holds one named parameter and its value, optionally tied to a project, with PostSharp adding
 * property-change notification.
 */
using Newtonsoft.Json;
using PostSharp.Patterns.Model;
using Shared.ViewModel;

namespace GARDENOR.Shared.DB.DTO
{
    [NotifyPropertyChanged(ExcludeExplicitProperties = true)]
    public class GTTblProjectEnvAddDto : GTBindableBaseNoValidation
    {
        public long IntProjectEnvAddId { get; set; }
        /// <summary>
        /// Nullable, so a row may carry no project.
        /// </summary>
        public long? IntProjectId { get; set; }
        public string TxtParam { get; set; }
        public string TxtParamValue { get; set; }
    }
}
