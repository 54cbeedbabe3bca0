using System;
using System.Collections.ObjectModel;
using CommunityToolkit.Mvvm.DependencyInjection;
using GARDENOR.Core.DApp.Creo;
using Shared.DApp.Generic;
using GARDENOR.Shared.DB.DTO;
using GARDENOR.ViewModel;
using PostSharp.Patterns.Model;
using GARDENOR.Shared.DApp.ViewModel;
using GARDENOR.Shared.DApp.Generic.ViewModel;
using CreoApp.DApp.Creo.UI.Starter.Helper;

// UTF-8

namespace GARDENOR.Shared.DApp.Creo.UI {
	/// <summary>
	/// GTCreoInfoViewModel für das GARDENOR Creo Toolkit.
	/// </summary>
	public partial class GTCreoInfoViewModel : GTGenericInfoViewModel, IDisposable {
		#region Property's

		/// <summary>
		/// Encapsulated property
		/// search mode and other settings lo Window
		/// </summary>
		public GTGenericConfigViewModel PrjSearchModeCproViewModel { get; private set; }

		/// <summary>
		/// Encapsulated property
		/// search mode and other settings up Window
		/// </summary>
		public GTGenericConfigViewModel PrjSearchModeCsupViewModel { get; private set; }

		/// <summary>
		/// Encapsulated property
		/// Project Settings lo Window
		/// </summary>
		public GTGenericConfigViewModel ProjectCproViewModel { get; private set; }

		/// <summary>
		/// Encapsulated property
		/// Project Settings up Window
		/// </summary>
		public GTGenericConfigViewModel ProjectCsupViewModel { get; private set; }

		/// <summary>
		/// Encapsulated property
		/// Verzeichnis des Projekts.
		/// </summary>
		public string ProjectDir { get; set; }
		/// <summary>
		/// Encapsulated property
		/// Release des Projekts.
		/// </summary>
		public string Release { get; set; }

		/// <summary>
		/// Encapsulated property 
		/// Search mode lo
		/// </summary>
		public GTGenericConfigViewModel SearchModeCproViewModel { get; private set; }

		/// <summary>
		/// Encapsulated property 
		/// Search mode up
		/// </summary>
		public GTGenericConfigViewModel SearchModeCsupViewModel { get; private set; }

		/// <summary>
		/// Liste der verfügbaren Bearbetungsvarianten.
		/// </summary>
		public ObservableCollection<ObservableCollection<JalleMexOptionsInfo>> SelectableConfigProsPaged { get; private set; }

		/// <summary>
		/// Liste der verfügbaren Bearbetungsvarianten.
		/// </summary>
		public ObservableCollection<JalleMexOptionsInfo> SelectableConfigProViewModelAll { get; private set; }

		/// <summary>
		/// Liste der gefilterten verfügbaren Bearbetungsvarianten.
		/// </summary>
		public ObservableCollection<JalleMexOptionsInfo> SelectableConfigProViewModelAllFiltered { get; private set; }

        /// <summary>
        /// Encapsulated property
        /// </summary>
        public int SelectedIndex {
			get => _selectedIndex;
			set {
				// Prj can be null or its target already collected; in either case the new index is
				// still stored here but is not remembered for any project.
				if (SetProperty(ref _selectedIndex, value) && Prj != null && Prj.TryGetTarget(out GTCreoProject prj)) {
					// SetProperty already raises the change notification, so this raises it a
					// second time for the same property.
					OnPropertyChanged();

					// The helper is resolved from the container on each change; if no
					// GTSelectedInfoHelper is registered, the index is kept only in this view
					// model.
					var sHelperForInput = Ioc.Default.GetService<CreoApp.DApp.Creo.UI.Starter.Helper.GTSelectedInfoHelper>();
					if (sHelperForInput != null) {
						// The index is stored per project, so the selection made for one project
						// does not carry over to another.
						sHelperForInput[prj] = SelectedIndex;
					}

				}
			}
		}

		/// <summary>
		/// Encapsulated property
		/// </summary>
		public GTPsfKeyUsageDto SelectedStartKey {
			get => _selectedStartKey;
			set {
				// SetProperty returns false when the value is unchanged, so re-selecting the same
				// key neither writes the project nor revalidates it.
				if (SetProperty(ref _selectedStartKey, value)) {
					OnPropertyChanged();

					// Unlike SelectedIndex there is no null check on Prj here, so setting a
					// non-null start key while Prj is null throws; clearing the key to null skips
					// the project update.
					if (_selectedStartKey != null && Prj.TryGetTarget(out GTCreoProject prj)) {
						// The chosen key's PsfKey is written straight into the project's key
						// field; revalidation must follow so the project state matches the new
						// key.
						prj.Prj.TxtProeKey = _selectedStartKey.PsfKey;
						ReValidateProject(true);
					}

				}
			}
		}

		/// <summary>
		/// Encapsulated property
		/// Geladene Shipcode ViewModel.
		/// </summary>
		public string Shipcode { get; set; } = "";

		/// <summary>
		/// Encapsulated property
		/// List der zur Verfügung stehenden Shipcodes.
		/// </summary>
		public System.Collections.Generic.List<string> ShipcodeRange { get; set; }

        /// <summary>
        /// Encapsulated property
        /// </summary>
        public override int SortPos { get; set; }

        /// <summary>
        /// Encapsulated property
        /// Gibt den aktuell ausgewählten Startschlüssel an.
        /// </summary>
        public string Startkey { get; set; } = "";


		/// <summary>
		/// Encapsulated property
		/// List der zur Verfügung stehenden Startschlüssel im Konfigurationsfenster.
		/// </summary>

		public ObservableCollection<GTPsfKeyUsageDto> StartKeyList { get; private set; }

		/// <summary>
		/// Aufgelöste Verfügbare TK.
		/// </summary>
		public ObservableCollection<GTAddOnViewModel> TkAltPathNames { get; private set; }

		/// <summary>
		/// Aufgelöste Verfügbare TK.
		/// </summary>
		public ObservableCollection<GTAddOnViewModel> TkAppDataNames { get; private set; }

		/// <summary>
		/// Aktuell ausgewählte Bearbetungsvariante.
		/// </summary>
		public JalleMexOptionsInfo TkInfoModel { get; set; }

		/// <summary>
		/// Aufgelöste Verfügbare TK.
		/// </summary>
		public ObservableCollection<GTAddOnViewModel> TkNames { get; private set; }

		/// <summary>
		/// Aufgelöste Verfügbare TK.
		/// </summary>
		public ObservableCollection<GTAddOnViewModel> TkTextNames { get; private set; }

		#endregion
	}

}
