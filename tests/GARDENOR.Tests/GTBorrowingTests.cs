using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using GARDENOR.Shared.DApp.Creo;
using GARDENOR.Shared.Lics;
using Shared;
using Shared.AppStatus;
using Shared.Messages;
using Shared.Messages.Impl;
using Xunit;

namespace GARDENOR.Tests
{
    public class GTBorrowingTests
    {
        [Fact]
        public void TheLicencesTheClientListsAsBorrowedCountUntilTheirEarliestEndDate()
        {
            _ = GTGlobals.AppStatus;
            GTGlobals.BorrowedLicHolder.ReRead(GTTestLicTool.Create("lmborrow.txt"));

            Assert.Equal(new DateTime(2099, 3, 12, 23, 59, 0), GTCreoAppUtil.GetBorrowEndDate(new List<string> { "PROE_Engineer", "CREOPMA_Ext" }, 44));
            Assert.Null(GTCreoAppUtil.GetBorrowEndDate(new List<string> { "PROE_Engineer", "PROE_Missing" }, 44));
            Assert.Equal(new DateTime(2099, 4, 5, 12, 0, 0), GTGlobals.BorrowedLicHolder.GetBorrowEndDate("solidworks", GTLicType.SolidWorks, 31));
            // A borrow that has ended, and one of another vendor, do not count.
            Assert.Null(GTGlobals.BorrowedLicHolder.GetBorrowEndDate("swepdm", GTLicType.SolidWorks));
            Assert.Null(GTGlobals.BorrowedLicHolder.GetBorrowEndDate(new List<string> { "gardenor_creo" }, GTLicType.Genius));
            Assert.True(GTGlobals.AppStatus.Contains(GTAppStates.Borrow));

            // Without a licence client nothing counts as borrowed.
            GTGlobals.BorrowedLicHolder.ReRead(Path.Combine(Path.GetTempPath(), "gardenor-no-lmutil.exe"));
            Assert.Null(GTGlobals.BorrowedLicHolder.GetBorrowEndDate("solidworks", GTLicType.SolidWorks));
            Assert.False(GTGlobals.AppStatus.Contains(GTAppStates.Borrow));
        }

        [Fact]
        public void TheProgramsOwnFeaturesAreRefusedByTheLicenceServerAndTheListedLicencesGoBackThroughLmutil()
        {
            var refusals = new List<string>();
            GTMessenger.Register<GTFlexLicErrorMessage>(refusals, (_, msg) => refusals.Add(msg.Reason));
            var lmutil = GTTestLicTool.Create("lmborrow.txt");
            GTGlobals.BorrowedLicHolder.ReRead(lmutil);
            GTAbstractGlobals.CmdArgs.CreateCommandLineArgs(new[] { "GARDENOR.exe", "-gardenor:licServer=27000@localhost" });
            try
            {
                GTMessenger.Send(new GTBorrowLicenseMessage(10, new GTCreoLicenseContext()));
                GTGlobals.BorrowedLicHolder.ReturnAll(lmutil);
            }
            finally
            {
                GTAbstractGlobals.CmdArgs.CreateCommandLineArgs(new[] { "GARDENOR.exe" });
                GTMessenger.UnregisterAll(refusals);
            }

            // One refusal for the borrow, one for the return.
            Assert.Equal(2, refusals.Count(x => x.Contains("gardenor_creo") && x.Contains("27000@localhost")));
            Assert.Equal(new[] { "lmborrow -status", "lmborrow -return PROE_Engineer", "lmborrow -return CREOPMA_Ext", "lmborrow -return solidworks" },
                File.ReadAllLines(lmutil + ".args"));
        }
    }
}
