using System;
using System.IO;
using Shared.Util;

namespace GARDENOR.Tests
{
    /// <summary>
    /// A temporary installation for the run: the program's root is the folder that holds
    /// software\GARDENOR.exe, and its name ("cad") is the environment's. GTAppUtil.GetRootDir stores
    /// the root on first use, so it is made once; each test gets a folder of its own beside it.
    /// </summary>
    internal static class GTTestProgramRoot
    {
        private static readonly Lazy<string> Root = new Lazy<string>(() =>
        {
            var root = Path.Combine(Path.GetTempPath(), "gardenor-" + Path.GetRandomFileName());
            var programRoot = Path.Combine(root, "cad");
            Directory.CreateDirectory(Path.Combine(programRoot, "software"));
            File.WriteAllText(Path.Combine(programRoot, "software", "GARDENOR.exe"), string.Empty);
            var current = Environment.CurrentDirectory;
            Directory.SetCurrentDirectory(programRoot);
            GTAppUtil.GetRootDir();
            Directory.SetCurrentDirectory(current);
            return root;
        });

        public static string Create(string name) => Directory.CreateDirectory(Path.Combine(Root.Value, name)).FullName;
    }
}
