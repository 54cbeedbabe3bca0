/*
 * Renders the starter-app settings section of a project info FlowDocument as a heading followed by
 * one two-column table. Each of the ten rows pairs a bold translated label with a value read from
 * the system environment. The first three values are plain strings, the next six are enum values
 * turned into text with GetDisplayNameAttribute, and the last is a number. All rows go into one
 * TableRowGroup, which is attached to the table before the table is appended to the document after
 * the heading.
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
    public static class GTPrjInfoPageStarterApp
    {
        public static void Create(GTCreoInfoViewModel model, GTCreoProject prj, FlowDocument doc, bool hasNavigation = true)
        {
            //https://learn.microsoft.com/en-us/dotnet/framework/wpf/advanced/table-overview
            doc.Blocks.Add(GTFlowDocumentHelper.H2("GENIUS TOOLS Starter App", "a_3", false));
            var tbl = GTFlowDocumentHelper.TableTwoColumns();
            var tableRowGroup = new TableRowGroup();
            // The first three rows show the desktop link display name, execution path and
            // arguments as raw strings taken straight from the environment.
            tableRowGroup.Rows.Add(new TableRow()
            {
                Cells =
                    {
                        GTFlowDocumentHelper.TableCell(GTLangUtil.GetTranslation("Client_Settings_Desktop_Link"),  TextAlignment.Left, FontWeights.Bold),
                        GTFlowDocumentHelper.TableCell(GTGlobals.SystemEnvHandler.GetSysEnv<global::Database.Model.Templates.System.IGTStandardSystemEnvs>().DesktopLinkDisplayName, TextAlignment.Left, null),
                    }

            });
            tableRowGroup.Rows.Add(new TableRow()
            {
                Cells =
                    {
                        GTFlowDocumentHelper.TableCell(GTLangUtil.GetTranslation("Client_Settings_Execution_Path_Desktop_Link"), TextAlignment.Left, FontWeights.Bold),
                        GTFlowDocumentHelper.TableCell(GTGlobals.SystemEnvHandler.GetSysEnv<global::Database.Model.Templates.System.IGTStandardSystemEnvs>().DesktopLinkExecutionPath, TextAlignment.Left, null),
                    }

            });
            tableRowGroup.Rows.Add(new TableRow()
            {
                Cells =
                    {
                        GTFlowDocumentHelper.TableCell(GTLangUtil.GetTranslation("Client_Settings_Command_Args_Desktop_Link"), TextAlignment.Left, FontWeights.Bold),
                        GTFlowDocumentHelper.TableCell(GTGlobals.SystemEnvHandler.GetSysEnv<global::Database.Model.Templates.System.IGTStandardSystemEnvs>().DesktopLinkArguments, TextAlignment.Left, null),
                    }

            });
            // From this row through the Creo-language filter row, the value is an enum converted
            // by GetDisplayNameAttribute into text before it is placed in the cell.
            tableRowGroup.Rows.Add(new TableRow()
            {
                Cells =
                    {
                        GTFlowDocumentHelper.TableCell(GTLangUtil.GetTranslation("Client_Settings_HideSupport"), TextAlignment.Left, FontWeights.Bold),
                        GTFlowDocumentHelper.TableCell(GTEnumHelperUtil.GetDisplayNameAttribute(GTGlobals.SystemEnvHandler.GetSysEnv<global::Database.Model.Templates.System.IGTStandardSystemEnvs>().DisableSupport), TextAlignment.Left, null),
                    }

            });

            tableRowGroup.Rows.Add(new TableRow()
            {
                Cells =
                    {
                        GTFlowDocumentHelper.TableCell(GTLangUtil.GetTranslation("Client_Settings_LogProjectsWithoutPermission"), TextAlignment.Left, FontWeights.Bold),
                        GTFlowDocumentHelper.TableCell(GTEnumHelperUtil.GetDisplayNameAttribute(GTGlobals.SystemEnvHandler.GetSysEnv<global::Database.Model.Templates.System.IGTStandardSystemEnvs>().LogNoProjectPermissions), TextAlignment.Left, null),
                    }

            });

            tableRowGroup.Rows.Add(new TableRow()
            {
                Cells =
                    {
                        GTFlowDocumentHelper.TableCell(GTLangUtil.GetTranslation("Client_Settings_SendErrorToServer"), TextAlignment.Left, FontWeights.Bold),
                        GTFlowDocumentHelper.TableCell(GTEnumHelperUtil.GetDisplayNameAttribute(GTGlobals.SystemEnvHandler.GetSysEnv<global::Database.Model.Templates.System.IGTStandardSystemEnvs>().SendErrorResult), TextAlignment.Left, null),
                    }

            });

            tableRowGroup.Rows.Add(new TableRow()
            {
                Cells =
                    {
                        GTFlowDocumentHelper.TableCell(GTLangUtil.GetTranslation("Client_Settings_ShowInvalidProjects"), TextAlignment.Left, FontWeights.Bold),
                        GTFlowDocumentHelper.TableCell(GTEnumHelperUtil.GetDisplayNameAttribute(GTGlobals.SystemEnvHandler.GetSysEnv<global::Database.Model.Templates.System.IGTStandardSystemEnvs>().DisplayInvalidProjects), TextAlignment.Left, null),
                    }

            });
            tableRowGroup.Rows.Add(new TableRow()
            {
                Cells =
                    {
                        GTFlowDocumentHelper.TableCell(GTLangUtil.GetTranslation("Client_Settings_CreoLanguageSelectable"), TextAlignment.Left, FontWeights.Bold),
                        GTFlowDocumentHelper.TableCell(GTEnumHelperUtil.GetDisplayNameAttribute(GTGlobals.SystemEnvHandler.GetSysEnv<global::Database.Model.Templates.System.IGTStandardSystemEnvs>().DisplayLangSel), TextAlignment.Left, null),
                    }

            });
            // Unlike every other row on this page, this value comes from the IGTCreoSystemEnvs
            // interface rather than IGTStandardSystemEnvs, so it is read from a different settings
            // set.
            tableRowGroup.Rows.Add(new TableRow()
            {
                Cells =
                    {
                        GTFlowDocumentHelper.TableCell(GTLangUtil.GetTranslation("Client_Settings_FilterCreoLanguage"), TextAlignment.Left, FontWeights.Bold),
                        GTFlowDocumentHelper.TableCell(GTEnumHelperUtil.GetDisplayNameAttribute(GTGlobals.SystemEnvHandler.GetSysEnv<global::Database.Model.Templates.System.IGTCreoSystemEnvs>().FilterCreoLang), TextAlignment.Left, null),
                    }

            });
            // ItemsPerPage may be null. In that case ?. yields null and ?? substitutes "4", so an
            // unset value displays as 4, while a stored 8 displays as "8".
            tableRowGroup.Rows.Add(new TableRow()
            {
                Cells =
                    {
                        GTFlowDocumentHelper.TableCell(GTLangUtil.GetTranslation("Global_Column"), TextAlignment.Left, FontWeights.Bold),
                        GTFlowDocumentHelper.TableCell((GTGlobals.SystemEnvHandler.GetSysEnv<global::Database.Model.Templates.System.IGTStandardSystemEnvs>().ItemsPerPage?.ToString() ?? "4") , TextAlignment.Left, null),
                    }

            });

            // The row group is attached before the table enters the document, and the table is
            // appended after the H2, so it appears under that heading.
            tbl.RowGroups.Add(tableRowGroup);
            doc.Blocks.Add(tbl);
        }

    }
}
