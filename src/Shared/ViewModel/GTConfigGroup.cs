/*
 * Builds the display data for one configuration group: the constructor stores the identity values
 * and then calls Modify, which derives the grouping label, access group type, vector icon and, for
 * units, an image file path from the fixed ConfigType. SetGroupingType replaces the raw unit type
 * later and reruns Modify, so all derived values are rebuilt from the same state. Unit images are
 * looked up on disk under the application root's configuration\_Images folder.
 */
using MahApps.Metro.IconPacks;
using PostSharp.Patterns.Model;
using Shared.DB;
using Shared.DB.Enums;
using Shared.Enums;
using Shared.Extensions;
using Shared.Util;
using System.Windows;
using System.Windows.Media;

namespace Shared.ViewModel {
	[NotifyPropertyChanged(ExcludeExplicitProperties = true)]
	public class GTConfigGroup : GTBindableBaseNoValidation, IGTConfigGroup {
		/// <summary>
		/// Raw unit type as passed in; GroupingType is the label shown, and it equals this value
		/// only for units with a non-empty type.
		/// </summary>
		private string _groupingType;
		public GTAccessGroupType AccessGroupType { get; private set; }
		public GTConfigType ConfigType { get; }

		public string GroupingType { get; private set; }

		public object Icon { get; set; }

		public long Id { get; }

		public string ImageSource { get; set; }

		public bool Locked { get; set; }

		public string Name { get; set; }

		public int SortPos { get; set; }

		public long SystemEnvId { get; }

		/// <summary>
		/// A unit, computer group, user group or the global level, with the system environment
		/// of its settings; unitType is a unit's grouping type and folderName the name of its
		/// image in configuration\_Images.
		/// </summary>
		public GTConfigGroup( long id, string name, string unitType, long systemEnvId, GTConfigType configType, bool locked, string folderName ) {
			Id = id;
			Name = name;
			_groupingType = unitType;
			SystemEnvId = systemEnvId;
			ConfigType = configType;
			Locked = locked;
			Modify( folderName );
		}

		public void SetGroupingType( string groupType, string folderName ) {
			// Compares against the derived label rather than the raw field, so for a unit shown as
			// "UNIT" because its type was empty, passing "UNIT" returns without rebuilding.
			if( GroupingType == groupType ) return;
			_groupingType = groupType;
			Modify( folderName );
		}

		private string GetUnitIcon( string path, string folderName ) {
			// Tries .svg, then .png, then .jpg; for folderName "Lab" the first of Lab.svg, Lab.png
			// and Lab.jpg that exists wins, and null means none exist.
			var svgPath = System.IO.Path.Combine( path, folderName + ".svg" );
			if( System.IO.File.Exists( svgPath ) ) return svgPath;
			var imagePath = System.IO.Path.Combine( path, folderName + ".png" );
			if( System.IO.File.Exists( imagePath ) ) return imagePath;
			var jpgPath = System.IO.Path.Combine( path, folderName + ".jpg" );
			return System.IO.File.Exists( jpgPath ) ? jpgPath : null;
		}

		private void Modify( string folderName ) {
			// Every case starts from the config type's display name; only Unit replaces it.
			GroupingType = ConfigType.GetDisplayNameAttribute();
			switch ( ConfigType ) {
				case GTConfigType.Computer:
					AccessGroupType = GTAccessGroupType.Computergroup;
					Icon = new PackIconVaadinIcons {
						Kind = PackIconVaadinIconsKind.Desktop,
						Margin = new Thickness( 4, 0, 8, 0 ),
						Width = 22.5,
						Height = 22.5,
						VerticalAlignment = VerticalAlignment.Center
					};
					break;
				case GTConfigType.Global:
					AccessGroupType = GTAccessGroupType.Standard;
					Icon = new PackIconMaterial {
						Kind = PackIconMaterialKind.ArrowUpBoldCircleOutline,
						Margin = new Thickness( 4, 0, 8, 0 ),
						Width = 22.5,
						Height = 22.5,
						VerticalAlignment = VerticalAlignment.Center
					};
					break;
				case GTConfigType.User:
					AccessGroupType = GTAccessGroupType.Usergroup;
					Icon = new PackIconMaterial {
						Kind = PackIconMaterialKind.Account,
						Margin = new Thickness( 4, 0, 8, 0 ),
						Width = 22.5,
						Height = 22.5,
						VerticalAlignment = VerticalAlignment.Center
					};
					break;
				case GTConfigType.Unit:
					AccessGroupType = GTAccessGroupType.Unit;
					// An empty unit type falls back to the literal "UNIT".
					GroupingType = !_groupingType.IsEmpty() ? _groupingType : "UNIT";
					Icon = new PackIconEntypo {
						Kind = PackIconEntypoKind.Archive,
						Margin = new Thickness( 4, 0, 8, 0 ),
						Width = 22.5,
						Height = 22.5,
						VerticalAlignment = VerticalAlignment.Center
					};
					// With a null folderName, ImageSource keeps whatever it held before.
					if( folderName != null ) ImageSource = GetUnitIcon( System.IO.Path.Combine( GTAppUtil.GetRootDir(), "configuration", "_Images" ), folderName );
					break;
				case GTConfigType.Create:
					Icon = new PackIconEntypo {
						Kind = PackIconEntypoKind.Plus,
						Margin = new Thickness( 4, 0, 8, 0 ),
						Width = 22.5,
						Height = 22.5,
						VerticalAlignment = VerticalAlignment.Center
					};
					break;
			}
		}
	}
}
