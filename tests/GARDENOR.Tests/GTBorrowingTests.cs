/*
 * Tests borrowed-licence handling against the tool that GTTestLicTool.Create builds. ReRead fills
 * GTGlobals.BorrowedLicHolder from that tool's output. End dates are then looked up for one
 * feature or a list, and ReturnAll sends one return per listed feature. Both tests share the
 * global holder and status, so each calls ReRead before it asserts.
 */
using System;
using System.Collections.Generic;
using System.IO;
using GARDENOR.Shared.DApp.Creo;
using GARDENOR.Shared.Lics;
using Shared;
using Shared.AppStatus;
using Xunit;

namespace GARDENOR.Tests
{
    public class GTBorrowingTests
    {
        [Fact]
        public void TheLicencesTheClientListsAsBorrowedCountUntilTheirEarliestEndDate()
        {
            // Reading AppStatus first creates the shared status before ReRead, whose Borrow state
            // the last asserts check.
            _ = GTGlobals.AppStatus;
            GTGlobals.BorrowedLicHolder.ReRead(GTTestLicTool.Create("lmborrow.txt"));

            Assert.Equal(new DateTime(2099, 3, 12, 23, 59, 0), GTCreoAppUtil.GetBorrowEndDate(new List<string> { "PROE_Engineer", "CREOPMA_Ext" }, 44));
            // One feature missing from the borrow list is enough to give null for the whole list.
            Assert.Null(GTCreoAppUtil.GetBorrowEndDate(new List<string> { "PROE_Engineer", "PROE_Missing" }, 44));
            Assert.Equal(new DateTime(2099, 4, 5, 12, 0, 0), GTGlobals.BorrowedLicHolder.GetBorrowEndDate("solidworks", GTLicType.SolidWorks, 31));
            // A borrow that has ended, and one of another vendor, do not count.
            Assert.Null(GTGlobals.BorrowedLicHolder.GetBorrowEndDate("swepdm", GTLicType.SolidWorks));
            Assert.Null(GTGlobals.BorrowedLicHolder.GetBorrowEndDate(new List<string> { "gardenor_creo" }, GTLicType.Genius));
            Assert.True(GTGlobals.AppStatus.Contains(GTAppStates.Borrow));

            // Without a licence client nothing counts as borrowed.
            GTGlobals.BorrowedLicHolder.ReRead(Path.Combine(Path.GetTempPath(), "gardenor-no-lmutil.exe"));
            // With a client path that does not exist, nothing counts as borrowed and the Borrow
            // state is cleared again.
            Assert.Null(GTGlobals.BorrowedLicHolder.GetBorrowEndDate("solidworks", GTLicType.SolidWorks));
            Assert.False(GTGlobals.AppStatus.Contains(GTAppStates.Borrow));
        }

        [Fact]
        public void TheListedLicencesGoBackThroughLmutil()
        {
            var lmutil = GTTestLicTool.Create("lmborrow.txt");
            GTGlobals.BorrowedLicHolder.ReRead(lmutil);
            GTGlobals.BorrowedLicHolder.ReturnAll(lmutil);

            // The tool writes each call it gets to a file next to it named with ".args" added. The
            // status query from ReRead comes first, and then one return per feature, in list
            // order.
            Assert.Equal(new[] { "lmborrow -status", "lmborrow -return PROE_Engineer", "lmborrow -return CREOPMA_Ext", "lmborrow -return solidworks" },
                File.ReadAllLines(lmutil + ".args"));
        }
    }
}
