using System;
using Shared.DApp.Generic;
using Shared.Enums.Attributes;

namespace Shared.Enums
{
    public static partial class GTEnumHelperUtil
    {
        /// <summary>
        /// A new instance of the member's JalleMexCreator class, or null where it names none.
        /// </summary>
        public static IJalleMexCreator GetProjectCreator(this Enum value)
        {
            var type = GetAttribute<JalleMexCreatorAttribute>(value)?.Value;
            return type == null ? null : (IJalleMexCreator)Activator.CreateInstance(type);
        }
    }
}
