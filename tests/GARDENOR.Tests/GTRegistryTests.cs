/*
 * Checks that GTRegistryReaderUtil.CopyRegKey, when it copies a current-user key onto a sibling
 * that already exists, leaves that sibling an exact copy. Anything that only the target held,
 * whether a value or a subkey, is expected to be gone afterwards. All keys live under one test
 * parent key, which is deleted before and after the test.
 */
using Microsoft.Win32;
using Shared.Util;
using Xunit;

namespace GARDENOR.Tests
{
    public class GTRegistryTests
    {
        [Fact]
        public void ACopiedUserKeyReplacesTheOneItOverwrites()
        {
            const string parent = @"SOFTWARE\GARDENOR.Tests";
            // Passing false means no exception is raised when the key is absent, while a tree left
            // by an aborted run is cleared.
            Registry.CurrentUser.DeleteSubKeyTree(parent, false);
            using (var settings = Registry.CurrentUser.CreateSubKey(parent + @"\SOLIDWORKS 2024"))
            {
                settings.SetValue("Toolbar", "new");
                settings.CreateSubKey("general").SetValue("Units", "mm");
            }

            using (var backup = Registry.CurrentUser.CreateSubKey(parent + @"\SOLIDWORKS 2024 Old"))
            {
                backup.SetValue("Toolbar", "old");
                // The Stale value and the stale subkey exist only in the target, so the assertions
                // that follow show they are removed, not merged.
                backup.SetValue("Stale", "old");
                backup.CreateSubKey("stale");
            }

            try
            {
                GTRegistryReaderUtil.CopyRegKey(parent, "SOLIDWORKS 2024", "SOLIDWORKS 2024 Old");

                using var copy = GTRegistryReaderUtil.ReadCurrentUser(parent + @"\SOLIDWORKS 2024 Old");
                Assert.Equal(new[] { "Toolbar" }, copy.GetValueNames());
                Assert.Equal("new", copy.GetValue("Toolbar"));
                Assert.Equal(new[] { "general" }, copy.GetSubKeyNames());
                Assert.Equal("mm", copy.OpenSubKey("general").GetValue("Units"));
            }
            finally
            {
                Registry.CurrentUser.DeleteSubKeyTree(parent, false);
            }
        }
    }
}
