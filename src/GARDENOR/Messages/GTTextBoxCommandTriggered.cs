/*
 * Holds an IGTInvLibDto as OriginalDto, which can be reassigned after construction.
 */
using Database.Model.Templates.System.Dto;
namespace GARDENOR.Messages;

public class GTTextBoxCommandTriggered
{
    public GTTextBoxCommandTriggered(IGTInvLibDto dto)
    {
        OriginalDto = dto;
    }

    public IGTInvLibDto OriginalDto { get; set; }
}
