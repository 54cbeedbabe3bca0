using System;
using System.Windows.Input;
using App_Inventor.DApp.Inventor.Enums;
using Shared.DB.Enums;

namespace Database.Model.Templates.System.Dto
{
    /// <summary>
    /// An Inventor library path of a system environment or a project, as the admin screens edit it.
    /// </summary>
    public interface IGTInvLibDto : ICloneable
    {
        long Id { get; set; }

        long? OriginalId { get; set; }

        long UsageId { get; set; }

        GTUsageType UsageType { get; set; }

        GTInvLibType LibType { get; }

        string DisplayName { get; }

        ICommand TextBoxButtonCmdWithParameter { get; }

        IGTInvLibDto Copy(long newId);

        void ResetChangeableValues(IGTInvLibDto dto);
    }
}
