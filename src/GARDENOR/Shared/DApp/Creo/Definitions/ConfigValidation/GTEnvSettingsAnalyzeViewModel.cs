/*
 * Builds a side-by-side comparison of environment variables: the left side holds the variables of
 * the running process, and the right side holds those returned by the App of the selected Creo
 * project. Each side is loaded into its own dictionary keyed by variable name, and every load ends
 * by calling DoCompare. DoCompare merges the keys of both sides, sorts them and refills Left and
 * Right row by row, so that index i on both sides refers to the same name. A name found on one
 * side only gets an empty placeholder row on the other side.
 */
using GARDENOR.Core.DApp.Creo;
using GARDENOR.Shared.DApp.Creo.Definitions.ConfigValidation.ViewModel;
using PostSharp.Patterns.Model;
using Shared.DApp.Generic;
using Shared.ViewModel;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;

namespace GARDENOR.Shared.DApp.Creo.Definitions.ConfigValidation
{
    [NotifyPropertyChanged(ExcludeExplicitProperties = true)]
    public class GTEnvSettingsAnalyzeViewModel : GTBindableBaseNoValidation
    {
        /// <summary>
        /// Uses the default case-sensitive key comparison, so names that differ only in case become
        /// separate rows.
        /// </summary>
        private Dictionary<string, GTEnvironmentSettingCompare> _helpDictLeft;
        private Dictionary<string, GTEnvironmentSettingCompare> _helpDictRight;

        private GTCreoProject _selectedRight;

        /// <summary>
        /// Compares the environment of this program (left) with the start environment of the Creo
        /// project of the registry chosen as SelectedRight.
        /// </summary>
        public GTEnvSettingsAnalyzeViewModel(IEnumerable<IGTGenericProject> registry)
        {
            Left = new ObservableCollection<GTEnvironmentSettingCompare>();
            Right = new ObservableCollection<GTEnvironmentSettingCompare>();
            // Projects that are not GTCreoProject are dropped here.
            Registry = new ObservableCollection<IGTGenericProject>(registry.OfType<GTCreoProject>());
            // The right dictionary is still null at this point, so DoCompare creates an empty one,
            // and Right holds only placeholders until a project is selected.
            LoadLeftSide();
        }

        public ObservableCollection<GTEnvironmentSettingCompare> Left { get; set; }

        public ObservableCollection<IGTGenericProject> Registry { get; set; }

        public ObservableCollection<GTEnvironmentSettingCompare> Right { get; set; }

        public GTCreoProject SelectedRight
        {
            get => _selectedRight;

            set
            {
                // Reloads only when SetProperty reports a change; assigning null clears the right
                // side.
                if (SetProperty(ref _selectedRight, value))
                    LoadRightSide();
            }
        }

        private void DoCompare()
        {
            // These null checks cover the first call from the constructor, which comes before
            // LoadRightSide has ever run.
            if (_helpDictLeft == null)
                _helpDictLeft = new Dictionary<string, GTEnvironmentSettingCompare>();
            if (_helpDictRight == null)
                _helpDictRight = new Dictionary<string, GTEnvironmentSettingCompare>();

            // Builds the union of names. For example, left {A, B} and right {B, C} give A, B, C.
            var maxList = new List<string>();
            if (_helpDictLeft.Count > 0)
                maxList.AddRange(_helpDictLeft.Select(x => x.Key));

            if (_helpDictRight.Count > 0)
                maxList.AddRange(_helpDictRight.Where(x => !maxList.Contains(x.Key)).Select(x => x.Key));

            Left.Clear();
            Right.Clear();

            // Both collections are filled in this one sorted order, which keeps the two sides
            // aligned by row.
            foreach (var itm in maxList.OrderBy(x => x))
            {
                if (_helpDictLeft.ContainsKey(itm))
                {
                    var right = _helpDictLeft[itm];
                    // Values are compared ignoring case, so "C:\X" and "c:\x" count as equal; a
                    // name missing on the right marks the entry unequal.
                    if (!_helpDictRight.ContainsKey(itm) || !(_helpDictRight[itm].Value.Equals(right.Value, StringComparison.InvariantCultureIgnoreCase)))
                        right.IsEquals = false;
                    else
                        right.IsEquals = true;

                    Left.Add(right);
                }
                else
                {
                    // An empty name and value keep the row aligned with the right side's entry.
                    Left.Add(new GTEnvironmentSettingCompare(string.Empty, string.Empty, false));
                }

                // Mirrors the left-side step, checking this entry against the left dictionary.
                if (_helpDictRight.ContainsKey(itm))
                {
                    var left = _helpDictRight[itm];
                    if (!_helpDictLeft.ContainsKey(itm) || !(_helpDictLeft[itm].Value.Equals(left.Value, StringComparison.InvariantCultureIgnoreCase)))
                        left.IsEquals = false;
                    else
                        left.IsEquals = true;

                    Right.Add(left);
                }
                else
                {
                    Right.Add(new GTEnvironmentSettingCompare(string.Empty, string.Empty, false));
                }
            }
        }

        private void LoadLeftSide()
        {
            Left.Clear();
            _helpDictLeft = new Dictionary<string, GTEnvironmentSettingCompare>();
                      
            foreach (DictionaryEntry entry in System.Environment.GetEnvironmentVariables())
            {
                // Assigning through the indexer overwrites any repeated key instead of throwing.
                _helpDictLeft[entry.Key.ToString()] = new GTEnvironmentSettingCompare(
                    entry.Key.ToString(),
                    entry.Value.ToString(),
                    false);
            }

            // Both sides are recomputed here because the IsEquals flags of the right entries
            // depend on the left values.
            DoCompare();
            
        }

        private void LoadRightSide()
        {
            Right.Clear();
            _helpDictRight = new Dictionary<string, GTEnvironmentSettingCompare>();

            // With no project selected, the right dictionary stays empty, so DoCompare marks every
            // left entry unequal.
            if (SelectedRight != null)
            {
                foreach (DictionaryEntry entry in SelectedRight.App.GetEnvSettings())
                {
                    _helpDictRight[entry.Key.ToString()] = new GTEnvironmentSettingCompare(
                        entry.Key.ToString(),
                        entry.Value.ToString(),
                        false);
                }
            }

            // Rebuilding the rows here also refreshes the left entries' IsEquals flags against the
            // new right values.
            DoCompare();
        }
    }
}
