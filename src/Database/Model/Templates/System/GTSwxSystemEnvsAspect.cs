/*
 * A PostSharp instance-level aspect that adds a block of SolidWorks system-environment settings to
 * any class it is applied to. It makes that class implement IGTSwxSystemEnvs and introduces every
 * property below onto it. A fresh instance holds neutral values such as Inherit, None, empty
 * strings and zero ids. SetToDefault overwrites them with concrete values and returns the same
 * instance. The nested Serializer writes each property under a named key, then rebuilds the aspect
 * by creating an empty instance and reading those keys back into it.
 */
using System;
using App_SolidWorks.DApp.SolidWorks.Enums;
using PostSharp.Aspects;
using PostSharp.Aspects.Advices;
using PostSharp.Serialization;
using Shared.Enums.ELROTRA;

#pragma warning disable CS0067
namespace Database.Model.Templates.System;

/// <summary>
/// The target class gains IGTSwxSystemEnvs, and the interface members are supplied by this aspect's
/// introduced properties; the Serializer attribute tells PostSharp to use the nested class to store
/// the aspect's state.
/// </summary>
[IntroduceInterface(typeof(IGTSwxSystemEnvs))]
[Serializer(typeof(GTSwxSystemEnvsAspect.Serializer))]
public class GTSwxSystemEnvsAspect : InstanceLevelAspect, IGTSwxSystemEnvs
{
    #region Constructors


    public GTSwxSystemEnvsAspect()
    {

    }

    /// <summary>
    /// Called only from Serializer.CreateInstance with a null context, and the context is ignored.
    /// Property initializers still run here, but DeserializeFields then overwrites every property.
    /// </summary>
    protected GTSwxSystemEnvsAspect(PortableFormatterConstructorContext context)
    {
    }
    #endregion
	#region Properties

		[IntroduceMember]
		public GTYesNo CopySldReg { get; set; } = GTYesNo.Inherit;

		[IntroduceMember] public string Data { get; set; } = String.Empty;

		[IntroduceMember] public string DefaultLicBorrowDuration { get; set; } = String.Empty;

		[IntroduceMember]
		public GTYesNo DelConfigCurrentUser { get; set; } = GTYesNo.Inherit;

		[IntroduceMember]
		public GTYesNo EnableStopBatches { get; set; } = GTYesNo.Inherit;

		[IntroduceMember]
		public GTYesNo FilterLang { get; set; } = GTYesNo.Inherit;

		[IntroduceMember]
		public GTYesNo GetUsedBy { get; set; } = GTYesNo.Inherit;

		/// <summary>
		/// With OverrideOrIgnore, introducing Id does not fail when the target already has an Id
		/// member. StandardSystemEnvs below uses the same setting.
		/// </summary>
		[IntroduceMember(OverrideAction = MemberOverrideAction.OverrideOrIgnore)] 
		public long Id { get; set; }

		[IntroduceMember] public string InstallDir { get; set; } = String.Empty;

		[IntroduceMember]
		public GTSolidWorksLang Lang { get; set; } = GTSolidWorksLang.None;

		/// <summary>
		/// This is the only nullable property with a non-null initializer. SetToDefault assigns the
		/// same 14, so a reset leaves it unchanged.
		/// </summary>
		[IntroduceMember] public int? MaxLicBorrowDuration { get; set; } = 14;

		[IntroduceMember]
		public GTYesNo ShowLics { get; set; } = GTYesNo.Inherit;

		[IntroduceMember(OverrideAction = MemberOverrideAction.OverrideOrIgnore)]
		public IGTStandardSystemEnvs? StandardSystemEnvs { get; set; }

		[IntroduceMember] public string StartupFolder { get; set; } = String.Empty;

		[IntroduceMember]
		public GTYesNo SyncBeforeProjectStart { get; set; } = GTYesNo.Inherit;

		[IntroduceMember]
		public long SystemEnvId { get; set; }

		[IntroduceMember] public int? TimeoutFlexNetServer { get; set; }

		[IntroduceMember] public string UserConfigDir { get; set; } = String.Empty;

		[IntroduceMember] public string UserConfigSldreg { get; set; } = String.Empty;
		#endregion
		#region Methods

    /// <summary>
    /// Compared with a fresh instance, the reset makes these changes: every GTYesNo flag goes from
    /// Inherit to an explicit Yes or No; Lang goes from None to System; Id and SystemEnvId go from
    /// 0 to -1; TimeoutFlexNetServer goes from null to 0; and the two user-config strings receive
    /// values. It returns this, so new GTSwxSystemEnvsAspect().SetToDefault() yields a ready
    /// instance.
    /// </summary>
    public IGTSwxSystemEnvs SetToDefault()
    {
			this.CopySldReg = GTYesNo.Yes;
			this.Data = String.Empty;
			this.DefaultLicBorrowDuration = String.Empty;
			this.DelConfigCurrentUser = GTYesNo.Yes;
			this.EnableStopBatches = GTYesNo.No;
			this.FilterLang = GTYesNo.Yes;
			this.GetUsedBy = GTYesNo.No;
			this.Id = -1;
			this.InstallDir = String.Empty;
			this.Lang = GTSolidWorksLang.System;
			this.MaxLicBorrowDuration = 14;
			this.ShowLics = GTYesNo.Yes;
			this.StandardSystemEnvs = null;
			this.StartupFolder = String.Empty;
			this.SyncBeforeProjectStart = GTYesNo.No;
			this.SystemEnvId = -1;
			this.TimeoutFlexNetServer = 0;
			// The path is stored literally, with its %-delimited tokens unexpanded and its
			// backslashes escaped. Nothing in this class resolves the tokens.
			this.UserConfigDir = "%GARDENOR_ROOT_DIR%\\userdata\\%username%";
			this.UserConfigSldreg = "config_user.sldreg";
			return this;
			
    }
		#endregion

	public class Serializer : ReferenceTypeSerializer
	{
		/// <summary>
		/// Every key is written and read under this one scope. The key strings are literals, so the
		/// writer and reader must keep them identical. A key present in only one of the two methods
		/// leaves that property unset, or its value unread, after a round trip.
		/// </summary>
		private const string Scope = "Database.Model.Templates.System.GTSwxSystemEnvsAspect";

		/// <inheritdoc />
		public Serializer() : base() {}

		/// <inheritdoc />
		public override void SerializeObject(Object obj, IArgumentsWriter constructorArguments, IArgumentsWriter initializationArguments)
		{
			// All values go into initializationArguments and none into constructorArguments. That
			// is why CreateInstance can build the object without reading any data.
			GTSwxSystemEnvsAspect inst = (GTSwxSystemEnvsAspect) obj;
			initializationArguments.SetValue("<CopySldReg>k__BackingField", inst.CopySldReg, Scope);
			initializationArguments.SetValue("<Data>k__BackingField", inst.Data, Scope);
			initializationArguments.SetValue("<DefaultLicBorrowDuration>k__BackingField", inst.DefaultLicBorrowDuration, Scope);
			initializationArguments.SetValue("<DelConfigCurrentUser>k__BackingField", inst.DelConfigCurrentUser, Scope);
			initializationArguments.SetValue("<EnableStopBatches>k__BackingField", inst.EnableStopBatches, Scope);
			initializationArguments.SetValue("<FilterLang>k__BackingField", inst.FilterLang, Scope);
			initializationArguments.SetValue("<GetUsedBy>k__BackingField", inst.GetUsedBy, Scope);
			initializationArguments.SetValue("<Id>k__BackingField", inst.Id, Scope);
			initializationArguments.SetValue("<InstallDir>k__BackingField", inst.InstallDir, Scope);
			initializationArguments.SetValue("<Lang>k__BackingField", inst.Lang, Scope);
			initializationArguments.SetValue("<MaxLicBorrowDuration>k__BackingField", inst.MaxLicBorrowDuration, Scope);
			initializationArguments.SetValue("<ShowLics>k__BackingField", inst.ShowLics, Scope);
			// StandardSystemEnvs is handed over as an object reference and may be null, just as
			// SetToDefault leaves it.
			initializationArguments.SetValue("<StandardSystemEnvs>k__BackingField", inst.StandardSystemEnvs, Scope);
			initializationArguments.SetValue("<StartupFolder>k__BackingField", inst.StartupFolder, Scope);
			initializationArguments.SetValue("<SyncBeforeProjectStart>k__BackingField", inst.SyncBeforeProjectStart, Scope);
			initializationArguments.SetValue("<SystemEnvId>k__BackingField", inst.SystemEnvId, Scope);
			initializationArguments.SetValue("<TimeoutFlexNetServer>k__BackingField", inst.TimeoutFlexNetServer, Scope);
			initializationArguments.SetValue("<UserConfigDir>k__BackingField", inst.UserConfigDir, Scope);
			initializationArguments.SetValue("<UserConfigSldreg>k__BackingField", inst.UserConfigSldreg, Scope);
		}

		/// <inheritdoc />
		public override void DeserializeFields(Object obj, IArgumentsReader initializationArguments)
		{
			// Each value is read back by the same key and scope it was written with. Lookup is by
			// name, so the order of these lines does not affect the result.
			GTSwxSystemEnvsAspect inst = (GTSwxSystemEnvsAspect) obj;
			inst.CopySldReg = (GTYesNo) initializationArguments.GetValue<GTYesNo>("<CopySldReg>k__BackingField", Scope);
			inst.Data = (string) initializationArguments.GetValue<string>("<Data>k__BackingField", Scope);
			inst.DefaultLicBorrowDuration = (string) initializationArguments.GetValue<string>("<DefaultLicBorrowDuration>k__BackingField", Scope);
			inst.DelConfigCurrentUser = (GTYesNo) initializationArguments.GetValue<GTYesNo>("<DelConfigCurrentUser>k__BackingField", Scope);
			inst.EnableStopBatches = (GTYesNo) initializationArguments.GetValue<GTYesNo>("<EnableStopBatches>k__BackingField", Scope);
			inst.FilterLang = (GTYesNo) initializationArguments.GetValue<GTYesNo>("<FilterLang>k__BackingField", Scope);
			inst.GetUsedBy = (GTYesNo) initializationArguments.GetValue<GTYesNo>("<GetUsedBy>k__BackingField", Scope);
			inst.Id = (long) initializationArguments.GetValue<long>("<Id>k__BackingField", Scope);
			inst.InstallDir = (string) initializationArguments.GetValue<string>("<InstallDir>k__BackingField", Scope);
			inst.Lang = (GTSolidWorksLang) initializationArguments.GetValue<GTSolidWorksLang>("<Lang>k__BackingField", Scope);
			inst.MaxLicBorrowDuration = (int?) initializationArguments.GetValue<int?>("<MaxLicBorrowDuration>k__BackingField", Scope);
			inst.ShowLics = (GTYesNo) initializationArguments.GetValue<GTYesNo>("<ShowLics>k__BackingField", Scope);
			inst.StandardSystemEnvs = (IGTStandardSystemEnvs?) initializationArguments.GetValue<IGTStandardSystemEnvs?>("<StandardSystemEnvs>k__BackingField", Scope);
			inst.StartupFolder = (string) initializationArguments.GetValue<string>("<StartupFolder>k__BackingField", Scope);
			inst.SyncBeforeProjectStart = (GTYesNo) initializationArguments.GetValue<GTYesNo>("<SyncBeforeProjectStart>k__BackingField", Scope);
			inst.SystemEnvId = (long) initializationArguments.GetValue<long>("<SystemEnvId>k__BackingField", Scope);
			// TimeoutFlexNetServer and MaxLicBorrowDuration are read as int? so that a stored null
			// comes back as null rather than 0.
			inst.TimeoutFlexNetServer = (int?) initializationArguments.GetValue<int?>("<TimeoutFlexNetServer>k__BackingField", Scope);
			inst.UserConfigDir = (string) initializationArguments.GetValue<string>("<UserConfigDir>k__BackingField", Scope);
			inst.UserConfigSldreg = (string) initializationArguments.GetValue<string>("<UserConfigSldreg>k__BackingField", Scope);
		}

		/// <inheritdoc />
		public override object CreateInstance(Type type, IArgumentsReader constructorArguments)
		{
			// This returns an empty shell built with the protected constructor. PostSharp fills
			// its state afterwards through DeserializeFields.
			return new GTSwxSystemEnvsAspect((PortableFormatterConstructorContext)null);
		}
	}
}
