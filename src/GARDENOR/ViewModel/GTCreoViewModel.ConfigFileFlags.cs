/*
 * Declares private state for a sealed partial view model: GTYesNo flags, string buffers, two
 * nullable counts, a config-file location and a licence-server DTO, plus three public
 * auto-properties. No logic runs in this file. The class-level NotifyPropertyChanged aspect from
 * PostSharp is what lets the plain auto-properties raise change notifications when set.
 */
using Api.Enums.ELROTRA;
using AutoMapper;
using Database.Model.Datamodel.Info;
using Database.Model.Templates.Project;
using Database.Model.Templates.System;
using GARDENOR.Shared.Commands;
using GARDENOR.Shared.DB.DTO;
using GARDENOR.Shared.ViewModel;
using GARDENOR.View.Object;
using MahApps.Metro.Behaviors;
using PostSharp.Patterns.Model;
using Shared.Database.Query.LQ.Data;
using Shared.Database.Query.LQ.File;
using Shared.DbConn;
using Shared.Enums.PT;
using Shared.Enums.ELROTRA;
using Shared.Enums.TRC;
using Shared.Language;
using Shared.Miscellaneous;
using Shared.Miscellaneous.Storage.CRstatus;
using Shared.PK.CreoApp;
using Shared.Platform;
using Shared.Platform.Creo.PackMode;
using Shared.Preferences;
using Shared.Support;
using Shared.Support.DataGrid;
using Shared.Support.File;
using Shared.Support.Value.Input;
using Shared.SYstem;
using Shared.SYstem.Process;
using Shared.ViewModel;
using System.Windows;			

namespace GARDENOR.ViewModel
{
	[NotifyPropertyChanged(ExcludeExplicitProperties = true)]
	public sealed partial class GTCreoViewModel : GTAbstractProjectViewModel<GTCreoToolTipViewModel>, IGTCreoSystemEnvs, IGTHasStandardSystemEnvs, IGTHasDefaults<IGTCreoSystemEnvs>, IGTHasIdentifier, IGTSystemEnvs
	{

		/// <summary>
		/// Nullable, so "no value" stays distinct from zero or any other count.
		/// </summary>
		private int? minLicCountValue;
		private string dataBuffer;
		private string altPathBuffer;
		private GTYesNo copyConfigSupFlag;
		private GTYesNo copyConfigUiFlag;
		private GTYesNo copyConfValFlag;
		/// <summary>
		/// Also nullable, so null means unset rather than a count of zero.
		/// </summary>
		private int? configuredThreadCount;
		private GTYesNo autoRegFlag;
		private GTYesNo autoRenFlag;
		private string browserUrlsBuffer;
		private GTYesNo calLicExtFlag;
		private GTYesNo compressWsFlag;
		/// <summary>
		/// Unlike the surrounding yes/no switches, this holds a GTConfigFileLocation value, not a
		/// GTYesNo.
		/// </summary>
		private GTConfigFileLocation configFileLocationValue;
		private GTYesNo configInHomeFlag;
		private GTYesNo copyConfigProFlag;
		private GTYesNo delConfigProInAltPathFlag;
		private GTYesNo delConfigProInHomeFlag;
		private GTYesNo delConfigProInStartFlag;
		private GTYesNo delConfigProInTextFlag;
		private GTYesNo delConfigSupInAltPathFlag;
		private string agentHomeBuffer;
		private GTYesNo altPathOptionFlag;
		private GTYesNo enableOptionEighteen;
		private GTYesNo enableOptionNineteen;
		/// <summary>
		/// This is separate storage from GlobalLicServer below, which is an auto-property with its
		/// own hidden field, so setting one does not change the other.
		/// </summary>
		private GTCreoLicServerDto creoLicServerDto;

		/// <summary>
		/// Public setters let any caller replace these values, and the class-level aspect reports
		/// each change to bound views.
		/// </summary>
		public string CreoAgentHome { get; set; }
		public string Data { get; set; }
		public GTCreoLicServerDto GlobalLicServer { get; set; }

	}
}
