/*
 * Translates between stored flag values and in-memory types for AutoMapper: nullable shorts and
 * strings become the three-state GTYesNo or a bool, and GTYesNo turns back into a short or a
 * string. The converters pair up so that Yes round-trips as 1 or "1", No as 0 or "0", and Inherit
 * as null or an empty string.
 */
using AutoMapper;
using Shared.Enums.ELROTRA;
using Shared.Extensions;

namespace GARDENOR.Shared.DB.DTO.Config
{
    /// <summary>
    /// GTShortToYesNoEnumConverter
    /// </summary>
    public class GTShortToYesNoEnumConverter : ITypeConverter<short?, GTYesNo>
    {
        /// <summary>
        /// Convert
        /// </summary>
        public GTYesNo Convert(short? source, GTYesNo destination, ResolutionContext context)
        {
            // Null gives Inherit and only 1 gives Yes; any other number, such as 0 or 5, falls to
            // No.
            return source == null ? GTYesNo.Inherit : source == 1 ? GTYesNo.Yes : GTYesNo.No;
        }
    }

    /// <summary>
    /// GTStringToBoolEnumConverter
    /// </summary>
    internal class GTStringToBoolEnumConverter : ITypeConverter<string, bool>
    {
        /// <summary>
        /// Convert
        /// </summary>
        public bool Convert(string source, bool destination, ResolutionContext context)
        {
            if (source.IsEmpty())
                return false;

            // Only the exact text "1" is true; "0", "yes" or " 1" all give false.
            return source == "1" ? true : false;
        }
    }

    /// <summary>
    /// GTStringToYesNoEnumConverter
    /// </summary>
    public class GTStringToYesNoEnumConverter : ITypeConverter<string, GTYesNo>
    {
        /// <summary>
        /// Convert
        /// </summary>
        public GTYesNo Convert(string source, GTYesNo destination, ResolutionContext context)
        {
            // An empty source means no setting was stored, so the value inherits.
            if (source.IsEmpty())
                return GTYesNo.Inherit;

            return source == "1" ? GTYesNo.Yes : GTYesNo.No;
        }
    }

    /// <summary>
    /// GTYesNoEnumToShortConverter
    /// </summary>
    internal class GTYesNoEnumToShortConverter : ITypeConverter<GTYesNo, short?>
    {
        /// <summary>
        /// Convert
        /// </summary>
        public short? Convert(GTYesNo source, short? destination, ResolutionContext context)
        {
            // Inherit, and any value other than Yes or No, maps to null, which the short-to-enum
            // converter reads back as Inherit.
            switch(source)
            {
                case GTYesNo.Yes:
                    return 1;
                case GTYesNo.No:
                    return 0;
                default:
                    return null;
            }
        }
    }

    /// <summary>
    /// GTYesNoEnumToStringConverter
    /// </summary>
    internal class GTYesNoEnumToStringConverter : ITypeConverter<GTYesNo, string>
    {
        /// <summary>
        /// Convert
        /// </summary>
        public string Convert(GTYesNo source, string destination, ResolutionContext context)
        {
            switch (source)
            {
                case GTYesNo.Yes:
                    return "1";
                case GTYesNo.No:
                    return "0";
                default:
                    // The string-to-enum converter reads an empty string back as Inherit, so the
                    // inherited state survives a round trip.
                    return string.Empty;
            }
        }
    }
}
