using System;
using System.Runtime.Serialization;

namespace Shared.DApp
{
    /// <summary>
    /// Exception type for exceptions in which no Valid-Flag is set
    /// </summary>
    [Serializable()]
    public class GTHasNoValidLicenseException : Exception
    {
        public GTHasNoValidLicenseException(string error) : base(error) { }

        public GTHasNoValidLicenseException(string error, Exception innerException) : base(error, innerException) { }

        public GTHasNoValidLicenseException() : base() { }

        /// <summary>
        /// Lets the exception be rebuilt from serialized data. Only base Exception state, such as
        /// message and inner exception, is restored.
        /// </summary>
        protected GTHasNoValidLicenseException(SerializationInfo info, StreamingContext context) : base(info, context) { }
    }
}
