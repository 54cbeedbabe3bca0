using GARDENOR.Shared;
using Shared;
using Shared.AppStatus;
using Xunit;

namespace GARDENOR.Tests
{
    public class GTStartTests
    {
        private static GTCmdArgHandler Parse(params string[] args)
        {
            var handler = new GTCmdArgHandler();
            handler.CreateCommandLineArgs(args);
            return handler;
        }

        [Fact]
        public void TheCommandLineChoosesConfiguratorOrStarterAndTheirFlags()
        {
            Assert.Equal(new[] { GTAppStates.Admin, GTAppStates.Worker },
                GTRunModeHelper.GetStartStates(Parse(@"C:\GARDENOR\GARDENOR.exe", "-gardenor:admin", "-gardenor:worker")));
            Assert.Equal(new[] { GTAppStates.Starter, GTAppStates.NoGui },
                GTRunModeHelper.GetStartStates(Parse(@"C:\GARDENOR\GARDENOR.exe", "-gardenor:noGui", "-gardenor:p=Creo 11")));
        }

        [Fact]
        public void ALocalProgramSyncsOnlyFromASyncServerOnTheNetwork()
        {
            Assert.Equal(GTAppStates.SyncMode, GTRunModeHelper.GetRunMode(@"\\syncserver\GTSTARTER\caddepot"));
            Assert.Equal(GTAppStates.Local, GTRunModeHelper.GetRunMode(null));
        }
    }
}
