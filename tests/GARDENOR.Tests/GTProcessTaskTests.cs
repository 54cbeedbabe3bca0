/*
 * Tests two protected members of GTFreeStyleProcess through a private subclass that exposes them.
 * The first test covers how %NAME% placeholders in a setting are resolved from the task's start
 * variables and the process environment. The second covers the line order of the start batch that
 * WriteBatchFile produces. It uses a folder from GTTestProgramRoot that holds empty start and stop
 * batches.
 */
using System;
using System.Collections.Generic;
using System.IO;
using GARDENOR.Core.DApp.FreeStyle.ConfigTasks;
using Xunit;

namespace GARDENOR.Tests
{
    public class GTProcessTaskTests
    {
        /// <summary>The free-style process task, with its start variables and batch writer at hand.</summary>
        private sealed class Task : GTFreeStyleProcess
        {
            public void Set(string name, string value) => SetEnvironmentVariable(name, value);

            /// <summary>
            /// The log name gardenor.log and the label Test are fixed here, and both appear in the
            /// expected second line of the batch; the list and both strings are passed empty.
            /// </summary>
            public void Write(bool useStopBatches, string workingDir, string batchFile, string command, string projectFolder, string standardFolder) =>
                WriteBatchFile(useStopBatches, workingDir, batchFile, command, "gardenor.log", projectFolder, standardFolder,
                    new List<string>(), string.Empty, string.Empty, "Test");
        }

        [Fact]
        public void ASettingTakesTheStartVariablesFirstThenTheEnvironmentUntilNothingChanges()
        {
            var task = new Task();
            // GT_TEST_DIR refers to GT_TEST_ROOT, which is only set on the next line. The expected
            // result C:\cad\data therefore shows that resolution repeats until nothing changes, so
            // the order in which variables are set does not matter.
            task.Set("GT_TEST_DIR", "%GT_TEST_ROOT%\\data");
            task.Set("GT_TEST_ROOT", "C:\\cad");
            task.Set("GT_TEST_BOTH", "start");
            // GT_TEST_BOTH is set in both places. The expected result "start" shows that the
            // task's start variable wins over the environment.
            Environment.SetEnvironmentVariable("GT_TEST_BOTH", "environment");
            Environment.SetEnvironmentVariable("GT_TEST_ENV_ONLY", "environment");
            // This variable refers to itself. The test expects %GT_TEST_SELF% to stay as written,
            // just like an unknown name, instead of gaining another x on each pass.
            task.Set("GT_TEST_SELF", "%GT_TEST_SELF%x");
            try
            {
                Assert.Equal("C:\\cad\\data", task.ResolveSetting("%GT_TEST_DIR%"));
                Assert.Equal("start environment", task.ResolveSetting("%GT_TEST_BOTH% %GT_TEST_ENV_ONLY%"));
                Assert.Equal("%GT_TEST_SELF% %GT_TEST_UNKNOWN%", task.ResolveSetting("%GT_TEST_SELF% %GT_TEST_UNKNOWN%"));
            }
            finally
            {
                // Only the process-wide variables need removing; the ones set through Set live on
                // the task instance.
                Environment.SetEnvironmentVariable("GT_TEST_BOTH", null);
                Environment.SetEnvironmentVariable("GT_TEST_ENV_ONLY", null);
            }
        }

        [Fact]
        public void TheStartBatchChangesToTheWorkingDirCallsTheStartBatchesRunsTheCommandThenTheStopBatches()
        {
            var root = GTTestProgramRoot.Create("batch");
            var standard = Directory.CreateDirectory(Path.Combine(root, "standard")).FullName;
            var project = Directory.CreateDirectory(Path.Combine(root, "project")).FullName;
            // The files are empty. The expected batch calls each of them by its full path.
            foreach (var file in new[] { Path.Combine(standard, "start_std.bat"), Path.Combine(project, "start_prj.bat"), Path.Combine(project, "stop_prj.bat") })
                File.WriteAllText(file, string.Empty);
            var batch = Path.Combine(root, "run.bat");

            // With useStopBatches true, the expected batch calls the project's stop batch after
            // the command.
            new Task().Write(true, "C:\\work", batch, "call \"C:\\app\\app.exe\" %*", project, standard);

            // Expected order: the log line, then cd /D so the working dir applies across drives,
            // the standard start batch before the project start batch, the command, and finally
            // the stop batch.
            Assert.Equal(new[]
            {
                "@echo off",
                "echo %DATE% %TIME% Start Test >> \"gardenor.log\"",
                "cd /D \"C:\\work\"",
                "call \"" + Path.Combine(standard, "start_std.bat") + "\"",
                "call \"" + Path.Combine(project, "start_prj.bat") + "\"",
                "call \"C:\\app\\app.exe\" %*",
                "call \"" + Path.Combine(project, "stop_prj.bat") + "\""
            }, File.ReadAllLines(batch));
        }
    }
}
