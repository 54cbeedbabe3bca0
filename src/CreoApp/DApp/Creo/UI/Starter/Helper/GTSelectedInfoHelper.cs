using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Shared.DApp.Generic;

namespace CreoApp.DApp.Creo.UI.Starter.Helper
{
    /// <summary>
    /// Maps each generic project to an integer; it is marked serializable for binary serialization.
    /// </summary>
    [Serializable]
    public class GTSelectedInfoHelper : Dictionary<IGTGenericProject, int>
    {
        public GTSelectedInfoHelper()
        {
        }

        /// <summary>
        /// The serialization constructor passes info to the base dictionary, which restores the
        /// entries.
        /// </summary>
        protected GTSelectedInfoHelper(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
