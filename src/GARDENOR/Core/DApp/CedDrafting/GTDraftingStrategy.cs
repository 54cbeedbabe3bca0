/*
 * Finds Drafting installations in the registry and answers path and version queries from the
 * definition's Path, Exe and SoftwareVersion. For the release in RegVersion, it reads both the
 * native and the WOW6432Node key. For each key found, it creates a new definition of the same
 * runtime type and keeps it only if the executable exists. A release registered under both keys
 * therefore yields two definitions. Version strings are mapped to long numbers so the base
 * definition can compare installations.
 */
using System.Collections.Generic;
using Shared.DApp.Generic;
using Shared.Util;
using GARDENOR.Shared.DApp.Generic;
using System.Linq;
using System.IO;

namespace GARDENOR.Core.DApp.CedDrafting {
    public class GTDraftingStrategy : GTAbstractCoCreateStrategy<GTAbstractDraftingAppDefinition> {
        /// <summary>
        /// Both registry roots are tried in this order, and each is joined with RegVersion to form
        /// the full key.
        /// </summary>
        private readonly string[] _loc = { @"SOFTWARE\CoCreate\Drafting\", @"SOFTWARE\WOW6432Node\CoCreate\Drafting\" };

        public GTDraftingStrategy(string regVersion) : base(regVersion) { }

        protected override void CreateDefinition(List<IGTAppDefinition> list) {
            foreach (var item in _loc) {
                try {
                    var fullKey = item + RegVersion;
                    var reg = GTRegistryReaderUtil.ReadLocalMachine(fullKey);
                    // A missing key skips that path, so the WOW6432Node path is still read when the
                    // native key is absent.
                    if (reg == null) {
                        continue;
                    }

                    // A missing value makes ToString throw NullReferenceException, and the empty
                    // catch below skips that key.
                    var path = reg.GetValue("Path").ToString();
                    var version = reg.GetValue("Version").ToString();
                    var title = reg.GetValue("Title").ToString();

                    // A new instance is created for every key found, so Definition serves only as
                    // the type template. That type needs a parameterless constructor.
                    var def = (IGTDraftingDefinition)System.Activator.CreateInstance(Definition.GetType());
                    def.Path = path;
                    def.Title = title;
                    def.SoftwareVersion = version;

                    // Registry entries whose executable is no longer on disk are dropped.
                    if (File.Exists(def.GetExecFile())) list.Add(def);
                }
                catch {
                    // ignored
                }
            }
        }

        public override long ConvertToComparableVersion(string version) {
            // With letters, the first four characters are the release. For "17.0 M020" this gives
            // 17*100000 + 0*10000 + 1000*'M' (char code 77) + 20 = 1777020. A 'U' suffix adds 0
            // for the letter part.
            if (version.Any(char.IsLetter)) {
                var release = version.Substring(0, 4);
                var suffix = version.Substring(4).Trim();
                var relSplit = release.Split('.');
                return int.Parse(relSplit[0]) * 100000 + int.Parse(relSplit[1]) * 10000 + (suffix[0] == 'U' ? 0 : 1000 * suffix[0]) + int.Parse(suffix.Substring(1));
            }
            else {
                var split = version.Split('.');
                return int.Parse(split[0]) * 100000 + int.Parse(split[1]) * 10000 + int.Parse(split[2]) * 1000 + int.Parse(split[3]) * 100;
            }
        }

        public override long GetComparableVersion() {
            return ConvertToComparableVersion(Definition.SoftwareVersion);
        }

        public override string GetExecFile() {
            return Path.Combine(GetExecutionDir(), Definition.Exe);
        }

        public override string GetExecutionDir() {
            return Definition.Path;
        }

        public override string GetInstallDir() {
            return Definition.Path;
        }

        public override string GetRelease() {
            // The first four characters, for example "17.0" from "17.0 M020". A shorter version
            // string throws.
            return Definition.SoftwareVersion.Substring(0, 4);
        }

        public override string GetVersion() {
            // For lettered versions it returns the suffix after the release, for example "M020".
            // Otherwise it returns the whole string.
            return Definition.SoftwareVersion.Any(char.IsLetter) ? Definition.SoftwareVersion.Substring(4).Trim() : Definition.SoftwareVersion;
        }
    }
}
