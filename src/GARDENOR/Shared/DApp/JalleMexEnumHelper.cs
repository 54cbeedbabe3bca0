using System;
using GARDENOR.Shared.DApp.Generic;
using Shared.Enums;
using Shared.Enums.Attributes;

namespace GARDENOR.Shared.DApp
{
    public static class JalleMexEnumHelper
    {
        /// <summary>
        /// The project class of a project type (its [JalleMexType] attribute).
        /// </summary>
        public static Type GetProjectType(JalleMexType type) => GTEnumHelperUtil.GetAttribute<JalleMexTypeAttribute>(type)?.Value;
    }
}
