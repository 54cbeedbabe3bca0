/*
 * Appends the licensing section: a heading and a two-column table of the current license server
 * settings read from the database. The table always has three rows, for active state, main servers
 * and comment, each with a bold translated label on the left and its value on the right.
 */
using System.Windows;
using System.Windows.Documents;
using GARDENOR.Core.DApp.Creo;
using GARDENOR.Dict;
using GARDENOR.Shared.DApp.Creo.UI;
using GARDENOR.Shared.DB;
using Shared.i18n;

namespace CreoApp.DApp.Creo.UI.Info
{
    public static class GTPrjInfoPageLicense
    {
        public static void Create(GTCreoInfoViewModel model, GTCreoProject prj, FlowDocument doc,
            bool hasNavigation = true)
        {
            doc.Blocks.Add(GTFlowDocumentHelper.H2(GTLangUtil.GetTranslation("Creo_Info_Given_Licensing"), "a_6",
                false));
            Table table = GTFlowDocumentHelper.TableTwoColumns();
            var group = new TableRowGroup();
            var server = GTDataBase.GetInstance().GetCurrentLicServers();

            group.Rows.Add(new TableRow
            {
                Cells =
                {
                    GTFlowDocumentHelper.TableCell(GTLangUtil.GetTranslation("LicServer_Settings_Active"),  TextAlignment.Left, FontWeights.Bold),
                    GTFlowDocumentHelper.TableCell(GTLangUtil.GetTranslation(server.Active.ToString()), TextAlignment.Left, null)
                }
            });
            group.Rows.Add(new TableRow
            {
                Cells =
                {
                    GTFlowDocumentHelper.TableCell(GTLangUtil.GetTranslation("LicServer_Settings_Server"), TextAlignment.Left, FontWeights.Bold),
                    GTFlowDocumentHelper.TableCell(server.MainServers, TextAlignment.Left, null)
                }
            });
            group.Rows.Add(new TableRow
            {
                Cells =
                {
                    GTFlowDocumentHelper.TableCell(GTLangUtil.GetTranslation("LicServer_Settings_Comment"),  TextAlignment.Left, FontWeights.Bold),
                    GTFlowDocumentHelper.TableCell(server.Comment, TextAlignment.Left, null)
                }
            });
            table.RowGroups.Add(group);
            doc.Blocks.Add(table);
        }
    }
}
