/*
 * Holds one project's settings as a view model based on the generic info view model. The
 * constructor takes only the project's name, and the other settings are public properties with no
 * initial values.
 */
using PostSharp.Patterns.Model;
using System.Net.Mail;
using System.Dynamic;
using AutoMapper;
using static GARDENOR.Shared.DApp.Generic.ViewModel.GTGenericInfoViewModel;
using GARDENOR.Shared.DApp.Generic.ViewModel;
using GARDENOR.Core.DApp.CreoView;

namespace GARDENOR.Shared.DApp.CreoView.UI
{
    /// <summary>
    /// PostSharp's aspect raises property-change notifications when these properties are set, so
    /// bound views update.
    /// </summary>
    [NotifyPropertyChanged(ExcludeExplicitProperties = true)]
    public class GTCreoViewViewModel : GTGenericInfoViewModel
    {
        /// <summary>
        /// The information of the project's program.
        /// </summary>
        public GTCreoViewViewModel(GTCreoViewProject project, GTCreoViewApp app)
        {
            // DataDir, Lang, ProjectDir and WorkingDir stay null here.
            Name = project.Name;
        }

        #region Variable & Properties

        public string DataDir { get; set; }

        public string Lang { get; set; }

        public string Name { get; set; }

        public string ProjectDir { get; set; }
        /// <summary>
        /// Replaces the base class's sort position and starts at 0, because the constructor never
        /// assigns it.
        /// </summary>
        public override int SortPos { get; set; }

        public string WorkingDir { get; set; }
        #endregion Variable & Properties

        #region Function
        protected override void ChangeSetting(string propertyName)
        {
        }

        public override void FetchData(long id)
        {
        }
        #endregion Function
    }
}
