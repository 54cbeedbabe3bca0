/*
 * Declares project-level descriptors for a Creo project tooltip view model as eleven
 * auto-properties, each holding a GTAdminParameterToolTip. Every property carries a
 * PropertyDescription with a label, the shared group label "Projekt", a distinct Order from 1 to
 * 11, and Visible set to true. Every property is also marked SafeForDependencyAnalysis, which
 * tells PostSharp's dependency analysis to accept the member without analysing it.
 */
using GARDENOR.Clients.ViewModel;
using GARDENOR.Clients.Shared.Messaging;
using PostSharp.Patterns.Model;

namespace GARDENOR.ViewModel
{
	public partial class GTCreoProjectToolTipViewModel : GARDENOR.Shared.ViewModel.GTAbstractToolTipViewModel
	{
		/// <summary>
		/// Order values run consecutively in declaration order, so a new entry inserted mid-list
		/// means renumbering the Order of those after it.
		/// </summary>
		[PropertyDescription(Label = "Proeh채lsningskatalog", GroupLabel = "Projekt", Order = 1, Visible = true)]
		[SafeForDependencyAnalysis]
		public GTAdminParameterToolTip ProeUserDir { get; set; }

		[PropertyDescription(Label = "Projekt image path", GroupLabel = "Projekt", Order = 2, Visible = true)]
		[SafeForDependencyAnalysis]
		public GTAdminParameterToolTip ProjectImage { get; set; }

		[PropertyDescription(Label = "Projektnamn", GroupLabel = "Projekt", Order = 3, Visible = true)]
		[SafeForDependencyAnalysis]
		public GTAdminParameterToolTip ProjectName { get; set; }

		/// <summary>
		/// Labels are plain literals with no resource lookup, so renaming one means editing the
		/// string here.
		/// </summary>
		[PropertyDescription(Label = "PTC Wf Cache", GroupLabel = "Projekt", Order = 4, Visible = true)]
		[SafeForDependencyAnalysis]
		public GTAdminParameterToolTip PtcWfCache { get; set; }

		[PropertyDescription(Label = "PTC Wf Root", GroupLabel = "Projekt", Order = 5, Visible = true)]
		[SafeForDependencyAnalysis]
		public GTAdminParameterToolTip PtcWfRoot { get; set; }

		[PropertyDescription(Label = "Start release path", GroupLabel = "Projekt", Order = 6, Visible = true)]
		[SafeForDependencyAnalysis]
		public GTAdminParameterToolTip Release { get; set; }

		[PropertyDescription(Label = "Sorteringsposition", GroupLabel = "Projekt", Order = 7, Visible = true)]
		[SafeForDependencyAnalysis]
		public GTAdminParameterToolTip SortPos { get; set; }

		[PropertyDescription(Label = "Synka filer innan projektstart", GroupLabel = "Projekt", Order = 8, Visible = true)]
		[SafeForDependencyAnalysis]
		public GTAdminParameterToolTip SyncBeforeProjectStart { get; set; }

		[PropertyDescription(Label = "Synka nyckel", GroupLabel = "Projekt", Order = 9, Visible = true)]
		[SafeForDependencyAnalysis]
		public GTAdminParameterToolTip SyncKey { get; set; }

		[PropertyDescription(Label = "Starta med Creo Start", GroupLabel = "Projekt", Order = 10, Visible = true)]
		[SafeForDependencyAnalysis]
		public GTAdminParameterToolTip UseExternalStart { get; set; }

		/// <summary>
		/// Keeping the same GroupLabel on every property places them all under one "Projekt" group.
		/// </summary>
		[PropertyDescription(Label = "Anv채nd projektgrupper", GroupLabel = "Projekt", Order = 11, Visible = true)]
		[SafeForDependencyAnalysis]
		public GTAdminParameterToolTip UseProjectGroups { get; set; }
	}
}
