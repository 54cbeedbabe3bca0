/*
 * Supplies member lists of an enum type, skipping members that IsDeprecated flags; the filters
 * split members by parity or size of their numeric value.
 */
using Shared.Enums;
using System;
using System.Collections.Generic;
using System.Linq;

namespace GARDENOR.Shared.Enums.Converter
{
    internal static class GTEnumProvider
    {
        #region Methods
        /// <summary>
        /// The (int)(object) unboxing needs an int-backed enum; any other underlying type throws
        /// InvalidCastException once the result is enumerated. Keeps odd values plus zero: for
        /// members 0, 1, 2, 3 it yields 0, 1, 3.
        /// </summary>
        public static IEnumerable<Enum> GetValuesDrafting(Type enumType)
        {
            var types = Enum.GetValues(enumType).Cast<Enum>().ToList();

            return types
                .Where(x => !x.IsDeprecated() && ((int)(object)x % 2 != 0 || (int)(object)x == 0));
        }

        /// <summary>
        /// Keeps even values, so zero appears both here and in the drafting list: for 0, 1, 2, 3 it
        /// yields 0, 2.
        /// </summary>
        public static IEnumerable<Enum> GetValuesModeling(Type enumType)
        {
            var types = Enum.GetValues(enumType).Cast<Enum>().ToList();

            return types
                .Where(x => !x.IsDeprecated() && (int)(object)x % 2 == 0);
        }

        /// <summary>
        /// Keeps only values below 13.
        /// </summary>
        public static IEnumerable<Enum> GetValuesOldCreo(Type enumType)
        {
            var types = Enum.GetValues(enumType).Cast<Enum>().ToList();

            return types
                .Where(x => !x.IsDeprecated() && (int)(object)x < 13);
        }

        public static IEnumerable<Enum> GetValuesWithoutDepreciated(Type enumType)
        {
            var types = Enum.GetValues(enumType).Cast<Enum>().ToList();

            return types
                .Where(x => !x.IsDeprecated());
        }

        #endregion
    }
}
