/*
 * Maps rows of the TblSYSTEMENV table to an entity that carries system-wide settings behind the
 * IGTStandardSystemEnvs interface. Only Id is stored on the entity itself. Every other setting
 * reads and writes through a private GTStandardSystemEnvAspect that each instance creates and
 * initializes as it is built. Equality and hashing use Id alone, and resetting to defaults is
 * forwarded to the same aspect.
 */
using System;
using Api.Enums.ELROTRA;
using Database.Model.Templates.System;
using Shared.DB.Model;
using Shared.Enums.ELROTRA;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Shared.DB.Model
{
    /// <summary>
    /// Table names the database table for this entity, using the
    /// System.ComponentModel.DataAnnotations.Schema attribute.
    /// </summary>
    [Table("TblSYSTEMENV")]
    [GTStandardSystemEnvAspect]
    public class GTTblSystemEnv : IGTStandardSystemEnvs
	{
		/// <summary>
		/// The primary key, and the only value that Equals and GetHashCode look at.
		/// </summary>
		[Key]
		public long Id { get; set; }

		/// <summary>
		/// Any IGTStandardSystemEnvs with the same Id counts as equal, even one of another class or
		/// with different settings. For example, two new instances that both still have Id 0 are
		/// equal. Null, or an object not implementing the interface, gives false.
		/// </summary>
		public override bool Equals(object obj)
		{
			if (!(obj is IGTStandardSystemEnvs x)) return false;
			else return Id == x.Id;
		}

		/// <summary>
		/// Hashes only Id, so objects that Equals treats as equal also share a hash code.
		/// </summary>
		public override int GetHashCode()
		{
			return Id.GetHashCode();
		}

		/// <summary>
		/// Holds the values of the IGTStandardSystemEnvs members below; created in the constructor.
		/// </summary>
		[NonSerialized]
		private readonly GTStandardSystemEnvAspect aspect = CreateAspect();

		/// <summary>
		/// Called from the field initializer, so every instance gets its own aspect before any
		/// constructor body runs. RuntimeInitializeInstance is called before the aspect is
		/// returned, so no property can reach an uninitialized aspect.
		/// </summary>
		private static GTStandardSystemEnvAspect CreateAspect()
		{
			var aspect = new GTStandardSystemEnvAspect();
			aspect.RuntimeInitializeInstance();
			return aspect;
		}

		/// <summary>
		/// This and every property below hold no value of their own. The getter returns the
		/// aspect's value and the setter writes it there, so the aspect decides any defaults, null
		/// handling or checks.
		/// </summary>
		public GTYesNo AlwaysShowPaa
		{
			get => aspect.AlwaysShowPaa;
			set => aspect.AlwaysShowPaa = value;
		}

		public string AuthProvider
		{
			get => aspect.AuthProvider;
			set => aspect.AuthProvider = value;
		}

		/// <summary>
		/// The aspect's array reference is passed through as-is, with no copy made here.
		/// </summary>
		public byte[] AuthProviderConfig
		{
			get => aspect.AuthProviderConfig;
			set => aspect.AuthProviderConfig = value;
		}

		public string AuthProviderSignature
		{
			get => aspect.AuthProviderSignature;
			set => aspect.AuthProviderSignature = value;
		}

		public GTYesNo Autostart
		{
			get => aspect.Autostart;
			set => aspect.Autostart = value;
		}

		public GTYesNo CreateDesktopLink
		{
			get => aspect.CreateDesktopLink;
			set => aspect.CreateDesktopLink = value;
		}

		public string Data
		{
			get => aspect.Data;
			set => aspect.Data = value;
		}

		/// <summary>
		/// Nullable: null is passed to and from the aspect unchanged, and so are the other int?
		/// settings.
		/// </summary>
		public int? DefaultLicBorrowDuration
		{
			get => aspect.DefaultLicBorrowDuration;
			set => aspect.DefaultLicBorrowDuration = value;
		}

		public int? DeleteFromClient
		{
			get => aspect.DeleteFromClient;
			set => aspect.DeleteFromClient = value;
		}

		public string DesktopLinkArguments
		{
			get => aspect.DesktopLinkArguments;
			set => aspect.DesktopLinkArguments = value;
		}

		public string DesktopLinkDisplayName
		{
			get => aspect.DesktopLinkDisplayName;
			set => aspect.DesktopLinkDisplayName = value;
		}

		public string DesktopLinkExecutionPath
		{
			get => aspect.DesktopLinkExecutionPath;
			set => aspect.DesktopLinkExecutionPath = value;
		}

		public int? DisableSatServer
		{
			get => aspect.DisableSatServer;
			set => aspect.DisableSatServer = value;
		}

		public GTYesNo DisableSupport
		{
			get => aspect.DisableSupport;
			set => aspect.DisableSupport = value;
		}

		public GTDisplayProjects DisplayInvalidProjects
		{
			get => aspect.DisplayInvalidProjects;
			set => aspect.DisplayInvalidProjects = value;
		}

		public GTYesNo DisplayLangSel
		{
			get => aspect.DisplayLangSel;
			set => aspect.DisplayLangSel = value;
		}

		public GTYesNo DisplayWarnings
		{
			get => aspect.DisplayWarnings;
			set => aspect.DisplayWarnings = value;
		}

		public GTYesNo GetUsedBy
		{
			get => aspect.GetUsedBy;
			set => aspect.GetUsedBy = value;
		}

		public string HelpUrl
		{
			get => aspect.HelpUrl;
			set => aspect.HelpUrl = value;
		}

		public int? ItemsPerPage
		{
			get => aspect.ItemsPerPage;
			set => aspect.ItemsPerPage = value;
		}

		public int? LicenseAutoCheckin
		{
			get => aspect.LicenseAutoCheckin;
			set => aspect.LicenseAutoCheckin = value;
		}

		public GTYesNo LogNoProjectPermissions
		{
			get => aspect.LogNoProjectPermissions;
			set => aspect.LogNoProjectPermissions = value;
		}

		public int? MaxLicBorrowDuration
		{
			get => aspect.MaxLicBorrowDuration;
			set => aspect.MaxLicBorrowDuration = value;
		}

		public GTYesNo PersistentStoolsLws
		{
			get => aspect.PersistentStoolsLws;
			set => aspect.PersistentStoolsLws = value;
		}

		public GTYesNo PersistentUserLws
		{
			get => aspect.PersistentUserLws;
			set => aspect.PersistentUserLws = value;
		}

		public GTYesNo SendErrorResult
		{
			get => aspect.SendErrorResult;
			set => aspect.SendErrorResult = value;
		}

		public GTYesNo SendResult
		{
			get => aspect.SendResult;
			set => aspect.SendResult = value;
		}

		public GTYesNo ShowAutoProjects
		{
			get => aspect.ShowAutoProjects;
			set => aspect.ShowAutoProjects = value;
		}

		public GTYesNo ShowLics
		{
			get => aspect.ShowLics;
			set => aspect.ShowLics = value;
		}

		public GTYesNo ShowNewVersionNotification
		{
			get => aspect.ShowNewVersionNotification;
			set => aspect.ShowNewVersionNotification = value;
		}

		public string StoolsLw
		{
			get => aspect.StoolsLw;
			set => aspect.StoolsLw = value;
		}

		public GTYesNo StoolsLwMapping
		{
			get => aspect.StoolsLwMapping;
			set => aspect.StoolsLwMapping = value;
		}

		public string StoolsLwPath
		{
			get => aspect.StoolsLwPath;
			set => aspect.StoolsLwPath = value;
		}

		public string StoolsServer
		{
			get => aspect.StoolsServer;
			set => aspect.StoolsServer = value;
		}

		/// <summary>
		/// The Sync settings, like all the others, live only in the aspect. Replacing the aspect
		/// field would drop every value set on this instance.
		/// </summary>
		public GTYesNo SyncActive
		{
			get => aspect.SyncActive;
			set => aspect.SyncActive = value;
		}

		public GTSyncCronType SyncCronType
		{
			get => aspect.SyncCronType;
			set => aspect.SyncCronType = value;
		}

		public string SyncDestination
		{
			get => aspect.SyncDestination;
			set => aspect.SyncDestination = value;
		}

		public int? SyncInterval
		{
			get => aspect.SyncInterval;
			set => aspect.SyncInterval = value;
		}

		public int? TimeoutFlexserver
		{
			get => aspect.TimeoutFlexserver;
			set => aspect.TimeoutFlexserver = value;
		}

		public string UserApplConfig
		{
			get => aspect.UserApplConfig;
			set => aspect.UserApplConfig = value;
		}

		public string UserConfigDir
		{
			get => aspect.UserConfigDir;
			set => aspect.UserConfigDir = value;
		}

		public string UserConfigPro
		{
			get => aspect.UserConfigPro;
			set => aspect.UserConfigPro = value;
		}

		public string UserLw
		{
			get => aspect.UserLw;
			set => aspect.UserLw = value;
		}

		public GTYesNo UserLwMapping
		{
			get => aspect.UserLwMapping;
			set => aspect.UserLwMapping = value;
		}

		public string UserServer
		{
			get => aspect.UserServer;
			set => aspect.UserServer = value;
		}

		/// <summary>
		/// Explicit interface implementation, so it can only be called through
		/// IGTHasDefaults&lt;IGTStandardSystemEnvs&gt;. The cast picks the aspect's interface
		/// implementation, and the aspect's return value is passed straight back; this method adds
		/// nothing of its own.
		/// </summary>
		IGTStandardSystemEnvs IGTHasDefaults<IGTStandardSystemEnvs>.SetToDefault() => ((IGTHasDefaults<IGTStandardSystemEnvs>)aspect).SetToDefault();
	}
}
