using System;
using System.ServiceModel;
using NLog;

namespace GARDENOR.Comm
{
    /// <summary>
    /// Calls the instance of the same role that already runs for this user: a second start hands
    /// it the project to start or brings its window to the front, and then ends.
    /// </summary>
    public class GTCommMainSender
    {
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        private readonly ChannelFactory<IGTMainService> _factory;

        public GTCommMainSender(string role)
        {
            _factory = new ChannelFactory<IGTMainService>(new NetNamedPipeBinding(), GTCommUtil.GenerateMainAddress(role));
        }

        /// <summary>
        /// Whether an instance answers; any failure counts as none.
        /// </summary>
        public bool IsRunning()
        {
            try
            {
                return Call(x => x.AreYouThere(GTCommUtil.GenerateToken()));
            }
            catch (Exception e)
            {
                Logger.Debug(e);
                return false;
            }
        }

        public void StartProject(string name, string cmdArgs) => Call(x => { x.StartProject(GTCommUtil.GenerateToken(), name, cmdArgs); return true; });

        public void BringToForeGround() => Call(x => { x.BringToForeGround(GTCommUtil.GenerateToken()); return true; });

        public void ValidateProjects() => Call(x => { x.InvokeStartValidateProjects(GTCommUtil.GenerateToken()); return true; });

        /// <summary>
        /// Tells a running starter that the database was saved, so that it loads its projects
        /// again; with no starter running nothing happens.
        /// </summary>
        public static void SendValidateProjectsStarter()
        {
            try
            {
                new GTCommMainSender("starter").ValidateProjects();
            }
            catch (Exception e)
            {
                Logger.Debug(e);
            }
        }

        private T Call<T>(Func<IGTMainService, T> call)
        {
            var channel = _factory.CreateChannel();
            try
            {
                return call(channel);
            }
            finally
            {
                ((IClientChannel)channel).Abort();
            }
        }
    }
}
