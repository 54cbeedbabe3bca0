using Shared.ViewModel;

namespace GARDENOR.ViewModel
{
    /// <summary>
    /// An add-on (a Creo toolkit, an Inventor or SolidWorks add-in) found in a configuration file,
    /// and whether that file is switched on.
    /// </summary>
    public class GTAddOnViewModel : GTBindableBaseNoValidation
    {
        public GTAddOnViewModel(string file, string name, string displayName, bool active)
        {
            File = file;
            Name = name;
            DisplayName = displayName;
            Active = active;
        }

        /// <summary>
        /// The file that names the add-on.
        /// </summary>
        public string File { get; }

        /// <summary>
        /// Its name, or its id (an Inventor add-in's class id).
        /// </summary>
        public string Name { get; }

        public string DisplayName { get; }

        public string ClassId => Name;

        public bool Active { get; set; }
    }
}
