/*
 * Loads one unit into bindable properties for editing and writes edits back to the database.
 * FetchData fills the fields, the unit-type suggestions and the access-group choices with _isInit
 * cleared, so ChangeSetting ignores those assignments. Once loading ends, a change to AccessGroup
 * saves only the group assignment. Any other change copies every editable field into the stored
 * unit, saves it and sends a reload message. The text-box button command lets the user pick a
 * configuration folder.
 */
using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Windows.Input;
using GARDENOR.Messages;
using GARDENOR.Shared.DB;
using GARDENOR.Shared.DB.DTO;
using Shared.DB.DTO;
using Shared.DB.Enums;
using Microsoft.WindowsAPICodePack.Dialogs;
using PostSharp.Patterns.Model;
using Shared.Enums.ELROTRA;
using Shared.Extensions;
using Shared.Messages.Impl;
using Shared.Util;
using Shared.ViewModel;
using NLog;

namespace GARDENOR.Shared.ViewModel.Group
{
    [NotifyPropertyChanged(ExcludeExplicitProperties = true)]
    public class GTUnitViewModel : GTBindableBaseNoValidation
    {
        #region Field

        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();
        private ObservableCollection<GTTblAccessGroupDto> _accessGroup = new ObservableCollection<GTTblAccessGroupDto>();
        private ObservableCollection<string> _allUnitTyps;
        /// <summary>
        /// Gate for ChangeSetting: false while FetchData runs, so loading values does not save them
        /// back.
        /// </summary>
        private bool _isInit;
        private bool _isMultiUnit;
        private GTUnitDto _unit;

        /// <summary>
        /// Cache for the command; the TextBoxButtonCmdWithParameter getter fills it on first read.
        /// </summary>
        public ICommand TxTBoxButtonCmdWithParameter;

        #endregion

        #region Properties

        public GTTblAccessGroupDto AccessGroup { get; set; }

        public ObservableCollection<GTTblAccessGroupDto> AccessGroups
        {
            get => _accessGroup;
            set => _accessGroup = value;
        }

        public ObservableCollection<string> AllUnitTyps
        {
            get => _allUnitTyps;
            set => _allUnitTyps = value;
        }

        public bool IsMultiUnit
        {
            get => _isMultiUnit;
            set => _isMultiUnit = value;
        }

        public bool Locked { get; set; }

        /// <summary>
        /// Built once and reused. Only the string parameter "ConfigDir" does anything; other values
        /// are ignored.
        /// </summary>
        public ICommand TextBoxButtonCmdWithParameter =>
            TxTBoxButtonCmdWithParameter ?? (TxTBoxButtonCmdWithParameter = new GTSimpleCommand
            {
                CanExecuteDelegate = (obj) => true,
                ExecuteDelegate = (x) =>
                {
                    if (!(x is string xstr)) return;
                    if (xstr == "ConfigDir") ChangeConfigDir();
                }
            });

        public string TxtComment { get; set; }

        public string TxtConfigPath { get; set; }

        public string TxtUnitName { get; set; }

        public string UnitTyp { get; set; }

        #endregion


        protected override void ChangeSetting(string propertyName)
        {
            // Nothing is saved before the first FetchData, since _unit is unset until then.
            if (!_isInit || propertyName == "IsValid") return;
            if (propertyName == nameof(AccessGroup)) SaveAccessGroup();
            else
            {
                // All five fields are copied on every change, so each save holds the whole current
                // state, not just the edited property.
                _unit.BlnLocked = Locked ? GTYesNo.Yes : GTYesNo.No;
                _unit.TxtUnitName = TxtUnitName;
                _unit.TxtComment = TxtComment;
                _unit.TxtConfigPath = TxtConfigPath;
                _unit.UnitTyp = UnitTyp;
                GTDataBase.GetInstance().SaveUnitGroup(_unit);

                // Sent only after the save, so receivers reload the stored values.
                GTMessenger.Send(new GTReloadSelectedUnitMessage(_unit));
            }
        }

        #region Actions

        public void FetchData(GTUnitDto unit)
        {
            _isInit = false;
            try
            {
                FetchAllUnitTypsForAutoComplete();
                _unit = unit;
                Locked = unit.BlnLocked == GTYesNo.Yes;
                TxtUnitName = unit.TxtUnitName;
                TxtComment = unit.TxtComment;
                TxtConfigPath = unit.TxtConfigPath;
                UnitTyp = unit.UnitTyp;

                AccessGroups.Clear();
                // Entry with IntId -1 is placed first, ahead of the groups from the database.
                AccessGroups.Add(new GTTblAccessGroupDto { IntId = -1 });
                var boList = GTDataBase.GetInstance().GetAllAuthorizationGroupViewModel();
                foreach (var vm in boList)
                {
                    AccessGroups.Add(vm);
                }

                AccessGroup = GTDataBase.GetInstance()
                    .GetAccessGroupForGroup(unit.IntId, GTAccessGroupType.Unit);
            }
            catch (Exception e)
            {
                // Errors are only logged. _isInit is still set afterwards, so values that were
                // partly loaded can be saved by later edits.
                Logger.Debug(e);
            }

            _isInit = true;
        }
        #endregion

        #region Methods

        private void ChangeConfigDir()
        {
            var selectedDir = OpenFolderDialog(GTAppUtil.GetUnitsFolder("parametric"));
            if (selectedDir == null) return;
            // Only the folder name is kept, because folderNameOnly defaults to true. Picking
            // ...\parametric\Alpha stores "Alpha".
            TxtConfigPath = selectedDir;
        }

        private void FetchAllUnitTypsForAutoComplete()
        {
            // Clears the existing collection instead of replacing it, so bindings to the instance
            // stay valid.
            if (AllUnitTyps == null)
                AllUnitTyps = new ObservableCollection<string>();
            else
                AllUnitTyps.Clear();

            var allTys = GTDataBase.GetInstance().GetAllUnitTypes();
            // Empty type names are skipped.
            foreach (var ty in allTys.Where(x => !x.IsEmpty()))
            {
                AllUnitTyps.Add(ty);
            }
        }

        private static string OpenFolderDialog(string rootDir, bool folderNameOnly = true)
        {
            var dialog = new CommonOpenFileDialog
            {
                InitialDirectory = rootDir,
                IsFolderPicker = true,
                Multiselect = false
            };

            // Cancelling the dialog returns null, which ChangeConfigDir treats as no change.
            return dialog.ShowDialog() == CommonFileDialogResult.Ok
                ? folderNameOnly ? Path.GetFileName(dialog.FileName) : dialog.FileName
                : null;
        }


        private void SaveAccessGroup()
        {
            // Stored against the unit's IntId with the Unit access-group type, the same key
            // FetchData reads from.
            GTDataBase.GetInstance().SaveAccessGroupForGroup(_unit.IntId, AccessGroup, GTAccessGroupType.Unit);
        }

        #endregion
    }
}
