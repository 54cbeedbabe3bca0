/*
 * Gives the admin settings menu its behaviour, and most of the work is done by sending messages
 * over GTMessenger rather than by calling other views directly. On creation it registers for
 * app-status and config-change messages, so the language and theme checkmarks, the
 * construction-mode toggle and the sync button stay in step with global state. Export reads every
 * computer or user from GTDataBase, serializes it to indented XML and writes it through a save
 * dialog. Import reads one file as both a computer list and a user list, keeps whichever has more
 * named records, then runs nested confirmation dialogs before clearing and filling the database.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Serialization;
using GARDENOR.Shared;
using GARDENOR.Shared.DB;
using GARDENOR.Shared.Import;
using GARDENOR.Shared.UI;
using GARDENOR.Shared.Util;
using GARDENOR.ViewModel;
using Microsoft.Win32;
using MahApps.Metro.Controls.Dialogs;
using NLog;
using Shared;
using Shared.Extensions;
using Shared.Messages;
using Shared.Messages.Impl;
using Shared.Util;
using Shared.ViewModel;
using Shared.Threading;

namespace GARDENOR.Configurator.UI
{
    public partial class GTAdminSettingsMenu : GTAbstractSettingsMenu
    {
        /// <summary>
        /// Takes the admin view model as DataContext, which LeaveConstructionMode later casts back
        /// to GTAbstractMainViewModel.
        /// </summary>
        public GTAdminSettingsMenu(GTAdminMainViewModel mainVm)
        {
            InitializeComponent();

            DataContext = mainVm;

            // Registering with this as recipient means config and status changes made elsewhere
            // reach the menu without polling.
            GTMessenger.Register<GTAppStatusChangedMessage>(this, AfterAppStatusChanged);
            GTMessenger.Register<GTConfigChangeMessage>(this, AfterConfigChanged);

            
            // Seeds the checkmarks from stored config. A missing "lang" value checks German,
            // because SetLangStates treats anything but "En" as German. A missing "theme" value
            // leaves both theme entries as they are. The status handler ignores its arguments, so
            // calling it with nulls applies the current status once.
            SetLangStates(GTAbstractGlobals.Config.Get("lang", null));
            SetThemeStates(GTAbstractGlobals.Config.Get("theme", null));
            AfterAppStatusChanged(null, null);
        }

        private void About(object sender, RoutedEventArgs e)
        {
            var dlg = new GTAbout();
            // Passes dlg.ShowBrowser along with the flyout request, so the About content decides
            // when its browser appears.
            GTMessenger.Send(new GTShowFlyout(GTShowFlyout.GTFlyoutPosition.Top, true, dlg, () => dlg.ShowBrowser()));
        }

        /// <summary>
        /// Opens the button's own ContextMenu as a drop-down, so a left click behaves like a right
        /// click. It does nothing if the sender has no ContextMenu, and any exception from showing
        /// it is swallowed.
        /// </summary>
        private void AddPresetButton_Click(object sender, RoutedEventArgs e)
        {
            FrameworkElement fe = sender as FrameworkElement;
            if (fe == null)
                return;
            if (fe.ContextMenu == null)
                return;
            try
            {
                fe.ContextMenu.IsOpen = true;
                fe.ContextMenu.PlacementTarget = fe;
                // Anchors the menu under the button, with the vertical offset of 2 leaving a small
                // gap.
                fe.ContextMenu.Placement = PlacementMode.Bottom;
                fe.ContextMenu.HorizontalOffset = 0;
                fe.ContextMenu.VerticalOffset = 2;
            }
            catch { }
        }

        /// <summary>
        /// Both parameters are unused, which is why the constructor can call this with nulls.
        /// </summary>
        private void AfterAppStatusChanged(object recipient, GTAppStatusChangedMessage msg)
        {
            // code below must be invoked on ui
            GTDispatcherHelper.CheckBeginInvokeOnUI(() =>
            {
                // In Network or Local state the construction toggle and the sync button are both
                // hidden. Otherwise both show: the toggle mirrors UnderConstruction, and sync is
                // disabled while it holds. For example, with only UnderConstruction set, both are
                // visible, the toggle is checked and the sync button is greyed out.
                if (GTGlobals.AppStatus.Contains(global::Shared.AppStatus.GTAppStates.Network) || GTGlobals.AppStatus.Contains(global::Shared.AppStatus.GTAppStates.Local))
                {
                    UnderConstruction.Visibility = Visibility.Collapsed;
                    StartSynchronization.Visibility = Visibility.Collapsed;
                }
                else
                {
                    UnderConstruction.Visibility = Visibility.Visible;
                    StartSynchronization.Visibility = Visibility.Visible;
                    UnderConstruction.IsChecked = GTGlobals.AppStatus.Contains(global::Shared.AppStatus.GTAppStates.UnderConstruction);
                    StartSynchronization.IsEnabled = !GTGlobals.AppStatus.Contains(global::Shared.AppStatus.GTAppStates.UnderConstruction);
                }
            });

          
        }

        /// <summary>
        /// Any key other than "lang" is passed to SetThemeStates. That method ignores values other
        /// than the two theme names, so unrelated config keys normally change nothing.
        /// </summary>
        private void AfterConfigChanged(object recipient, GTConfigChangeMessage obj)
        {
            if (obj.Key == "lang")
                SetLangStates(obj.NewValue);
            else
                SetThemeStates(obj.NewValue);
        }

        private void ChangeLang(object sender, RoutedEventArgs e)
        {
            // OriginalSource is the clicked item even when the handler sits on a parent menu. The
            // item's Tag is preferred over its Name as the language code.
            var mi = e.OriginalSource as MenuItem;
            if (mi != null)
                GTAbstractMainViewModel.ChangeLang(mi.Tag as string ?? mi.Name);

            // Sent even when the source was not a MenuItem, so listeners refresh regardless.
            GTMessenger.Send(new GTLangChangeMessage());
        }

        private void ChangeTheme(object sender, RoutedEventArgs e)
        {
            var mi = e.OriginalSource as MenuItem;
            // Passes the item's Name as the theme identifier, with no Tag fallback.
            if (mi != null)
                GTAbstractMainViewModel.ChangeTheme(mi.Name);
        }

        private void ContextMenu_OnOpened(object sender, RoutedEventArgs e)
        {
            // Re-evaluated on every opening, so the entry reflects the current CanSwitchUser
            // result rather than its state at load time.
            SwitchUserItem.Visibility = CanSwitchUser() ? Visibility.Visible : Visibility.Collapsed;
        }

        private void DoComputerExport(object sender, RoutedEventArgs e)
        {
            // Path for computers: database rows, then GTExportUtil conversion, then pretty XML,
            // then the save dialog with a suggested name.
            var cmpObject = GTExportUtil.AsImportCmp(GTDataBase.GetInstance().GetAllComputer());
            WriteXml(SerializeObject(cmpObject), "computerExport.xml", "Export Computer List");
        }

        private static System.Collections.Generic.List<GTImportUsr> DoGetImoprtUsrs(string filename,
            string rootAttribute)
        {
            // Deserializes the whole file as a list whose root element must be named
            // rootAttribute. A different root throws, and GetImportUsrs relies on that to try the
            // other name.
            var xs = new XmlSerializer(typeof(System.Collections.Generic.List<GTImportUsr>), new XmlRootAttribute(rootAttribute));
            var rdr = new StringReader(File.ReadAllText(filename));
            var xmlDataList = (System.Collections.Generic.List<GTImportUsr>) xs.Deserialize(rdr);
            return xmlDataList;
        }

        private static System.Collections.Generic.List<GTImportCmp> DoGetImportCmps(string filename,
            string rootAttribute)
        {
            // Same as the user reader but for computer records. A root name that does not match
            // throws, so the caller can retry.
            var xs = new XmlSerializer(typeof(System.Collections.Generic.List<GTImportCmp>), new XmlRootAttribute(rootAttribute));
            var rdr = new StringReader(File.ReadAllText(filename));
            var xmlDataList = (System.Collections.Generic.List<GTImportCmp>) xs.Deserialize(rdr);
            return xmlDataList;
        }

        private void DoUserExport(object sender, RoutedEventArgs e)
        {
            var usrObject = GTExportUtil.AsImportUser(GTDataBase.GetInstance().GetAllUser());
            // Same pipeline as the computer export, applied to users.
            WriteXml(SerializeObject(usrObject), "userExport.xml", "Export User List");
        }

        private void DoXmlImport(object sender, RoutedEventArgs e)
        {
            var dlg = new OpenFileDialog {Filter = "XML files (*.xml)|*.xml"};
            // Cancelling the dialog ends the import with nothing changed.
            if (dlg.ShowDialog() != true) return;
            var filename = dlg.FileName;
            var cmpObjectList = new System.Collections.Generic.List<GTImportCmp>();
            var usrObjectList = new System.Collections.Generic.List<GTImportUsr>();
            // A file that parses as neither layout leaves the empty list, so the count check below
            // decides the outcome instead of an exception.
            try
            {
                cmpObjectList = GetImportCmps(filename);
            }
            catch
            {
                // ignored
            }

            try
            {
                usrObjectList = GetImportUsrs(filename);
            }
            catch
            {
                // ignored
            }
            // Only records with a non-empty name are counted. The whole list, blank entries
            // included, is still passed on, so the count shown in the later confirmation may be
            // higher than this one.
            var impCount = cmpObjectList.Count(x => !x.COMPUTERNAME.IsEmpty());
            var impUsrCount = usrObjectList.Count(x => !x.USERNAME.IsEmpty());
            if (impCount == 0 && impUsrCount == 0)
            {
                GTMessenger.Send(new GTAskUserMessage("Dialog_Import_Failed",
                    "Dialog_Import_Failed_Cause",
                    MessageDialogStyle.Affirmative,
                    GTAskUserMessage.OkCancelDialogSettings));
                return;
            }
            // The larger count wins, and ties go to users. For example, 5 named computers and 0
            // users imports computers, while 3 and 3 imports users.
            if (impCount > impUsrCount)
                ImportComputer(cmpObjectList);
            else
                ImportUsers(usrObjectList);
        }

        private void ForceStartSynchronization(object sender, RoutedEventArgs e)
        {
            GTMessenger.Send(new GTForceSynchronizationMessage());
        }

        /// <summary>
        /// If the ArrayOfRECORD attempt also fails, its exception reaches DoXmlImport, which
        /// swallows it.
        /// </summary>
        private static System.Collections.Generic.List<GTImportCmp> GetImportCmps(string filename)
        {
            try
            {
                // first try to get the export xmls (with ROOT element)
                return DoGetImportCmps(filename, "ROOT");
            }
            catch
            {
                // but if not, try this ones (with ArrayOfRECORD element)
                return DoGetImportCmps(filename, "ArrayOfRECORD");
            }
        }

        private static System.Collections.Generic.List<GTImportUsr> GetImportUsrs(string filename)
        {
            try
            {
                // first try to get the export xmls (with ROOT element)
                return DoGetImoprtUsrs(filename, "ROOT");
            }
            catch
            {
                // but if not, try this ones (with ArrayOfRECORD element)
                return DoGetImoprtUsrs(filename, "ArrayOfRECORD");
            }
        }

        /// <summary>
        /// Two dialogs are chained. The first only records whether old data should be deleted, and
        /// the second, showing cmpList.Count, must be confirmed before the database is touched.
        /// Declining the second leaves everything unchanged even if deletion was chosen.
        /// </summary>
        private static void ImportComputer(System.Collections.Generic.IReadOnlyCollection<GTImportCmp> cmpList)
        {
            GTMessenger.Send(new GTAskUserMessage("Dialog_Delete_Old_Computer",
                "Dialog_Delete_Old_Computer",
                MessageDialogStyle.AffirmativeAndNegative, ret =>
                {
                    var deleteBeforeImport = ret == MessageDialogResult.Affirmative;
                    GTMessenger.Send(new GTAskUserMessage("Dialog_Import_Computer",
                        "Dialog_Import_Computer_Succ",
                        null,
                        cmpList.Count,
                        MessageDialogStyle.AffirmativeAndNegative, ret2 =>
                        {
                            if (ret2 != MessageDialogResult.Affirmative) return;
                            var db = GTDataBase.GetInstance();
                            if (deleteBeforeImport)
                            {
                                // Computers are cleared before their groups, and both before the
                                // import, so the new records replace rather than merge with the
                                // old ones.
                                db.ClearComputers();
                                db.ClearComputerGroups();
                            }
                            db.ImportCmps(cmpList);
                            GTMessenger.Send(new GTAskUserMessage("Dialog_Import_Succ",
                                "Dialog_Import_Computer_Succ_Info",
                                MessageDialogStyle.Affirmative,
                                _ => GTMessenger.Send(new GTXmlImportedMsg(false)),
                                GTAskUserMessage.OkCancelDialogSettings));
                        },
                        GTAskUserMessage.YesNoDialogSettings));
                },
                GTAskUserMessage.YesNoDialogSettings));
        }

        /// <summary>
        /// Mirrors ImportComputer for users. It clears users and user groups when asked, and the
        /// final message carries true.
        /// </summary>
        private static void ImportUsers(System.Collections.Generic.IReadOnlyCollection<GTImportUsr> usrList)
        {
            GTMessenger.Send(new GTAskUserMessage("Dialog_Delete_Old_Users",
                "Dialog_Delete_Old_Users",
                MessageDialogStyle.AffirmativeAndNegative, ret =>
                {
                    var deleteBeforeImport = ret == MessageDialogResult.Affirmative;
                    GTMessenger.Send(new GTAskUserMessage("Dialog_Import_Users",
                        "Dialog_Import_Users_Succ",
                        null,
                        usrList.Count,
                        MessageDialogStyle.AffirmativeAndNegative, ret2 =>
                        {
                            if (ret2 != MessageDialogResult.Affirmative) return;
                            var db = GTDataBase.GetInstance();
                            if (deleteBeforeImport)
                            {
                                db.ClearUsers();
                                db.ClearUserGroups();
                            }
                            db.ImportUsers(usrList);
                            GTMessenger.Send(new GTAskUserMessage("Dialog_Import_Succ",
                                "Dialog_Import_Users_Succ_Info",
                                MessageDialogStyle.Affirmative,
                                _ => GTMessenger.Send(new GTXmlImportedMsg(true)),
                                GTAskUserMessage.OkCancelDialogSettings));
                        },
                        GTAskUserMessage.YesNoDialogSettings));
                },
                GTAskUserMessage.YesNoDialogSettings));
        }

        /// <summary>
        /// Does nothing if DataContext is not a GTAbstractMainViewModel. The toggle itself is
        /// handed over so the view model can act on it.
        /// </summary>
        private void LeaveConstructionMode()
        {
            (DataContext as GTAbstractMainViewModel)?.LeaveConstructionModeAsync(UnderConstruction);
        }

        private void OpenHelp(object sender, RoutedEventArgs e)
        {
            // Path.Combine with one argument returns it unchanged.
            var config = Path.Combine(GTAppUtil.GetGlobalHelpFile("GENIUS TOOLS Starter.pdf"));
            try
            {
                // Starting a PDF path opens it with the associated viewer. A missing file or
                // viewer is only logged, and the user sees no message.
                Process.Start(config);
            }
            catch (Exception ex)
            {
                Logger.Info("Help not found {0}", config);
                Logger.Debug(ex);
            }
        }

        private void OpenParameterVar(object sender, RoutedEventArgs e)
        {
            // Same pattern as OpenHelp, but through GetHelpFile instead of GetGlobalHelpFile.
            var config = Path.Combine(GTAppUtil.GetHelpFile("GARDENOR_Referencecard_parameter_variables.pdf"));
            try
            {
                Process.Start(config);
            }
            catch (Exception ex)
            {
                Logger.Info("Help not found {0}", config);
                Logger.Debug(ex);
            }
        }

        private void OpenReferenceCard(object sender, RoutedEventArgs e)
        {
            // Same pattern, for the project configurator reference card.
            var config = Path.Combine(GTAppUtil.GetHelpFile("GARDENOR_Referencecard_ProjectConfigurator.pdf"));
            try
            {
                Process.Start(config);
            }
            catch (Exception ex)
            {
                Logger.Info("Help not found {0}", config);
                Logger.Debug(ex);
            }
        }

        private void OpenStarter(object sender, RoutedEventArgs e)
        {
            Logger.Info("Starting with command {0} and args {1}", GTAppUtil.GetExecutable(GTAppUtil.GetRootDir()), GTAbstractGlobals.CmdArgs.CommandArgsToString());
            // Carries the paused-sync state into the new process. For example, with SyncPaused set
            // the arguments end in " -gardenor:noSync"; without it they end in a single space.
            var noSyncOnStart = GTGlobals.AppStatus.Contains(global::Shared.AppStatus.GTAppStates.SyncPaused) ? "-gardenor:noSync" : string.Empty;
            // Launches the executable from the root directory with the current command arguments.
            var psi = new ProcessStartInfo(GTAppUtil.GetExecutable(GTAppUtil.GetRootDir()))
            {
                Arguments = GTAbstractGlobals.CmdArgs.CommandArgsToString() + " " + noSyncOnStart
            };
            Process.Start(psi);
        }

        private void OpenSupport(object sender, RoutedEventArgs e)
        {
            GTGenericMainViewModel.OpenHelpSystemCmd.Execute(null);
        }

        /// <summary>
        /// Re-parses the serializer output and writes it again indented, with each attribute on its
        /// own line and no XML declaration. Malformed input throws from XElement.Parse. The doubled
        /// capacity is only an initial buffer size.
        /// </summary>
        private static string PrettyXml(string xml)
        {
            var stringBuilder = new StringBuilder(xml.Length * 2);
            var element = XElement.Parse(xml);

            var settings = new XmlWriterSettings
            {
                OmitXmlDeclaration = true,
                Indent = true,
                NewLineOnAttributes = true,
                Encoding = Encoding.UTF8
            };

            using (var xmlWriter = XmlWriter.Create(stringBuilder, settings))
            {
                element.Save(xmlWriter);
                xmlWriter.Close();
                // Closing the writer first flushes all pending output into the builder before it
                // is read.
                return stringBuilder.ToString();
            }
        }

        private void ResetWindowSize(object sender, RoutedEventArgs e)
        {
            // Resets the main window to the configured size. FindResource throws if a key is
            // missing, and the cast needs each resource to be a double.
            App.Wnd.Height = (double)FindResource("HeightConfig");
            App.Wnd.Width = (double)FindResource("WidthConfig");
        }

        private void Revert(object sender, RoutedEventArgs e)
        {
            GTMessenger.Send(new GTAskUserMessage("Dialog_ReloadDatabase",
                                "Dialog_ReloadDatabase_DeleteChanges",
                                MessageDialogStyle.AffirmativeAndNegative, ret =>
                                {
                                    if (ret != MessageDialogResult.Affirmative) return;
                                    // Re-selects the database currently open by its directory and
                                    // file name, which reloads it and throws away unsaved edits.
                                    // The save button is then disabled because nothing is pending.
                                    GTMessenger.Send(new GTDbSelectedMessage(Path.GetDirectoryName(GTDataBase.GetInstance().DatabasePath), Path.GetFileName(GTDataBase.GetInstance().DatabasePath)));
                                    GTMessenger.Send(new GTChangeSaveButtonStatusMessage(false));
                                },
                                GTAskUserMessage.OkCancelDialogSettings));
        }

        private static string SerializeObject<T>(T toSerialize)
        {
            // Uses the runtime type of the object, not T, to pick the serializer.
            var xmlSerializer = new XmlSerializer(toSerialize.GetType());

            using (var textWriter = new MemoryStream())
            {
                // UTF8Encoding(false) writes no byte order mark, so the decoded string starts
                // directly with the XML text that PrettyXml parses.
                using (var xmlWriter = XmlWriter.Create(textWriter, new XmlWriterSettings {Encoding = new UTF8Encoding(false)})) // remove BOM
                {
                    xmlSerializer.Serialize(xmlWriter, toSerialize);
                    return PrettyXml(Encoding.UTF8.GetString(textWriter.ToArray()));
                }
            }
        }

        /// <summary>
        /// Only the exact value "En" selects English. Any other value, including null or "en",
        /// checks German.
        /// </summary>
        private void SetLangStates(string value)
        {
            if (value == "En")
            {
                GermanMenuItem.IsChecked = false;
                EnglishMenuItem.IsChecked = true;
            }
            else
            {
                EnglishMenuItem.IsChecked = false;
                GermanMenuItem.IsChecked = true;
            }
        }

        /// <summary>
        /// Values other than these two exact names leave both checkmarks unchanged.
        /// </summary>
        private void SetThemeStates(string value)
        {
            switch (value)
            {
                case "DarkTheme":
                    LightThemeEntry.IsChecked = false;
                    DarkThemeEntry.IsChecked = true;
                    break;
                case "LightTheme":
                    DarkThemeEntry.IsChecked = false;
                    LightThemeEntry.IsChecked = true;
                    break;
            }
        }

        private void SwitchToUnderConstruction(object sender, RoutedEventArgs e)
        {
            // Reads the toggle after the click has flipped it, so checked means the user asked to
            // enter construction mode.
            if (UnderConstruction.IsChecked)
                EnterConstructionMode();
            else
                LeaveConstructionMode();
        }

        private static void WriteXml(string xml, string xmlFileName, string exportTitle)
        {
            // Suggests the given file name in the user's Desktop folder.
            var saveFileDialog = new SaveFileDialog
            {
                Filter = "XML files (*.xml)|*.xml",
                Title = exportTitle,
                FileName = xmlFileName,
                InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Desktop)
            };
            if (saveFileDialog.ShowDialog() != true) return;
            try
            {
                // Overwrites an existing file without a prompt.
                File.WriteAllText(saveFileDialog.FileName, xml);
                // The dialog keys are "Global_Empty", and the visible text comes from the literal
                // English strings.
                GTMessenger.Send(new GTAskUserMessage("Global_Empty",
                            "Global_Empty",
                            "Export successfully",
                            "Export finished",
                            MessageDialogStyle.Affirmative, GTAskUserMessage.OkCancelDialogSettings));
            }
            catch (Exception ex)
            {
                Logger.Debug(ex);
                // Write failures are logged and shown with the exception message instead of being
                // thrown.
                GTMessenger.Send(new GTAskUserMessage("Global_Empty",
                            "Global_Empty",
                            "Export failed",
                            "Error was " + ex.Message,
                            MessageDialogStyle.Affirmative, GTAskUserMessage.OkCancelDialogSettings));
            }
        }

        /// <summary>
        /// One static logger shared by all handlers, including the static helpers.
        /// </summary>
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();
    }
}
