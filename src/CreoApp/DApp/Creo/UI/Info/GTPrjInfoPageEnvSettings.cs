/*
 * Appends an appendix that lists every environment variable of the project's application as a
 * sorted two-column table. Create writes the appendix heading and sub-heading, adds a translated
 * header row, then gets the entries from StringDictionaryToDict, which copies them into a
 * key-sorted sequence. Entries that fail while being copied or turned into rows are logged at
 * debug level and left out, and the page is still built.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;
using System.Windows.Documents;
using GARDENOR.Core.DApp.Creo;
using GARDENOR.Dict;
using GARDENOR.Shared.DApp.Creo.UI;
using NLog;
using Shared.i18n;

namespace CreoApp.DApp.Creo.UI.Info
{
    public static class GTPrjInfoPageEnvSettings
    {
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        public static void Create(GTCreoInfoViewModel model, GTCreoProject prj, FlowDocument doc,
            bool hasNavigation = true)
        {
            doc.Blocks.Add(GTFlowDocumentHelper.H1(GTLangUtil.GetTranslation("Creo_Info_Appendix"), "a_18", true));
            doc.Blocks.Add(GTFlowDocumentHelper.H2(GTLangUtil.GetTranslation("Creo_Info_All_Env_Variables"), "a_19",
                false));
            Table table = GTFlowDocumentHelper.TableTwoColumns();
            var group = new TableRowGroup();
            group.Rows.Add(new TableRow
            {
                Cells =
                {
                    GTFlowDocumentHelper.ColHeaderCell(GTLangUtil.GetTranslation("Environment_Name")),
                    GTFlowDocumentHelper.ColHeaderCell(GTLangUtil.GetTranslation("Environment_Value"))
                }
            });

            // The sequence is sorted lazily, when this loop first enumerates it.
            foreach (KeyValuePair<String, String> env in StringDictionaryToDict(prj.App.GetEnvSettings()))
            {
                try
                {
                    group.Rows.Add(new TableRow
                    {
                        Cells =
                        {
                            GTFlowDocumentHelper.TableCellCmd(env.Key, TextAlignment.Left, FontWeights.Bold),
                            GTFlowDocumentHelper.TableCellCmd(env.Value, TextAlignment.Left)
                        }
                    });
                }
                catch (Exception e)
                {
                    Logger.Debug(e);
                }
            }

            table.RowGroups.Add(group);
            doc.Blocks.Add(table);
        }

        private static IEnumerable<KeyValuePair<String, String>> StringDictionaryToDict(StringDictionary kvps)
        {
            // Capacity is preset to the source count, since at most that many entries are copied.
            var dict = new Dictionary<String, String>(kvps.Count);
            foreach (DictionaryEntry kvp in kvps)
            {
                try
                {
                    // A null value is stored as an empty string; an entry whose key conversion or
                    // insert throws is logged and skipped.
                    dict.Add(kvp.Key.ToString(), kvp.Value?.ToString() ?? string.Empty);
                }
                catch
                {
                    Logger.Debug("error in Env Setting '{0}' / '{1}'", kvp.Key, kvp.Value);
                }
            }

            // OrderBy uses the default string comparer for keys, so the order follows the current
            // culture rather than ordinal code points.
            var sortedDict = dict.OrderBy(x => x.Key);

            return sortedDict;
        }
    }
}
