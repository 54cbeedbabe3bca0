/*
 * Holds one unit's data for display in a tree view and finds an image file for it from its
 * configuration path. Setting TxtConfigPath or TxtUnitName recomputes UnitImage, and UnitImage
 * decides which of the two visibility properties is Visible. Static helpers query the database for
 * child units to decide leaf and root status, using GTRightUtil rights checks.
 */
#pragma warning disable 1591
namespace Shared.DB.DTO {
  using GARDENOR.Shared.DB;
  using GARDENOR.Shared.Util;
  using NLog;
  using System.Collections.Generic;
  using PostSharp.Patterns.Model;
  using Shared.ViewModel;
  using System.Windows;
  using Shared.Extensions;
  using Shared.Enums.ELROTRA;
  using GARDENOR.Shared.DB.Model;
  using Shared.Util;
  using System.IO;

  [NotifyPropertyChanged(ExcludeExplicitProperties = true)]
  public class GTUnitDto: GTBindableBaseNoValidation {
    private string _txtConfigPath;
    private string _txtUnitName;

    public GTYesNo BlnLocked { get; set; } = GTYesNo.No;
    public long IntId { get; set; }
    public long? IntSysEnvId { get; set; }
    public int Level { get; set; }

    public string TxtComment { get; set; } = string.Empty;
    public string TxtConfigPath {
      get => _txtConfigPath;
      set {
        SetProperty(ref _txtConfigPath, value);
        UnitImage = GetUnitImage();
        OnPropertyChanged(nameof(TxtConfigPath));
      }
    }
    public string TxtUnitName {
      get => _txtUnitName;
      set {
        SetProperty(ref _txtUnitName, value);
        UnitImage = GetUnitImage();
        OnPropertyChanged(nameof(TxtUnitName));
      }
    }
    public string UnitImage { get; set; } = string.Empty;
    public string UnitTyp { get; set; } = string.Empty;


    public Visibility VisibilityBackupIcon => UnitImage.IsEmpty() ? Visibility.Visible : Visibility.Collapsed;
    public Visibility VisibilityImage => UnitImage.IsEmpty() == false ? Visibility.Visible : Visibility.Collapsed;

    public IEnumerable<GTTreeViewUnitItemDto> GetChildren(long ancestorId) => GTDataBase.GetInstance().GetChildUnits(ancestorId);

    public static bool IsLeaf(long id) {
      try {
        var children = GTDataBase.GetInstance().GetChildUnits(id);
        foreach(var childItem in children) {
          // A child blocks leaf status only if UserIsInGroup passes and it is not locked; other
          // children are ignored.
          if(childItem.Unit.UserIsInGroup() && childItem.Unit.BlnLocked != GTYesNo.Yes) {
            return false;
          }
        }
        return true;
      } catch {
        return true;
      }
    }

    /// <summary>
    /// An item with AncestorId zero or negative counts as a root.
    /// </summary>
    public static bool IsRootUnit(GTTreeViewUnitItemDto treeViewItem) => treeViewItem.AncestorId <= 0L;

    /// <summary>
    /// Rights from any one of the three sources is enough.
    /// </summary>
    public bool UserIsInGroup() => GTRightUtil.UserHasUnitRights(IntId) || GTRightUtil.ComputerHasUnitRights(IntId) || GTRightUtil.AuthGroupHasUnitRights(IntId);



    private string GetUnitImage() {
      if(TxtConfigPath.IsEmpty()) {
        return string.Empty;
      }
      var imageFilenameBase = Path.Combine(GTAppUtil.GetRootDir(), "configuration", "_Images");
      var svgImg = Path.Combine(imageFilenameBase, $"{TxtConfigPath}.svg");
      var pngImg = Path.Combine(imageFilenameBase, $"{TxtConfigPath}.png");
      var jpgImg = Path.Combine(imageFilenameBase, $"{TxtConfigPath}.jpg");

      // Tried in the order svg, png, jpg, so with both A.png and A.jpg present, path "A" yields
      // A.png; empty if none exists.
      return File.Exists(svgImg) ? svgImg : File.Exists(pngImg) ? pngImg : File.Exists(jpgImg) ? jpgImg : string.Empty;
    }
  }
}
