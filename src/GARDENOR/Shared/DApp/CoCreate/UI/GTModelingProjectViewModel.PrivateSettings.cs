/*
 * Holds the project view model's private state as auto-properties. Small helper methods let other
 * members of the partial class write Keyword and read or write Alias without touching the
 * properties directly.
 */
using Database.Model.Templates.System;
using GARDENOR.Shared.ViewModel;
using GARDENOR.Shared.DApp.CoCreate.UI.ToolTips;
using Shared.Enums.ELROTRA;
using Shared.DApp.Generic;
using System;
using System.Collections.ObjectModel;
using PostSharp.Patterns.Model;
using App_CED.DApp.CoCreate.Enum;

namespace GARDENOR.Shared.DApp.CoCreate.UI
{
	public partial class GTModelingProjectViewModel : GTAbstractProjectViewModel<GTCedProjectToolTipViewModel>, IGTIsSortable
	{
		private string Name { get; set; }

		private IGTCedSystemEnvs SystemEnvs { get; set; }

		private int Sequence { get; set; }

		private long Number { get; set; }

		private string Description { get; set; }

		private string Notes { get; set; }

		private string Reference { get; set; }

		private GTYesNo IsEnabled { get; set; }

		private string Title3 { get; set; }

		private string Caption { get; set; }

		private GTCedVersion Version { get; set; }

		/// <summary>
		/// Tags is an ObservableCollection, so views bound to it are notified when items are added
		/// or removed, not only when the whole property is replaced.
		/// </summary>
		private ObservableCollection<string> Tags { get; set; }

		private GTYesNo IsVisible { get; set; }

		private string Label { get; set; }

		private string Remarks { get; set; }

		private int Level { get; set; }

		private GTYesNo IsActive { get; set; }

		private string Owner { get; set; }

		private string Path { get; set; }

		private GTCedPdm Pdm { get; set; }

		private GTYesNo IsReadOnly { get; set; }

		private string Code { get; set; }

		private GTYesNo IsHidden2 { get; set; }

		private string Summary { get; set; }

		private string Subtitle { get; set; }

		private string Comment2 { get; set; }

		private string Keyword { get; set; }

		private string Alias { get; set; }

		/// <summary>
		/// Stores the value exactly as given, with no validation, so null or empty strings are
		/// kept.
		/// </summary>
		private void SetKeyword(string value) => Keyword = value;

		/// <summary>
		/// Returns whatever Alias last received through SetAlias or a direct assignment, null
		/// included.
		/// </summary>
		private string GetAlias() => Alias;

		private void SetAlias(string value) => Alias = value;
	}
}
