using Shared.ViewModel;

namespace Shared.Threading
{
    /// <summary>
    /// The search texts that the admin screens share: one for projects, one for computers and
    /// users, one for named users. The program holds one (Ioc.Default).
    /// </summary>
    public class GTCurrentSearchViewModel : GTBindableBaseNoValidation
    {
        public string ProjectSearch { get; set; } = string.Empty;

        public string ComputerUserSearch { get; set; } = string.Empty;

        public string NamedUserSearch { get; set; } = string.Empty;
    }
}
