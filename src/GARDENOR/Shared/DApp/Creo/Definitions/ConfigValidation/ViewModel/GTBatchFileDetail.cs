/*
 * Defines a batch-file detail that sets its name, location, type and used flag on construction and
 * builds on the shared detail base type.
 */
namespace GARDENOR.Shared.DApp.Creo.Definitions.ConfigValidation.ViewModel
{
	using PostSharp.Extensibility;
	using PostSharp.Serialization;
	using PostSharp.Patterns.Model;
	using PostSharp.Patterns.Threading;

	using System.Windows;
	using System.Windows.Controls;


	using MahApps.Metro.IconPacks;

	using Window = System.Windows.Window;


	/// <summary>
	/// PostSharp adds property-change notification to this class, leaving out explicitly
	/// implemented interface properties.
	/// </summary>
	[NotifyPropertyChanged(ExcludeExplicitProperties=true)]
	public class GTBatchFileDetail : JalleMexDetail
	{
		/// <summary>
		/// Copies each argument into its inherited member, in order, without checking any of them
		/// here.
		/// </summary>
		public GTBatchFileDetail(string name, GTDetailLocation location, GTDetailType type, bool used) { Name = name; Location = location; Type = type; Used = used; }
	}

}
