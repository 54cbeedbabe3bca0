/*
 * Checks the configurator's view models and the data layer against the data layer's cache instead
 * of a live database. The tests that fill the cache reach its private field on the shared
 * singleton by reflection, set only the lists they need, run the code under test and clear those
 * lists in finally. That way later tests reading the same instance see no leftover rows. The other
 * tests cover the settings tooltips and resetting a content center library's editable values.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Database.Model.Templates.System;
using Database.Model.Templates.System.Dto;
using GARDENOR.Auth;
using GARDENOR.Shared.DApp.Generic;
using GARDENOR.Shared.DB;
using GARDENOR.Shared.DB.DTO;
using GARDENOR.ViewModel;
using Shared.DB.Enums;
using Shared.DB.Model;
using Shared.i18n;
using Xunit;

namespace GARDENOR.Tests
{
    public class GTConfiguratorTests
    {
        [Fact]
        public void AGroupsRoleRowsGiveItsRightsInTheConfiguratorAndToItsMembers()
        {
            // Role 7 is everybody's (a user member with id -1); role 9 has no member.
            // Without a database the data layer reads its cache; the rights rows are put there.
            var db = GTDataBase.GetInstance();
            // The field is private and sits on the single instance from GetInstance, so every test
            // that uses the data layer shares these lists.
            var cache = (GTDataBaseCache)typeof(GTAbstractDataBase).GetField("Cache", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(db);
            // Role 7 has rights 1 and 8 set true and right 4 false. Role 9's row is set true, but
            // since it has no member it must not reach the user.
            cache.RoleRightDto = new List<GTRoleRightDto>
            {
                new GTRoleRightDto { RoleId = 7, RightId = 1, TxtValue = true },
                new GTRoleRightDto { RoleId = 7, RightId = 4, TxtValue = false },
                new GTRoleRightDto { RoleId = 7, RightId = 8, TxtValue = true },
                new GTRoleRightDto { RoleId = 9, RightId = 2, TxtValue = true },
            };
            // Id 70 is the key the finally block uses to remove this member, so the shared member
            // list is left as it was.
            db.GetAllGroupMembers().Add(new GTAccessGroupMemberEntity { IntId = 70, IntGroupId = 7, AccessType = GTAccessType.User, IntMemberId = -1 });
            var provider = GTGlobals.AuthProviderHandler;
            // The previous provider is saved first and restored in finally, so tests that run
            // later keep their own provider.
            GTGlobals.AuthProviderHandler = new GTLdapAuthProvider();
            try
            {
                var role = new GTRoleRightViewModel();
                // Fetch(7) reads role 7's rows from the cache. The two true flags and the two
                // false ones show both values are read, and that role 9's true row is not mixed
                // in.
                role.Fetch(7);
                Assert.True(role.PauseSyncRight);
                Assert.True(role.CanSeeLicenses);
                Assert.False(role.CanBorrowLicenses);
                Assert.False(role.GtfcAdminRight);

                // A rights object built with no arguments must reach the same outcome through the
                // group membership alone, showing that the role's rows pass to its members.
                var rights = new GTUserRights();
                Assert.True(rights.CanPauseSync);
                Assert.True(rights.CanSeeLicenses);
                Assert.False(rights.CanBorrowLicenses);
                Assert.False(rights.IsGtfcAdmin);
            }
            finally
            {
                // The lists go back to null and the extra member is removed, so no other test
                // reads these rows.
                cache.RoleRightDto = null;
                db.GetAllGroupMembers().RemoveAll(x => x.IntId == 70);
                GTGlobals.AuthProviderHandler = provider;
            }
        }

        [Fact]
        public void ASettingsTooltipHoldsATipPerSettingWithItsParameterAndTheChosenValue()
        {
            var tips = new GTStoolsClientToolTipViewModel();

            // Every tooltip property must already be non-null after construction, so that
            // GenerateTooltip can fill whichever one it is asked for.
            Assert.All(typeof(GTStoolsClientToolTipViewModel).GetProperties().Where(x => x.PropertyType == typeof(GTAdminParameterToolTip)),
                x => Assert.NotNull(x.GetValue(tips)));
            // Given the property name and the chosen value "Yes", Parameter becomes the translated
            // label plus ": ShowLics", and Value becomes the translated chosen label plus ": Yes".
            tips.GenerateTooltip(nameof(tips.ShowLics), "Yes", false);
            Assert.Equal(GTLangUtil.GetTranslation("Tooltip_Parameter") + ": ShowLics", tips.ShowLics.Parameter);
            Assert.Equal(GTLangUtil.GetTranslation("Tooltip_Group_Choosed") + ": Yes", tips.ShowLics.Value);
        }

        [Fact]
        public void ResettingAContentCenterLibraryGivesBackItsFileAndItsOwnNames()
        {
            var original = new GTTblInvContentCenterLibDto { LibFile = @"C:\Libs\Tubes.ipt", AttachName = "Pipes", ServerName = "ccserver" };
            // Only LibFile is set on the edited copy, so AttachName and ServerName start unset.
            var edited = new GTTblInvContentCenterLibDto { LibFile = @"C:\Libs\Other.ipt" };

            // After the reset, all three values must match the original, including the two the
            // edited copy never had.
            edited.ResetChangeableValues(original);

            Assert.Equal(@"C:\Libs\Tubes.ipt", edited.LibFile);
            Assert.Equal("Pipes", edited.AttachName);
            Assert.Equal("ccserver", edited.ServerName);
        }

        [Fact]
        public void AGroupListsItsProjectsOfEachTypeAndNoOtherTypesProjectWithTheSameId()
        {
            var cache = (GTDataBaseCache)typeof(GTAbstractDataBase).GetField("Cache", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(GTDataBase.GetInstance());
            // Role 7 is linked to project 5 as a SolidWorks project. An Inventor project also has
            // id 5, so a lookup by id alone would return two entries.
            cache.RoleProjectDto = new List<GTRoleProjectDto> { new GTRoleProjectDto { RoleId = 7, ProjectId = 5, ProjectType = JalleMexType.SolidWorks } };
            cache.TblSolidWorksProjectDto = new List<IGTSwxProject> { new GTTblSolidWorksProject { ProjectId = 5, DisplayName = "Frame" } };
            cache.TblInventorProjectDto = new List<IGTInvProject> { new GTTblInventorProject { ProjectId = 5, DisplayName = "Gear" } };
            // The remaining project types get empty lists, so the only rows the lookup can find
            // are the two with id 5.
            cache.TblProjectDto = new List<GTCreoProjectDto>();
            cache.TblFreeStyleProjectDto = new List<GTFreeStyleProjectDto>();
            cache.TblCedProjectDto = new List<GTTblCedProjectDTO>();
            cache.TblAutoCadProjectDto = new List<IGTAcadProject>();
            try
            {
                var entries = GTDataBase.GetInstance().GetProjectGroupsEntriesAsList(7).ToList();

                // Exactly one entry, of type SolidWorks, must come back. The Inventor project with
                // the same id must be left out.
                Assert.Equal(JalleMexType.SolidWorks, Assert.Single(entries).ProjectType);
            }
            finally
            {
                // Every list set above is reset, including the empty ones.
                cache.RoleProjectDto = null;
                cache.TblSolidWorksProjectDto = null;
                cache.TblInventorProjectDto = null;
                cache.TblProjectDto = null;
                cache.TblFreeStyleProjectDto = null;
                cache.TblCedProjectDto = null;
                cache.TblAutoCadProjectDto = null;
            }
        }
    }
}
