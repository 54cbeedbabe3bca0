/*
 * Shows which unit is currently selected in a WPF user control, and offers a button whose context
 * menu lists the entries of the GTUnitsViewModel found in DataContext. The constructor subscribes
 * to four messenger messages: personal settings changes update the shown name and image, theme
 * changes recolor the text and icon, the load-before-validation message checks the stored current
 * units against the database, and the hide message collapses the whole view. The validating Load
 * and the parameterless Load share GTAbstractGlobals.CurrentUnits and GTGlobals.HasMultiUnits. The
 * parameterless Load rebuilds the menu and recomputes HasMultiUnits, which AddPresetButton_Click
 * and ShowMultiUnitSwitchDialog then read. The validating Load ends with the parameterless Load on
 * every path, because it calls it from its finally block.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using CommunityToolkit.Mvvm.Messaging;
using Shared;
using Shared.Converter;
using GARDENOR.Shared.DB;
using Shared.DB.DTO;
using Shared.Enums.ELROTRA;
using Shared.Extensions;
using Shared.Messages;
using Shared.Messages.Impl;
using Shared.Threading;
using GARDENOR.Starter.UI.Dialogs;
using GARDENOR.ViewModel;

namespace GARDENOR.Starter.UI;

/// <summary>
/// Interaction logic for GTStarterUnitSettings.xaml
/// </summary>
public partial class GTStarterUnitSettings : UserControl
{
    #region Konstruktoren

    /// <summary>
    /// Initializes a new instance of the <see cref="GTStarterUnitSettings" /> class.
    /// </summary>
    public GTStarterUnitSettings()
    {
        // Must come first, because the handlers and Load below use the named XAML elements such as
        // ModifySettings, TxtUnitName and UnitImage.
        InitializeComponent();

        // Registrieren der Nachrichten
        GTMessenger.Register<GTPersonalSettingsChanged>(this, PersonalSettingsChanged);
        GTMessenger.Register<GTThemeChangedMessage>(this, ThemeChangedMessage);
        // This message goes to the two-argument Load overload, which validates the stored
        // selection; the parameterless Load below only rebuilds the display.
        GTMessenger.Register<GTLoadSettingsBeforeValidationMessage>(this, Load);
        GTMessenger.Register<GTHideUnitSelectionMsg>(this, HideView);

        // Runs synchronously during construction, with whatever DataContext the control has at
        // that moment.
        Load();
    }

    #endregion

    #region Delegate und Events

    /// <summary>
    /// Handles the <see cref="E:AddPresetButton_Click" /> event.
    /// </summary>
    /// <param name="sender">The source of the event.</param>
    /// <param name="e">The <see cref="System.Windows.RoutedEventArgs"/> instance containing the event data.</param>
    private void AddPresetButton_Click(object sender, System.Windows.RoutedEventArgs e)
    {
        // Only a FrameworkElement sender that carries a context menu gets past these guards; any
        // other click is ignored.
        if (sender is not FrameworkElement btn) return;
        if (btn.ContextMenu == null) return;

        // HasMultiUnits is set at the end of the parameterless Load. When it is true, the flyout
        // dialog replaces the menu, and passing false still shows it because the flag itself
        // satisfies the check in ShowMultiUnitSwitchDialog.
        if (GTGlobals.HasMultiUnits)
        {
            ShowMultiUnitSwitchDialog(false);
        }
        else
        {
            // Menü sofort zeigen, Änderung erfolgt durch gewählte Buttons
            btn.ContextMenu.IsOpen = true;
            // Anchors the menu below the button, shifted 5 units to the left.
            btn.ContextMenu.PlacementTarget = btn;
            btn.ContextMenu.Placement = System.Windows.Controls.Primitives.PlacementMode.Bottom;
            btn.ContextMenu.HorizontalOffset = -5;
            btn.ContextMenu.VerticalOffset = 0;
        }
    }

    #endregion

    #region Methoden

    /// <summary>
    /// Versteckt die UnitSelection Ansicht, da wir in der Zuweisung nur eine Auswahlmöglichkeit haben
    /// </summary>
    /// <param name="recipient">The recipient.</param>
    /// <param name="message">The message.</param>
    private void HideView(object recipient, GTHideUnitSelectionMsg message)
    {
        // Hides both the control and the settings button, using the same GTDispatcherHelper call
        // as the other message handlers.
        GTDispatcherHelper.CheckBeginInvokeOnUI(() =>
                                                {
                                                    Visibility = Visibility.Collapsed;
                                                    ModifySettings.Visibility = Visibility.Collapsed;
                                                });
    }

    /// <summary>
    /// Prüft ob die Auswahl gültig ist. Falls nicht, wird dem Anwender ein MultiUnitDialog gezeigt
    /// damit dieser die Auswahl korregieren kann
    /// </summary>
    /// <param name="recipient"></param>
    /// <param name="message"></param>
    private void Load(object recipient, GTLoadSettingsBeforeValidationMessage message)
    {
        // The whole check runs inside one GTDispatcherHelper callback, so the finally block below
        // redraws the display in that same callback.
        GTDispatcherHelper.CheckBeginInvokeOnUI(() =>
                                                {
                                                    try
                                                    {
                                                        // Counts root units that are not locked and whose
                                                        // group contains the user. Zero means nothing is
                                                        // selectable at all, so the stored selection is
                                                        // cleared; the finally block still redraws.
                                                        if (GTDataBase.GetInstance()
                                                                      .GetAllRootUnits()
                                                                      .Where(x => x.Unit.BlnLocked != GTYesNo.Yes && x.Unit.UserIsInGroup())
                                                                      .ToList()
                                                                      .Count ==
                                                            0)
                                                        {
                                                            // Wenn es keine Units mehr gibt, dann die aktuellen Units leeren
                                                            GTAbstractGlobals.CurrentUnits.ClearUnits();
                                                            return;
                                                        }

                                                        // Wenn eine der gespeicherten Einheiten nicht in der Liste der aufrufbaren Einheiten ist
                                                        // dann MultiUnitSwitchDialog öffnen
                                                        foreach (GTTreeViewUnitItemDto cUnit in GTAbstractGlobals.CurrentUnits)
                                                        {
                                                            // The first stored unit that the user has lost group
                                                            // rights for, or that no longer sits in the tree
                                                            // under its AncestorId, forces the switch dialog and
                                                            // ends the check.
                                                            if (!cUnit.Unit.UserIsInGroup() ||
                                                                !GTDataBase.GetInstance().CheckChildUnitIsInTree(cUnit.AncestorId, cUnit.Unit.IntId))
                                                            {
                                                                ShowMultiUnitSwitchDialog(true);
                                                                return;
                                                            }
                                                        }

                                                        // Covers all units, not only roots, that the user
                                                        // has group rights for, including locked ones; the
                                                        // lock state is filtered in the checks below.
                                                        List<GTUnitDto> allCurrenList =
                                                            GTDataBase.GetInstance().GetAllUnits().Where(x => x.UserIsInGroup()).ToList();

                                                        // No unit is stored yet, so the outcome depends on
                                                        // how many unlocked units the user can reach.
                                                        // Example: three accessible units with two locked
                                                        // gives a count of 1, so the hide message is sent.
                                                        // Three units with none locked gives a count of 3,
                                                        // which forces the dialog.
                                                        if (GTAbstractGlobals.CurrentUnits.Count == 0)
                                                        {
                                                            if (!allCurrenList.Any())
                                                            {
                                                                return;
                                                            }

                                                            if (allCurrenList.All(x => x.BlnLocked == GTYesNo.Yes))
                                                            {
                                                                return;
                                                            }

                                                            // The one unit assigned is no choice, so the
                                                            // selection is hidden once the header below is
                                                            // rebuilt.
                                                            if (allCurrenList.Count(x => x.BlnLocked != GTYesNo.Yes) == 1)
                                                            {
                                                                // The send is queued with Dispatcher.BeginInvoke
                                                                // instead of being sent directly, so it runs after
                                                                // the current callback and its finally-block Load
                                                                // have finished.
                                                                Dispatcher.BeginInvoke(new Action(GTMessenger.Send<GTHideUnitSelectionMsg>));
                                                                return;
                                                            }

                                                            if (allCurrenList.Count(x => x.BlnLocked != GTYesNo.Yes) <= 1)
                                                            {
                                                                return;
                                                            }

                                                            ShowMultiUnitSwitchDialog(true);
                                                            return;
                                                        }

                                                        if (GTAbstractGlobals.CurrentUnits.Count != 0)
                                                        {
                                                            // Units are stored, but the user has group rights
                                                            // for none of the units in the database.
                                                            if (!allCurrenList.Any())
                                                            {
                                                                //eine Unit für die der Benutzer keine rechte hat, sollte nicht ausgewählt werden
                                                                GTAbstractGlobals.CurrentUnits.ClearUnits();
                                                                return;
                                                            }
                                                        }

                                                        // CurrentUnits is not empty at this point, so Last()
                                                        // has an element. When GTUnitDto.IsLeaf reports
                                                        // false for the last stored unit's id, the dialog is
                                                        // forced so the user can pick further down the tree.
                                                        GTTreeViewUnitItemDto last = GTAbstractGlobals.CurrentUnits.Last();
                                                        if (!GTUnitDto.IsLeaf(last.IntId))
                                                            ShowMultiUnitSwitchDialog(true);
                                                    }
                                                    catch
                                                    {
                                                        // Any exception thrown during validation is handled
                                                        // by forcing the switch dialog instead of keeping a
                                                        // selection that could not be checked.
                                                        ShowMultiUnitSwitchDialog(true);
                                                    }
                                                    finally
                                                    {
                                                        // Runs after every early return and after the catch,
                                                        // so the menu and header always reflect the outcome
                                                        // of the check.
                                                        Load();
                                                    }
                                                });
    }

    /// <summary>
    /// Loads the cur Units.
    /// </summary>
    private void Load()
    {
        // Without the named settings button there is nothing to fill, so this Load returns without
        // changes.
        if (ModifySettings == null)
            return;

        // With no context menu there is nowhere to list the units, so only the button is hidden.
        if (ModifySettings.ContextMenu == null)
        {
            ModifySettings.Visibility = Visibility.Collapsed;
            return;
        }

        // The old entries are removed before the view model is fetched again, so repeated loads do
        // not pile up duplicate menu items.
        ModifySettings.ContextMenu.Items.Clear();
        (DataContext as GTUnitsViewModel)?.Fetch();

        IEnumerable<GTUnitMenuItem> unitItems =
            (DataContext as GTUnitsViewModel).Select(unit => new GTUnitMenuItem(unit));

        foreach (GTUnitMenuItem unit in unitItems)
        {
            ModifySettings.ContextMenu.Items.Add(unit);
        }

        // Covers both an empty view model and a DataContext that is not a GTUnitsViewModel. In
        // either case HasMultiUnits is reset and the whole control is collapsed.
        if ((DataContext as GTUnitsViewModel) is not { Count: > 0 })
        {
            GTGlobals.HasMultiUnits = false;
            Visibility = Visibility.Collapsed;
            ModifySettings.Visibility = Visibility.Collapsed;
            return;
        }

        Visibility = Visibility.Visible;
        // With exactly one menu entry, the button stays visible only if the current unit has
        // children the user may access. Otherwise the single-unit panel shows that one unit's name
        // and image instead.
        if (ModifySettings.ContextMenu.Items.Count == 1)
        {
            // es gibt keine Unterunits
            IEnumerable<GTTreeViewUnitItemDto>
                childUnits = GTDataBase.GetInstance().GetChildUnits((DataContext as GTUnitsViewModel).CurrentUnit.IntId).Where(x => x.Unit.UserIsInGroup()).ToList();
            ModifySettings.Visibility = childUnits.Any() ? Visibility.Visible : Visibility.Collapsed;
            SingleUnit.Visibility = !childUnits.Any() ? Visibility.Visible : Visibility.Collapsed;

            // Wir zeigen die UserDefunit
            if (ModifySettings.ContextMenu.Items[0] is GTUnitMenuItem item &&
                item.DataContext is GTTreeViewUnitItemDto viewModel)
            {
                SingleTxtUnitName.Text = viewModel.Unit.TxtUnitName;
                try
                {
                    // The image comes from the first entry of CurrentUnits, not from the menu
                    // item. If the conversion throws, the backup icon is shown instead of the
                    // image.
                    SingleUnitImage.Source = (System.Windows.Media.ImageSource)new GTUriToCachedImageConverter().Convert(GTAbstractGlobals.CurrentUnits?[0]?.Unit?.UnitImage,
                                                                                                                         typeof(System.Windows.Media.Imaging.BitmapImage),
                                                                                                                         null,
                                                                                                                         null);
                    SingleUnitImage.Visibility = Visibility.Visible;
                    SingleUnitBackupIcon.Visibility = Visibility.Collapsed;
                }
                catch
                {
                    SingleUnitImage.Visibility = Visibility.Collapsed;
                    SingleUnitBackupIcon.Visibility = Visibility.Visible;
                }
            }
        }
        else
        {
            // With several entries there is a real choice, so the menu button replaces the
            // single-unit panel.
            SingleUnit.Visibility = Visibility.Collapsed;
            ModifySettings.Visibility = Visibility.Visible;
        }

        // Falls back in order: the view model's CurrentUnit name, then the first entry's name,
        // then an empty string.
        TxtUnitName.Text = (DataContext as GTUnitsViewModel).CurrentUnit?.Unit?.TxtUnitName ?? (DataContext as GTUnitsViewModel).FirstOrDefault()?.Unit?.TxtUnitName ?? string.Empty;

        try
        {
            // The header image uses the same source and the same fallback to UnitBackupIcon as the
            // single-unit image above.
            UnitImage.Source = (System.Windows.Media.ImageSource)new GTUriToCachedImageConverter().Convert(GTAbstractGlobals.CurrentUnits?[0]?.Unit?.UnitImage,
                                                                                                           typeof(System.Windows.Media.Imaging.BitmapImage),
                                                                                                           null,
                                                                                                           null);
            UnitImage.Visibility = Visibility.Visible;
            UnitBackupIcon.Visibility = Visibility.Collapsed;
        }
        catch
        {
            UnitImage.Visibility = Visibility.Collapsed;
            UnitBackupIcon.Visibility = Visibility.Visible;
        }

        // Ermitteln ob es Untereinheiten gibt
        List<long>
            allPossibleUnits = GTDataBase.GetInstance()
                                         .GetAllUnits()
                                         .Where(u => u.BlnLocked != GTYesNo.Yes && u.UserIsInGroup())
                                         .Select(x => x.IntId)
                                         .ToList(); // Alle Einheiten, die aus den Rechten freigeschaltet sind für den Anwender und die nicht gesperrt sind

        List<long> allAllowedUnits = GTDataBase.GetInstance().GetAllChildUnits().ToList(); // Alle einheiten die als Unterordner möglich sind

        // True when at least one reachable unit also appears among the child unit ids. Example:
        // reachable {1, 4, 7} and child ids {4, 9} intersect in {4}, so the result is true.
        // Reachable {1} with child ids {4, 9} gives false.
        GTGlobals.HasMultiUnits = allPossibleUnits.Intersect(allAllowedUnits).Any(); // Ermittlung, ob es Untereinheiten gibt, die aufrufbar sind
    }

    /// <summary>
    /// Handles the PersonalSettingsChanged event
    /// </summary>
    /// <param name="recipient">Wer die Nachricht erhalten hat</param>
    /// <param name="message">The message.</param>
    private void PersonalSettingsChanged(object recipient, GTPersonalSettingsChanged message)
    {
        // Any exception raised while handing the update to GTDispatcherHelper is discarded,
        // leaving the display unchanged.
        try
        {
            GTDispatcherHelper.CheckBeginInvokeOnUI(() =>
                                                    {
                                                        // Only messages with Level 0 change this control;
                                                        // messages with any other level are ignored.
                                                        if (message.Level != 0)
                                                            return;
                                                        // An empty display name hides the settings button
                                                        // and leaves the name and image as they were.
                                                        if (message.DisplayName.IsEmpty())
                                                        {
                                                            ModifySettings.Visibility = Visibility.Collapsed;
                                                            return;
                                                        }

                                                        ModifySettings.Visibility = Visibility.Visible;
                                                        TxtUnitName.Text = message.DisplayName;

                                                        try
                                                        {
                                                            // Takes the image from the message rather than from
                                                            // CurrentUnits. On a conversion failure the backup
                                                            // icon is shown instead.
                                                            UnitImage.Source = (System.Windows.Media.ImageSource)new GTUriToCachedImageConverter().Convert(message.Image,
                                                                                                                                                           typeof(System.Windows.Media.Imaging.BitmapImage),
                                                                                                                                                           null,
                                                                                                                                                           null);
                                                            UnitImage.Visibility = Visibility.Visible;
                                                            UnitBackupIcon.Visibility = Visibility.Collapsed;
                                                        }
                                                        catch
                                                        {
                                                            UnitImage.Visibility = Visibility.Collapsed;
                                                            UnitBackupIcon.Visibility = Visibility.Visible;
                                                        }
                                                    });
        }
        catch
        {
        }
    }

    /// <summary>
    /// Zeigt den Dialog um die Unit zu wechseln.
    /// </summary>
    private static void ShowMultiUnitSwitchDialog(bool force)
    {
        // With force set, the dialog appears even when HasMultiUnits is false, and the same flag
        // is passed on to GTMultiUnitSwitchDialog. It is shown as a flyout at the top through a
        // GTShowFlyout message.
        if (GTGlobals.HasMultiUnits || force)
            GTMessenger.Send(new GTShowFlyout(GTShowFlyout.GTFlyoutPosition.Top,
                                              true,
                                              new GTMultiUnitSwitchDialog(force),
                                              null));
    }

    #endregion

    #region

    /// <summary>
    /// Setzt die Labelfarbe auf die entsprechenden Systemfarbe
    /// </summary>
    /// <param name="recipient">The recipient.</param>
    /// <param name="message">The message.</param>
    private void ThemeChangedMessage(object recipient, GTThemeChangedMessage message)
    {
        // The brush is looked up again on every theme message, so the name text and the backup
        // icon both take the brush defined by the newly active theme.
        TxtUnitName.Foreground = FindResource("MahApps.Brushes.UnitForeGround") as System.Windows.Media.Brush;
        UnitBackupIcon.Foreground = FindResource("MahApps.Brushes.UnitForeGround") as System.Windows.Media.Brush;
    }

    #endregion
}
