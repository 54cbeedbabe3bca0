/*
 * Exposes the service's server configuration as typed items. Each property fetches its item from
 * the base class by a fixed key. The parameterless constructor fills in defaults, and two
 * overrides convert between a server name and a file name of the form "gt_service_<name>.cfg".
 */
using System;
using System.Windows;

using CommunityToolkit.Mvvm.DependencyInjection;

using MahApps.Metro.IconPacks;

using PostSharp.Aspects;
using PostSharp.Patterns.Model;
using PostSharp.Patterns.Threading;

using NLog;
using GARDENOR.ViewModel;
using System.Diagnostics.Contracts;
using GARDENOR.Shared;
using System.ComponentModel.DataAnnotations;

namespace GARDENOR.Shared.ViewModel.Controls
{
	public abstract class GTAbstractServerConfigViewModel : GTBaseServerConfigViewModel
	{
		protected const string DebugKey = "debug";
		protected const string LicServerKey = "service.lic.server";
		protected const string RestBaseAddressKey = "service.rest.baseaddress";
		protected const string RestPortKey = "service.rest.port";
		protected const string ServiceTypeKey = "service.type";
		protected const string SyncIntervalKey = "service.sync.interval";
		protected const string SyncSourceKey = "service.sync.source";
		protected const string UpdateSourceKey = "service.update.source";

		public GTSyncServerConfigItem Debug => GetValue(DebugKey);
		public GTSyncServerConfigItem LicServer => GetValue(LicServerKey);
		public GTSyncServerConfigItem RestBaseAddress => GetValue(RestBaseAddressKey);
		public GTSyncServerConfigItem RestPort => GetValue(RestPortKey);
		public GTSyncServerConfigItem ServiceType => GetValue(ServiceTypeKey);
		public GTSyncServerConfigItem SyncInterval => GetValue(SyncIntervalKey);
		public GTSyncServerConfigItem SyncSource => GetValue(SyncSourceKey);
		public GTSyncServerConfigItem UpdateSource => GetValue(UpdateSourceKey);

		/// <summary>
		/// Sets defaults: sync interval "60", debug "0", REST port "8092" and an empty license
		/// server. The source paths and REST base address come from the main server when a
		/// GTSyncServerResourceViewModel is registered in Ioc.Default, and are empty otherwise. For
		/// example, a main server named "srv1" gives the sync source \\srv1\gtstarter\caddepot.
		/// </summary>
		protected GTAbstractServerConfigViewModel()
		{
			SyncInterval.ConfigValue = "60";
			Debug.ConfigValue = "0";
			RestPort.ConfigValue = "8092";
			LicServer.ConfigValue = string.Empty;

			var mainServer = Ioc.Default.GetService<GTSyncServerResourceViewModel>();
			SyncSource.ConfigValue = mainServer == null ? string.Empty : "\\\\" + mainServer.MainServer.TxtServername + "\\gtstarter\\caddepot";
			UpdateSource.ConfigValue = mainServer == null ? string.Empty : "\\\\" + mainServer.MainServer.TxtServername + "\\gtstarter\\installdepot\\gardenor-service-latest";
			RestBaseAddress.ConfigValue = mainServer == null ? string.Empty : mainServer.MainServer.RestBase;
		}

		protected GTAbstractServerConfigViewModel(string cfg, string mainServer) : base(cfg, mainServer)
		{

		}

		/// <summary>
		/// Removes every "gt_service_" and ".cfg" from the name, wherever it occurs, so
		/// "gt_service_alpha.cfg" becomes "alpha".
		/// </summary>
		protected override string GetServerName(string cfg)
		{
			return cfg.Replace("gt_service_", "").Replace(".cfg", "");
		}

		/// <summary>
		/// Reverses GetServerName: a ServerName of "alpha" gives "gt_service_alpha.cfg".
		/// </summary>
		protected override void SetConfigFileName()
		{
			ConfigFileName = "gt_service_" + ServerName + ".cfg";
		}
	}
}
