using System;
using System.Runtime.Serialization;

namespace Shared.DApp
{
    /// <summary>
    /// Exception for validation errors
    /// </summary>
    [Serializable()]
    public class GTValidationException : Exception
    {
        /// <summary>
        /// Gets the error object containing detailed error information
        /// </summary>
        public GTErrorObject ErrorObject { get; }

        /// <summary>
        /// Serialization constructor
        /// </summary>
        protected GTValidationException(SerializationInfo info, StreamingContext context) : base(info, context) { }

        /// <summary>
        /// Initializes the GTValidationException with a specific message, error number and severity
        /// </summary>
        /// <param name="number">The error number</param>
        /// <param name="error">The error message</param>
        /// <param name="severity">The error severity</param>
        /// <summary>
        /// A validation error of severity Error.
        /// </summary>
        public GTValidationException(string number, string error) : this(number, error, GTErrorObject.GTSeverity.Error)
        {
        }

        public GTValidationException(string number, string error, GTErrorObject.GTSeverity severity) : base(error)
        {
            // The message goes to both Exception.Message and ErrorObject, so both carry the same
            // text. ErrorObject is set only in the public constructors and is read-only
            // afterwards.
            ErrorObject = new GTErrorObject(number, error, severity);
        }

        /// <summary>
        /// Initializes the GTValidationException with a specific message, error number, severity and an inner exception
        /// </summary>
        /// <param name="number">The error number</param>
        /// <param name="error">The error message</param>
        /// <param name="severity">The error severity</param>
        /// <param name="innerException">The inner exception</param>
        public GTValidationException(string number, string error, GTErrorObject.GTSeverity severity, Exception innerException) : base(error, innerException)
        {
            // The inner exception is kept only on the base Exception. ErrorObject holds just
            // number, message and severity.
            ErrorObject = new GTErrorObject(number, error, severity);
        }
    }
}
