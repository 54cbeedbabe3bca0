/*
 * Maps rows of TblSYSTEMSWX, where Id is the only value the entity stores itself. Each entity
 * creates one GTSwxSystemEnvsAspect when it is constructed. Every other IGTSwxSystemEnvs property
 * reads and writes through that aspect, so the aspect holds the actual values. SetToDefault is
 * also passed to the aspect. Equality compares Id with any IGTSwxSystemEnvs, not only with this
 * class.
 */
using System;
using Database.Model.Templates.System;
using Shared.Enums.ELROTRA;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using App_SolidWorks.DApp.SolidWorks.Enums;

namespace Shared.DB.Model
{
	[Table("TblSYSTEMSWX")]
	[GTSwxSystemEnvsAspect]
	public sealed class GTTblSwxSystemEnv : IGTSwxSystemEnvs
	{
		#region fields

		[Key]
		public long Id { get; set; }

		#endregion
		public override bool Equals(object obj)
		{
			// The test accepts any IGTSwxSystemEnvs implementation, so this entity equals an
			// object of a different implementing type when the two Ids match.
			if (!(obj is IGTSwxSystemEnvs other))
				return false;

			return this.Id == other.Id;
		}

		// override object.GetHashCode
		public override int GetHashCode()
		{
			return Id.GetHashCode();
		}

		/// <summary>
		/// Holds the values of the IGTSwxSystemEnvs members below; created in the constructor.
		/// </summary>
		[NonSerialized]
		private readonly GTSwxSystemEnvsAspect aspect = CreateAspect();

		/// <summary>
		/// RuntimeInitializeInstance runs on the new aspect before the aspect is returned. Because
		/// the field initializer calls this method, every entity gets an initialized aspect before
		/// any constructor body runs.
		/// </summary>
		private static GTSwxSystemEnvsAspect CreateAspect()
		{
			var aspect = new GTSwxSystemEnvsAspect();
			aspect.RuntimeInitializeInstance();
			return aspect;
		}

		/// <summary>
		/// This property and each one after it forward get and set to the member of the same name
		/// on aspect. The entity keeps no copy of these values itself.
		/// </summary>
		public GTYesNo CopySldReg
		{
			get => aspect.CopySldReg;
			set => aspect.CopySldReg = value;
		}

		public string Data
		{
			get => aspect.Data;
			set => aspect.Data = value;
		}

		public string DefaultLicBorrowDuration
		{
			get => aspect.DefaultLicBorrowDuration;
			set => aspect.DefaultLicBorrowDuration = value;
		}

		public GTYesNo DelConfigCurrentUser
		{
			get => aspect.DelConfigCurrentUser;
			set => aspect.DelConfigCurrentUser = value;
		}

		public GTYesNo EnableStopBatches
		{
			get => aspect.EnableStopBatches;
			set => aspect.EnableStopBatches = value;
		}

		public GTYesNo FilterLang
		{
			get => aspect.FilterLang;
			set => aspect.FilterLang = value;
		}

		public GTYesNo GetUsedBy
		{
			get => aspect.GetUsedBy;
			set => aspect.GetUsedBy = value;
		}

		public string InstallDir
		{
			get => aspect.InstallDir;
			set => aspect.InstallDir = value;
		}

		public GTSolidWorksLang Lang
		{
			get => aspect.Lang;
			set => aspect.Lang = value;
		}

		public int? MaxLicBorrowDuration
		{
			get => aspect.MaxLicBorrowDuration;
			set => aspect.MaxLicBorrowDuration = value;
		}

		public GTYesNo ShowLics
		{
			get => aspect.ShowLics;
			set => aspect.ShowLics = value;
		}

		public string StartupFolder
		{
			get => aspect.StartupFolder;
			set => aspect.StartupFolder = value;
		}

		public GTYesNo SyncBeforeProjectStart
		{
			get => aspect.SyncBeforeProjectStart;
			set => aspect.SyncBeforeProjectStart = value;
		}

		public int? TimeoutFlexNetServer
		{
			get => aspect.TimeoutFlexNetServer;
			set => aspect.TimeoutFlexNetServer = value;
		}

		public string UserConfigDir
		{
			get => aspect.UserConfigDir;
			set => aspect.UserConfigDir = value;
		}

		public string UserConfigSldreg
		{
			get => aspect.UserConfigSldreg;
			set => aspect.UserConfigSldreg = value;
		}

		public IGTStandardSystemEnvs StandardSystemEnvs
		{
			get => aspect.StandardSystemEnvs;
			set => aspect.StandardSystemEnvs = value;
		}

		public long SystemEnvId
		{
			get => aspect.SystemEnvId;
			set => aspect.SystemEnvId = value;
		}

		/// <summary>
		/// This is an explicit interface member, so it can be called only through
		/// IGTHasDefaults&lt;IGTSwxSystemEnvs&gt;. It returns whatever the aspect returns, so
		/// callers cannot assume the result is this entity.
		/// </summary>
		IGTSwxSystemEnvs IGTHasDefaults<IGTSwxSystemEnvs>.SetToDefault() => ((IGTHasDefaults<IGTSwxSystemEnvs>)aspect).SetToDefault();
	}
}
