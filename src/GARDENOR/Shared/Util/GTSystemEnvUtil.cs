using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows;
using GARDENOR.Messages;
using GARDENOR.Shared.Config;
using GARDENOR.Shared.Config.Model;
using GARDENOR.Shared.DB;
using GARDENOR.Starter.UI.Dialogs;
using NLog;
using Shared;
using Shared.AppStatus;
using Shared.DB;
using Shared.DB.DTO;
using Shared.DB.Enums;
using Shared.Enums.ELROTRA;
using Shared.Messages;
using Shared.Messages.Impl;
using Shared.Util;

namespace GARDENOR.Shared.Util
{
    public static class GTSystemEnvUtil
    {
        /// <summary>
        /// A cache-clear message is sent before any environment is read.
        /// </summary>
        public static I MergeSystemEnvs<I>(I mergedSysEnv) where I : class, Database.Model.Templates.System.IGTHasIdentifier
        {
            try
            {
                GTMessenger.Send<GTClearCacheMessage>();
                mergedSysEnv = MergeUserSystemEnv<I>(mergedSysEnv);
                mergedSysEnv = MergeComputerSystemEnvs<I>(mergedSysEnv);
                if (GTGlobals.GardeNorStati.Contains(GTGardenorStatus.AdvancedExt))
                    mergedSysEnv = MergeUnitSystemEnvs<I>(mergedSysEnv);
                // Loads the environment with id 1 and passes it with the merged result to
                // GTMappingExtensions.MergeSystemEnvs.
                I defaultEnv = GTDataBase.GetInstance().GetSystemEnv<I>(1);
                GTMappingExtensions.MergeSystemEnvs(mergedSysEnv, defaultEnv);
            }
            catch (Exception e)
            {
                Console.WriteLine(e);
            }

            return mergedSysEnv;
        }

        private static bool CheckAuthGroups(GTUnitDto u)
        {
            return GTGlobals.AuthProviderHandler.AuthGroupHasUnitRights(u.IntId);
        }

        /// <summary>
        /// Walks down from the unit, choosing at each level the visible, unlocked child whose id
        /// equals lastIds[level]. It assumes the list is ordered by level with the root at index 0.
        /// For example, with lastIds [10, 42, 7], level 1 picks child 42 and level 2 picks its
        /// child 7. First throws if no child matches, and the indexer throws if a unit has children
        /// deeper than the list; both surface in DoMergeUnitsSystemEnv's catch, with units found so
        /// far already in the list.
        /// </summary>
        private static void CheckChildUnits(GTTreeViewUnitItemDto unit, ICollection<GTTreeViewUnitItemDto> units,
            IReadOnlyList<long> lastIds, int level)
        {
            var childUnits = unit.Unit.GetChildren(unit.IntId)
                .Where(x => x.Unit.UserIsInGroup() && !(x.Unit.BlnLocked == GTYesNo.Yes))
                .ToList();
            if (childUnits.Count == 0) return;
            var c = childUnits.First(x => x.IntId == lastIds[level]);
            c.Unit.Level = level;
            units.Add(c);
            CheckChildUnits(c, units, lastIds, level + 1);
        }

        /// <summary>
        /// Matches either exactly, ignoring case, or by treating the stored name as an anchored
        /// regex, which is case-sensitive. A failed First or an invalid pattern throws, and that
        /// becomes false.
        /// </summary>
        private static bool CheckComputerOfUnits(GTUnitDto u)
        {
            try
            {
                _ = GTDataBase.GetInstance().GetComputerForUnit(u.IntId).First(x => string.Equals(x.TxtComputerName, Environment.MachineName, StringComparison.OrdinalIgnoreCase)
                                                                                    || (new Regex("^" + x.TxtComputerName + "$").Matches(Environment.MachineName).Count > 0));
                return true;
            }
            catch
            {
                return false;
            }
        }

        private static bool CheckUsersOfUnits(GTUnitDto u)
        {
            try
            {
                // Same matching rules as the computer check; in addition, an entry with IntUserId
                // -1 matches every user.
                _ = GTDataBase.GetInstance().GetUsersForUnit(u.IntId).First(x =>
                    (string.Equals(x.TxtUserName, GTAppUtil.GetUserName(), StringComparison.OrdinalIgnoreCase) ||
                     x.IntUserId == -1) || (new Regex("^" + x.TxtUserName + "$").Matches(GTAppUtil.GetUserName()).Count > 0));
                return true;
            }
            catch
            {
                return false;
            }
        }

        private static I DoMergeUnitsSystemEnv<I>(IEnumerable<GTTreeViewUnitItemDto> validUnits, I mergedSysEnv) where I : class, Database.Model.Templates.System.IGTHasIdentifier
        {
            // In admin mode the unit layer is skipped and CurrentUnits is left untouched.
            if (GTGlobals.AppStatus.Contains(GTAppStates.Admin))
                return mergedSysEnv;

            List<GTTblLastUnits> lastUnitsEntities;
            // The command-line unit list is used once per process because LastUnitsRead is set;
            // later calls read the config database.
            if (!GTGlobals.LastUnitsRead && GTGlobals.CmdArgs.ContainsKey("gardenor:units"))
            {
                GTGlobals.LastUnitsRead = true;
                lastUnitsEntities = new List<GTTblLastUnits>();
                // A value such as "10,42" becomes ids 10 and 42. If any entry fails long.Parse,
                // the whole list is replaced by the saved last units.
                var cmdUnits = GTGlobals.CmdArgs.GetCmdArg("gardenor:units").Split(new[] { "," }, StringSplitOptions.RemoveEmptyEntries);
                try
                {
                    lastUnitsEntities.AddRange(cmdUnits.Select(cmdUnit => new GTTblLastUnits { UnitId = long.Parse(cmdUnit) }));
                }
                catch
                {
                    LogManager.GetCurrentClassLogger().Warn("-gardenor:units argument format not supported. Fall back to last used unit.");
                    lastUnitsEntities = GTConfigDb.Instance.LastUsedUnit().ToList();
                }
            }
            else
            {
                lastUnitsEntities = GTConfigDb.Instance.LastUsedUnit().ToList();
            }

            var lastUnits = new List<GTTreeViewUnitItemDto>();
            try
            {
                // The root is the entry at level 0. It must also be a valid, unlocked root unit,
                // or First throws into the catch below.
                var lastRootId = lastUnitsEntities.First(y => y.Level == 0);
                var firstUnit = validUnits.First(x => x.IntId == lastRootId.UnitId && GTUnitDto.IsRootUnit(x) && !(x.Unit.BlnLocked == GTYesNo.Yes));
                firstUnit.Unit.Level = 0;
                lastUnits.Add(firstUnit);
                CheckChildUnits(firstUnit, lastUnits, lastUnitsEntities.Select(x => x.UnitId).ToList(), 1);

                // If the restored chain differs in length from the current selection, the
                // selection is cleared and the user is asked again: a flyout with multiple units,
                // otherwise a settings-load message.
                if (lastUnits.Count != GTAbstractGlobals.CurrentUnits.Count)
                {
                    GTAbstractGlobals.CurrentUnits.ClearUnits();
                    if (GTGlobals.HasMultiUnits)
                        GTMessenger.Send(new GTShowFlyout(GTShowFlyout.GTFlyoutPosition.Top, true, new GTMultiUnitSwitchDialog(true)));
                    else
                        GTMessenger.Send<GTLoadSettingsBeforeValidationMessage>();
                }
            }
            catch
            {
                // No usable saved root: the empty selection is saved and the user is prompted the
                // same way.
                GTAbstractGlobals.CurrentUnits.ClearUnits();
                GTConfigDb.Instance.SaveLastUsedUnit(GTAbstractGlobals.CurrentUnits);
                if (GTGlobals.HasMultiUnits)
                    GTMessenger.Send(new GTShowFlyout(GTShowFlyout.GTFlyoutPosition.Top, true, new GTMultiUnitSwitchDialog(true)));
                else
                    GTMessenger.Send<GTLoadSettingsBeforeValidationMessage>();
            }

            foreach (GTTreeViewUnitItemDto t in lastUnits)
            {
                GTAbstractGlobals.CurrentUnits.AddOrReplace(t);
            }

            // Reversing merges the deepest unit first and the root last; for example, root, child,
            // grandchild becomes grandchild, child, root.
            lastUnits.Reverse();
            foreach (GTTreeViewUnitItemDto t in lastUnits)
            {
                // A missing unit or sysenv id requests id 0; a null result is skipped.
                var unitSysEnv = GTDataBase.GetInstance().GetSystemEnv<I>(t.Unit?.IntSysEnvId ?? 0);
                if (unitSysEnv != null)
                    mergedSysEnv = mergedSysEnv.MergeSystemEnvs(unitSysEnv);
            }

            GTConfigDb.Instance.SaveLastUsedUnit(GTAbstractGlobals.CurrentUnits);
            return mergedSysEnv;
        }

        private static IEnumerable<GTTreeViewUnitItemDto> FilterUnits(IEnumerable<GTTreeViewUnitItemDto> units)
        {
            try
            {
                // The checks short-circuit in the order user, computer, auth group. Any exception
                // yields an empty list, which skips the unit layer.
                return units
                    .Where(u => u.Unit.BlnLocked != GTYesNo.Yes && (CheckUsersOfUnits(u.Unit) || CheckComputerOfUnits(u.Unit) || CheckAuthGroups(u.Unit)))
                    .ToList();
            }
            catch
            {
                return new List<GTTreeViewUnitItemDto>();
            }
        }

        private static I MergeComputerSystemEnvs<I>(I mergedSysEnv) where I : class, Database.Model.Templates.System.IGTHasIdentifier
        {
            I machineEnv = ((IGTDataBaseRead)GTDataBase.GetInstance()).GetSystemEnvForComputer<I>(Environment.MachineName);
            if (machineEnv != null)
                mergedSysEnv = mergedSysEnv.MergeSystemEnvs(machineEnv);
            return mergedSysEnv;
        }

        private static I MergeUnitSystemEnvs<I>(I mergedSysEnv) where I : class, Database.Model.Templates.System.IGTHasIdentifier
        {
            // Only root units are candidates; if none pass the filter, the environment is returned
            // unchanged.
            var units = GTDataBase.GetInstance().GetAllRootUnits();
            var validUnits = FilterUnits(units);

            var filterUnits = validUnits.ToList();
            if (filterUnits.Count == 0)
                return mergedSysEnv;

            return DoMergeUnitsSystemEnv(filterUnits, mergedSysEnv);
        }

        private static I MergeUserSystemEnv<I>(I mergedSysEnv) where I : class, Database.Model.Templates.System.IGTHasIdentifier
        {
            // Looks up the environment stored for the current user name and merges it when one
            // exists.
            I userEnv = ((IGTDataBaseRead)GTDataBase.GetInstance()).GetSystemEnvForUser<I>(GTAppUtil.GetUserName());
            if (userEnv != null)
                mergedSysEnv = mergedSysEnv.MergeSystemEnvs(userEnv);
            return mergedSysEnv;
        }
    }
}
