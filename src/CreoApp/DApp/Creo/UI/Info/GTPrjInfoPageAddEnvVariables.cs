/*
 * Appends an environment-variable section to a flow document, with one two-column table for each
 * settings source. Create writes the heading and then adds tables for the standard settings (id
 * 1), for each current unit that has a system environment id, for the user's group and the
 * computer's group when the database returns one, and finally for the project's own settings. Each
 * source is turned into rows by the CreateTable overloads, which share a single row builder.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Documents;
using CreoApp.Database;
using Database.Model.Templates.System;
using GARDENOR.Core.DApp.Creo;
using GARDENOR.Dict;
using GARDENOR.Shared.DApp.Creo.UI;
using GARDENOR.Shared.DB;
using GARDENOR.Shared.DB.DTO;
using Shared;
using Shared.DB.DTO;
using Shared.i18n;
using Shared.Util;

namespace CreoApp.DApp.Creo.UI.Info
{
    public static class GTPrjInfoPageAddEnvVariables
    {
        public static void Create(GTCreoInfoViewModel model, GTCreoProject prj, FlowDocument doc, bool hasNavigation = true)
        {
            doc.Blocks.Add(GTFlowDocumentHelper.H2(GTLangUtil.GetTranslation("Config_Area_EnvAdd"), "a_4", false));
            doc.Blocks.Add(GTFlowDocumentHelper.H3("Standard"));
            doc.Blocks.Add(CreateTable(GTDataBase.GetInstance().GetEnvSettings(1)));
            // Entries with no unit or no IntSysEnvId are filtered out here, so units without their
            // own environment get no "Unit" heading.
            foreach (GTTreeViewUnitItemDto unit in GTAbstractGlobals.CurrentUnits.Where(u => u?.Unit?.IntSysEnvId != null))
            {
                doc.Blocks.Add(GTFlowDocumentHelper.H3("Unit"));
                if (unit.Unit.IntSysEnvId != null)
                {
                    doc.Blocks.Add(CreateTable(GTDataBase.GetInstance().GetEnvSettings(unit.Unit.IntSysEnvId.Value)));
                }
            }

            // The group is looked up by the current user name, and the one below by the machine
            // name; a null result skips that heading and table entirely.
            IGTCreoSystemEnvs group = new GTCreoDatabase().GetSystemEnvForUser(GTAppUtil.GetUserName());
            if (group != null)
            {
                doc.Blocks.Add(GTFlowDocumentHelper.H3(GTLangUtil.GetTranslation("Tooltip_Creo_UserGroup")));
                doc.Blocks.Add(CreateTable(GTDataBase.GetInstance().GetEnvSettings(group.Id)));
            }

            IGTCreoSystemEnvs computerGroup = new GTCreoDatabase().GetSystemEnvForComputer(System.Environment.MachineName);
            if (computerGroup != null)
            {
                doc.Blocks.Add(GTFlowDocumentHelper.H3(GTLangUtil.GetTranslation("Tooltip_Creo_ComputerGroup")));
                doc.Blocks.Add(CreateTable(GTDataBase.GetInstance().GetEnvSettings(computerGroup.Id)));
            }

            doc.Blocks.Add(GTFlowDocumentHelper.H3(GTLangUtil.GetTranslation("Tooltip_Creo_Project")));
            // Project settings are looked up by project id together with the project type.
            doc.Blocks.Add(CreateTable(GTDataBase.GetInstance().GetPrjEnvSettings(prj.Id, typeof(GTCreoProject))));
        }

        /// <summary>
        /// Project rows go into a table with no header row, one row per setting in the order the
        /// sequence yields them; an empty sequence gives a table with an empty row group.
        /// </summary>
        private static Table CreateTable(IEnumerable<GTTblProjectEnvAddDto> envSettings)
        {
            Table table = GTFlowDocumentHelper.TableTwoColumns();
            var group = new TableRowGroup();

            foreach (var envSetting in envSettings)
            {
                CreateTable(envSetting.TxtParam, envSetting.TxtParamValue, group);
            }

            table.RowGroups.Add(group);
            return table;
        }

        private static Table CreateTable(IEnumerable<GTTblSystemEnvAddDto> envSettings)
        {
            Table table = GTFlowDocumentHelper.TableTwoColumns();
            var group = new TableRowGroup();
            // Unlike the project table, a system settings table starts with a translated
            // name/value header row.
            group.Rows.Add(new TableRow
            {
                Cells =
                {
                    GTFlowDocumentHelper.ColHeaderCell(Shared.i18n.GTLangUtil.GetTranslation("Environment_Name")),
                    GTFlowDocumentHelper.ColHeaderCell(Shared.i18n.GTLangUtil.GetTranslation("Environment_Value"))
                }
            });
            foreach (var envSetting in envSettings)
            {
                CreateTable(envSetting.TxtParam, envSetting.TxtParamValue, group);
            }

            table.RowGroups.Add(group);
            return table;
        }

        /// <summary>
        /// Adds one row to the given group rather than building a table: the parameter name in bold
        /// and left-aligned, and its value in the helper's default style.
        /// </summary>
        private static void CreateTable(string txtParam, string txtParamValue, TableRowGroup row)
        {
            row.Rows.Add(new TableRow
            {
                Cells =
                {
                    GTFlowDocumentHelper.TableCellCmd(txtParam, TextAlignment.Left, FontWeights.Bold),
                    GTFlowDocumentHelper.TableCellCmd(txtParamValue)
                }
            });
        }
    }
}
