/*
 * Declares methods that create records and hand back the created object, along with bulk imports
 * and changes to the multi-unit tree and to project groupings. Projects are addressed by an id
 * together with a JalleMexType.
 */
using System.Collections.Generic;
using GARDENOR.Configurator.ViewModel;
using GARDENOR.Shared.DB.DTO;
using GARDENOR.Shared.DApp.Generic;
using GARDENOR.Shared.Import;
using Shared.DB.Model;
using Shared.DB.DTO;
using Shared.ViewModel;

namespace GARDENOR.Shared.DB
{
    public interface IGTDataBaseCreate
    {
        void AddProjectToGrouping(long id, JalleMexType projectType, JalleMexGroupingDto group);
        void AddProjectToProjectGroup(long id, JalleMexType prjType, long groupId);
        void AddUnitToRoot(GTConfigGroup g);
        void CopyProjectGroupSettings(long templateId, long newProjectId, JalleMexType prjType);
        /// <summary>
        /// The name and comment parameters default to null, so a caller may omit them; the
        /// resulting name is left to the implementation.
        /// </summary>
        GTTblAccessGroupDto CreateAccessGroup(string name = null);
        GTComputerGroupEntity CreateComputerGroup(string name = null, string comment = null);
        /// <summary>
        /// These methods take an object and return one of the same type; keep the returned
        /// instance, since the signature does not promise it is the one passed in.
        /// </summary>
        GTCustomUserGroupAssocEntity CreateCustomUserGroupAssoc(GTCustomUserGroupAssocEntity assoc);
        JalleMexGroupingDto CreateProjectGrouping();
        GTShadowCustomGroupEntity CreateShadowCustomGroup(GTShadowCustomGroupEntity group);
        GTShadowCustomUserEntity CreateShadowCustomUser(GTShadowCustomUserEntity user);
        GTShadowUserEntity CreateShadowUser(GTShadowUserEntity shadowUser);
        void CreateSystemEnv();
        GTUnitDto CreateUnit(string name, string comment, string unitType, string configFolder);
        GTUserGroupEntity CreateUserGroup(string name = null, string comment = null);
        void ImportCmps(IEnumerable<GTImportCmp> cmpList);
        void ImportUsers(IEnumerable<GTImportUsr> usrList);
        void RemoveFromMultiUnitTree(GTTreeViewUnitItem itemToRemove);
        void SaveMultiUnitTree(GTUnitTreeViewModel model);
    }
}
