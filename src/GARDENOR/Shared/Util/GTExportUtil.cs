/*
 * Converts lists of computer and user entities into the import record types, so exported data has
 * the same shape as imported data. Each output record is built from one entity in input order.
 * When an entity has a group id, its group name is fetched from the database singleton, so every
 * grouped entity costs one database lookup.
 */
using GARDENOR.Shared.DB;
using GARDENOR.Shared.Import;
using Shared.DB.DTO;
using Shared.DB.Model;
using System;
using System.Collections.Generic;
using System.Linq;

namespace GARDENOR.Shared.Util
{
    public static class GTExportUtil
    {
        public static List<GTImportCmp> AsImportCmp(this List<GTComputerEntity> dto)
        {
            List<GTImportCmp> importList = new List<GTImportCmp>(dto.Count);

            foreach (GTComputerEntity item in dto)
            {
                // COMPUTERGROUP holds the looked-up group name, not the id. For example, an entity
                // with a null IntComputerGroupId gets "" and no lookup is made.
                importList.Add(new GTImportCmp
                {
                    COMPUTERGROUP = item.IntComputerGroupId != null ? GTDataBase.GetInstance().GetComputerGroup(item.IntComputerGroupId.Value).TxtComputerGroupName : "",
                    DESCRIPTION = item.TxtComment,
                    COMPUTERNAME = item.TxtComputerName

                });
            }
            return importList;
        }

        public static List<GTImportUsr> AsImportUser(this List<GTUserEntity> dto)
        {
            List<GTImportUsr> importList = new List<GTImportUsr>(dto.Count);

            foreach (GTUserEntity item in dto)
            {
                // The three alias fields, the comment, the name and the email are copied
                // unchanged. USERGROUP follows the same rule as computers: the name is looked up
                // by id, or "" when there is no id.
                importList.Add(new GTImportUsr
                {
                    ALIAS = item.TxtElrotraAlias,
                    ALIASLONG = item.TxtElrotraAliasLong,
                    ALIASSHORT = item.TxtElrotraAliasShort,
                    USERGROUP = item.IntUserGroupId != null ? GTDataBase.GetInstance().GetUserGroup(item.IntUserGroupId.Value).TxtUserGroupName : "",
                    DESCRIPTION = item.TxtComment,
                    USERNAME = item.TxtUserName,
                    EMAIL = item.TxtEmail
                });
            }
            return importList;
        }
    }
}
