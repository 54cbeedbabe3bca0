/*
 * Flyout that edits a computer group entry in place: the DTO is bound directly, and a clone keeps
 * the values for undoing. Close either deletes an entry whose Id went from 0 to a new value while
 * the flyout was open, or copies four fields back from the clone. Delete asks a yes/no question
 * first, and Save asks the computer group view model to persist the entry by its Id. Close, Save
 * and a confirmed Delete end by sending the top-flyout message on the UI thread.
 */
#pragma warning disable CS0114, CS0108

using System.Windows;
using CommunityToolkit.Mvvm.DependencyInjection;
using GARDENOR.Shared.DB.DTO;
using GARDENOR.ViewModel;
using MahApps.Metro.Controls.Dialogs;
using Shared.Messages;
using Shared.Messages.Impl;
using Shared.Threading;

namespace GARDENOR.Configurator.UI.Controls.Dialogs
{
    public partial class GTEditComputerFlyOut
    {
        readonly GTSimpleGroupEntryDto _model;
        readonly GTSimpleGroupEntryDto _modelOld;

        public GTEditComputerFlyOut(GTSimpleGroupEntryDto model)
        {
            InitializeComponent();
            DataContext = model;
            _model = model;
            // The clone is taken before any binding can change the model, so it holds the values
            // as they were on opening.
            _modelOld = model.Clone();
        }

        void Close(object sender, RoutedEventArgs e)
        {
            // An old Id of 0 with a new Id means the entry got an Id while open, so cancelling
            // removes it instead of reverting it.
            if (_model.Id != _modelOld.Id && _modelOld.Id == 0)
                Ioc.Default.GetService<GTComputerGroupEntryViewModel>()?.OnDelete(_model.Id);
            else
            {
                // Only these four fields are reverted, and any other edited property keeps its new
                // value.
                _model.Comment = _modelOld.Comment;
                _model.Name = _modelOld.Name;
                _model.DisplayName = _modelOld.DisplayName;
                _model.Locked = _modelOld.Locked;
            }

            GTDispatcherHelper.CheckBeginInvokeOnUI(() =>
                GTMessenger.Send(new GTShowFlyout(GTShowFlyout.GTFlyoutPosition.Top)));
        }

        void Delete(object sender, RoutedEventArgs e)
        {
            GTDispatcherHelper.CheckBeginInvokeOnUI(() =>
                GTMessenger.Send(new GTAskUserMessage("Dialog_Delete_Computer", "Dialog_Delete_Computer_Permanent",
                    null, _model.DisplayName, MessageDialogStyle.AffirmativeAndNegative, ret =>
                    {
                        // A negative answer leaves the entry and the open flyout untouched.
                        if (ret == MessageDialogResult.Negative) return;
                        Ioc.Default.GetService<GTComputerGroupEntryViewModel>()?.OnDelete(_model.Id);
                        GTMessenger.Send(new GTShowFlyout(GTShowFlyout.GTFlyoutPosition.Top));
                    }, GTAskUserMessage.YesNoDialogSettings)));
        }

        void Save(object sender, RoutedEventArgs e)
        {
            GTDispatcherHelper.CheckBeginInvokeOnUI(() =>
            {
                Ioc.Default.GetService<GTComputerGroupEntryViewModel>()?.OnSave(_model.Id);
                GTMessenger.Send(new GTShowFlyout(GTShowFlyout.GTFlyoutPosition.Top));
            });
        }
    }
}
