/*
 * Lets the user pick a unit path through cascading comboboxes, one per hierarchy level, and
 * applies that path as the current units. The constructor builds the root combobox and then the
 * chain of descendants with AddChildUnits. Whenever a level changes, UnitHasChanged cuts the chain
 * at that level and rebuilds it, keeping _choices and the Units panel's children aligned by index.
 * Apply stores _choices globally, saves them and queues a project reload, and Close removes the
 * ChangeUnit app status before the flyout is shown. A help page sits beside the choices and is
 * hidden while any progress dialog is open; the messenger handlers that manage this act only once
 * _isInit is set.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using CommunityToolkit.Mvvm.Messaging;
using GARDENOR.Shared;
using GARDENOR.Shared.Config;
using GARDENOR.Shared.Messages;
using GARDENOR.ViewModel;
using Shared;
using Shared.AppStatus;
using Shared.Const;
using Shared.DB.DTO;
using Shared.Enums.ELROTRA;
using Shared.i18n;
using Shared.Messages;
using Shared.Messages.Impl;
using Shared.Threading;
using Shared.Util;
using NLog;

// ReSharper disable PossibleMultipleEnumeration

namespace GARDENOR.Starter.UI.Dialogs
{
#pragma warning disable S1144 // Unused private types or members should be removed
    public partial class GTMultiUnitSwitchDialog
#pragma warning restore S1144 // Unused private types or members should be removed
    {
        #region fields

        /// <summary>
        /// Holds the selected item for each level, and index i matches Units.Children[i]. An entry
        /// is null when that level's view model has no current item.
        /// </summary>
        private readonly List<GTTreeViewUnitItemDto> _choices = new List<GTTreeViewUnitItemDto>();
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// Counts the progress dialogs that are open now. The help browser becomes visible again
        /// only when this falls back to zero.
        /// </summary>
        private int _count;
        /// <summary>
        /// Gates the messenger handlers and UnitHasChanged. It is false during construction and
        /// while the chain is rebuilt, so events raised then are ignored.
        /// </summary>
        private bool _isInit;

        #endregion

        #region public methods

        public GTMultiUnitSwitchDialog(bool force)
        {
            InitializeComponent();
            // Without a GTUnitsViewModel there is nothing to choose from, so the dialog closes
            // itself at once.
            if (!(DataContext is GTUnitsViewModel units))
            {
                Close(null, null);
                return;
            }

            units.Fetch();
            GTMessenger.Register<GTOpenProgressDialogMessage>(this, HideBrowser);
            GTMessenger.Register<GTCloseProgressDialogMessage>(this, ShowBrowser);
            GTMessenger.Register<GTAskUserMessage>(this, SetWebBrowser);
            _choices.Add(units.CurrentUnit);
            // The root combobox uses parent id -1 at level 0 with no indent, and it pairs with
            // units.CurrentUnit added just above.
            var unitsCb = new GTUnitComboboxView(new GTComboboxUnitsViewModel(-1, 0, UnitHasChanged), 0);
            Units.Children.Add(unitsCb);
            AddChildUnits(units.CurrentUnit.IntId, 1);
            // When forced, the user can't cancel and may apply the preselected path at once.
            // Otherwise Apply stays disabled until UnitHasChanged runs.
            CancelButton.IsEnabled = !force;
            ApplyButton.IsEnabled = force;
            // The root stays visible even if GTUnitComboboxView collapsed it for having a single
            // item with children.
            Units.Children[0].Visibility = Visibility.Visible;
            Navigate();
            GTMessenger.Send(new GTAddAppStatus(GTAppStates.ChangeUnit));
            // This is set last so that callbacks fired while the chain is built are ignored.
            _isInit = true;
        }

        #endregion

        #region private methods

        /// <summary>
        /// Appends one combobox per level below parentId, following each level's current item down
        /// until a level has no unlocked children that the user belongs to. The indent grows only
        /// after a visible combobox, so a hidden level does not shift the next one: starting at
        /// level 1, the sequence visible, hidden, visible gives margins 15, 30 and 30. Any
        /// exception ends the chain where it stands.
        /// </summary>
        private void AddChildUnits(long parentId, int level)
        {
            var marginLevel = level;
            while (true)
            {
                try
                {
                    var view = new GTComboboxUnitsViewModel(parentId, level, UnitHasChanged);
                    var unitCombobox = new GTUnitComboboxView(view, 15 * marginLevel);
                    if (unitCombobox.Visibility == Visibility.Visible) marginLevel++;
                    Units.Children.Add(unitCombobox);
                    _choices.Add(view.CurrentItem);
                    List<GTUnitDto> childUnits;
                    try
                    {
                        // Only children whose unit the user is in a group for, and that are not
                        // locked, count. A null item or unit, or a lookup that throws, yields an
                        // empty list.
                        childUnits = view.CurrentItem?.Unit?.GetChildren(view.CurrentItem.AncestorId)
                            .Where(x => x.Unit.UserIsInGroup() && x.Unit.BlnLocked != GTYesNo.Yes).Select(x => x.Unit).ToList() ?? new List<GTUnitDto>(0);
                    }
                    catch
                    {
                        childUnits = new List<GTUnitDto>();
                    }

                    // Stopping here leaves the last combobox and its choice in place. The loop
                    // goes deeper only through a non-null current item.
                    if (!childUnits.Any() || view.CurrentItem == null) return;
                    parentId = view.CurrentItem.IntId;
                    level++;
                }
                catch (Exception)
                {
                    return;
                }
            }
        }

        /// <summary>
        /// Closes the dialog first, then writes _choices into the global current units, saves them
        /// as last used, refetches, resets system envs and announces the level-0 unit. First throws
        /// if there is no level-0 unit; that is logged at debug level, and the project reload is
        /// still queued with SendDatabaseSelected as the progress dialog's callback.
        /// </summary>
        private void Apply(object sender, RoutedEventArgs e)
        {
            Close(sender, e);
            GTAbstractGlobals.CurrentUnits.AddOrReplace(_choices);
            GTConfigDb.Instance.SaveLastUsedUnit(GTAbstractGlobals.CurrentUnits);
            (DataContext as GTUnitsViewModel)?.Fetch();
            GTGlobals.ResetSystemEnvs();
            try
            {
                GTMessenger.Send(new GTPersonalSettingsChanged(GTAbstractGlobals.CurrentUnits.First(x => x.Unit.Level == 0)));
            }
            catch (Exception exp)
            {
                Logger.Debug(exp);
            }

            GTDispatcherHelper.CheckBeginInvokeOnUI(() => GTMessenger.Send(new GTOpenProgressDialogMessage(GTShowMessageConst.Project, GTLangUtil.GetTranslation("Dialog_Refresh_Projects"), GTLangUtil.GetTranslation("Dialog_Refresh_Projects_Validate"), SendDatabaseSelected)));
        }

        /// <summary>
        /// This is also the cancel path. The flyout is shown only from the callback of the
        /// ChangeUnit status removal.
        /// </summary>
        private void Close(object sender, RoutedEventArgs e)
        {
            GTMessenger.Send(new GTRemoveAppStatus(GTAppStates.ChangeUnit, _ => SendClose()));
        }

        private void HideBrowser(object recipient, GTOpenProgressDialogMessage obj)
        {
            if (!_isInit) return;
            // Counts nested progress dialogs so that ShowBrowser reveals the browser only after
            // the last one closes.
            _count++;
            GTDispatcherHelper.CheckBeginInvokeOnUI(() => HelpBrowser.Visibility = Visibility.Collapsed);
        }

        private void Navigate()
        {
            try
            {
                var custom = SearchCustomHelpFiles();
                // A custom information file wins; otherwise the bundled app_selectunits.html is
                // used. Nothing is shown if neither file exists.
                var file = File.Exists(custom) ? custom : GTAppUtil.GetHelpFile("app_selectunits.html");
                if (File.Exists(file)) HelpBrowser.Navigate(new Uri(file));
            }
            catch
            {
                // ignore
            }
        }

        /// <summary>
        /// Searches the units folder's _Information directory in this order: current-language html,
        /// English html, current-language txt, English txt. A null language is treated as en. The
        /// last candidate is returned without a check, so callers must test that it exists.
        /// </summary>
        private static string SearchCustomHelpFiles()
        {
            var infoDir = Path.Combine(GTAppUtil.GetUnitsFolder(""), "_Information");
            var infofile = Path.Combine(infoDir, "unit_custom_information_" + (GTLangUtil.CurrentLang ?? "en") + ".html");
            if (File.Exists(infofile)) return infofile;
            infofile = Path.Combine(infoDir, "unit_custom_information_en.html");
            if (File.Exists(infofile)) return infofile;
            infofile = Path.Combine(infoDir, "unit_custom_information_" + (GTLangUtil.CurrentLang ?? "en") + ".txt");
            if (File.Exists(infofile)) return infofile;
            infofile = Path.Combine(infoDir, "unit_custom_information_en.txt");
            return infofile;
        }

        private void SendClose()
        {
            GTDispatcherHelper.CheckBeginInvokeOnUI(() => GTMessenger.Send(new GTShowFlyout()));
        }

        /// <summary>
        /// Waits 300 ms and then asks for projects to be loaded. If sending throws, it tries once
        /// more after another 300 ms and drops any second failure.
        /// </summary>
        private static void SendDatabaseSelected()
        {
            try
            {
                Thread.Sleep(300);
                GTMessenger.Send<GTLoadProjectsMessage>();
            }
            catch
            {
                try
                {
                    Thread.Sleep(300);
                    GTMessenger.Send<GTLoadProjectsMessage>();
                }
                catch
                {
                    // ignore
                }
            }
        }

        private void SetWebBrowser(object recipient, GTAskUserMessage obj)
        {
            if (!_isInit) return;
            obj.WebBrowser.Add(HelpBrowser);
            HelpBrowser.Visibility = Visibility.Collapsed;
        }

        private void ShowBrowser(object recipient, GTCloseProgressDialogMessage obj)
        {
            if (!_isInit) return;
            _count--;
            // For example, with two dialogs open, the first close leaves _count at 1 and the
            // browser hidden.
            if (_count > 0) return;
            GTDispatcherHelper.CheckBeginInvokeOnUI(() => HelpBrowser.Visibility = Visibility.Visible);
        }

        /// <summary>
        /// Rebuilds the chain below the changed level. Entries from index level onward are dropped
        /// from _choices, the comboboxes after index level are removed, the new item takes index
        /// level, and AddChildUnits draws the deeper levels. For example, with four choices and a
        /// change at level 1, choice 0 and comboboxes 0 and 1 are kept, the item becomes choice 1,
        /// and the chain is rebuilt from level 2.
        /// </summary>
        private void UnitHasChanged(int level, GTTreeViewUnitItemDto item)
        {
            if (!_isInit || item == null) return;
            if (_choices.Count < level) return;
            var drawLevel = level + 1;

            // This is cleared during the rebuild so that changes raised by the new comboboxes
            // don't re-enter here.
            _isInit = false;
            _choices.RemoveRange(level, _choices.Count - level);
            Units.Children.RemoveRange(drawLevel, Units.Children.Count - drawLevel);
            _choices.Add(item);
            AddChildUnits(item.IntId, drawLevel);
            ApplyButton.IsEnabled = true;
            _isInit = true;
        }

        #endregion
    }
}
