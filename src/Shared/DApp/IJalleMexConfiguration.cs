/*
 * Project configuration with an id, names, and hidden and locked flags held as GTYesNo rather than
 * bool.
 */
using Shared.Enums.ELROTRA;

namespace Shared.DApp
{
    public interface IJalleMexConfiguration
    {
        GTYesNo IsHidden { get; set; }

        GTYesNo IsLocked { get; set; }

        long ProjectId { get; set; }
        string ProjectName { get; set; }
        string DisplayName { get; set; }
    }
}
