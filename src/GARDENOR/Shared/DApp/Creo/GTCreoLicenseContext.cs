/*
 * License context whose education check passes by default. After InitEducationMode, it passes only
 * when the app is outside education mode or the entry names nothing beyond the listed education
 * licenses. The check is stored as a delegate, so the application state is read each time it runs,
 * not when it is set.
 */
using System;
using System.Linq;
using Shared.AppStatus;
using Shared.Extensions;
using Shared.License;

namespace GARDENOR.Shared.DApp.Creo
{
    /// <summary>
    /// Stuff for Education Mode.
    /// </summary>
    public class GTCreoLicenseContext : GTAbstractLicenseContext
    {
        public GTCreoLicenseContext()
        {
            CheckEducationFunction = () => true;
        }


        /// <summary>
        /// Names stripped from the entry before the final test; any text left over decides the
        /// outcome.
        /// </summary>
        private static readonly string[] ValidEduLicenses = {
            "PROE_EssentialsMHome",
            "CREOPMA_SchoolSTD1",
            "CREOPMA_SchoolSTD2",
            "CREOPMA_SchoolSTD3",
            "CREOPMA_SchoolSTD4",
            "CREOPMA_SchoolSTD5",
            "CREOPMA_SchoolSTD6",
            "ACADEMIC",
            "PROE_Educ1",
            "PROE_Educ2",
            "PROE_Educ3",
            "PROE_Educ4",
            "PROE_Educ5",
            "PROE_Educ6",
            "CREOPMA_Student3",
            "CREOPMA_Student4",
            "CREOPMA_Student5",
            "CREOPMA_Student6",
            "PROE_DesignEssH",
        };

        public override string GetFeature() => "gardenor_creo";


        internal void InitEducationMode(string licEntry)
        {
            CheckEducationFunction = () => CheckPsfFile(licEntry);
        }

        private static bool CheckPsfFile(string licEntry)
        {
            // not in education mode
            if (!GTGlobals.AppStatus.Contains(GTAppStates.Education)) return true;

            if (licEntry.IsEmpty()) return false;

            // Only the text before the first '(' is checked. An entry with no '(' or starting with
            // it fails.
            int i = licEntry.IndexOf("(", StringComparison.Ordinal);
            if (i <= 0) return false;
            licEntry = licEntry.Substring(0, i).Trim();

            // Each listed name is removed wherever it occurs, in list order. For example,
            // "PROE_Educ1 CREOPMA_Student3 (x)" leaves only a space, which then passes.
            licEntry = ValidEduLicenses.Aggregate(licEntry, (current, s) => current.Replace(s, string.Empty));

            return !licEntry.HasNumberOrLetter();
        }


    }
}
