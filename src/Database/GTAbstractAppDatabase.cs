using System.Linq;

using NLog;

using GARDENOR;
using GARDENOR.Shared.DB;
using GARDENOR.Shared.Util;

using Shared.DB.Model;
using Shared.Util;

using Database.Model.Templates.System;

namespace Database
{
    /// <summary>
    /// This class is the abstract class all GARDENOR databases must inherited from
    /// </summary>
    public abstract class GTAbstractAppDatabase<I> : IGTCreatesSystemEnvs
        where I : class, IGTHasStandardSystemEnvs, IGTHasIdentifier
    {

        /// <summary>
        /// The logger
        /// </summary>
        protected static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Builds the environment the application uses at run time.
        /// </summary>
        public abstract IGTSystemEnvs CreatesSystemEnvs();

        public abstract IGTSystemEnvs CreateNewSysEnv();

        /// <summary>
        /// Default Construtor
        /// </summary>
        protected GTAbstractAppDatabase()
        { }

        /// <summary>
        /// Gets the merged System Environment for the Database. This includes the standard System Environments
        /// </summary>
        /// <param name="getSysEnv">Get the Database specific environment</param>
        /// <returns>Returns the merged envs</returns>
        public I GetMergedSystemEnvs(I getSysEnv)
        {
            // The standard environments are attached after the merge, so the merged result carries
            // the global standard settings.
            var tmp = GTSystemEnvUtil.MergeSystemEnvs(getSysEnv);
            tmp.StandardSystemEnvs = GTGlobals.SystemEnvHandler.GetSysEnv<IGTStandardSystemEnvs>();
            return tmp;

        }

        /// <summary>
        /// Gets the System Environment by System Environment ID
        /// </summary>
        /// <param name="systemEnvId">The System Environment ID of the searched System Environment</param>
        /// <returns>Returns the given System Environment</returns>
        public I GetSystemEnv(long systemEnvId)
        {
            var tmp = GTDataBase.GetInstance().GetCache<I>().ToList();
            var returnValue = tmp.Find(x => x.SystemEnvId == systemEnvId);
            if (returnValue == null)
            {
                returnValue = GTClassUtil.GetInstancesForType<I>(typeof(I))[0];
            }
            return returnValue;
        }

        /// <summary>
        /// Gets the System Environment by Computer Name
        /// </summary>
        /// <param name="machineName">The Computer Name of the searched System Environment</param>
        /// <returns>Returns the given System Environment</returns>
        public I GetSystemEnvForComputer(string machineName)
        {
            // Computer names match case-insensitively.
            GTComputerEntity cmp =
                GTDataBase.GetInstance().GetCache<GTComputerEntity>().FirstOrDefault(x => string.Equals(x.TxtComputerName, machineName, System.StringComparison.OrdinalIgnoreCase));
            // Returns null for an unknown computer, or when its group is missing or has no system
            // environment.
            if (cmp == null) return default;
            long? sysEnvId = GTDataBase.GetInstance()
                                    .GetCache<GTComputerGroupEntity>()
                                    .FirstOrDefault(x => x.IntComputerGroupId == cmp.IntComputerGroupId)?.IntSystemEnvId;

            return sysEnvId != null ? GetSystemEnv(sysEnvId.Value) : default;
        }

        /// <summary>
        /// Gets the System Environment by User Name
        /// </summary>
        /// <param name="userName">The User Name of the searched System Environment</param>
        /// <returns>Returns the given System Environment</returns>
        public I GetSystemEnvForUser(string userName)
        {
            // User names match case-insensitively.
            GTUserEntity usr =
                GTDataBase.GetInstance().GetCache<GTUserEntity>().FirstOrDefault(x => string.Equals(x.TxtUserName, userName, System.StringComparison.OrdinalIgnoreCase));
            // Returns null for an unknown user, or when its group is missing or has no system
            // environment.
            if (usr == null) return default;
            long? sysEnvId = GTDataBase.GetInstance()
                                    .GetCache<GTUserGroupEntity>()
                                    .FirstOrDefault(x => x.IntUserGroupId == usr.IntUserGroupId)?.IntSystemEnvId;

            return sysEnvId != null ? GetSystemEnv(sysEnvId.Value) : default;

        }
    }
}
