/*
 * Holds one user's name, computer and alias in a serializable object that derives from a bindable
 * base class.
 */
using PostSharp.Patterns.Model;
using Shared.ViewModel;
using System;

namespace GARDENOR.Shared.DApp.Creo.License
{
    [Serializable]
    [NotifyPropertyChanged(ExcludeExplicitProperties = true)]
    public class GTPtcLicUser : GTBindableBaseNoValidation
    {
        private string _Alias;
        private string _Computer;
        private string _Name;

        public string Alias { get => _Alias; set => _Alias = value; }
        public string Computer { get => _Computer; set => _Computer = value; }
        public string Name { get => _Name; set => _Name = value; }

        /// <summary>
        /// Only name and computer are set here, so Alias stays null until it is assigned through
        /// its setter.
        /// </summary>
        public GTPtcLicUser(string name, string computer)
        {
            _Name = name;
            _Computer = computer;
        }
    }
}
