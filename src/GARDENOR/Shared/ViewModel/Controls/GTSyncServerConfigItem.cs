/*
 * Holds one key/value entry of a service configuration file, with a flag for whether the key is
 * commented out, and tracks whether it has been edited. The NotifyPropertyChanged aspect raises
 * notifications for property changes, and the item's own handler turns each one into Changed =
 * true.
 */
using AutoMapper;
using GARDENOR.Shared.DB;
using GARDENOR.Shared.DB.DTO;
using PostSharp.Patterns.Model;
using Shared;
using Shared.DB.DTO;
using Shared.Extensions;
using Shared.Threading;
using Shared.ViewModel;
using System;

namespace GARDENOR.Shared.ViewModel.Controls
{
    [NotifyPropertyChanged(ExcludeExplicitProperties = true)]
    public class GTSyncServerConfigItem : GTBindableBaseNoValidation
    {
        /// <summary>
        /// One key of a service configuration file; a later edit marks it as changed.
        /// </summary>
        public GTSyncServerConfigItem(string configKey, string configValue, bool isCommented)
        {
            // Fields are written directly, before the handler is attached, so construction leaves
            // Changed false.
            _configKey = configKey;
            _configValue = configValue;
            _isCommented = isCommented;
            PropertyChanged += OnChange;
        }

        public bool Changed
        {
            get;
            set;
        }

        private string _configKey;
        private string _configValue;
        private bool _isCommented = false;

        public String ConfigKey
        {
            get { return _configKey; }
        }

        public String ConfigValue
        {
            get { return _configValue; }
            set
            {
                _configValue = value;
            }
        }

        public bool IsCommented
        {
            get { return _isCommented; }
            set { _isCommented = value; }
        }
        private void OnChange(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Ignoring the notification for Changed itself keeps the flag's own update from
            // re-entering this logic.
            if (e.PropertyName != "Changed")
                Changed = true;
        }

    }
}
