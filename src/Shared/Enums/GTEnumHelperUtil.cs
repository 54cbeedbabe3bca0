/*
 * Finds the enum field whose name equals the member's ToString text and reads one attribute from
 * it by reflection. Each typed getter goes through GetAttribute and replaces a missing attribute
 * with a default.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Shared.Enums.Attributes;

namespace Shared.Enums
{
    /// <summary>
    /// Reads the attributes of enum members (Shared.Enums.Attributes), called directly or as
    /// extension methods. A member without the attribute asked for gives an empty string, no
    /// releases, no type or sort position 0.
    /// </summary>
    public static partial class GTEnumHelperUtil
    {
        public static T GetAttribute<T>(Enum value) where T : Attribute
        {
            // A null Enum returns null, so the extension getters return their default for null
            // instead of throwing.
            if (value == null)
            {
                return null;
            }

            // Names come from ToString. A combined flags value gives "A, B" and an undefined
            // number gives digits such as "7"; neither names a field, so GetField returns null and
            // the getter falls back to its default.
            var field = value.GetType().GetField(value.ToString());
            // Only attributes declared on the field itself are read.
            return field?.GetCustomAttribute<T>(false);
        }

        public static string GetStringAttribute(this Enum value) => GetAttribute<GTStringAttribute>(value)?.Value ?? string.Empty;

        public static string GetProductId(this Enum value) => GetAttribute<GTProductIdAttribute>(value)?.Value ?? string.Empty;

        public static string GetDisplayNameAttribute(this Enum value) => GetAttribute<GTDisplayNameAttribute>(value)?.Value ?? string.Empty;

        public static string GetApplicationTypeAttribute(this Enum value) => GetAttribute<GTApplicationTypeAttribute>(value)?.Value ?? string.Empty;

        public static string GetExecAttribute(this Enum value) => GetAttribute<GTExecAttribute>(value)?.Value ?? string.Empty;

        public static string GetIsoThreeLetterCode(this Enum value) => GetAttribute<GTIsoThreeLetterCodeAttribute>(value)?.Value ?? string.Empty;

        public static string GetCreoLangCmdArg(this Enum value) => GetAttribute<GTCreoLangCmdArgAttribute>(value)?.Value ?? string.Empty;

        public static string GetAppStatusVoterAttribute(this Enum value) => GetAttribute<GTAppStatusVoterAttribute>(value)?.Value ?? string.Empty;

        public static int GetDefaultSortPos(this Enum value) => GetAttribute<GTDefaultSortPosAttribute>(value)?.Value ?? 0;

        /// <summary>
        /// The releases of a GTValidReleases list ("Creo2, Creo3, ..."), trimmed.
        /// </summary>
        public static List<string> GetValidReleasesAttribute(this Enum value)
        {
            var releases = GetAttribute<GTValidReleasesAttribute>(value)?.Value ?? string.Empty;
            // For example, " Creo2, ,Creo3" splits into " Creo2", " " and "Creo3", which trim to
            // "Creo2", "" and "Creo3", and the Where drops the blank entry. A missing attribute
            // gives an empty list, never null.
            return releases.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries)
                           .Select(x => x.Trim())
                           .Where(x => x.Length > 0)
                           .ToList();
        }

        public static Type GetDefinitionAttribute(this Enum value) => GetAttribute<GTDefinitionAttribute>(value)?.Value;

        /// <summary>
        /// This is true when the member carries ObsoleteAttribute, whatever its message or error
        /// flag.
        /// </summary>
        public static bool IsDeprecated(this Enum value) => GetAttribute<ObsoleteAttribute>(value) != null;
    }
}
