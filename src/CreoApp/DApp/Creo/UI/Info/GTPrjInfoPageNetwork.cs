/*
 * Renders the network-connection section of a project info FlowDocument: a level-two heading
 * followed by two heading-and-table pairs, one for the Stools path, drive letter and mapping
 * values and one for the User values, all read from the standard system environment. Create
 * appends blocks to the passed document in call order, so it must run after any section meant to
 * appear above it. CreateTable only builds and returns a table and never touches the document.
 */
using GARDENOR;
using GARDENOR.Shared.DApp.Creo.UI;
using GARDENOR.Core.DApp.Creo;
using GARDENOR.Dict;
using Shared.Enums;
using Shared.i18n;
using System.Windows;
using System.Windows.Documents;

namespace CreoApp.DApp.Creo.UI.Info
{
    public static class GTPrjInfoPageNetwork
    {
        public static void Create(GTCreoInfoViewModel model, GTCreoProject prj, FlowDocument doc, bool hasNavigation = true)
        {
            //https://learn.microsoft.com/en-us/dotnet/framework/wpf/advanced/table-overview
            doc.Blocks.Add(GTFlowDocumentHelper.H2(GTLangUtil.GetTranslation("Creo_Info_Net_Settings"), "a_2", false));


            //stools

            doc.Blocks.Add(GTFlowDocumentHelper.H3(GTLangUtil.GetTranslation("Network_Connection_TitleStools")));
            // The mapping value is converted to a string through
            // GTEnumHelperUtil.GetDisplayNameAttribute, because CreateTable takes three strings;
            // the path and letter are passed through as they are.
            doc.Blocks.Add(CreateTable(GTGlobals.SystemEnvHandler.GetSysEnv<global::Database.Model.Templates.System.IGTStandardSystemEnvs>().StoolsLwPath,
                                       GTGlobals.SystemEnvHandler.GetSysEnv<global::Database.Model.Templates.System.IGTStandardSystemEnvs>().StoolsLw,
                                       GTEnumHelperUtil.GetDisplayNameAttribute(GTGlobals.SystemEnvHandler.GetSysEnv<global::Database.Model.Templates.System.IGTStandardSystemEnvs>().StoolsLwMapping)));

            //user

            doc.Blocks.Add(GTFlowDocumentHelper.H3(GTLangUtil.GetTranslation("Network_Connection_TitleUser")));
            doc.Blocks.Add(CreateTable(GTGlobals.SystemEnvHandler.GetSysEnv<global::Database.Model.Templates.System.IGTStandardSystemEnvs>().UserServer,
                                       GTGlobals.SystemEnvHandler.GetSysEnv<global::Database.Model.Templates.System.IGTStandardSystemEnvs>().UserLw,
                                       GTEnumHelperUtil.GetDisplayNameAttribute(GTGlobals.SystemEnvHandler.GetSysEnv<global::Database.Model.Templates.System.IGTStandardSystemEnvs>().UserLwMapping)));

        }
        /// <summary>
        /// Builds a two-column table with three rows in fixed order: path, letter, then reconnect.
        /// Each row has a bold translated label on the left and the passed value, unstyled, on the
        /// right.
        /// </summary>
        private static Table CreateTable(string path, string letter, string reconnect)
        {

            var table = GTFlowDocumentHelper.TableTwoColumns();
            var tableRowGroup = new TableRowGroup();

            tableRowGroup.Rows.Add(new TableRow()
            {
                Cells = { GTFlowDocumentHelper.TableCell(GTLangUtil.GetTranslation("Network_Connection_Netpath"), TextAlignment.Left, FontWeights.Bold),
                          GTFlowDocumentHelper.TableCell(path, TextAlignment.Left, null),
                        }
            });

            tableRowGroup.Rows.Add(new TableRow()
            {
                Cells = { GTFlowDocumentHelper.TableCell( GTLangUtil.GetTranslation("Network_Connection_DriveLetter"), TextAlignment.Left, FontWeights.Bold),
                          GTFlowDocumentHelper.TableCell(letter, TextAlignment.Left, null),
                        }
            });

            tableRowGroup.Rows.Add(new TableRow()
            {
                Cells = { GTFlowDocumentHelper.TableCell( GTLangUtil.GetTranslation("Network_Connection_Reconnect"), TextAlignment.Left, FontWeights.Bold),
                          GTFlowDocumentHelper.TableCell(reconnect, TextAlignment.Left, null),
                        }
            });

            // The rows render only once their group is attached to the table. The table is
            // returned unattached, so the caller decides where it goes, here directly under its
            // H3.
            table.RowGroups.Add(tableRowGroup);

            return table;

        }



    }
}
