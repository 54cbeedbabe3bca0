using System.IO;

namespace GARDENOR.Tests
{
    /// <summary>
    /// A temporary folder with an installation in it: the program's root is the folder that holds
    /// software\GARDENOR.exe, and its name ("cad") is the environment's.
    /// </summary>
    internal static class GTTestProgramRoot
    {
        public static string Create(string name)
        {
            var root = Path.Combine(Path.GetTempPath(), "gardenor-" + name + "-" + Path.GetRandomFileName());
            var programRoot = Path.Combine(root, "cad");
            Directory.CreateDirectory(Path.Combine(programRoot, "software"));
            File.WriteAllText(Path.Combine(programRoot, "software", "GARDENOR.exe"), string.Empty);
            Directory.SetCurrentDirectory(programRoot);
            return root;
        }
    }
}
