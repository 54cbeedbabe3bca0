/*
 * Shows and edits the on/off rights of one user group, keeping each flag in step with the group's
 * right rows in the database. Fetch loads the rows for a group id into the boolean properties.
 * ChangeSetting takes a property name and writes that property's current value back under the
 * matching right id. The _init flag links the two: it is false while Fetch is filling the
 * properties and true afterwards, so only changes made after a load reach the database.
 * OnGroupChanged reloads everything for the group id carried by a GTCurrentGroupChanged message.
 */
using CommunityToolkit.Mvvm.Messaging;
using GARDENOR.Messages;
using GARDENOR.Shared.DB;
using PostSharp.Patterns.Model;
using Shared.ViewModel;

namespace GARDENOR.ViewModel
{
    [NotifyPropertyChanged(ExcludeExplicitProperties = true)]
    public class GTRoleRightViewModel : GTBindableBase
    {
        /// <summary>
        /// Right ids as stored in the group's right rows; Fetch and ChangeSetting both map them to
        /// the same properties, so a new right needs a constant, a property, a Fetch case and a
        /// ChangeSetting case to round-trip.
        /// </summary>
        private const int COLOR_RIGHT_ID = 0;
        private const int SYNC_RIGHT_ID = 1;
        private const int GTFC_ADMIN_RIGHT_ID = 2;
        private const int CAN_WORK_ON_SERVER_RIGHT_ID = 3;
        private const int CAN_BORROW_LICENSES_ID = 4;
        private const int CAN_SEE_CONFIGS_ID = 5;
        private const int CAN_DISABLE_TEAM_CONFIGS_ID = 6;
        private const int CAN_DISABLE_USER_CONFIGS_ID = 7;
        private const int CAN_SEE_LICENSES_ID = 8;
        private const int CAN_SEE_AUTO_PROJECTS_ID = 9;
        private const int CAN_SEE_ANALYZE_ID = 10;
        private const int CAN_SEE_CUSTOMIZATION_UI_ID = 11;
        private const int CAN_SEE_PROJECT_INFORMATION_ID = 12;
        private const int CAN_SEE_PROJECT_INFORMATION_TAB_ID = 13;
        private const int CAN_OPEN_CONFIGS_ID = 14;
        private const int CAN_SAVE_PRIVATE_CONFIGS_ID = 15;

        /// <summary>
        /// Group whose rights are shown; ChangeSetting writes against this id, so it is only
        /// meaningful once Fetch has set it.
        /// </summary>
        private long _groupId;
        /// <summary>
        /// Gate for ChangeSetting: false until a Fetch finishes, which keeps writes from going to
        /// an unset _groupId of 0 before the first load.
        /// </summary>
        private bool _init;
        private string _errorMessage;
        /// <summary>
        /// Each boolean property mirrors one right id; the pairing is given by the two switch
        /// statements below, not by the names (for example ProjectConfigRight pairs with
        /// COLOR_RIGHT_ID).
        /// </summary>
        public bool CanBorrowLicenses { get; set; }
        public bool CanDisableConfigs { get; set; }
        public bool CanDisableUserConfigs { get; set; }
        public bool CanOpenConfigs { get; set; }
        public bool CanSavePrivateConfigs { get; set; }
        public bool CanSeeAnalyze { get; set; }
        public bool CanSeeAutoProjects { get; set; }
        public bool CanSeeConfigs { get; set; }
        public bool CanSeeCustomizationUi { get; set; }
        public bool CanSeeLicenses { get; set; }
        public bool CanSeeProjectInformation { get; set; }
        public bool CanSeeProjectInformationTab { get; set; }
        public bool CanWorkOnServerRight { get; set; }
        public override string Error => _errorMessage;
        public bool GtfcAdminRight { get; set; }
        /// <summary>
        /// No column ever reports a validation message, whatever name is asked for.
        /// </summary>
        public override string  this[string columnName] => string.Empty;
        public bool PauseSyncRight { get; set; }
        public bool ProjectConfigRight { get; set; }


        /// <summary>
        /// Persists one right: the property name picks the right id, and the property's value at
        /// the moment of the call is what gets stored for _groupId.
        /// </summary>
        protected override void ChangeSetting(string propertyName)
        {
            // Calls made before the first Fetch completes, or while a Fetch is still assigning
            // properties, write nothing.
            if (!_init)
            {
                return;
            }

            // Property names with no case here, such as Error, fall through and cause no database
            // call.
            switch (propertyName)
            {
                case nameof(ProjectConfigRight):
                    GTDataBase.GetInstance().ModifyGroupRightRight(_groupId, COLOR_RIGHT_ID, ProjectConfigRight);
                    break;
                case nameof(PauseSyncRight):
                    GTDataBase.GetInstance().ModifyGroupRightRight(_groupId, SYNC_RIGHT_ID, PauseSyncRight);
                    break;
                case nameof(GtfcAdminRight):
                    GTDataBase.GetInstance().ModifyGroupRightRight(_groupId, GTFC_ADMIN_RIGHT_ID, GtfcAdminRight);
                    break;
                case nameof(CanWorkOnServerRight):
                    GTDataBase.GetInstance().ModifyGroupRightRight(_groupId, CAN_WORK_ON_SERVER_RIGHT_ID, CanWorkOnServerRight);
                    break;
                case nameof(CanBorrowLicenses):
                    GTDataBase.GetInstance().ModifyGroupRightRight(_groupId, CAN_BORROW_LICENSES_ID, CanBorrowLicenses);
                    break;
                case nameof(CanSeeConfigs):
                    GTDataBase.GetInstance().ModifyGroupRightRight(_groupId, CAN_SEE_CONFIGS_ID, CanSeeConfigs);
                    break;
                case nameof(CanDisableConfigs):
                    GTDataBase.GetInstance().ModifyGroupRightRight(_groupId, CAN_DISABLE_TEAM_CONFIGS_ID, CanDisableConfigs);
                    // Case-sensitive: CAN_DISABLE_USER_CONFIGS_ID is also written here, alongside
                    // the team flag; CanDisableUserConfigs has its own case below as well.
                    GTDataBase.GetInstance().ModifyGroupRightRight(_groupId, CAN_DISABLE_USER_CONFIGS_ID, CanDisableUserConfigs);
                    break;
                case nameof(CanDisableUserConfigs):
                    GTDataBase.GetInstance().ModifyGroupRightRight(_groupId, CAN_DISABLE_USER_CONFIGS_ID, CanDisableUserConfigs);
                    break;
                case nameof(CanSeeLicenses):
                    GTDataBase.GetInstance().ModifyGroupRightRight(_groupId, CAN_SEE_LICENSES_ID, CanSeeLicenses);
                    break;
                case nameof(CanSeeAutoProjects):
                    GTDataBase.GetInstance().ModifyGroupRightRight(_groupId, CAN_SEE_AUTO_PROJECTS_ID, CanSeeAutoProjects);
                    break;
                case nameof(CanSeeAnalyze):
                    GTDataBase.GetInstance().ModifyGroupRightRight(_groupId, CAN_SEE_ANALYZE_ID, CanSeeAnalyze);
                    break;
                case nameof(CanSeeCustomizationUi):
                    GTDataBase.GetInstance().ModifyGroupRightRight(_groupId, CAN_SEE_CUSTOMIZATION_UI_ID, CanSeeCustomizationUi);
                    break;
                case nameof(CanSeeProjectInformation):
                    GTDataBase.GetInstance().ModifyGroupRightRight(_groupId, CAN_SEE_PROJECT_INFORMATION_ID, CanSeeProjectInformation);
                    break;
                case nameof(CanSeeProjectInformationTab):
                    GTDataBase.GetInstance().ModifyGroupRightRight(_groupId, CAN_SEE_PROJECT_INFORMATION_TAB_ID, CanSeeProjectInformationTab);
                    break;
                case nameof(CanOpenConfigs):
                    GTDataBase.GetInstance().ModifyGroupRightRight(_groupId, CAN_OPEN_CONFIGS_ID, CanOpenConfigs);
                    break;
                case nameof(CanSavePrivateConfigs):
                    GTDataBase.GetInstance().ModifyGroupRightRight(_groupId, CAN_SAVE_PRIVATE_CONFIGS_ID, CanSavePrivateConfigs);
                    break;
            }
        }

        /// <summary>
        /// Reloads every right for groupId; afterwards the properties hold exactly what the
        /// database returned for that group, with false for any right that has no row.
        /// </summary>
        public void Fetch(long groupId)
        {
            // Cleared before the assignments below so that ChangeSetting, if it runs while values
            // are being loaded, does not write them straight back to the database.
            this._init = false;
            this._groupId = groupId;
            // Rows of the group's rights; each carries a RightId and a boolean TxtValue.
            var rigths = GTDataBase.GetInstance().GetRightGroupRights(groupId);
            // Every flag is reset first so values from the previously shown group cannot remain
            // when the new group lacks a row for that right.
            this.ProjectConfigRight = false;
            this.PauseSyncRight = false;
            this.GtfcAdminRight = false;
            this.CanWorkOnServerRight = false;
            this.CanBorrowLicenses = false;
            this.CanSeeConfigs = false;
            this.CanDisableConfigs = false;
            this.CanDisableUserConfigs = false;
            this.CanSeeLicenses = false;
            this.CanSeeAutoProjects = false;
            this.CanSeeAnalyze = false;
            this.CanSeeCustomizationUi = false;
            this.CanSeeProjectInformation = false;
            this.CanSeeProjectInformationTab = false;
            this.CanOpenConfigs = false;
            this.CanSavePrivateConfigs = false;

            // Each row sets the property paired with its id; ids outside 0 to 15 are ignored, and
            // if an id appears twice the later row wins. Example: a row with RightId 4 and
            // TxtValue true sets CanBorrowLicenses to true, while a group whose only row is id 9
            // ends with CanSeeAutoProjects true and the other fifteen flags false.
            foreach (var rigth in rigths)
            {
                switch (rigth.RightId)
                {
                    case COLOR_RIGHT_ID: this.ProjectConfigRight = rigth.TxtValue; break;
                    case SYNC_RIGHT_ID: this.PauseSyncRight = rigth.TxtValue; break;
                    case GTFC_ADMIN_RIGHT_ID: this.GtfcAdminRight = rigth.TxtValue; break;
                    case CAN_WORK_ON_SERVER_RIGHT_ID: this.CanWorkOnServerRight = rigth.TxtValue; break;
                    case CAN_BORROW_LICENSES_ID: this.CanBorrowLicenses = rigth.TxtValue; break;
                    case CAN_SEE_CONFIGS_ID: this.CanSeeConfigs = rigth.TxtValue; break;
                    case CAN_DISABLE_TEAM_CONFIGS_ID: this.CanDisableConfigs = rigth.TxtValue; break;
                    case CAN_DISABLE_USER_CONFIGS_ID: this.CanDisableUserConfigs = rigth.TxtValue; break;
                    case CAN_SEE_LICENSES_ID: this.CanSeeLicenses = rigth.TxtValue; break;
                    case CAN_SEE_AUTO_PROJECTS_ID: this.CanSeeAutoProjects = rigth.TxtValue; break;
                    case CAN_SEE_ANALYZE_ID: this.CanSeeAnalyze = rigth.TxtValue; break;
                    case CAN_SEE_CUSTOMIZATION_UI_ID: this.CanSeeCustomizationUi = rigth.TxtValue; break;
                    case CAN_SEE_PROJECT_INFORMATION_ID: this.CanSeeProjectInformation = rigth.TxtValue; break;
                    case CAN_SEE_PROJECT_INFORMATION_TAB_ID: this.CanSeeProjectInformationTab = rigth.TxtValue; break;
                    case CAN_OPEN_CONFIGS_ID: this.CanOpenConfigs = rigth.TxtValue; break;
                    case CAN_SAVE_PRIVATE_CONFIGS_ID: this.CanSavePrivateConfigs = rigth.TxtValue; break;
                }
            }

            // Set only after all properties are loaded, so later edits by the user go through
            // ChangeSetting to the database.
            this._init = true;
        }

        /// <summary>
        /// Switches the view model to the group named in the message by running a full Fetch for
        /// its GroupId, discarding the previous group's values.
        /// </summary>
        private void OnGroupChanged(object recipient, GTCurrentGroupChanged message)
        {
            this.Fetch(message.GroupId);
        }
    }
}
