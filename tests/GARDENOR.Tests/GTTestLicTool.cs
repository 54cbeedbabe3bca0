using System;
using System.Diagnostics;
using System.IO;

namespace GARDENOR.Tests
{
    /// <summary>
    /// A licence tool (lmutil, plpf_status) for the tests: a script that prints a recorded output
    /// from Data and appends the arguments of each run to "&lt;tool&gt;.args".
    /// </summary>
    internal static class GTTestLicTool
    {
        public static string Create(string recordedOutput)
        {
            var folder = Path.Combine(Path.GetTempPath(), "gardenor-lictool-" + Path.GetRandomFileName());
            Directory.CreateDirectory(folder);
            var tool = Path.Combine(folder, "lmutil.exe");
            var data = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data", recordedOutput);
            File.WriteAllText(tool, "#!/bin/sh\necho \"$@\" >> \"$0.args\"\ncat '" + data + "'\n");
            Process.Start("chmod", "+x \"" + tool + "\"").WaitForExit();
            return tool;
        }
    }
}
