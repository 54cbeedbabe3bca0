/*
 * Runs one licensed start against a licence server named on the command line and checks how the
 * refusal is reported: the refusal reasons, one dialog title, and the failed licences held by the
 * context. The test changes three pieces of global state before the start (messenger
 * registrations, command-line arguments and the licence manager's cache) and puts each back in the
 * finally block, so later tests do not inherit them.
 */
using System.Collections.Generic;
using System.IO;
using AutoProjectApp.DApp;
using GARDENOR.Shared.DApp.Generic.ConfigTasks;
using Shared;
using Shared.i18n;
using Shared.License;
using Shared.Messages;
using Shared.Messages.Impl;
using Shared.Starter.License;
using Xunit;

namespace GARDENOR.Tests
{
    public class GTLicensedStartTests
    {
        [Fact]
        public void AStartAsksTheConfiguredLicenceServerAndEndsWithTheNoLicenceAnswer()
        {
            var folder = Path.Combine(Path.GetTempPath(), "gardenor-licence-" + Path.GetRandomFileName());
            Directory.CreateDirectory(folder);
            var context = new GTAutoProjectLicenseContext();
            var refusals = new List<string>();
            var answers = new List<string>();
            var recipient = new object();
            // The same recipient object keys both registrations, and UnregisterAll at the end
            // removes both of them through it.
            GTMessenger.Register<GTFlexLicErrorMessage>(recipient, (r, m) => refusals.Add(m.Reason));
            GTMessenger.Register<GTAskUserMessage>(recipient, (r, m) => answers.Add(m.Title));
            // The server given here, 27000@localhost, is the one the first assertion expects to
            // find in a refusal reason together with the feature name.
            GTAbstractGlobals.CmdArgs.CreateCommandLineArgs(new[] { "GARDENOR.exe", "-gardenor:licServer=27000@localhost" });
            // ClearLicCahche runs both before the start and after it, so neither this test nor a
            // later one sees licence state left over from another run.
            GTGlobals.LicenseManager.ClearLicCahche();
            try
            {
                new GTLicensedProcess<GTAutoProjectLicenseContext>().Start(
                    new GTStartBehavior<GTAutoProjectLicenseContext>(context, folder, Path.Combine(folder, "start.bat")), new GTStarterAppLicenseContext(), true);
            }
            finally
            {
                GTAbstractGlobals.CmdArgs.CreateCommandLineArgs(new[] { "GARDENOR.exe" });
                GTGlobals.LicenseManager.ClearLicCahche();
                GTMessenger.UnregisterAll(recipient);
            }

            Assert.Contains(refusals, x => x.Contains("gardenor_apps") && x.Contains("27000@localhost"));
            // The test expects exactly one ask-user message, whose title is the translated text
            // for Dialog_No_Valid_Lic.
            Assert.Equal(new[] { GTLangUtil.GetTranslation("Dialog_No_Valid_Lic") }, answers);
            Assert.Contains(context.GetFeature(), context.GetFailedLicenses());
        }
    }
}
