using System.Windows;
using System.Windows.Controls;
using CommunityToolkit.Mvvm.DependencyInjection;
using GARDENOR.Shared.DB.DTO;
using GARDENOR.ViewModel;
using MahApps.Metro.Controls.Dialogs;
using Shared.Messages;
using Shared.Messages.Impl;
using Shared.Threading;

namespace GARDENOR.Configurator.UI.Controls.Dialogs
{
    /// <summary>
    /// The flyout that edits one user of the user list (GTAllUserGrid), the user counterpart of
    /// GTEditComputerFlyOut. The fields are bound to the passed entry, so it changes as the user
    /// types; Close without saving puts the edited fields back.
    /// </summary>
    public partial class GTEditUserFlyOut : UserControl
    {
        private readonly GTSimpleGroupEntryDto _model;
        private readonly GTSimpleGroupEntryDto _modelOld;

        public GTEditUserFlyOut(GTSimpleGroupEntryDto model)
        {
            InitializeComponent();
            DataContext = model;
            _model = model;
            // Snapshot taken before any edit, used by Close to tell a new entry from an existing
            // one and to roll back fields.
            _modelOld = model.Clone();
        }

        private void Close(object sender, RoutedEventArgs e)
        {
            // An entry whose Id was 0 when opened and has since received one was created by this
            // flyout; closing removes it again.
            if (_model.Id != _modelOld.Id && _modelOld.Id == 0)
            {
                Ioc.Default.GetService<GTUserGroupEntryViewModel>()?.OnDelete(_model.Id);
            }
            else
            {
                _model.Name = _modelOld.Name;
                _model.Alias = _modelOld.Alias;
                _model.AliasShort = _modelOld.AliasShort;
                _model.AliasLong = _modelOld.AliasLong;
                _model.Email = _modelOld.Email;
                _model.Comment = _modelOld.Comment;
                _model.Locked = _modelOld.Locked;
            }

            GTDispatcherHelper.CheckBeginInvokeOnUI(() =>
                GTMessenger.Send(new GTShowFlyout(GTShowFlyout.GTFlyoutPosition.Top)));
        }

        private void Delete(object sender, RoutedEventArgs e)
        {
            GTDispatcherHelper.CheckBeginInvokeOnUI(() =>
                GTMessenger.Send(new GTAskUserMessage("Dialog_Delete_User", "Dialog_Delete_User_Permanent",
                    null, _model.DisplayName, MessageDialogStyle.AffirmativeAndNegative, ret =>
                    {
                        if (ret != MessageDialogResult.Affirmative) return;
                        Ioc.Default.GetService<GTUserGroupEntryViewModel>()?.OnDelete(_model.Id);
                        GTMessenger.Send(new GTShowFlyout(GTShowFlyout.GTFlyoutPosition.Top));
                    }, GTAskUserMessage.YesNoDialogSettings)));
        }

        private void Save(object sender, RoutedEventArgs e)
        {
            GTDispatcherHelper.CheckBeginInvokeOnUI(() =>
            {
                Ioc.Default.GetService<GTUserGroupEntryViewModel>()?.OnSave(_model.Id);
                GTMessenger.Send(new GTShowFlyout(GTShowFlyout.GTFlyoutPosition.Top));
            });
        }
    }
}
