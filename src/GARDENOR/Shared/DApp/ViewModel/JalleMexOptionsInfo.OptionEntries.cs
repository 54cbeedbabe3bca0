/*
 * Builds up one config-file entry for display: it stores parsed options, tallies defaults and
 * validation errors into counters and message text, and counts recognised keywords. It also
 * gathers child instances as files and subscribes to their changes, so the aggregate's visibility
 * follows whether any child is enabled. Enable and visibility changes are pushed to the owning
 * project, which is reached through a weak reference, and failures are retried. Equality and
 * hashing both use FullName, ignoring case, so instances can act as dictionary keys.
 */
using GARDENOR.Core.DApp.Creo;
using GARDENOR.Shared.DApp.Creo.App;
using GARDENOR.Shared.DApp.Creo.Definitions.ConfigValidation;
using Shared.DApp.Generic;
using GARDENOR.ViewModel;
using PostSharp.Patterns.Model;
using Shared.Extensions;
using Shared.Sync;
using Shared.ViewModel;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Windows;

namespace GARDENOR.Shared.DApp.ViewModel {
  public sealed partial class  JalleMexOptionsInfo : GTBindableBaseNoValidation {
    public int    Position        { get; set; }
    public int    SearchPath      { get; set; }
    public int    SearchPathText  { get; set; }
    public string     SelectionName { get; set; }

    public ObservableCollection<GTAddOnViewModel> TkNames { get; private set; }
    public int          ToolkitCount      { get; private set; }
    public ConcurrentBag<GTToolkitEntryViewModel> ToolkitEntries { get; private set; }

    /// <summary>
    /// Add an entry
    /// </summary>
    public void AddEntry(GTPtcConfigOption option) {
      // Every option is stored, whatever its validation result.
      CproEntry.Add(option);
      if (option.IsDefaultOption) {
        // Stores the pair quoted, so key a with value b becomes 'a' 'b'.
        DefaultValues.Add("'" + option.Key + "' '" + option.Value + "'");
        DefaultCount++;
        DefaultList += "Config option '" + option.Key + "' has default value '" +
                         option.DefaultOption + "'\n";
      }

      // Every non-Ok result counts as one error, even when neither branch below adds a message.
      if (option.Validation == GTConfigValidationResult.Ok) {
        return;
      }

      ErrorCount++;
      if (option.Validation == GTConfigValidationResult.KeyNotFound) {
        ErrorList += (option.NearestKey.IsEmpty() ? "Config option '" + option.Key + "' not known.\n\n"
                                                  : "Config option '" + option.Key + "' not known.\n\tDo you mean '" +
                                                    option.NearestKey + "'\n\n");
        ErrorsKey.Add(option.NearestKey.IsEmpty() ? "'" + option.Key + "'"
                                                  : "'" + option.Key + "' \tDo you mean '" + option.NearestKey + "'");
      }

      // A KeyNotFound option also returns here, so an unknown key never also logs a value error.
      if (option.Validation != GTConfigValidationResult.ValueNotFound) {
        return;
      }

      ErrorList += (option.NearestValue.IsEmpty() ? "Value '" + option.Value + "' for config option '" +
                                                    option.Key + "' unknown.\n\n"
                                                  : "Value '" + option.Value + "' for config option '" + option.Key +
                                                    "' unknown.\n\tDo you mean '" + option.NearestValue + "'\n\n");
      ErrorsValue.Add(option.NearestValue.IsEmpty() ? "'" + option.Value + "' unknown for '" + option.Key + "'."
                                                    : "'" + option.Value + "' unknown for '" + option.Key + "'\tDo you mean '" +
                                                      option.NearestValue + "'");
    }

    public void AddFile(JalleMexOptionsInfo file) {
      // The weak handler means the child's event does not keep this instance alive.
      WeakEventManager<JalleMexOptionsInfo, PropertyChangedEventArgs>.AddHandler(file, nameof(PropertyChanged), FileOnPropertyChanged);
      Files.Add(file);
      if (FileName.IsEmpty()) {
        FileName = file.FileName;
      }
      else {
        // Names are joined with ';', and a name already contained in the string is skipped. For
        // example, a.pro then b.pro gives a.pro;b.pro.
        FileName = FileName.Contains(file.FileName) ? FileName : FileName + ";" + file.FileName;
      }
      Description = FileName;
      // Visibility is only recomputed while hidden, so files added after it becomes visible do not
      // re-check it.
      if (!IsVisible) {
        CheckVisibility();
      }
    }

    public void AddFileContent(string[] content) {
      Content = content;
    }

    public void AddFound(string word, string mapkeyAbr) {
      // Keywords are compared trimmed and case-insensitively, and the first match ends the method.
      if (word.Trim().Equals("protkdat", StringComparison.OrdinalIgnoreCase)
       || word.Trim().Equals("creotkdat", StringComparison.OrdinalIgnoreCase)
       || word.Trim().Equals("prodevdat", StringComparison.OrdinalIgnoreCase)
       || word.Trim().Equals("toolkit_registry_file", StringComparison.OrdinalIgnoreCase)) {
        ToolkitCount++;
        return;
      }

      if (word.Trim().Equals("mapkey", StringComparison.OrdinalIgnoreCase)) {
        MapKeyCount++;
        // The mapkey abbreviation is kept so collisions can be found later.
        MapkeyCollision.Add(mapkeyAbr);
        return;
      }

      if (word.Trim().Equals("def_layer", StringComparison.OrdinalIgnoreCase)) {
        DefLayer++;
        return;
      }

      if (word.Trim().Equals("search_path", StringComparison.OrdinalIgnoreCase)) {
        SearchPath++;
        return;
      }

      if (word.Trim().Equals("texture_search_path", StringComparison.OrdinalIgnoreCase)) {
        SearchPathText++;
      }
    }

    /// <summary>
    /// Counts a toolkit without checking any keyword.
    /// </summary>
    public void AddFound() {
      ToolkitCount++;
    }

    public void AddToolkit(string configPro, IEnumerable<char> take, bool isActive) {
      // The characters are joined and trimmed to form the file name.
      var file = string.Concat(take).Trim();
      ToolkitEntries.Add(new GTToolkitEntryViewModel(configPro, file, isActive));

    }

    public override bool Equals(object obj) {
      if (ReferenceEquals(null, obj)) return false;
      if (ReferenceEquals(this, obj)) return true;
      // Requires the same runtime type before comparing FullName.
      return obj.GetType() == GetType() && Equals((JalleMexOptionsInfo) obj);
    }

    /// <summary>
    /// Uses the same case-insensitive comparer as Equals, so equal instances hash alike. A null
    /// FullName gives 0.
    /// </summary>
    public override int GetHashCode()
      => FullName != null ? StringComparer.OrdinalIgnoreCase.GetHashCode(FullName) : 0;

    private void CheckIsEnabled(bool changed, int times = 0) {
      try {
        // Add-ons whose File equals FullName (ordinal, case-sensitive) mirror EnabledConfig.
        IEnumerable<GTAddOnViewModel> multiNames = TkNames.Where(tk => string.Equals(tk.File, FullName));
        foreach (var tk in multiNames) {
          tk.Active = EnabledConfig;
        }

        // Project updates happen only for a licensed entry whose state actually changed.
        if (!HasLicenses || !changed) {
          return;
        }

        // The project is held weakly, so nothing happens if it has been collected or
        // initialisation has not finished.
        _prj.TryGetTarget(out var prj);
        if (prj == null || !_init) {
          return;
        }

        if (prj is GTCreoProject creo) {
          if (!EnabledConfig) {
            // Dictionary lookups rely on the FullName-based Equals and GetHashCode. Enabling adds
            // LicString or overwrites it.
            creo.App.CproFeatures.Remove(this);
          }
          else {
            if (creo.App.CproFeatures.ContainsKey(this)) {
              creo.App.CproFeatures[this] = LicString;
            }
            else {
              creo.App.CproFeatures.Add(this, LicString);
            }
          }
        }

        prj.ReValidateProject(false);
      }
      catch {
        // Any exception waits 10 ms and retries recursively. The catch at times 101 rethrows, so
        // at most 102 attempts are made.
        Thread.Sleep(10);
        if (times > 100) {
          throw;
        }

        CheckIsEnabled(changed, times + 1);
      }
    }

    private void CheckIsVisible(bool changed, int times = 0) {
      try {
        if (!changed) {
          return;
        }

        // Uses the same weak lookup and initialisation guard as CheckIsEnabled.
        _prj.TryGetTarget(out var prj);
        if (prj == null || !_init) {
          return;
        }

        prj.ReValidateSelectables();
        // Only a project shown in a tile has a template to choose again.
        prj.ReassignTemplate?.Invoke();
      }
      catch {
        Thread.Sleep(10);
        if (times > 100) {
          throw;
        }

        CheckIsVisible(changed, times + 1);
      }
    }

    private void CheckVisibility() {
      // Visible only if some child file is enabled, so an empty Files list hides it. Hiding also
      // forces EnabledConfig off.
      IsVisible = Files.Exists(x => x.EnabledConfig);
      if (!IsVisible) {
        EnabledConfig = false;
      }
    }

    private bool Equals(JalleMexOptionsInfo other) =>
      string.Equals(FullName, other.FullName, StringComparison.OrdinalIgnoreCase);

    private void FileOnPropertyChanged(object sender, PropertyChangedEventArgs e) {
      // Only a child's EnabledConfig change affects this instance.
      if (e.PropertyName != nameof(JalleMexOptionsInfo.EnabledConfig)) {
        return;
      }

      CheckVisibility();
    }
  }
}
