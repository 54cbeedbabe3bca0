/*
 * Bindable holder for old, new and current string values, plus a start count and a task that
 * yields a long, with property-change notification added by PostSharp.
 */
using System.Threading.Tasks;
using PostSharp.Patterns.Model;

namespace GARDENOR.ViewModel
{
    [NotifyPropertyChanged(ExcludeExplicitProperties = true)]
    internal class GTCustomViewModel : global::Shared.ViewModel.GTBindableBaseNoValidation
    {
        public string NewValue { get; set; }

        public string OldValue { get; set; }

        public long StartCount { get; set; }
        /// <summary>
        /// Nothing here copies this task's result into StartCount; any link between them is up to
        /// the caller.
        /// </summary>
        public Task<long> StartCountTask { get; set; }

        public string Value { get; set; }
    }
}
