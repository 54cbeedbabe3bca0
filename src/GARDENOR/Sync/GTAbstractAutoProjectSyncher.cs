/*
 * Base for file synchers tied to auto-project apps. After the base checks, CheckRequirements
 * disables the syncher unless the gardenor_forceSyncAll command argument is present or an
 * IGTAutoProjectDefinition is registered.
 */
using GARDENOR.Core;
using Shared;
using Shared.AppStatus;
using Shared.DApp.Generic;

namespace GARDENOR.Sync
{
    public abstract class GTAbstractAutoProjectSyncher<Sh, Th> : GTGenericFileSyncher<Sh, Th>, IGTFileSyncher, IJalleMexSyncher
        where Sh : IGTSyncFileReadHandler
        where Th : IGTSyncFileWriteHandler
    {

        protected GTAbstractAutoProjectSyncher(string name, GTAppStates syncRunningFlag = GTAppStates.SystemSyncRunning) : base(name, syncRunningFlag)
        {
        }

        protected override void CheckRequirements()
        {
            base.CheckRequirements();
            // && binds tighter than ||, so a syncher the base check already disabled stays
            // disabled.
            Disabled = Disabled || !GTAbstractGlobals.CmdArgs.ContainsKey("gardenor_forceSyncAll") && !GTAppDefinitionRegistry.GetRegistry().Contains(typeof(IGTAutoProjectDefinition));
        }
    }
}
