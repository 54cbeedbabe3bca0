/*
 * Renders the synchronization section of a project info FlowDocument from the system environment
 * and the server list GTGlobals.GetSyncServer. A summary table always shows whether sync is
 * active. Its other rows are added only when at least one server exists and sync is set to Yes,
 * and they take server-specific values from the first list entry. After the summary, the first
 * server flagged as main gets a heading and detail table, then each non-main server gets its own,
 * all built by CreateTable. Both detail parts sit in try blocks with empty catches, so an
 * exception drops the rest of that part and leaves earlier blocks in place.
 */
using GARDENOR;
using GARDENOR.Shared.DApp.Creo.UI;
using GARDENOR.Core.DApp.Creo;
using GARDENOR.Dict;
using Shared.Enums;
using Shared.i18n;
using System.Linq;
using System.Windows;
using System.Windows.Documents;
using Shared.Enums.ELROTRA;

namespace CreoApp.DApp.Creo.UI.Info
{
    public static class GTPrjInfoPageSynchronization
    {
        public static void Create(GTCreoInfoViewModel model, GTCreoProject prj, FlowDocument doc,bool hasNavigation = true)
        {
            // The second argument "a_5" gives this heading its own value, distinct from the ones
            // the other pages pass.
            doc.Blocks.Add(GTFlowDocumentHelper.H2(GTLangUtil.GetTranslation("Sync_Settings_CommonTitle"), "a_5", false));

            //https://learn.microsoft.com/en-us/dotnet/framework/wpf/advanced/table-overview
            var syncTbl = GTFlowDocumentHelper.TableTwoColumns();
            var tableRowGroupSync = new TableRowGroup();

            // The activation row is added unconditionally, so even with sync off or no servers the
            // summary table has exactly this one row.
            tableRowGroupSync.Rows.Add(new TableRow()
            {
                Cells =
                    {
                        GTFlowDocumentHelper.TableCell(GTLangUtil.GetTranslation("Sync_Settings_Activate"),  TextAlignment.Left, FontWeights.Bold),
                        GTFlowDocumentHelper.TableCell(GTEnumHelperUtil.GetDisplayNameAttribute(GTGlobals.SystemEnvHandler.GetSysEnv<global::Database.Model.Templates.System.IGTStandardSystemEnvs>().SyncActive), TextAlignment.Left, null),
                    }

            });

            // Both checks are needed. Any() guarantees index 0 exists for srv and for the checksum
            // row below, and SyncActive must equal GTYesNo.Yes. For example, if servers exist but
            // SyncActive is No, the table stays at one row.
            if (GTGlobals.GetSyncServer.Any() &&  GTGlobals.SystemEnvHandler.GetSysEnv<global::Database.Model.Templates.System.IGTStandardSystemEnvs>().SyncActive == GTYesNo.Yes)
            {
                // The first list entry supplies the server-specific rows. It need not be the main
                // server, which is looked up separately below.
                var srv = GTGlobals.GetSyncServer[0];

                tableRowGroupSync.Rows.Add(new TableRow()
                {
                    Cells =
                    {
                        GTFlowDocumentHelper.TableCell(GTLangUtil.GetTranslation("Sync_Settings_Destination"),  TextAlignment.Left, FontWeights.Bold),
                        GTFlowDocumentHelper.TableCell(GTGlobals.SystemEnvHandler.GetSysEnv<global::Database.Model.Templates.System.IGTStandardSystemEnvs>().SyncDestination, TextAlignment.Left, null),
                    }

                });
                // SyncInterval is shown through ToString as it is, with no unit appended.
                tableRowGroupSync.Rows.Add(new TableRow()
                {
                    Cells =
                    {
                        GTFlowDocumentHelper.TableCell(GTLangUtil.GetTranslation("Sync_Settings_Interval"),  TextAlignment.Left, FontWeights.Bold),
                        GTFlowDocumentHelper.TableCell(GTGlobals.SystemEnvHandler.GetSysEnv<global::Database.Model.Templates.System.IGTStandardSystemEnvs>().SyncInterval.ToString(), TextAlignment.Left, null),
                    }

                });
                tableRowGroupSync.Rows.Add(new TableRow()
                {
                    Cells =
                    {
                        GTFlowDocumentHelper.TableCell(GTLangUtil.GetTranslation("Sync_Settings_StartWithWindows"),  TextAlignment.Left, FontWeights.Bold),
                        GTFlowDocumentHelper.TableCell(GTEnumHelperUtil.GetDisplayNameAttribute(GTGlobals.SystemEnvHandler.GetSysEnv<global::Database.Model.Templates.System.IGTStandardSystemEnvs>().Autostart), TextAlignment.Left, null),
                    }

                });

                tableRowGroupSync.Rows.Add(new TableRow()
                {
                    Cells =
                    {
                        GTFlowDocumentHelper.TableCell(GTLangUtil.GetTranslation("Sync_Settings_SendSyncResults"),  TextAlignment.Left, FontWeights.Bold),
                        GTFlowDocumentHelper.TableCell(GTEnumHelperUtil.GetDisplayNameAttribute(GTGlobals.SystemEnvHandler.GetSysEnv<global::Database.Model.Templates.System.IGTStandardSystemEnvs>().SendResult), TextAlignment.Left, null),
                    }

                });
                // This reads GetSyncServer[0] again, which is the same entry held in srv.
                tableRowGroupSync.Rows.Add(new TableRow()
                {
                    Cells =
                    {
                        GTFlowDocumentHelper.TableCell(GTLangUtil.GetTranslation("Sync_Server_ChecksumCheck"),  TextAlignment.Left, FontWeights.Bold),
                        GTFlowDocumentHelper.TableCell(GTEnumHelperUtil.GetDisplayNameAttribute(GTGlobals.GetSyncServer[0].CheckSumValidate), TextAlignment.Left, null),
                    }

                });
                tableRowGroupSync.Rows.Add(new TableRow()
                {
                    Cells =
                    {
                                            GTFlowDocumentHelper.TableCell(GTLangUtil.GetTranslation("Sync_Settings_Type"),  TextAlignment.Left, FontWeights.Bold),
                        GTFlowDocumentHelper.TableCell(GTEnumHelperUtil.GetDisplayNameAttribute(srv.SyncType), TextAlignment.Left, null),
                    }
                });
                // The cell shows the translation of "True" or "False". A null DisableSatServer
                // counts as 0, and any value other than 1 gives true. So null or 0 looks up
                // "True", and 1 looks up "False".
                tableRowGroupSync.Rows.Add(new TableRow()
                {
                    Cells =
                    {
                       GTFlowDocumentHelper.TableCell(GTLangUtil.GetTranslation("SyncServer_Usage"), TextAlignment.Left, FontWeights.Bold),
                        GTFlowDocumentHelper.TableCell(GTLangUtil.GetTranslation(((GTGlobals.SystemEnvHandler.GetSysEnv<global::Database.Model.Templates.System.IGTStandardSystemEnvs>().DisableSatServer ?? 0) != 1).ToString()), TextAlignment.Left, null),
                    }
                });

            }

            // The summary table is attached only after all conditional rows are added, so it
            // enters the document complete and ahead of the server detail sections.
            syncTbl.RowGroups.Add(tableRowGroupSync);
            doc.Blocks.Add(syncTbl);

            try
            {
                // First throws when no server has IsMain set, including when the list is empty.
                // The heading is added only after First succeeds, so the empty catch skips heading
                // and table together. With several main servers, only the first is shown.
                var main = GTGlobals.GetSyncServer.First(x => x.IsMain);

                doc.Blocks.Add(GTFlowDocumentHelper.H3(GTLangUtil.GetTranslation("SyncServer_Main_Header_Details")));
                doc.Blocks.Add(CreateTable(main));
            }
            catch { }

            try
            {
                // Where is lazy, so the filtering runs inside the foreach within the try. An
                // exception there stops the later satellites but keeps the blocks already added.
                var sats = GTGlobals.GetSyncServer.Where(x => x.IsMain == false);

                foreach (var sat in sats)
                {
                    // The same heading text is repeated above every satellite's table. For
                    // example, two satellites produce two identical headings, each followed by its
                    // own table.
                    doc.Blocks.Add(GTFlowDocumentHelper.H3(GTLangUtil.GetTranslation("SyncServer_Satellites_Header_Details")));
                    doc.Blocks.Add(CreateTable(sat));
                }

            }
            catch { }



        }
        /// <summary>
        /// Builds a four-row two-column table for one server, showing name, comment, path and ping
        /// in that order, with bold labels on the left and the server's values on the right.
        /// </summary>
        private static System.Windows.Documents.Table CreateTable(Shared.DB.DTO.GTSyncServerDto srv)
        {

            var table = GTFlowDocumentHelper.TableTwoColumns();
            var tableRowGroup = new TableRowGroup();

            tableRowGroup.Rows.Add(new TableRow()
            {
                Cells = { GTFlowDocumentHelper.TableCell(GTLangUtil.GetTranslation("Sync_Settings_Servername"), TextAlignment.Left, FontWeights.Bold),
                          GTFlowDocumentHelper.TableCell(srv.TxtServername, TextAlignment.Left, null),
                        }
            });

            tableRowGroup.Rows.Add(new TableRow()
            {
                Cells = { GTFlowDocumentHelper.TableCell( GTLangUtil.GetTranslation("Sync_Settings_Comment"), TextAlignment.Left, FontWeights.Bold),
                          GTFlowDocumentHelper.TableCell(srv.TxtComment, TextAlignment.Left, null)
                        }
            });
            tableRowGroup.Rows.Add(new TableRow()
            {
                Cells = { GTFlowDocumentHelper.TableCell(  GTLangUtil.GetTranslation("Sync_Settings_PathToServer"), TextAlignment.Left, FontWeights.Bold),
                          GTFlowDocumentHelper.TableCell(srv.TxtPath, TextAlignment.Left, null)
                        }
            });

            tableRowGroup.Rows.Add(new TableRow()
            {
                Cells = { GTFlowDocumentHelper.TableCell( "Ping", TextAlignment.Left, FontWeights.Bold),
                          GTFlowDocumentHelper.TableCell($"{srv.Ping} ms", TextAlignment.Left, null)
                        }
            });

            // The table is returned unattached. The caller appends it right after its H3 heading.
            table.RowGroups.Add(tableRowGroup);

            return table;

        }



    }
}
