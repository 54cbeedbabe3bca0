/*
 * Loads one user's name and granted rights from the shared database instance into bindable boolean
 * flags. The constructor first resolves the user id to a user name, then queries the rights by
 * that name. It sets one flag for each granted RightId. The flags are only filled at construction,
 * and nothing in this class writes them back to the database.
 */
namespace GARDENOR.ViewModel
{
    #region Using

    using PostSharp.Patterns.Model;
    using global::Shared.ViewModel;
    using System.Linq;
    using GARDENOR.Shared.DB;

    #endregion

    /// <summary>
    /// PostSharp's aspect adds change notification to the properties, so the plain auto-properties
    /// below need no hand-written raise calls.
    /// </summary>
    [NotifyPropertyChanged(ExcludeExplicitProperties = true)]
    public class GTUserRightDetailsViewModel : GTBindableBaseNoValidation
    {
        /// <summary>
        /// The rights the user has through all roles (RightId 0 to 15 as the role rights store
        /// them); a right granted by any role counts.
        /// </summary>
        public GTUserRightDetailsViewModel(long userId)
        {
            // The null-conditional gives a null name when no user matches the id; the rights query
            // needs the name, so this lookup must come first.
            UserName = GTDataBase.GetInstance().GetUserById(userId)?.TxtUserName;
            // For an unknown user every flag keeps its default of false.
            if (UserName == null) return;

            // Only entries with TxtValue true set a flag, and flags are only ever set to true, so
            // a false or duplicate entry never clears one. Example: entries (3,false) and (3,true)
            // leave CanWorkOnServerRight true.
            foreach (var right in GTDataBase.GetInstance().GetUserRights(UserName).Where(x => x.TxtValue))
            {
                // A RightId outside 0 to 15 matches no case and is ignored.
                switch (right.RightId)
                {
                    case 0: ProjectConfigRight = true; break;
                    case 1: PauseSyncRight = true; break;
                    case 2: GtfcAdminRight = true; break;
                    case 3: CanWorkOnServerRight = true; break;
                    case 4: CanBorrowLicenses = true; break;
                    case 5: CanSeeConfigs = true; break;
                    case 6: CanDisableConfigs = true; break;
                    case 7: CanDisableUserConfigs = true; break;
                    case 8: CanSeeLicenses = true; break;
                    case 9: CanSeeAutoProjects = true; break;
                    case 10: CanSeeAnalyze = true; break;
                    case 11: CanSeeCustomizationUi = true; break;
                    case 12: CanSeeProjectInformation = true; break;
                    case 13: CanSeeProjectInformationTab = true; break;
                    case 14: CanOpenConfigs = true; break;
                    case 15: CanSavePrivateConfigs = true; break;
                }
            }
        }

        #region My Right

        /// <summary>
        /// Each flag is true only if its RightId was granted; setting it later changes only this
        /// object.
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
        public bool GtfcAdminRight { get; set; }
        public bool PauseSyncRight { get; set; }
        public bool ProjectConfigRight { get; set; }

        /// <summary>
        /// Null when the user id was not found.
        /// </summary>
        public string UserName { get; set; }

        #endregion
    }
}
