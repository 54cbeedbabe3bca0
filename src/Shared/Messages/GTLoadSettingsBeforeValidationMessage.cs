namespace Shared.Messages
{
    /// <summary>
    /// The settings are to be loaded before the projects are validated.
    /// </summary>
    public class GTLoadSettingsBeforeValidationMessage
    {    }
}
