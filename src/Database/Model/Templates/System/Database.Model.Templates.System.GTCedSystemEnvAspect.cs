/*
 * Holds one set of system-environment settings and, through PostSharp, adds them to whichever
 * class the aspect is applied to. IntroduceInterface adds IGTCedSystemEnvs to that class, and each
 * IntroduceMember property becomes a public member of it that reads and writes a private field of
 * this aspect. As an InstanceLevelAspect, each target object gets its own aspect instance, so
 * targets do not share values. A new instance starts with tri-state flags at Inherit, strings
 * empty and nullable numbers as declared, and SetToDefault swaps these for concrete values in one
 * call. The nested Serializer lets PostSharp store and rebuild the aspect: CreateInstance builds a
 * bare object, then DeserializeFields writes back every field that SerializeObject wrote.
 */
using System;
using System.Diagnostics;
using PostSharp.Aspects;
using PostSharp.Aspects.Advices;
using PostSharp.Aspects.Internals;
using PostSharp.Serialization;
using Shared.Enums.ELROTRA;
using App_CED.DApp.CoCreate.Enum;

namespace Database.Model.Templates.System
{
	/// <summary>
	/// The interface is added to the target class, and calls made on the target through it are
	/// forwarded to this aspect's implementation; the other interfaces listed are implemented by
	/// the aspect itself.
	/// </summary>
	[IntroduceInterface(typeof(IGTCedSystemEnvs))]
	[PostSharp.Serialization.Serializer(typeof(GTCedSystemEnvAspect.Serializer))]
	public class GTCedSystemEnvAspect : InstanceLevelAspect, IGTCedSystemEnvs, IGTHasStandardSystemEnvs, IGTSystemEnvs, IGTHasDefaults<IGTCedSystemEnvs>, IGTHasIdentifier
	{
		/// <summary>
		/// Every backing field is hidden from the debugger's variable view, so while debugging only
		/// the matching public property shows each value. Most flag fields start at GTYesNo.Inherit
		/// rather than Yes or No, which leaves the choice open until SetToDefault or a caller sets
		/// it.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private GTYesNo allowInteraction = GTYesNo.Inherit;

		/// <summary>
		/// Starts as null, while maxLicBorrowDuration below starts at 0, so a fresh instance
		/// distinguishes "unset" for the default duration from an explicit zero for the maximum.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int? defaultLicBorrowDuration;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private GTYesNo delDefaultSettings = GTYesNo.Inherit;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string delFiles = string.Empty;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private GTYesNo delPlotDefs = GTYesNo.Inherit;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private GTYesNo delSolidPowerDir = GTYesNo.Inherit;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private GTYesNo displayLangSel = GTYesNo.Inherit;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private GTYesNo filterLang = GTYesNo.Inherit;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private GTYesNo getUsedBy = GTYesNo.Inherit;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private GTYesNo hpglPlotten = GTYesNo.Inherit;

		/// <summary>
		/// Starts at 0 from the type default; SetToDefault moves it to -1.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private long id;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string installDir = string.Empty;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string javaHome = string.Empty;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string lang = string.Empty;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string licenseServer = string.Empty;

		/// <summary>
		/// The only nullable field with a non-null initial value: a fresh instance reads 0 here,
		/// and SetToDefault changes it to 14.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int? maxLicBorrowDuration = 0;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string plotFile = string.Empty;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private GTYesNo showLics = GTYesNo.Inherit;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string solidPowerParts = string.Empty;

		/// <summary>
		/// Stays null until a caller assigns it; neither construction nor SetToDefault fills it in,
		/// so readers of StandardSystemEnvs must handle null.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private IGTStandardSystemEnvs standardSystemEnvs = null;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private GTYesNo storeLayoutFile = GTYesNo.Inherit;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private GTYesNo syncBeforeProjectStart = GTYesNo.Inherit;

		/// <summary>
		/// Like id, starts at 0 and becomes -1 after SetToDefault.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private long systemEnvId;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string timeoutLicServer = string.Empty;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string tsProDir = string.Empty;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private GTCedPdm usePdm = GTCedPdm.Inherit;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string userDir = string.Empty;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private GTYesNo useTsPro = GTYesNo.Inherit;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string wgmHome = string.Empty;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string wmdtDir = string.Empty;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string wmdtDirCustom = string.Empty;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string wmdtProfile = string.Empty;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string workDir = string.Empty;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private GTYesNo writePlotDefs = GTYesNo.Inherit;

		/// <summary>
		/// Every introduced property follows this shape: a plain get and set on one backing field,
		/// with no checks, so any value, including null for strings, is stored as given.
		/// </summary>
		[IntroduceMember]
		public GTYesNo AllowInteraction
		{
			// The StepOut behaviour makes the debugger step out of these aspect accessors instead
			// of stepping into them.
			[DebuggerAspectMethod(DebuggerStepOverAspectBehavior.StepOut)]
			get
			{
				return allowInteraction;
			}
			[DebuggerAspectMethod(DebuggerStepOverAspectBehavior.StepOut)]
			set
			{
				allowInteraction = value;
			}
		}

		/// <summary>
		/// Null is a valid stored value here. Nothing limits the number to a range or checks it
		/// against MaxLicBorrowDuration.
		/// </summary>
		[IntroduceMember]
		public int? DefaultLicBorrowDuration
		{
			[DebuggerAspectMethod(DebuggerStepOverAspectBehavior.StepOut)]
			get
			{
				return defaultLicBorrowDuration;
			}
			[DebuggerAspectMethod(DebuggerStepOverAspectBehavior.StepOut)]
			set
			{
				defaultLicBorrowDuration = value;
			}
		}

		[IntroduceMember]
		public GTYesNo DelDefaultSettings
		{
			[DebuggerAspectMethod(DebuggerStepOverAspectBehavior.StepOut)]
			get
			{
				return delDefaultSettings;
			}
			[DebuggerAspectMethod(DebuggerStepOverAspectBehavior.StepOut)]
			set
			{
				delDefaultSettings = value;
			}
		}

		[IntroduceMember]
		public string DelFiles
		{
			[DebuggerAspectMethod(DebuggerStepOverAspectBehavior.StepOut)]
			get
			{
				return delFiles;
			}
			[DebuggerAspectMethod(DebuggerStepOverAspectBehavior.StepOut)]
			set
			{
				delFiles = value;
			}
		}

		[IntroduceMember]
		public GTYesNo DelPlotDefs
		{
			[DebuggerAspectMethod(DebuggerStepOverAspectBehavior.StepOut)]
			get
			{
				return delPlotDefs;
			}
			[DebuggerAspectMethod(DebuggerStepOverAspectBehavior.StepOut)]
			set
			{
				delPlotDefs = value;
			}
		}

		[IntroduceMember]
		public GTYesNo DelSolidPowerDir
		{
			[DebuggerAspectMethod(DebuggerStepOverAspectBehavior.StepOut)]
			get
			{
				return delSolidPowerDir;
			}
			[DebuggerAspectMethod(DebuggerStepOverAspectBehavior.StepOut)]
			set
			{
				delSolidPowerDir = value;
			}
		}

		/// <summary>
		/// Carries no IntroduceMember attribute, so it is not added to the target class as its own
		/// public member. It is reached through the aspect instance or an interface the aspect
		/// implements.
		/// </summary>
		public GTYesNo DisplayLangSel
		{
			[DebuggerAspectMethod(DebuggerStepOverAspectBehavior.StepOut)]
			get
			{
				return displayLangSel;
			}
			[DebuggerAspectMethod(DebuggerStepOverAspectBehavior.StepOut)]
			set
			{
				displayLangSel = value;
			}
		}

		/// <summary>
		/// Like DisplayLangSel, this property has no IntroduceMember attribute and is not added to
		/// the target class by that route.
		/// </summary>
		public GTYesNo FilterLang
		{
			[DebuggerAspectMethod(DebuggerStepOverAspectBehavior.StepOut)]
			get
			{
				return filterLang;
			}
			[DebuggerAspectMethod(DebuggerStepOverAspectBehavior.StepOut)]
			set
			{
				filterLang = value;
			}
		}

		[IntroduceMember]
		public GTYesNo GetUsedBy
		{
			[DebuggerAspectMethod(DebuggerStepOverAspectBehavior.StepOut)]
			get
			{
				return getUsedBy;
			}
			[DebuggerAspectMethod(DebuggerStepOverAspectBehavior.StepOut)]
			set
			{
				getUsedBy = value;
			}
		}

		[IntroduceMember]
		public GTYesNo HpglPlotten
		{
			[DebuggerAspectMethod(DebuggerStepOverAspectBehavior.StepOut)]
			get
			{
				return hpglPlotten;
			}
			[DebuggerAspectMethod(DebuggerStepOverAspectBehavior.StepOut)]
			set
			{
				hpglPlotten = value;
			}
		}

		/// <summary>
		/// The other introduced members use the default override action. With OverrideOrIgnore, a
		/// target that already has an Id member does not stop the aspect from being applied;
		/// PostSharp overrides that member or leaves it as it is.
		/// </summary>
		[IntroduceMember(OverrideAction = MemberOverrideAction.OverrideOrIgnore)]
		public long Id
		{
			[DebuggerAspectMethod(DebuggerStepOverAspectBehavior.StepOut)]
			get
			{
				return id;
			}
			[DebuggerAspectMethod(DebuggerStepOverAspectBehavior.StepOut)]
			set
			{
				id = value;
			}
		}

		[IntroduceMember]
		public string InstallDir
		{
			[DebuggerAspectMethod(DebuggerStepOverAspectBehavior.StepOut)]
			get
			{
				return installDir;
			}
			[DebuggerAspectMethod(DebuggerStepOverAspectBehavior.StepOut)]
			set
			{
				installDir = value;
			}
		}

		[IntroduceMember]
		public string JavaHome
		{
			[DebuggerAspectMethod(DebuggerStepOverAspectBehavior.StepOut)]
			get
			{
				return javaHome;
			}
			[DebuggerAspectMethod(DebuggerStepOverAspectBehavior.StepOut)]
			set
			{
				javaHome = value;
			}
		}

		[IntroduceMember]
		public string Lang
		{
			[DebuggerAspectMethod(DebuggerStepOverAspectBehavior.StepOut)]
			get
			{
				return lang;
			}
			[DebuggerAspectMethod(DebuggerStepOverAspectBehavior.StepOut)]
			set
			{
				lang = value;
			}
		}

		[IntroduceMember]
		public string LicenseServer
		{
			[DebuggerAspectMethod(DebuggerStepOverAspectBehavior.StepOut)]
			get
			{
				return licenseServer;
			}
			[DebuggerAspectMethod(DebuggerStepOverAspectBehavior.StepOut)]
			set
			{
				licenseServer = value;
			}
		}

		[IntroduceMember]
		public int? MaxLicBorrowDuration
		{
			[DebuggerAspectMethod(DebuggerStepOverAspectBehavior.StepOut)]
			get
			{
				return maxLicBorrowDuration;
			}
			[DebuggerAspectMethod(DebuggerStepOverAspectBehavior.StepOut)]
			set
			{
				maxLicBorrowDuration = value;
			}
		}

		[IntroduceMember]
		public string PlotFile
		{
			[DebuggerAspectMethod(DebuggerStepOverAspectBehavior.StepOut)]
			get
			{
				return plotFile;
			}
			[DebuggerAspectMethod(DebuggerStepOverAspectBehavior.StepOut)]
			set
			{
				plotFile = value;
			}
		}

		[IntroduceMember]
		public GTYesNo ShowLics
		{
			[DebuggerAspectMethod(DebuggerStepOverAspectBehavior.StepOut)]
			get
			{
				return showLics;
			}
			[DebuggerAspectMethod(DebuggerStepOverAspectBehavior.StepOut)]
			set
			{
				showLics = value;
			}
		}

		[IntroduceMember]
		public string SolidPowerParts
		{
			[DebuggerAspectMethod(DebuggerStepOverAspectBehavior.StepOut)]
			get
			{
				return solidPowerParts;
			}
			[DebuggerAspectMethod(DebuggerStepOverAspectBehavior.StepOut)]
			set
			{
				solidPowerParts = value;
			}
		}

		/// <summary>
		/// A reference to another settings object. The aspect stores it as given and never copies
		/// it.
		/// </summary>
		[IntroduceMember]
		public IGTStandardSystemEnvs StandardSystemEnvs
		{
			[DebuggerAspectMethod(DebuggerStepOverAspectBehavior.StepOut)]
			get
			{
				return standardSystemEnvs;
			}
			[DebuggerAspectMethod(DebuggerStepOverAspectBehavior.StepOut)]
			set
			{
				standardSystemEnvs = value;
			}
		}

		[IntroduceMember]
		public GTYesNo StoreLayoutFile
		{
			[DebuggerAspectMethod(DebuggerStepOverAspectBehavior.StepOut)]
			get
			{
				return storeLayoutFile;
			}
			[DebuggerAspectMethod(DebuggerStepOverAspectBehavior.StepOut)]
			set
			{
				storeLayoutFile = value;
			}
		}

		[IntroduceMember]
		public GTYesNo SyncBeforeProjectStart
		{
			[DebuggerAspectMethod(DebuggerStepOverAspectBehavior.StepOut)]
			get
			{
				return syncBeforeProjectStart;
			}
			[DebuggerAspectMethod(DebuggerStepOverAspectBehavior.StepOut)]
			set
			{
				syncBeforeProjectStart = value;
			}
		}

		[IntroduceMember]
		public long SystemEnvId
		{
			[DebuggerAspectMethod(DebuggerStepOverAspectBehavior.StepOut)]
			get
			{
				return systemEnvId;
			}
			[DebuggerAspectMethod(DebuggerStepOverAspectBehavior.StepOut)]
			set
			{
				systemEnvId = value;
			}
		}

		[IntroduceMember]
		public string TimeoutLicServer
		{
			[DebuggerAspectMethod(DebuggerStepOverAspectBehavior.StepOut)]
			get
			{
				return timeoutLicServer;
			}
			[DebuggerAspectMethod(DebuggerStepOverAspectBehavior.StepOut)]
			set
			{
				timeoutLicServer = value;
			}
		}

		[IntroduceMember]
		public string TsProDir
		{
			[DebuggerAspectMethod(DebuggerStepOverAspectBehavior.StepOut)]
			get
			{
				return tsProDir;
			}
			[DebuggerAspectMethod(DebuggerStepOverAspectBehavior.StepOut)]
			set
			{
				tsProDir = value;
			}
		}

		[IntroduceMember]
		public GTCedPdm UsePdm
		{
			[DebuggerAspectMethod(DebuggerStepOverAspectBehavior.StepOut)]
			get
			{
				return usePdm;
			}
			[DebuggerAspectMethod(DebuggerStepOverAspectBehavior.StepOut)]
			set
			{
				usePdm = value;
			}
		}

		[IntroduceMember]
		public string UserDir
		{
			[DebuggerAspectMethod(DebuggerStepOverAspectBehavior.StepOut)]
			get
			{
				return userDir;
			}
			[DebuggerAspectMethod(DebuggerStepOverAspectBehavior.StepOut)]
			set
			{
				userDir = value;
			}
		}

		[IntroduceMember]
		public GTYesNo UseTsPro
		{
			[DebuggerAspectMethod(DebuggerStepOverAspectBehavior.StepOut)]
			get
			{
				return useTsPro;
			}
			[DebuggerAspectMethod(DebuggerStepOverAspectBehavior.StepOut)]
			set
			{
				useTsPro = value;
			}
		}

		[IntroduceMember]
		public string WgmHome
		{
			[DebuggerAspectMethod(DebuggerStepOverAspectBehavior.StepOut)]
			get
			{
				return wgmHome;
			}
			[DebuggerAspectMethod(DebuggerStepOverAspectBehavior.StepOut)]
			set
			{
				wgmHome = value;
			}
		}

		[IntroduceMember]
		public string WmdtDir
		{
			[DebuggerAspectMethod(DebuggerStepOverAspectBehavior.StepOut)]
			get
			{
				return wmdtDir;
			}
			[DebuggerAspectMethod(DebuggerStepOverAspectBehavior.StepOut)]
			set
			{
				wmdtDir = value;
			}
		}

		[IntroduceMember]
		public string WmdtDirCustom
		{
			[DebuggerAspectMethod(DebuggerStepOverAspectBehavior.StepOut)]
			get
			{
				return wmdtDirCustom;
			}
			[DebuggerAspectMethod(DebuggerStepOverAspectBehavior.StepOut)]
			set
			{
				wmdtDirCustom = value;
			}
		}

		[IntroduceMember]
		public string WmdtProfile
		{
			[DebuggerAspectMethod(DebuggerStepOverAspectBehavior.StepOut)]
			get
			{
				return wmdtProfile;
			}
			[DebuggerAspectMethod(DebuggerStepOverAspectBehavior.StepOut)]
			set
			{
				wmdtProfile = value;
			}
		}

		[IntroduceMember]
		public string WorkDir
		{
			[DebuggerAspectMethod(DebuggerStepOverAspectBehavior.StepOut)]
			get
			{
				return workDir;
			}
			[DebuggerAspectMethod(DebuggerStepOverAspectBehavior.StepOut)]
			set
			{
				workDir = value;
			}
		}

		[IntroduceMember]
		public GTYesNo WritePlotDefs
		{
			[DebuggerAspectMethod(DebuggerStepOverAspectBehavior.StepOut)]
			get
			{
				return writePlotDefs;
			}
			[DebuggerAspectMethod(DebuggerStepOverAspectBehavior.StepOut)]
			set
			{
				writePlotDefs = value;
			}
		}

		/// <summary>
		/// Leaves every field at its declared initial value. Call SetToDefault afterwards to get
		/// the concrete defaults.
		/// </summary>
		public GTCedSystemEnvAspect()
		{
		}

		/// <summary>
		/// Used only by Serializer.CreateInstance. It does not chain to another constructor, so the
		/// field initializers still run, and DeserializeFields then overwrites each field the
		/// serializer wrote.
		/// </summary>
		protected GTCedSystemEnvAspect(PortableFormatterConstructorContext context)
		{
		}

		/// <summary>
		/// Writes through the public setters, so each value lands in the matching backing field. It
		/// returns this so a caller can chain the call or use the result as IGTCedSystemEnvs. Every
		/// field is assigned, so the result does not depend on what was there before.
		/// </summary>
		[DebuggerAspectMethod(DebuggerStepOverAspectBehavior.StepOut)]
		public IGTCedSystemEnvs SetToDefault()
		{
			// Resolves the Inherit start value into a concrete Yes. For example, a fresh instance
			// reads AllowInteraction as Inherit, and after this call it reads Yes.
			AllowInteraction = GTYesNo.Yes;
			// A fresh instance reads null here; after this line it reads 4.
			DefaultLicBorrowDuration = 4;
			DelDefaultSettings = GTYesNo.No;
			DelFiles = string.Empty;
			DelPlotDefs = GTYesNo.Yes;
			DelSolidPowerDir = GTYesNo.Yes;
			DisplayLangSel = GTYesNo.No;
			FilterLang = GTYesNo.Yes;
			GetUsedBy = GTYesNo.No;
			HpglPlotten = GTYesNo.Yes;
			// Both Id and SystemEnvId are set to -1L, not left at the 0 they hold after
			// construction.
			Id = -1L;
			InstallDir = string.Empty;
			JavaHome = string.Empty;
			Lang = string.Empty;
			LicenseServer = string.Empty;
			// Replaces the initial 0 with 14, so after the call the two durations read 4 and 14.
			MaxLicBorrowDuration = 14;
			PlotFile = string.Empty;
			ShowLics = GTYesNo.Yes;
			SolidPowerParts = string.Empty;
			// Explicitly clears any reference a caller had set, so defaults never carry over a
			// previous StandardSystemEnvs.
			StandardSystemEnvs = null;
			StoreLayoutFile = GTYesNo.Yes;
			SyncBeforeProjectStart = GTYesNo.No;
			SystemEnvId = -1L;
			TimeoutLicServer = string.Empty;
			TsProDir = string.Empty;
			// UsePdm is the only setting of type GTCedPdm; it goes from its initial Inherit to No.
			UsePdm = GTCedPdm.No;
			UserDir = string.Empty;
			UseTsPro = GTYesNo.No;
			WgmHome = string.Empty;
			WmdtDir = string.Empty;
			WmdtDirCustom = string.Empty;
			WmdtProfile = string.Empty;
			WorkDir = string.Empty;
			WritePlotDefs = GTYesNo.Yes;
			// Returns the same instance, not a copy, so changes made through the result also
			// change this aspect.
			return this;
		}

		/// <summary>
		/// A custom PostSharp serializer for this aspect. It uses no constructor arguments: every
		/// field travels as a named initialization value, which CreateInstance and
		/// DeserializeFields read back in that order.
		/// </summary>
		public class Serializer : ReferenceTypeSerializer
		{
			/// <summary>
			/// The scope under which every key is written and read. Serializing and deserializing
			/// must use the same scope string, or stored values are not found.
			/// </summary>
			private const string DeclaringTypeName = "Database.Model.Templates.System.GTCedSystemEnvAspect";

			public Serializer()
			{
			}

			/// <summary>
			/// Writes all of the aspect's fields under fixed keys and leaves constructorArguments
			/// empty, which is why CreateInstance can ignore them. A field added to the class must
			/// also be added here and in DeserializeFields, or its value is lost on a round trip.
			/// </summary>
			public override void SerializeObject(object obj, IArgumentsWriter constructorArguments, IArgumentsWriter initializationArguments)
			{
				GTCedSystemEnvAspect aspect = (GTCedSystemEnvAspect)obj;
				// The keys use the form <PropertyName>k__BackingField, not the private field
				// names. Renaming a key on one side only, or changing it while stored data still
				// uses the old one, breaks reading.
				IArgumentsWriter writer = initializationArguments;
				// Enums, nullable ints and strings are written as they are. A null string or a
				// null int? is written as null.
				writer.SetValue("<AllowInteraction>k__BackingField", aspect.allowInteraction, DeclaringTypeName);
				writer.SetValue("<DefaultLicBorrowDuration>k__BackingField", aspect.defaultLicBorrowDuration, DeclaringTypeName);
				writer.SetValue("<DelDefaultSettings>k__BackingField", aspect.delDefaultSettings, DeclaringTypeName);
				writer.SetValue("<DelFiles>k__BackingField", aspect.delFiles, DeclaringTypeName);
				writer.SetValue("<DelPlotDefs>k__BackingField", aspect.delPlotDefs, DeclaringTypeName);
				writer.SetValue("<DelSolidPowerDir>k__BackingField", aspect.delSolidPowerDir, DeclaringTypeName);
				writer.SetValue("<DisplayLangSel>k__BackingField", aspect.displayLangSel, DeclaringTypeName);
				writer.SetValue("<FilterLang>k__BackingField", aspect.filterLang, DeclaringTypeName);
				writer.SetValue("<GetUsedBy>k__BackingField", aspect.getUsedBy, DeclaringTypeName);
				writer.SetValue("<HpglPlotten>k__BackingField", aspect.hpglPlotten, DeclaringTypeName);
				// Id and SystemEnvId are written as long, and DeserializeFields reads them back
				// with the same type.
				writer.SetValue("<Id>k__BackingField", aspect.id, DeclaringTypeName);
				writer.SetValue("<InstallDir>k__BackingField", aspect.installDir, DeclaringTypeName);
				writer.SetValue("<JavaHome>k__BackingField", aspect.javaHome, DeclaringTypeName);
				writer.SetValue("<Lang>k__BackingField", aspect.lang, DeclaringTypeName);
				writer.SetValue("<LicenseServer>k__BackingField", aspect.licenseServer, DeclaringTypeName);
				writer.SetValue("<MaxLicBorrowDuration>k__BackingField", aspect.maxLicBorrowDuration, DeclaringTypeName);
				writer.SetValue("<PlotFile>k__BackingField", aspect.plotFile, DeclaringTypeName);
				writer.SetValue("<ShowLics>k__BackingField", aspect.showLics, DeclaringTypeName);
				writer.SetValue("<SolidPowerParts>k__BackingField", aspect.solidPowerParts, DeclaringTypeName);
				// Written as an object reference. Whatever it points to is serialized by that
				// object's own serializer, and null is written when the reference is not set.
				writer.SetValue("<StandardSystemEnvs>k__BackingField", aspect.standardSystemEnvs, DeclaringTypeName);
				writer.SetValue("<StoreLayoutFile>k__BackingField", aspect.storeLayoutFile, DeclaringTypeName);
				writer.SetValue("<SyncBeforeProjectStart>k__BackingField", aspect.syncBeforeProjectStart, DeclaringTypeName);
				writer.SetValue("<SystemEnvId>k__BackingField", aspect.systemEnvId, DeclaringTypeName);
				writer.SetValue("<TimeoutLicServer>k__BackingField", aspect.timeoutLicServer, DeclaringTypeName);
				writer.SetValue("<TsProDir>k__BackingField", aspect.tsProDir, DeclaringTypeName);
				writer.SetValue("<UsePdm>k__BackingField", aspect.usePdm, DeclaringTypeName);
				writer.SetValue("<UserDir>k__BackingField", aspect.userDir, DeclaringTypeName);
				writer.SetValue("<UseTsPro>k__BackingField", aspect.useTsPro, DeclaringTypeName);
				writer.SetValue("<WgmHome>k__BackingField", aspect.wgmHome, DeclaringTypeName);
				writer.SetValue("<WmdtDir>k__BackingField", aspect.wmdtDir, DeclaringTypeName);
				writer.SetValue("<WmdtDirCustom>k__BackingField", aspect.wmdtDirCustom, DeclaringTypeName);
				writer.SetValue("<WmdtProfile>k__BackingField", aspect.wmdtProfile, DeclaringTypeName);
				writer.SetValue("<WorkDir>k__BackingField", aspect.workDir, DeclaringTypeName);
				writer.SetValue("<WritePlotDefs>k__BackingField", aspect.writePlotDefs, DeclaringTypeName);
			}

			/// <summary>
			/// Overwrites each field of an instance that CreateInstance has just built. Each read
			/// must use the same key and type that SerializeObject wrote, for example
			/// GetValue&lt;int?&gt; for the two duration fields.
			/// </summary>
			public override void DeserializeFields(object obj, IArgumentsReader initializationArguments)
			{
				// The cast throws InvalidCastException if the formatter hands over an object of
				// another type.
				GTCedSystemEnvAspect aspect = (GTCedSystemEnvAspect)obj;
				IArgumentsReader reader = initializationArguments;
				// Read order does not matter because each value is looked up by key, but every key
				// read here must have been written by SerializeObject.
				aspect.allowInteraction = reader.GetValue<GTYesNo>("<AllowInteraction>k__BackingField", DeclaringTypeName);
				aspect.defaultLicBorrowDuration = reader.GetValue<int?>("<DefaultLicBorrowDuration>k__BackingField", DeclaringTypeName);
				aspect.delDefaultSettings = reader.GetValue<GTYesNo>("<DelDefaultSettings>k__BackingField", DeclaringTypeName);
				aspect.delFiles = reader.GetValue<string>("<DelFiles>k__BackingField", DeclaringTypeName);
				aspect.delPlotDefs = reader.GetValue<GTYesNo>("<DelPlotDefs>k__BackingField", DeclaringTypeName);
				aspect.delSolidPowerDir = reader.GetValue<GTYesNo>("<DelSolidPowerDir>k__BackingField", DeclaringTypeName);
				aspect.displayLangSel = reader.GetValue<GTYesNo>("<DisplayLangSel>k__BackingField", DeclaringTypeName);
				aspect.filterLang = reader.GetValue<GTYesNo>("<FilterLang>k__BackingField", DeclaringTypeName);
				aspect.getUsedBy = reader.GetValue<GTYesNo>("<GetUsedBy>k__BackingField", DeclaringTypeName);
				aspect.hpglPlotten = reader.GetValue<GTYesNo>("<HpglPlotten>k__BackingField", DeclaringTypeName);
				aspect.id = reader.GetValue<long>("<Id>k__BackingField", DeclaringTypeName);
				aspect.installDir = reader.GetValue<string>("<InstallDir>k__BackingField", DeclaringTypeName);
				aspect.javaHome = reader.GetValue<string>("<JavaHome>k__BackingField", DeclaringTypeName);
				aspect.lang = reader.GetValue<string>("<Lang>k__BackingField", DeclaringTypeName);
				aspect.licenseServer = reader.GetValue<string>("<LicenseServer>k__BackingField", DeclaringTypeName);
				aspect.maxLicBorrowDuration = reader.GetValue<int?>("<MaxLicBorrowDuration>k__BackingField", DeclaringTypeName);
				aspect.plotFile = reader.GetValue<string>("<PlotFile>k__BackingField", DeclaringTypeName);
				aspect.showLics = reader.GetValue<GTYesNo>("<ShowLics>k__BackingField", DeclaringTypeName);
				aspect.solidPowerParts = reader.GetValue<string>("<SolidPowerParts>k__BackingField", DeclaringTypeName);
				// Restores the reference as the formatter rebuilt it, so it may be null if null
				// was stored.
				aspect.standardSystemEnvs = reader.GetValue<IGTStandardSystemEnvs>("<StandardSystemEnvs>k__BackingField", DeclaringTypeName);
				aspect.storeLayoutFile = reader.GetValue<GTYesNo>("<StoreLayoutFile>k__BackingField", DeclaringTypeName);
				aspect.syncBeforeProjectStart = reader.GetValue<GTYesNo>("<SyncBeforeProjectStart>k__BackingField", DeclaringTypeName);
				aspect.systemEnvId = reader.GetValue<long>("<SystemEnvId>k__BackingField", DeclaringTypeName);
				aspect.timeoutLicServer = reader.GetValue<string>("<TimeoutLicServer>k__BackingField", DeclaringTypeName);
				aspect.tsProDir = reader.GetValue<string>("<TsProDir>k__BackingField", DeclaringTypeName);
				aspect.usePdm = reader.GetValue<GTCedPdm>("<UsePdm>k__BackingField", DeclaringTypeName);
				aspect.userDir = reader.GetValue<string>("<UserDir>k__BackingField", DeclaringTypeName);
				aspect.useTsPro = reader.GetValue<GTYesNo>("<UseTsPro>k__BackingField", DeclaringTypeName);
				aspect.wgmHome = reader.GetValue<string>("<WgmHome>k__BackingField", DeclaringTypeName);
				aspect.wmdtDir = reader.GetValue<string>("<WmdtDir>k__BackingField", DeclaringTypeName);
				aspect.wmdtDirCustom = reader.GetValue<string>("<WmdtDirCustom>k__BackingField", DeclaringTypeName);
				aspect.wmdtProfile = reader.GetValue<string>("<WmdtProfile>k__BackingField", DeclaringTypeName);
				aspect.workDir = reader.GetValue<string>("<WorkDir>k__BackingField", DeclaringTypeName);
				aspect.writePlotDefs = reader.GetValue<GTYesNo>("<WritePlotDefs>k__BackingField", DeclaringTypeName);
			}

			/// <summary>
			/// Ignores both the requested type and the constructor arguments. SerializeObject
			/// writes none, and the result is always a GTCedSystemEnvAspect.
			/// </summary>
			public override object CreateInstance(Type type, IArgumentsReader constructorArguments)
			{
				// The cast of null only selects the protected overload over the public
				// parameterless constructor. The object it returns still holds its initial field
				// values until DeserializeFields runs.
				return new GTCedSystemEnvAspect((PortableFormatterConstructorContext)null);
			}
		}
	}
}
