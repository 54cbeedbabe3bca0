/*
 * Maps the table TblSYSTEMINV as an entity whose only own column is the key Id. Every other
 * interface property is forwarded to a private aspect object, and that object holds the actual
 * values. Each instance builds its own aspect while its fields are initialized, so the accessors
 * can be used at once. Identity depends on Id alone, in both Equals and GetHashCode.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using App_Inventor.DApp.Inventor.Enums;
using Database.Model.Templates.System;
using Shared.Enums.ELROTRA;

#pragma warning disable CS1591
#pragma warning disable CS8618 // Non-Nullable Feld wurde beim Beenden des Konstruktors nicht be-/auegfllt.

namespace Shared.DB.Model {
	/// <summary>Model for table:<br/>Name: TblSYSTEMINV<br/>Primary column: <see cref="Id"/></summary>
	/// <remarks>The remaining columns are provided by <see cref="GTInvSystemEnvsAspect"/>.</remarks>
	[Table("TblSYSTEMINV")]
	[GTInvSystemEnvsAspect]
	public sealed class GTTblInvSystemEnv : IGTInvSystemEnvs {
		/// <summary>Primary column declared in database (name: "Id")</summary>
		[Key]
		public long Id {get; set;}

		/// <inheritdoc/>
		public override bool Equals(object? obj) {
			// Accepts any IGTInvSystemEnvs implementation, not only this class, and compares
			// nothing but Id. For example, this entity with Id 5 equals any other implementation
			// with Id 5, even if every other property differs. Two instances that still hold the
			// default Id 0 are also equal.
			if(obj is not IGTInvSystemEnvs t)
				return false;
			return Id == t.Id;
		}

		/// <inheritdoc/>
		public override int GetHashCode() {
			// Uses Id alone, to stay consistent with Equals. If Id changes while the instance sits
			// in a hash-based collection, it will no longer be found there.
			return Id.GetHashCode();
		}

		/// <summary>
		/// Holds the values of the IGTInvSystemEnvs members below; created in the constructor.
		/// </summary>
		[NonSerialized]
		private readonly GTInvSystemEnvsAspect aspect = CreateAspect();

		/// <summary>
		/// RuntimeInitializeInstance runs before the aspect is stored in the readonly field, so
		/// every forwarding accessor below sees an initialized aspect. No two entities share an
		/// aspect.
		/// </summary>
		private static GTInvSystemEnvsAspect CreateAspect() {
			var aspect = new GTInvSystemEnvsAspect();
			aspect.RuntimeInitializeInstance();
			return aspect;
		}

		/// <summary>
		/// This class stores no state for these properties. Each getter and setter reads or writes
		/// the matching member of the aspect, so values set here live only in that aspect.
		/// </summary>
		public GTInvAddInLocation AddInLocation {
			get => aspect.AddInLocation;
			set => aspect.AddInLocation = value;
		}

		public GTYesNo CanSelectMode {
			get => aspect.CanSelectMode;
			set => aspect.CanSelectMode = value;
		}

		public GTInvConfigFileLocation ConfigLocation {
			get => aspect.ConfigLocation;
			set => aspect.ConfigLocation = value;
		}

		public string ConfigPath {
			get => aspect.ConfigPath;
			set => aspect.ConfigPath = value;
		}

		public string ContentCenterDir {
			get => aspect.ContentCenterDir;
			set => aspect.ContentCenterDir = value;
		}

		public GTYesNo CopyAddIns {
			get => aspect.CopyAddIns;
			set => aspect.CopyAddIns = value;
		}

		public GTYesNo CopyApplConfig {
			get => aspect.CopyApplConfig;
			set => aspect.CopyApplConfig = value;
		}

		public GTYesNo CopyContentCenterLibs {
			get => aspect.CopyContentCenterLibs;
			set => aspect.CopyContentCenterLibs = value;
		}

		public GTYesNo CopyCustomFile {
			get => aspect.CopyCustomFile;
			set => aspect.CopyCustomFile = value;
		}

		public GTYesNo CopyPrjFile {
			get => aspect.CopyPrjFile;
			set => aspect.CopyPrjFile = value;
		}

		public string Data {
			get => aspect.Data;
			set => aspect.Data = value;
		}

		/// <summary>
		/// Nullable values pass through unchanged, including null.
		/// </summary>
		public int? DefaultLicBorrowDuration {
			get => aspect.DefaultLicBorrowDuration;
			set => aspect.DefaultLicBorrowDuration = value;
		}

		public GTYesNo DelAddInsDependent {
			get => aspect.DelAddInsDependent;
			set => aspect.DelAddInsDependent = value;
		}

		public GTYesNo DelAddInsIndependent {
			get => aspect.DelAddInsIndependent;
			set => aspect.DelAddInsIndependent = value;
		}

		public GTYesNo DelApplConfig {
			get => aspect.DelApplConfig;
			set => aspect.DelApplConfig = value;
		}

		public GTYesNo DelContentCenterLibs {
			get => aspect.DelContentCenterLibs;
			set => aspect.DelContentCenterLibs = value;
		}

		public GTYesNo DelCustomFile {
			get => aspect.DelCustomFile;
			set => aspect.DelCustomFile = value;
		}

		public GTYesNo DelPrjFile {
			get => aspect.DelPrjFile;
			set => aspect.DelPrjFile = value;
		}

		public GTYesNo EnableStopBatches {
			get => aspect.EnableStopBatches;
			set => aspect.EnableStopBatches = value;
		}

		public GTYesNo FilterLang {
			get => aspect.FilterLang;
			set => aspect.FilterLang = value;
		}

		public string InstallDir {
			get => aspect.InstallDir;
			set => aspect.InstallDir = value;
		}

		public GTInventorLang Lang {
			get => aspect.Lang;
			set => aspect.Lang = value;
		}

		public int? MaxLicBorrowDuration {
			get => aspect.MaxLicBorrowDuration;
			set => aspect.MaxLicBorrowDuration = value;
		}

		public string StartupFolder {
			get => aspect.StartupFolder;
			set => aspect.StartupFolder = value;
		}

		public GTYesNo SyncBeforeProjectStart {
			get => aspect.SyncBeforeProjectStart;
			set => aspect.SyncBeforeProjectStart = value;
		}

		public GTInvConfigFileLocation UiLocation {
			get => aspect.UiLocation;
			set => aspect.UiLocation = value;
		}

		public string UiPath {
			get => aspect.UiPath;
			set => aspect.UiPath = value;
		}

		public string UserApplConfig {
			get => aspect.UserApplConfig;
			set => aspect.UserApplConfig = value;
		}

		public string UserConfigDir {
			get => aspect.UserConfigDir;
			set => aspect.UserConfigDir = value;
		}

		public string UserCustomFile {
			get => aspect.UserCustomFile;
			set => aspect.UserCustomFile = value;
		}

		/// <summary>
		/// The reference is handed to the aspect as given, so the entity and the aspect point to
		/// the same object.
		/// </summary>
		public IGTStandardSystemEnvs StandardSystemEnvs {
			get => aspect.StandardSystemEnvs;
			set => aspect.StandardSystemEnvs = value;
		}

		/// <summary>
		/// This is a separate value from the key Id; Equals and GetHashCode ignore it.
		/// </summary>
		public long SystemEnvId {
			get => aspect.SystemEnvId;
			set => aspect.SystemEnvId = value;
		}

		/// <summary>
		/// Callable only through the IGTHasDefaults interface. It casts the aspect and returns
		/// whatever the aspect's SetToDefault returns, which need not be this entity.
		/// </summary>
		IGTInvSystemEnvs IGTHasDefaults<IGTInvSystemEnvs>.SetToDefault() => ((IGTHasDefaults<IGTInvSystemEnvs>)aspect).SetToDefault();
	}

}
