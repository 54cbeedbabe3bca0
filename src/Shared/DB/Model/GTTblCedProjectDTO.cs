/*
 * Project record for the CoCreate modeling application, holding directories, licence, PDM, TS Pro
 * and language settings. Id, Name, Hidden and Locked store their values in the base class
 * properties, so either name reads and writes the same value. Clone makes a shallow copy, and two
 * helpers map language keys to English names.
 */
using App_CED.DApp.CoCreate.Enum;
using GARDENOR.Shared.DB.DTO;
using Shared;
using Shared.DB.DTO;
using Shared.Enums.ELROTRA;
using Shared.Extensions;
using System.Collections.Generic;
using System.Globalization;

namespace Shared.DB.Model
{
    public class GTTblCedProjectDTO : GTGenericProjectDto
    {
        public string Comment { get; set; }

        public string CorpDir { get; set; }

        public GTYesNo GetUsedBy { get; set; }

        public GTYesNo Hidden
        {
            // Forwards to IsHidden, so both names share the same value.
            get => IsHidden;
            set => IsHidden = value;
        }

        public long Id
        {
            get => ProjectId;
            set => ProjectId = value;
        }

        public string InstallDir { get; set; }

        public string JavaHome { get; set; }

        public string Lang { get; set; }

        public string LicServer { get; set; }

        public GTYesNo Locked
        {
            get => IsLocked;
            set => IsLocked = value;
        }

        public string Name
        {
            get => ProjectName;
            set => ProjectName = value;
        }

        public string ProjectDir { get; set; }

        public string ProjectImage { get; set; }

        public GTYesNo ShowLics { get; set; }

        public string SiteDir { get; set; }

        public string SolidPowerParts { get; set; }

        public int SortPos { get; set; }

        public GTYesNo SyncBeforeProjectStart { get; set; }

        public string TimeoutLicServer { get; set; }

        public string TsProDir { get; set; }

        public GTCedType Type { get; set; }

        public GTYesNo UseGroups { get; set; }

        public GTCedPdm UsePdm { get; set; }

        public string UserDir { get; set; }

        public GTYesNo UseTsPro { get; set; }

        public GTCedVersion Version { get; set; }

        public string WgmHome { get; set; }

        public string WmdtDir { get; set; }

        public string WmdtDirCustom { get; set; }

        public string WmdtProfile { get; set; }

        public string WorkDir { get; set; }

        public override object Clone()
        {
            // MemberwiseClone gives a shallow copy, and the copy shares reference-typed members
            // with the original.
            return MemberwiseClone();
        }

        public string GetLangInEnglish()
        {
            // Unlike the process helper, this method does not check for an empty value, and a null
            // Lang is treated like an empty one.
            if (Lang == null) return string.Empty;
            // For "Ced_Lang_System" this returns the first word of the current UI culture's
            // English name, lowercased, such as "english".
            if (Lang.Contains("System")) return CultureInfo.CurrentUICulture.EnglishName.Split(' ')[0].ToLower();

            // "Ced_Lang_Japanese" becomes "japanese"; a value without the prefix is returned
            // unchanged.
            return Lang.StartsWith("Ced_Lang_") ? Lang.Replace("Ced_Lang_", "").ToLower() : Lang;
        }

        /// <summary>
        /// Returns a new list on each call, so callers may change it. Apart from the empty first
        /// entry, each entry is a key that GetLangInEnglish maps to a language name.
        /// </summary>
        public List<string> GetSelectableLangs()
        {
            return new List<string>
            {
                "",
                "Ced_Lang_System",
                "Ced_Lang_English",
                "Ced_Lang_German",
                "Ced_Lang_Italian",
                "Ced_Lang_French",
                "Ced_Lang_Spanish",
                "Ced_Lang_Japanese"
            };
        }
    }
}
