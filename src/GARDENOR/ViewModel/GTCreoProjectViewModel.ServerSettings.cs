/*
 * Holds this project view model's server, license, Windchill, socket and webview settings as plain
 * read-write auto-properties that run no validation or notification themselves, so values are
 * stored and returned exactly as other code assigns them.
 */
using System.Collections.Generic;
using Api.Enums.ELROTRA;
using Database.Model.Templates.System;
using GARDENOR.Shared.DB.DTO;
using GARDENOR.Shared.ViewModel;
using Shared.DApp.Generic;
using Shared.Enums.ELROTRA;

namespace GARDENOR.ViewModel
{
	public partial class GTCreoProjectViewModel : GTAbstractProjectViewModel<GTCreoProjectToolTipViewModel>, IGTIsSortable
	{
		#region properties

		public GTCreoAppId GTCreoAppId { get; set; }
		public string LauncherRelativePath { get; set; }
		/// <summary>
		/// Has no initializer, so the list is null until assigned and callers must check before
		/// enumerating.
		/// </summary>
		public List<string> CreoLicPortList { get; set; }
		public string LicenseFile { get; set; }
		/// <summary>
		/// Nullable, so readers must handle null separately from zero, unlike the non-nullable
		/// timeouts and ports here, which default to 0.
		/// </summary>
		public int? MaxModelShowCount { get; set; }
		public string MissingFileUploadSentToMFT { get; set; }
		public string MissingFileUploadDisplayMessage { get; set; }
		public GTYesNo InterimDataStatusResolved { get; set; }
		public GTCreoLicServerDto GetcreoDto { get; set; }
		public IGTCreoSystemEnvs ProfileLocation { get; set; }
		public int CreoViewTimeOut { get; set; }
		public long ProfileMajorVersionId { get; set; }
		public GTCreoLangId GTCreoLangId { get; set; }
		public GTCreoLicServerDto WindchillFuncLicense { get; set; }
		public int? WindchillPdmLinkSessionTimeout { get; set; }
		public string WindchillServerDomainName { get; set; }
		public string WindchillMethodServerHostname { get; set; }
		/// <summary>
		/// The scheme, domain and subnet mask parts of the socket and webview URLs stay separate
		/// strings; nothing here combines them.
		/// </summary>
		public string SocketURLSchemeProtocol { get; set; }
		public string SocketURLDomainName { get; set; }
		public string SocketURLHostSubnetMask { get; set; }
		public string WebviewURLSchemaProtocol { get; set; }
		public string WebviewURLDomainName { get; set; }
		public string WebviewURLHostSubnetMask { get; set; }
		public GTProePathId ProPathId { get; set; }
		public int CreoViewPort { get; set; }
		public GTYesNo IgnoreErrorOnWindchildLogin { get; set; }
		public GTYesNo IgnoreErrorOnWindchildLogout { get; set; }
		public int WindChillLoginTimeOut { get; set; }
		#endregion
	}
}
