/*
 * Maps rows of the TblPROJECT table onto an entity whose columns are plain auto-properties
 * described by data annotations. IntProjectId is the primary key, and identity rests on it alone:
 * Equals and GetHashCode compare and hash only that id, so other column values never affect
 * equality.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Shared.DB.Model;
[System.ComponentModel.DataAnnotations.Schema.Table("TblPROJECT")]
public sealed class GTTblProject
{
   public short? BlnHidden { get; set; }
   public short? BlnLocked { get; set; }
   public short? BlnUseGroups { get; set; }
   public string CreoAgentHome { get; set; }
   public int? DefaultLicBorrowDuration { get; set; }
   public string ExternStartCmd { get; set; }
   public string ExternStartCmdArgs { get; set; }
   public short? FilterCreoLang { get; set; }
   public string HighestShipCode { get; set; }
   /// <summary>
   /// Changing this key while an instance sits in a hash set or dictionary makes it unfindable,
   /// because its hash comes from this value.
   /// </summary>
   [Key]
   public long IntProjectId { get; set; }
   public string LowestShipCode { get; set; }
   public int? MaxLicBorrowDuration { get; set; }
   public long? PtcDefaultLicServer { get; set; }
   public string PtcWfCache { get; set; }
   public string PtcWfRoot { get; set; }
   public int SortPos { get; set; }
   /// <summary>
   /// StringLength(1) caps these flag-like text columns at one character; the two-character limits
   /// below work the same way.
   /// </summary>
   [StringLength(1)]
   public string ElrotraAutoReg { get; set; }
   [StringLength(1)]
   public string ElrotraAutoRen { get; set; }
   public short? ElrotraSyncProekeys { get; set; }
   public string ElrotraWcContext { get; set; }
   public string ElrotraWcContextType { get; set; }
   [StringLength(1)]
   public string ElrotraWcSetOnline { get; set; }
   public string ElrotraWcSrvName { get; set; }
   public string ElrotraWcSrvUrl { get; set; }
   public string ElrotraWcWs { get; set; }
   [StringLength(1)]
   public string TbxAdmin { get; set; }
   [StringLength(1)]
   public string TbxSearchMode { get; set; }
   public string TxtApplProiName { get; set; }
   public string TxtApplprojectdir { get; set; }
   public string TxtComment { get; set; }
   [StringLength(2)]
   public string TxtCreoappid { get; set; }
   [StringLength(2)]
   public string TxtLangId { get; set; }
   public string TxtProeDir { get; set; }
   public string TxtProeKey { get; set; }
   [StringLength(2)]
   public string TxtProePathId { get; set; }
   public string TxtProeUserDir { get; set; }
   public string TxtProjectImage { get; set; }
   public string TxtProjectName { get; set; }
   public string TxtElrotraData { get; set; }

   public int? UseExternStart { get; set; }
   /// <summary>
   /// New instances start at 2 unless the caller or the loaded row sets another value; unlike
   /// UseExternStart, this column cannot be null.
   /// </summary>
   public int SyncBeforeProjectStart { get; set; } = 2;

   /// <summary>
   /// The as-cast turns null or any other type into false; for example, two objects with
   /// IntProjectId 7 but different names compare equal.
   /// </summary>
   public override bool Equals(object obj)
   {
      var theClass = obj as GTTblProject;

      if (theClass == null) return false;

      return IntProjectId == theClass.IntProjectId;
   }

   /// <summary>
   /// Hashing the same id that Equals compares keeps equal instances in the same hash bucket.
   /// </summary>
   public override int GetHashCode()
   {
      return IntProjectId.GetHashCode();
   }
}
