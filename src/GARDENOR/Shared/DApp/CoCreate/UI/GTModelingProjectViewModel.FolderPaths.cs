/*
 * Holds a set of settings for the project view model as plain auto-implemented properties: mostly
 * strings, one interface-typed value and a string collection. The accessors only store and return
 * values, with no checks, conversion or notification code of their own in this part of the class.
 */
using AutoMapper;
using CoCreate.AppHost;
using CoCreate.ConnectionManager;
using CoCreate.Orbix.Platform;
using Database.Model.Base;
using Database.Model.Db.GT;
using Database.Model.Templates.System;
using Database.Model.Types.System;
using Database.Util.Interfaces;
using Database.Util.Oracle;
using Database.Util.SqlServer;
using Database.Util.SQLite;
using Database.Util.System;
using GARDENOR.Clients.Base;
using GARDENOR.Shared.ViewModel;
using GARDENOR.Shared.ViewModel.Configurations;
using HtmlAgilityPack;
using PostSharp.Patterns.Model;
using PostSharp.Patterns.Threading;
using PostSharp.Patterns.Xaml;
using Shared.DApp.Generic;
using Shared.Brasazo.Tools.Interfaces;
using System.Collections.ObjectModel;
using System.IO.Compression;
using System.Windows;
using App_CED.DApp.CoCreate.Enum;
using App_CEDServices;
using CeDServices.Shared;
using DApp.CoCreate.Java;
using Database.Model.Types.System.CEd.IO.BOM;
using GARDENOR.Clients.Base.Config;
using GARDENOR.Shared.DApp.CoCreate.UI.ToolTips;
using GARDENOR.Shared.DApp.CoCreate.UI.Wrapper;
using GARDENOR.Shared.Util.WinAPICodePack;
using GARDENOR.Shared;
using GARDENOR.Shared.DApp.CoCreate.UI.Dialog.CadCam.MachineMillings.MachineMillingCopyFromProject;
using GARDENOR.Shared.Util.Converter;
using Properties = App_CED.Properties;
using Wpf.Clients.Client;
using Wpf.Clients.Client.CommandViewModels;
using Wpf.Clients.Client.CommandViewModels.BOM.Base;
using Wpf.Clients.Client.CommandViewModels.System;
using Wpf.Clients.Client.MessageViewModel;
using Wpf.Clients.Client.MessageViewModel.System;
using Wpf.Clients.Client.ViewModels;
using Wpf.Clients.Client.ViewModels.WebServices;
using GARDENOR.Shared.Tools.Interfaces;
using System.Windows.Shell;
using Microsoft.WindowsAPICodePack.Dialogs;
using System.Windows.Controls;

namespace GARDENOR.Shared.DApp.CoCreate.UI
{
	public partial class GTModelingProjectViewModel :
		GTAbstractProjectViewModel<GTCedProjectToolTipViewModel>,
		IGTIsSortable
	{
		#region Properties

		/// <summary>
		/// Stored exactly as given, with no path normalization or existence check in the accessor.
		/// </summary>
		public string CorpDir
		{
			get;
			set;
		}

		/// <summary>
		/// Has no initializer, so it stays null until a caller assigns it.
		/// </summary>
		public IGTCedSystemEnvs GlobalValues
		{
			get;
			set;
		}

		public string InstallDir
		{
			get;
			set;
		}

		/// <summary>
		/// Nothing here ties this value to SelectableLangs, so any string is accepted, including
		/// one not in that list.
		/// </summary>
		public string Lang
		{
			get;
			set;
		}

		public string LicenseServer
		{
			get;
			set;
		}

		public string ProjectDir
		{
			get;
			set;
		}

		public string ProjectName
		{
			get;
			set;
		}

		/// <summary>
		/// Starts as an empty collection rather than null. Assigning a new collection replaces the
		/// instance, so change events come only from whichever collection is current.
		/// </summary>
		public ObservableCollection<string> SelectableLangs { get; set; } = new();

		public string SiteDir
		{
			get;
			set;
		}

		public string SolidPowerParts
		{
			get;
			set;
		}

		/// <summary>
		/// Kept as text, and the accessor does no parsing to a number.
		/// </summary>
		public string TimeoutLicenseServer
		{
			get;
			set;
		}

		public string TsProDir
		{
			get;
			set;
		}

		public string UserDir
		{
			get;
			set;
		}

		public string WgmHome
		{
			get;
			set;
		}

		public string WmdtDir
		{
			get;
			set;
		}
		#endregion
	}
}
