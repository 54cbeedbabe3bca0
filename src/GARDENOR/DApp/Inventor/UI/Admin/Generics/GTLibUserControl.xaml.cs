/*
 * A WPF control that lists and edits the Inventor library entries for one usage id, usage type and
 * library type, and hands loading, saving, copying and deleting to the injected model. The
 * constructor subscribes to three messenger messages: a database load reloads the list, a text box
 * command passes an entry to the edit snapshot, and a reload message reloads when library type and
 * usage match. Edit tracking works through _isInit, _changed and _oldDto: GetOldValue marks a
 * change and clones the entry before editing, Save acts only when a change is marked, and losing
 * focus clears the mark. Editing a copied entry first asks the user, who can keep it as its own
 * entry or revert it to the snapshot. Row buttons carry the entry id in Tag, and "0" marks an
 * entry that is not saved yet.
 */
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using App_Inventor.DApp.Inventor.Enums;
using CommunityToolkit.Mvvm.Messaging;
using Database.Model.Templates.System.Dto;
using GARDENOR.Configurator.UI;
using GARDENOR.DApp.Inventor.UI.ViewModel;
using GARDENOR.Messages;
using MahApps.Metro.Controls.Dialogs;
using Shared.DB.Enums;
using Shared.Extensions;
using Shared.Messages;
using Shared.Messages.Impl;
using Shared.Threading;

namespace GARDENOR.DApp.Inventor.UI.Admin.Generics
{
    public class GTLibUserControl : UserControl
    {
        #region Fields

        /// <summary>
        /// Usage id written into each entry before saving and used to filter messenger messages
        /// meant for other controls.
        /// </summary>
        private readonly long _id;
        private readonly GTInvLibType _libType;
        private readonly IGTInvLibEntryModel _model;
        private readonly string _unitName;
        private readonly GTUsageType _usageType;

        /// <summary>
        /// Set by GetOldValue and cleared by LostFocusHandler; Save does nothing while it is false.
        /// </summary>
        private bool _changed;
        /// <summary>
        /// False only while LoadAllLibs calls LoadLibs, so GetOldValue ignores entries touched
        /// during that load.
        /// </summary>
        private bool _isInit;
        /// <summary>
        /// Clone of the entry taken before editing; used to revert a copied entry when the user
        /// declines to modify it.
        /// </summary>
        private IGTInvLibDto _oldDto;

        #endregion

        #region Construction

        public GTLibUserControl(long id, GTUsageType usageType, GTInvLibType libType, IGTInvLibEntryModel model, string unitName)
        {
            _id = id;
            _usageType = usageType;
            _libType = libType;
            _model = model;
            _unitName = unitName;

            // LoadLibs takes optional parameters so it fits the messenger handler signature and
            // can also be called directly.
            GTMessenger.Register<GTDatabaseLoaded>(this, LoadLibs);
            GTMessenger.Register<GTTextBoxCommandTriggered>(this, StartGotFocus);
            GTMessenger.Register<GTInvLibReloadMessage>(this, StartReload);

            LoadAllLibs();
        }

        #endregion

        #region Event Handling

        /// <summary>
        /// CommitEdit with exitEditingMode true commits the current row edit and leaves edit mode.
        /// </summary>
        protected void CancelEdit(object sender, RoutedEventArgs e)
        {
            var dataGrid = (DataGrid)sender;
            dataGrid.CommitEdit(DataGridEditingUnit.Row, true);
        }

        protected void Copy(object sender, RoutedEventArgs e)
        {
            var btn = sender as Button;
            // A null Tag or a Tag of "0" means the row has no stored entry, so there is nothing to
            // copy.
            if (btn?.Tag is null || btn.Tag.ToString() == "0")
            {
                return;
            }

            IGTInvLibDto entry = _model?.Find(btn.Tag.ToString());
            GTMessenger.Send(new GTShowFlyout(GTShowFlyout.GTFlyoutPosition.Top, true, new GTCopyLibFlyout(entry, _unitName)));
        }

        protected void Delete(object sender, RoutedEventArgs e)
        {
            var btn = sender as Button;
            if (btn?.Tag is null || btn.Tag.ToString() == "0")
            {
                return;
            }

            var entry = _model?.Find(btn.Tag.ToString());
            GTMessenger.Send(new GTAskUserMessage("Dialog_Inv_Delete_Lib", "Dialog_Inv_Delete_Lib_Message", null, entry?.DisplayName ?? string.Empty,
                                                  MessageDialogStyle.AffirmativeAndNegative, ret =>
                                                  {
                                                      if (ret != MessageDialogResult.Affirmative)
                                                      {
                                                          return;
                                                      }

                                                      // The Tag is parsed again here, when the user
                                                      // confirms, and the model deletes by that id.
                                                      _model?.OnDelete(int.Parse(btn.Tag.ToString()));
                                                  }, GTAskUserMessage.YesNoDialogSettings));
        }

        protected void GetOldValue(object sender, RoutedEventArgs e)
        {
            var ctrl = sender as Control;
            if (ctrl is null)
            {
                return;
            }

            var dto = ctrl.DataContext as IGTInvLibDto;
            if (dto is null)
            {
                return;
            }

            GetOldValue(dto);
        }

        protected void LostFocusHandler(object sender, RoutedEventArgs e)
        {
            _changed = false;
        }

        /// <summary>
        /// Guards in order: init done and a change marked, sender is a control, its DataContext is
        /// a library entry, and the entry has a display name; then the entry is tied to this
        /// control's usage id.
        /// </summary>
        protected void Save(object sender, RoutedEventArgs e)
        {
            if (!_isInit || !_changed)
            {
                return;
            }

            var btn = sender as Control;
            if (btn is null)
            {
                return;
            }

            var obj = btn.DataContext;
            var ctx = obj as IGTInvLibDto;
            if (ctx is null)
            {
                return;
            }

            if (ctx.DisplayName.IsEmpty())
            {
                return;
            }

            if (ctx.UsageId != _id)
            {
                ctx.UsageId = _id;
            }

            if (ctx.OriginalId is not null)
            {
                // The snapshot is held in a local so the dialog callback reverts to the value
                // present when Save was clicked, even if _oldDto changes before the user answers.
                IGTInvLibDto original = _oldDto;
                GTMessenger.Send(new GTAskUserMessage("Global_Warning_Title", "Dialog_Inv_Modify_Copied_Lib", MessageDialogStyle.AffirmativeAndNegative,
                                                      ret =>
                                                      {
                                                          if (ret == MessageDialogResult.Affirmative)
                                                          {
                                                              // Confirming clears OriginalId, so the entry is
                                                              // saved as its own and no longer counts as a copy.
                                                              ctx.OriginalId = null;
                                                              SaveLib(btn, ctx);
                                                          }
                                                          else
                                                          {
                                                              ctx.ResetChangeableValues(original);
                                                          }
                                                      }, GTAskUserMessage.YesNoDialogSettings));
            }
            else
            {
                SaveLib(btn, ctx);
            }
        }

        #endregion

        #region Implementation

        /// <summary>
        /// Depth-first and lazy; it yields a matching node and still searches its children, so
        /// nested matches are returned too.
        /// </summary>
        private static IEnumerable<T> FindVisualChildren<T>(DependencyObject depObj) where T : DependencyObject
        {
            if (depObj is null)
            {
                yield break;
            }

            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(depObj); i++)
            {
                DependencyObject child = VisualTreeHelper.GetChild(depObj, i);
                if (child is T tChild)
                {
                    yield return tChild;
                }

                foreach (T childOfChild in FindVisualChildren<T>(child))
                {
                    yield return childOfChild;
                }
            }
        }

        private void GetOldValue(IGTInvLibDto dto)
        {
            if (!_isInit)
            {
                return;
            }

            _changed = true;
            // The clone keeps the pre-edit values that Save may need for ResetChangeableValues.
            _oldDto = dto.Clone() as IGTInvLibDto;
        }

        private void LoadAllLibs()
        {
            _isInit = false;
            LoadLibs();
            _isInit = true;
        }

        private void LoadLibs(object recipient = null, GTDatabaseLoaded message = null)
        {
            // Runs the model load on the UI thread, since the database-loaded message may arrive
            // from another thread.
            GTDispatcherHelper.CheckBeginInvokeOnUI(() =>
            {
                _model?.LoadAllLibraries(_id, _usageType, _libType);
            });
        }

        private void SaveLib(Control btn, IGTInvLibDto ctx)
        {
            // The model saves by id, usage type and library type; a null result means nothing was
            // saved and the buttons stay as they are.
            IGTInvLibDto saved = _model?.OnSave(ctx.Id, ctx.UsageType, ctx.LibType);
            if (saved is null)
            {
                return;
            }

            // Finds every button in this control whose Tag equals the saved id, other than the one
            // that triggered the save, and shows them only for a non-zero id.
            var buttons = FindVisualChildren<Button>(this).Where(x => x.Tag is not null && x.Tag.ToString() == saved.Id.ToString());
            foreach (var b in buttons.Where(b => !Equals(b, btn)))
            {
                b.Visibility = saved.Id != 0 ? Visibility.Visible : Visibility.Collapsed;
            }
        }

        private void StartGotFocus(object recipient, GTTextBoxCommandTriggered message)
        {
                // Text box commands from controls with another usage id are ignored.
                if (message.OriginalDto.UsageId != _id)
                {
                    return;
                }

                GetOldValue(message.OriginalDto);
            
        }

        private void StartReload(object recipient, GTInvLibReloadMessage message)
        {
            // && binds tighter than ||: the message is ignored if the library type differs, or if
            // it names a usage id other than _id; a message without a usage id reloads every
            // control of that type, and a null message is ignored because the null LibType differs
            // from _libType.
            if (_libType != message?.LibType || message.UsageId.HasValue && message.UsageId != _id)
            {
                return;
            }

            LoadAllLibs();
        }

        #endregion
    }
}
