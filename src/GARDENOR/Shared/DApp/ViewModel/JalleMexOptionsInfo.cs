/*
 * Holds one entry of a configuration options list. An entry is either a project configuration
 * file, built from a customization context, or a choice key that gathers the files offering it.
 * The file constructor fills the display, license and selection fields from the context and sets
 * the starting enabled state. The choice constructor hands its first file to AddFile.
 * EnabledConfig and IsVisible store through SetProperty, pass whether the value changed to
 * CheckIsEnabled or CheckIsVisible, and then raise change notification again unconditionally.
 */
using GARDENOR.ViewModel;
using GARDENOR.Shared.DApp.Creo;
using GARDENOR.Shared.DApp.Creo.App;
using Shared.DApp.Generic;
using GARDENOR.Shared.DApp.ViewModel;
using PostSharp.Patterns.Model;
using Shared.Extensions;
using Shared.Sync;
using Shared.ViewModel;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Runtime.CompilerServices;
using System.Windows;
namespace GARDENOR.Shared.DApp.ViewModel
{
    [NotifyPropertyChanged(ExcludeExplicitProperties = true)]
    public sealed partial class JalleMexOptionsInfo : GTBindableBaseNoValidation
	{		
		/// <summary>
		/// Set true as the last step of both parameterized constructors, so it stays false only for
		/// entries made by the parameterless constructor.
		/// </summary>
		private readonly bool _init;
		/// <summary>
		/// Held weakly so the entry does not keep the project alive; parameterless entries hold a
		/// null target.
		/// </summary>
		readonly WeakReference<IGTGenericProject> _prj;
		private bool _enabledConfig;
		private bool _isVisible;

		/// <summary>
		/// An empty entry, of no project and no file.
		/// </summary>
		public JalleMexOptionsInfo()
		{
			_prj = new WeakReference<IGTGenericProject>(null);
			CproEntry = new List<GTPtcConfigOption>();
			DefaultValues = new List<string>();
			ErrorsKey = new List<string>();
			ErrorsValue = new List<string>();
			Files = new List<JalleMexOptionsInfo>();
			MapkeyCollision = new List<string>();
			TkNames = new ObservableCollection<GTAddOnViewModel>();
			ToolkitEntries = new ConcurrentBag<GTToolkitEntryViewModel>();
		}

		/// <summary>
		/// The entry of a configuration file of the project, as its gardenor_* lines describe it:
		/// a file that cannot be chosen is switched on, a selectable one as its default says.
		/// </summary>
		public JalleMexOptionsInfo(JalleMexOptionsCustomizationContext context, IGTGenericProject prj, GTFileInfo fileInfo,
			ObservableCollection<GTAddOnViewModel> addOnNames)
			: this()
		{
			_prj = new WeakReference<IGTGenericProject>(prj);
			FileInfo = fileInfo;
			FullName = fileInfo?.FullName;
			// Both names stay null when fileInfo is null.
			FileName = FullName == null ? null : System.IO.Path.GetFileName(FullName);
			// A null addOnNames keeps the empty collection made by the parameterless constructor.
			TkNames = addOnNames ?? TkNames;
			// A null context is replaced with a fresh one so the reads below need no null checks.
			context ??= new JalleMexOptionsCustomizationContext();
			DisplayName = context.DisplayName.IsEmpty() ? FileName : context.DisplayName;
			SelectionName = context.SelectionName;
			DefaultSelection = context.DefaultSelection;
			IsSelectable = context.IsSelectable;
			Description = context.Description.IsEmpty() ? FileName : context.Description;
			LicDisplayName = context.LicDisplayName;
			LicString = context.LicString;
			HasLicenses = context.HasLicenses;
			Position = context.Position;
			HasChooseKeys = context.HasChooseKeys;
			// Example: a non-selectable file starts enabled whatever DefaultSelection says, while
			// a selectable file with DefaultSelection false starts disabled. The field is written
			// directly, so neither notification nor CheckIsEnabled runs here.
			_enabledConfig = !IsSelectable || DefaultSelection;
			_isVisible = true;
			// Set after the enabled state is computed, so a disabled context keeps that starting
			// state, but later EnabledConfig writes are ignored.
			IsReadOnly = context.IsDisabled;
			_init = true;
		}

		/// <summary>
		/// The entry of a choice (gardenor_choose) that the file offers; more files may offer it.
		/// </summary>
		public JalleMexOptionsInfo(IGTGenericProject prj, string chooseKey, JalleMexOptionsInfo file, int position)
			: this()
		{
			_prj = new WeakReference<IGTGenericProject>(prj);
			ChooseKey = chooseKey;
			DisplayName = chooseKey;
			Position = position;
			// Choice entries are always selectable, yet start with EnabledConfig false because the
			// field is left at its default.
			IsSelectable = true;
			AddFile(file);
			_init = true;
		}
		public string ChooseKey
		{
			get;
			set;
		}
		public string[] Content
		{
			get;
			set;
		}
		public List<GTPtcConfigOption> CproEntry
		{
			get;
			set;
		}
		public string CreoLicDisplayName
		{
			get;
			set;
		}
		public int DefaultCount
		{
			get;
			set;
		}
		public string DefaultList
		{
			get;
			set;
		}
		public bool DefaultSelection
		{
			get;
			set;
		}
		public List<string> DefaultValues
		{
			get;
			set;
		}
		public int DefLayer
		{
			get;
			set;
		}
		public string Description
		{
			get;
			set;
		}
		public string DisplayName
		{
			get;
			set;
		}
		public bool EnabledConfig
		{
			get
			{
				return this._enabledConfig;
			}
			set
			{
				// While read-only, writes are dropped silently and no notification is raised.
				if (this.IsReadOnly)
				{
					return;
				}
				bool pissUpdated = base.SetProperty<bool>(ref this._enabledConfig, value, "EnabledConfig");
				// The flag is true only when SetProperty actually changed the stored value.
				this.CheckIsEnabled(pissUpdated, 0);
				// Raised even when the value was unchanged, and only after CheckIsEnabled has run.
				base.OnPropertyChanged("EnabledConfig");
			}
		}
		public int ErrorCount
		{
			get;
			set;
		}
		public string ErrorList
		{
			get;
			set;
		}
		public List<string> ErrorsKey
		{
			get;
			set;
		}
		public List<string> ErrorsValue
		{
			get;
			set;
		}
		public GTFileInfo FileInfo
		{
			get;
		}
		public string FileName
		{
			get;
			set;
		}
		public List<JalleMexOptionsInfo> Files
		{
			get;
			set;
		}
		public int FixedPathsCount
		{
			get;
			set;
		}
		public string Folder
		{
			get;
			set;
		}
		public string FullName
		{
			get;
		}
		public bool HasChooseKeys
		{
			get;
			set;
		}
		public bool HasLicenses
		{
			get;
			private set;
		}
		public bool IsReadOnly
		{
			get;
			set;
		}
		public bool IsSelectable
		{
			get;
			set;
		}
		public bool IsVisible
		{
			get
			{
				return this._isVisible;
			}
			set
			{
				bool pissUpdated = base.SetProperty<bool>(ref this._isVisible, value, "IsVisible");
				// As with EnabledConfig, but with no read-only guard, so visibility can always
				// change.
				this.CheckIsVisible(pissUpdated, 0);
				base.OnPropertyChanged("IsVisible");
			}
		}
		public string LicDisplayName
		{
			get;
			set;
		}
		public string LicString
		{
			get;
			set;
		}
		public int LineCount
		{
			get;
			set;
		}
		public List<string> MapkeyCollision
		{
			get;
			private set;
		}
		public int MapKeyCount
		{
			get;
			private set;
		}
	}
}
