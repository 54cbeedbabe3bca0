/*
 * Base for view models that joins ObservableObject change notification with IDataErrorInfo
 * validation, where subclasses supply the error texts and a ChangeSetting hook that runs before
 * each notification raised through this class.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;

using CommunityToolkit.Mvvm.ComponentModel;

namespace GARDENOR.Shared.ViewModel.Base
{
    public abstract class GTAbstractBindableBase : ObservableObject, IDataErrorInfo
    {
        private bool _isValid;

        public abstract string Error { get; }

        public abstract string this[string columnName] { get; }

        public bool IsValid
        {
            get => _isValid;
            set => SetProperty(ref _isValid, value);
        }

        protected abstract void ChangeSetting(string propertyName);

        /// <summary>
        /// This method hides the toolkit method with new, so calls made inside ObservableObject,
        /// such as those from SetProperty in IsValid, do not run ChangeSetting.
        /// </summary>
        protected new void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            ChangeSetting(propertyName);
            base.OnPropertyChanged(propertyName);
        }
    }
}
