/*
 * Shows status-bar text: the constructor subscribes to messenger messages, turning a fail-safe
 * start count into InfoStartsLeft text and a license error reason into FlexError. Each time
 * InfoStartsLeft is set, its visibility is recomputed from the current application status.
 */
using System;
using System.Windows;
using GARDENOR;
using PostSharp.Patterns.Model;
using Shared.Messages;
using Shared.ViewModel;
using Shared.AppStatus;

namespace Shared.ViewModel
{
    [NotifyPropertyChanged(ExcludeExplicitProperties = true)]
    public abstract class GTStatusBarModelView : GTBindableBaseNoValidation
    {
        protected GTStatusBarModelView()
        {
            // Registered with this instance as recipient, so both handlers run for every matching
            // message sent after construction.
            Messages.Impl.GTMessenger.Register<GTFailSafeStartsLeftMessage>(this, ChangeStartsLeft);
            Messages.Impl.GTMessenger.Register<GTFlexLicErrorMessage>(this, ErrorMessage);
        }

        private string _infoStartsLeft;
        private System.Windows.Visibility _infoStartsLeftVisibility;

        public string InfoMessage { get; set; }
        public string FlexError { get; set; }

        public string InfoStartsLeft
        {
            get { return _infoStartsLeft; }
            set
            {
                SetProperty(ref _infoStartsLeft, value);
                // Checked on each set: with Borrow in the status the text is collapsed, otherwise
                // visible, even when the text is empty.
                InfoStartsLeftVisibility = GTGlobals.AppStatus.Contains(GTAppStates.Borrow) ? Visibility.Collapsed : Visibility.Visible;
            }
        }

        public System.Windows.Visibility InfoStartsLeftVisibility
        {
            get { return _infoStartsLeftVisibility; }
            set { _infoStartsLeftVisibility = value; }
        }

        public void ChangeStartsLeft(int starts)
        {
            // A count of 3 yields "Fail safe starts left 3"; -1 yields an empty string.
            InfoStartsLeft = starts == -1 ? "" : "Fail safe starts left " + starts;
        }

        private void ChangeStartsLeft(object recipient, GTFailSafeStartsLeftMessage obj)
        {
            ChangeStartsLeft(obj.LeftStarts);
        }

        private void ErrorMessage(object recipient, GTFlexLicErrorMessage obj)
        {
            FlexError = obj.Reason;
        }
    }
}
