/*
 * Tests GTCmdArgHandler, which CreateCommandLineArgs fills from the raw argument array: switch
 * lookup, rebuilding a command line for a restart, and filtering the arguments that are handed on.
 * Parse builds a fresh handler each time, so no parsed state is shared between tests.
 */
using Shared;
using Xunit;

namespace GARDENOR.Tests
{
    public class GTCmdArgHandlerTests
    {
        internal static GTCmdArgHandler Parse(params string[] args)
        {
            var handler = new GTCmdArgHandler();
            handler.CreateCommandLineArgs(args);
            return handler;
        }

        [Fact]
        public void SwitchesGiveTheirValuesAndBareSwitchesReadTrue()
        {
            // Keys match without regard to case: "-GARDENOR:LicTimeout" is found under
            // "gardenor:licTimeout", and the bare "admin" switch reads "true".
            var args = Parse(@"C:\GARDENOR\GARDENOR.exe", "-gardenor:admin", "-gardenor:units=3,7,12", "-gardenor:p=Creo 11", "-GARDENOR:LicTimeout=30");

            Assert.True(args.ContainsKey(GTCommandArgs.AdminGardenor));
            Assert.Equal("true", args.GetCmdArg(GTCommandArgs.AdminGardenor));
            Assert.Equal("3,7,12", args.GetCmdArg(GTCommandArgs.Units));
            Assert.Equal("Creo 11", args[GTCommandArgs.ProjectGardenor]);
            Assert.Equal("30", args["gardenor:licTimeout"]);
            Assert.False(args.ContainsKey(GTCommandArgs.Worker));
            // A switch that was not given reads as an empty string, not null.
            Assert.Equal(string.Empty, args.GetCmdArg(GTCommandArgs.Worker));
        }

        [Fact]
        public void RestartCommandLineDropsTheProgramTheProjectTheAdminSwitchAndAnOldDelay()
        {
            var args = Parse(@"C:\GARDENOR\GARDENOR.exe", "-gardenor:admin", "-gardenor:p=Creo 11", "-p=prj", "-gardenor:restartDelay=500", "-gardenor:home=C:\\My Home", "-gardenor:noSync");

            // With false and -1, the program, both project switches, the admin switch and the
            // delay are all dropped, and an argument holding a space is quoted whole.
            Assert.Equal("\"-gardenor:home=C:\\My Home\" -gardenor:noSync", args.CommandArgsToString(false, -1));
            // With true and 2000, the admin switch stays and the old delay of 500 is replaced by
            // 2000 at the end.
            Assert.Equal("-gardenor:admin \"-gardenor:home=C:\\My Home\" -gardenor:noSync -gardenor:restartDelay=2000", args.CommandArgsToString(true, 2000));
        }

        [Fact]
        public void ArgumentsHandedOnToCreoKeepTheirPathsAndLeaveOutTheSwitches()
        {
            var args = Parse("GARDENOR.exe", "-gardenor:p=prj", @"C:\Trails\trail.txt", "-g:no_graphics", "model.prt");
            // The drive colon in the trail path does not make it a switch: only the program and
            // the "-" arguments are left out.
            Assert.Equal(@"C:\Trails\trail.txt model.prt", args.FilteredArgsAsString(":"));
        }
    }
}
