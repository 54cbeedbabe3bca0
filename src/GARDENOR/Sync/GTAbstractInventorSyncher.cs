/*
 * Base for Inventor file synchers. After the base checks, CheckRequirements disables the syncher
 * unless gardenor_forceSyncAll is passed on the command line or an IGTInventorDefinition is
 * registered.
 */
using GARDENOR.Core;
using GARDENOR.Core.DApp.Inventor;
using Shared;
using Shared.AppStatus;

namespace GARDENOR.Sync
{
    public abstract class GTAbstractInventorSyncher<Sh, Th> : GTGenericFileSyncher<Sh, Th>, IGTFileSyncher, IJalleMexSyncher
        where Sh : IGTSyncFileReadHandler
        where Th : IGTSyncFileWriteHandler
    {

        protected GTAbstractInventorSyncher(string name, GTAppStates syncRunningFlag = GTAppStates.SystemSyncRunning) : base(name, syncRunningFlag)
        {
        }

        protected override void CheckRequirements()
        {
            base.CheckRequirements();
            // && binds before ||, so a disable from the base check is never undone.
            Disabled = Disabled || !GTAbstractGlobals.CmdArgs.ContainsKey("gardenor_forceSyncAll") && !GTAppDefinitionRegistry.GetRegistry().Contains(typeof(IGTInventorDefinition));
        }
    }
}
