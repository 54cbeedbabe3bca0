/*
 * Reads project option settings from commented lines of a file's content into a
 * JalleMexOptionsCustomizationContext. Lines are parsed only when the advanced extension license
 * flag is set; otherwise an empty context comes back. A regex built from the comment signs and the
 * option names finds "key = value" pairs that follow a comment sign. Each recognized key fills one
 * property, and later lines overwrite earlier ones.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using GARDENOR.Shared.DApp.Creo;
using Shared.Extensions;
using Shared.License;

namespace GARDENOR.Shared.DApp.Generic.ConfigTasks;

#nullable enable

public static class JalleMexOptionsBuilderUtil
{
  #region Public Methods and Operators

  public static JalleMexOptionsCustomizationContext SearchForProjectOptions(IEnumerable<string> content, string commentSign,
    string commentEndSign = "", params string[] commentSigns)
  {
    var context = new JalleMexOptionsCustomizationContext();


    if (GTGlobals.HasAdvExtLic)
    {
      var endSigns = new List<string> { commentEndSign };
      var signsList = new List<string> {commentSign};
      signsList.AddRange(commentSigns);
      // The option names are read from the public fields of GTStarterConfigOptions through
      // GetValue(null).
      var keys =
        typeof(GTStarterConfigOptions).GetFields().Select(x => x.GetValue(null).ToString());
      // The lookbehind requires a comment sign before the match, and the greedy .* lets the key
      // sit anywhere after it. With sign "!", the line "! gardenor_display_name = Foo" gives group
      // 1 "gardenor_display_name" and group 2 "Foo".
      var regEx = new Regex($"(?<={string.Join("|", signsList.Select(Regex.Escape))}).*({string.Join("|", keys)})\\s*=\\s*(.+)");

      var matchingLines = content.Where(x => regEx.IsMatch(x));

      foreach (var line in matchingLines)
      {
        var match = regEx.Match(line);

        var key = match.Groups[1].Value;
        var value = match.Groups[2].Value;
        // Keys that the regex matches but that are not listed here are ignored.
        switch (key)
        {
          case "gardenor_display_name":
            context.DisplayName = value.TrimEnd(endSigns).Trim();
            break;
          case "gardenor_selection_name":
            context.SelectionName = value.TrimEnd(endSigns).Trim();
            break;
          case "gardenor_selection_default":
            // Only "true", "1" or "yes", in any letter case, count as true; any other text sets
            // false.
            context.DefaultSelection = string.Equals(value.TrimEnd(endSigns).Trim(), "true", System.StringComparison.OrdinalIgnoreCase)
                                       || string.Equals(value.TrimEnd(endSigns).Trim(), "1", System.StringComparison.OrdinalIgnoreCase)
                                       || string.Equals(value.TrimEnd(endSigns).Trim(), "yes", System.StringComparison.OrdinalIgnoreCase);
            break;
          case "gardenor_is_selectable":
            context.IsSelectable = string.Equals(value.TrimEnd(endSigns).Trim(), "true", System.StringComparison.OrdinalIgnoreCase)
                                   || string.Equals(value.TrimEnd(endSigns).Trim(), "1", System.StringComparison.OrdinalIgnoreCase)
                                   || string.Equals(value.TrimEnd(endSigns).Trim(), "yes", System.StringComparison.OrdinalIgnoreCase);
            break;
          case "gardenor_description":
            context.Description = value.TrimEnd(endSigns).Trim();
            break;
          case "gardenor_auto_activate_base_lic":
            context.AutoActivateBaseLic = value.TrimEnd(endSigns).Trim();
            break;
          case "gardenor_is_read_only_base_lic":
            context.IsReadOnlyBaseLic = value.TrimEnd(endSigns).Trim();
            break;
          case "gardenor_requires_base_lic":
            context.RequiresBaseLic = value.TrimEnd(endSigns).Trim();
            break;
          case "gardenor_creo_lic_display_name":
            context.LicDisplayName = value.TrimEnd(endSigns).Trim();
            break;
          case "gardenor_creo_lic":
            context.LicString = value.TrimEnd(endSigns).Trim();
            context.HasLicenses = true;
            break;
          case "gardenor_selectable_pos":
            // A value that does not parse or is not positive, such as "0" or "abc", becomes
            // int.MaxValue, while "3" stays 3.
            int.TryParse(value.TrimEnd(endSigns).Trim(), out var pos);
            context.Position = pos > 0 ? pos : int.MaxValue;
            break;
        }
      }

      // This checks the raw content again, so gardenor_choose anywhere in a line counts, with or
      // without a comment sign.
      if (content.Any(x => x.Contains("gardenor_choose")))
        context.HasChooseKeys = true;
    }

    return context;
  }

  #endregion
}
