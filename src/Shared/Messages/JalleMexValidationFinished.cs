namespace Shared.Messages
{
    /// <summary>
    /// The projects have been built and validated.
    /// </summary>
    public class JalleMexValidationFinished
    {    }
}
