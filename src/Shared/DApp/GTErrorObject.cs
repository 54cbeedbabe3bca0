namespace Shared.DApp
{
    /// <summary>
    /// An error or warning of a project or application: its number (e.g. "ERR-0"), its text and
    /// how severe it is.
    /// </summary>
    public class GTErrorObject
    {
        public enum GTSeverity
        {
            None,
            Warning,
            Error,
            Fatal
        }

        /// <summary>
        /// An error (severity Error).
        /// </summary>
        public GTErrorObject(string errorNumber, string error) : this(errorNumber, error, GTSeverity.Error)
        {
        }

        public GTErrorObject(string errorNumber, string error, GTSeverity severity)
        {
            ErrorNumber = errorNumber;
            Error = error;
            Severity = severity;
        }

        public string ErrorNumber { get; }

        public string Error { get; }

        public GTSeverity Severity { get; }
    }
}
