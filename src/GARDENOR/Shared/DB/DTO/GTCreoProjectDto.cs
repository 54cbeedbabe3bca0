using System;
using Api.Enums.ELROTRA;
using Shared.Enums.ELROTRA;

namespace GARDENOR.Shared.DB.DTO
{
    /// <summary>
    /// A Creo project (and an auto project) as the program uses it: a row of TblPROJECT
    /// (Shared.DB.Model.GTTblProject), which AutoMapper maps to and from it. The column names of
    /// the row stand beside the names of GTGenericProjectDto: IntProjectId is ProjectId,
    /// TxtProjectName is ProjectName, TxtApplProiName is DisplayName, BlnHidden and BlnLocked are
    /// IsHidden and IsLocked.
    /// </summary>
    public class GTCreoProjectDto : GTGenericProjectDto
    {
        public long IntProjectId
        {
            get => ProjectId;
            set => ProjectId = value;
        }

        public string TxtProjectName
        {
            get => ProjectName;
            set => ProjectName = value;
        }

        public string TxtApplProiName
        {
            get => DisplayName;
            set => DisplayName = value;
        }

        public bool BlnHidden
        {
            get => IsHidden == GTYesNo.Yes;
            set => IsHidden = value ? GTYesNo.Yes : GTYesNo.No;
        }

        public bool BlnLocked
        {
            get => IsLocked == GTYesNo.Yes;
            set => IsLocked = value ? GTYesNo.Yes : GTYesNo.No;
        }

        public bool BlnUseGroups { get; set; }

        public string CreoAgentHome { get; set; }

        public int? DefaultLicBorrowDuration { get; set; }

        public GTYesNo ElrotraAutoReg { get; set; }

        public GTYesNo ElrotraAutoRen { get; set; }

        public GTYesNo ElrotraSyncProekeys { get; set; }

        public string ElrotraWcContext { get; set; }

        public GTElrotraWcContextType ElrotraWcContextType { get; set; }

        public GTYesNo ElrotraWcSetOnline { get; set; }

        public string ElrotraWcSrvName { get; set; }

        public string ElrotraWcSrvUrl { get; set; }

        public string ElrotraWcWs { get; set; }

        public string ExternStartCmd { get; set; }

        public string ExternStartCmdArgs { get; set; }

        public GTYesNo FilterCreoLang { get; set; }

        public string HighestShipCode { get; set; }

        public string LowestShipCode { get; set; }

        public int? MaxLicBorrowDuration { get; set; }

        public long? PtcDefaultLicServer { get; set; }

        public string PtcWfCache { get; set; }

        public string PtcWfRoot { get; set; }

        public int SortPos { get; set; }

        public GTYesNo SyncBeforeProjectStart { get; set; } = GTYesNo.Inherit;

        public GTYesNo TbxAdmin { get; set; }

        public GTTbxSearchMode TbxSearchMode { get; set; }

        public string TxtApplprojectdir { get; set; }

        public string TxtComment { get; set; }

        public string TxtCreoappid { get; set; }

        public string TxtElrotraData { get; set; }

        public string TxtLangId { get; set; }

        public string TxtProeDir { get; set; }

        public string TxtProeKey { get; set; }

        public string TxtProePathId { get; set; }

        public string TxtProeUserDir { get; set; }

        public string TxtProjectImage { get; set; }

        public int? UseExternStart { get; set; }

        public override object Clone()
        {
            return MemberwiseClone();
        }

        /// <summary>
        /// The language Creo starts in; the column holds its number.
        /// </summary>
        public GTCreoLangId GetCreoLang() => Parse<GTCreoLangId>(TxtLangId);

        public void SetCreoLang(GTCreoLangId lang) => TxtLangId = ((int)lang).ToString();

        public GTProePathId GetCreoRelease() => Parse<GTProePathId>(TxtProePathId);

        public void SetCreoRelease(GTProePathId release) => TxtProePathId = ((int)release).ToString();

        public GTCreoAppId GetCreoType() => Parse<GTCreoAppId>(TxtCreoappid);

        public void SetCreoType(GTCreoAppId type) => TxtCreoappid = ((int)type).ToString();

        /// <summary>
        /// An empty column gives the enum's 0; a number or a name gives its member.
        /// </summary>
        private static T Parse<T>(string value) where T : struct
        {
            return string.IsNullOrWhiteSpace(value) ? default : (T)Enum.Parse(typeof(T), value.Trim());
        }
    }
}
