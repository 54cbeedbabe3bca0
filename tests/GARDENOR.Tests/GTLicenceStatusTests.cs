/*
 * Tests the PTC and SolidWorks licence managers. Each manager is created and then sent server
 * contexts through GTMessenger. The server view models are read back from Ioc.Default, which the
 * static constructor fills with both as singletons. The view model can be enumerated over its
 * servers, and RequestLicense on a server runs the GTTestLicTool tool on a status file, filling
 * Requester per feature.
 */
using System;
using System.Collections.Generic;
using CommunityToolkit.Mvvm.DependencyInjection;
using GARDENOR.DApp.SolidWorks.License.events;
using GARDENOR.DApp.SolidWorks.License.impl;
using GARDENOR.DApp.SolidWorks.UI.ViewModel;
using GARDENOR.Shared.DApp.Creo.License;
using GARDENOR.Shared.DApp.Creo.UI;
using Microsoft.Extensions.DependencyInjection;
using Shared.Messages.Impl;
using Xunit;

namespace GARDENOR.Tests
{
    public class GTLicenceStatusTests
    {
        static GTLicenceStatusTests()
        {
            try
            {
                Ioc.Default.ConfigureServices(new ServiceCollection()
                    .AddSingleton<GTPtcLicServerViewModel>()
                    .AddSingleton<GTSwLicServerViewModel>()
                    .BuildServiceProvider());
            }
            catch (InvalidOperationException)
            {
                // The services are configured once for the test run; a second time throws.
            }
        }

        [Fact]
        public void ACreoServerIsListedOnceAndItsStatusGivesFreeUncountedAndUnknownFeatures()
        {
            var manager = new GTPtcLicManager();
            // Spaces and case are ignored when servers are matched, so the second message names
            // the same server and Assert.Single finds just one.
            GTMessenger.Send(new GTAddPtcLicenseContextMessage(" 7788@lic1 ", null, null, null, null, 0));
            GTMessenger.Send(new GTAddPtcLicenseContextMessage("7788@LIC1", null, null, null, null, 0));

            var server = Assert.Single(Ioc.Default.GetService<GTPtcLicServerViewModel>());
            server.RequestLicense(new List<string> { "PROE_Engineer" }, new List<string> { "CREOPMA_Ext", "PROE_Missing" },
                GTTestLicTool.Create("plpf_status.txt"), null, 5000);

            // The base feature shows three free with two users listed, -1 marks an uncounted
            // feature, and a feature absent from the output is flagged NotFound.
            Assert.Equal(3, server.Requester["PROE_Engineer"].Free);
            Assert.Equal(2, server.Requester["PROE_Engineer"].User.Count);
            Assert.True(server.Requester["PROE_Engineer"].IsBase);
            Assert.Equal(-1, server.Requester["CREOPMA_Ext"].Free);
            Assert.True(server.Requester["PROE_Missing"].NotFound);
            Assert.False(server.Offline);
            // KeepAlive keeps the manager reachable until here, through the messages and the
            // request that it handles.
            GC.KeepAlive(manager);
        }

        [Fact]
        public void ASolidWorksServerIsListedOnceAndLmstatGivesIssuedLessUsedLineByLine()
        {
            var manager = new GTSwLicManager();
            // A trailing ';' in the project's server list sends an empty server.
            GTMessenger.Send(new GTAddSwLicContextMessage("", null, 0));
            GTMessenger.Send(new GTAddSwLicContextMessage("25734@swlic", null, 0));
            // The empty entry and the entry that differs only in case add no server, which leaves
            // one.
            GTMessenger.Send(new GTAddSwLicContextMessage("25734@SWLIC", null, 0));

            var server = Assert.Single(Ioc.Default.GetService<GTSwLicServerViewModel>());
            server.RequestLicense(GTTestLicTool.Create("lmstat.txt"), 5000);

            // Free is issued minus used, so the four in use leave six free.
            Assert.Equal(6, server.Requester["solidworks"].Free);
            Assert.Equal(4, server.Requester["solidworks"].Used);
            // The uncounted line before it gives no counts and is skipped on its own.
            Assert.Equal(0, server.Requester["swsimulation"].Free);
            // The server answered, so it is not marked offline.
            Assert.False(server.Offline);
            GC.KeepAlive(manager);
        }
    }
}
