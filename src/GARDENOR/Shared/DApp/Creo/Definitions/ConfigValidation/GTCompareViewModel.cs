/*
 * Shows the config options of two Creo projects side by side and marks which ones differ. Setting
 * SelectedLeft or SelectedRight reloads that side's options into a dictionary keyed by option key,
 * leaving out "mapkey" entries. While the other side's list is empty, a side lists only its own
 * options, sorted by key. Once both sides have rows, DoCompare rebuilds both lists row-aligned
 * over the union of keys and flags each option by comparing values without regard to case.
 */
using GARDENOR.Shared.DApp.Creo.App;
using Shared.DApp.Generic;
using Shared.ViewModel;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace GARDENOR.Shared.DApp.Creo.Definitions.ConfigValidation
{
    public class GTCompareViewModel : global::Shared.ViewModel.GTBindableBaseNoValidation
    {
        /// <summary>
        /// Rebuilt on every load of its side. When an option key repeats, the later option replaces
        /// the earlier one.
        /// </summary>
        private Dictionary<string, GTPtcConfigOption> _helpDictLeft;
        private Dictionary<string, GTPtcConfigOption> _helpDictRight;

        /// <summary>
        /// Compares the config options of two Creo projects of the registry, chosen as SelectedLeft
        /// and SelectedRight.
        /// </summary>
        public GTCompareViewModel(IEnumerable<IGTGenericProject> registry)
        {
            Left = new ObservableCollection<GTPtcConfigOption>();
            Right = new ObservableCollection<GTPtcConfigOption>();
            // Only GTCreoProject entries of the given registry are offered for selection; the
            // others are dropped.
            Registry = new ObservableCollection<IGTGenericProject>(registry.OfType<GARDENOR.Core.DApp.Creo.GTCreoProject>());
        }

        public ObservableCollection<GTPtcConfigOption> Left { get; set; }

        public ObservableCollection<IGTGenericProject> Registry { get; set; }
        public ObservableCollection<GTPtcConfigOption> Right { get; set; }

        public GARDENOR.Core.DApp.Creo.GTCreoProject SelectedLeft
        {
            get => _selectedLeft; set
            {
                // A reload happens only when SetProperty reports a change, so assigning the same
                // project again keeps the current lists.
                if (SetProperty(ref _selectedLeft, value))
                    LoadLeftSide();
            }
        }

        public GARDENOR.Core.DApp.Creo.GTCreoProject SelectedRight
        {
            get => _selectedRight; set
            {
                if (SetProperty(ref _selectedRight, value))
                    LoadRightSide();
            }
        }

        GARDENOR.Core.DApp.Creo.GTCreoProject _selectedLeft;
        GARDENOR.Core.DApp.Creo.GTCreoProject _selectedRight;


        void DoCompare()
        {
            // The union of keys from both sides, without duplicates; for example, left {a,b} and
            // right {b,c} give a, b, c.
            List<string> maxList = new List<string>();
            maxList.AddRange(_helpDictLeft.Keys);
            maxList.AddRange(_helpDictRight.Keys.Where(x => !maxList.Contains(x)));

            this.Left.Clear();
            this.Right.Clear();

            // In that example the left rows become a, b and a blank, and the right rows become a
            // blank, b and c, so each row index pairs the same key.
            foreach (string k in maxList.OrderBy(x => x))
            {
                if (_helpDictLeft.ContainsKey(k))
                {
                    GTPtcConfigOption o = _helpDictLeft[k];

                    // IsEquals is written onto the option object held in the dictionary, and that
                    // same object is added to the list.
                    if (!_helpDictRight.ContainsKey(k) || !_helpDictRight[k].Value.Equals(o.Value, StringComparison.InvariantCultureIgnoreCase))
                        o.IsEquals = false;
                    else
                        o.IsEquals = true;
                    this.Left.Add(o);
                }
                else
                    this.Left.Add(new GTPtcConfigOption(-1, "", "", ""));

                if (_helpDictRight.ContainsKey(k))
                {
                    GTPtcConfigOption o = _helpDictRight[k];

                    if (!_helpDictLeft.ContainsKey(k) || !_helpDictLeft[k].Value.Equals(o.Value, StringComparison.InvariantCultureIgnoreCase))
                        o.IsEquals = false;
                    else
                        o.IsEquals = true;

                    this.Right.Add(o);
                }
                else
                    this.Right.Add(new GTPtcConfigOption(-1, "", "", ""));

            }
        }

        void LoadLeftSide()
        {
            this.Left.Clear();
            _helpDictLeft = new Dictionary<string, GTPtcConfigOption>();
            if (SelectedLeft != null)
            foreach (GTPtcConfigOption option in SelectedLeft.Model.AppViewModel.GetConfigData().Where(x => x.Key != "mapkey").ToList())
            {
                _helpDictLeft[option.Key] = option;
            }

            // An empty Right list means the other side has nothing to compare against, so this
            // side is shown alone.
            if (this.Right.Count == 0)
            {
                foreach (GTPtcConfigOption option in _helpDictLeft.Values.OrderBy(x => x.Key))
                {
                    this.Left.Add(option);
                }
            }
            else
                DoCompare();
        }
        void LoadRightSide()
        {
            this.Right.Clear();
            _helpDictRight = new Dictionary<string, GTPtcConfigOption>();
            if (SelectedRight != null)
            foreach (GTPtcConfigOption option in SelectedRight.Model.AppViewModel.GetConfigData().Where(x => x.Key != "mapkey").ToList())
            {
                _helpDictRight[option.Key] = option;
            }

            // This mirrors the left side: compare only when the left list already has rows.
            if (this.Left.Count == 0)
            {
                foreach (GTPtcConfigOption option in _helpDictRight.Values.OrderBy(x => x.Key))
                {
                    this.Right.Add(option);
                }
            }
            else
                DoCompare();
        }

    }




}
