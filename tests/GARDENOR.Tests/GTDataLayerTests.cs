/*
 * Tests merging a lower level's system settings over global ones, and
 * ElrotraEntities.CopyDbToServer, which copies a local database file into a server folder. The
 * copy tests each build a program root of their own with GTTestProgramRoot. One gives the server
 * its own GARDENOR.exe and records through GTMessenger the question put to the user. The other
 * points the app data folder into the root, so the working file found there is the one that gets
 * uploaded.
 */
using System.Collections.Generic;
using System.IO;
using Database.Model.Templates.System;
using GARDENOR.Shared.DB.Model;
using GARDENOR.Shared.DB;
using Shared.DB.DTO;
using Shared.DB.Model;
using Shared.Messages;
using Shared.Messages.Impl;
using Shared.Util;
using Shared.i18n;
using Shared.Enums.ELROTRA;
using Xunit;

namespace GARDENOR.Tests
{
    public class GTDataLayerTests
    {
        [Fact]
        public void ALowerLevelKeepsItsValuesAndInheritsTheRest()
        {
            // Inherit defers to the global value, and the asserts show that an empty HelpUrl is
            // also taken from the global level.
            IGTStandardSystemEnvs unit = new GTTblSystemEnv { StoolsLwMapping = GTYesNo.Yes, AlwaysShowPaa = GTYesNo.Inherit, HelpUrl = "" };
            IGTStandardSystemEnvs global = new GTTblSystemEnv { StoolsLwMapping = GTYesNo.No, AlwaysShowPaa = GTYesNo.Yes, HelpUrl = "http://help" };

            var merged = unit.MergeSystemEnvs(global);

            Assert.Equal(GTYesNo.Yes, merged.StoolsLwMapping);
            Assert.Equal(GTYesNo.Yes, merged.AlwaysShowPaa);
            Assert.Equal("http://help", merged.HelpUrl);
        }

        [Fact]
        public void TheConfigurationIsNotCopiedToAServerWhoseProgramIsNewer()
        {
            var root = GTTestProgramRoot.Create("older");
            var server = Path.Combine(root, "server", "cad");
            Directory.CreateDirectory(Path.Combine(server, "software"));
            // The server's program is a copy of the assembly that holds GTGlobals, and that
            // program decides whether the upload is refused.
            File.Copy(typeof(GTGlobals).Assembly.Location, Path.Combine(server, "software", "GARDENOR.exe"));
            var local = Path.Combine(root, "local", "elrotra.db");
            Directory.CreateDirectory(Path.GetDirectoryName(local));
            File.WriteAllText(local, "db");
            var answers = new List<string>();
            var recipient = new object();
            // Each GTAskUserMessage records its title; the recipient object is the key that
            // UnregisterAll later removes, so messages from other tests do not land in this list.
            GTMessenger.Register<GTAskUserMessage>(recipient, (r, m) => answers.Add(m.Title));

            var copied = ElrotraEntities.CopyDbToServer(local, server, true);
            GTMessenger.UnregisterAll(recipient);

            // Only one question is asked, with the "Config_Software_Too_Old" text, and no database
            // file reaches the server.
            Assert.False(copied);
            Assert.Equal(new[] { GTLangUtil.GetTranslation("Config_Software_Too_Old") }, answers);
            Assert.False(File.Exists(Path.Combine(server, "elrotra.db")));
        }

        [Fact]
        public void TheFirstCopyToAServerWritesTheWorkingFileIntoItsDatabaseFolder()
        {
            var root = GTTestProgramRoot.Create("first-upload");
            var server = Path.Combine(root, "server", "database");
            Directory.CreateDirectory(server);
            var local = Path.Combine(root, "local", "elrotra.db");
            Directory.CreateDirectory(Path.GetDirectoryName(local));
            File.WriteAllText(local, "db");
            // SetAppData has to come before GetUserAppFolderWithStage, so that the stage folder
            // lies under the test root.
            GTAppUtil.SetAppData(Path.Combine(root, "appdata"));
            File.WriteAllText(Path.Combine(GARDENOR.Shared.Util.GTStageUtil.GetUserAppFolderWithStage(true), "elrotra.db"), "edited");

            // The edited file in the user's stage folder is what reaches the server, not the
            // content at the local path. That local file is overwritten with it as well.
            Assert.True(ElrotraEntities.CopyDbToServer(local, server, false));

            Assert.Equal("edited", File.ReadAllText(Path.Combine(server, "elrotra.db")));
            Assert.Equal("edited", File.ReadAllText(local));
        }
    }
}
