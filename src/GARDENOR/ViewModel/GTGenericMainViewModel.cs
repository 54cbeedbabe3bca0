/*
 * Keeps the hamburger menu labels in the current language and opens the help page from a shared
 * command. Subclasses fill MenuItemList, and on a language-change message LangChanged rereads each
 * item's translations. The help command uses the configured HelpUrl when it is set, or else a
 * support page chosen by the current language. If starting the help page fails, the user is shown
 * a dialog and the error is logged.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using Database.Model.Templates.System;
using MahApps.Metro.Controls;
using MahApps.Metro.Controls.Dialogs;
using PostSharp.Patterns.Model;
using Shared.DB;
using Shared.Extensions;
using Shared.i18n;
using Shared.ViewModel.MenuItem;
using Shared.ViewModel;
using MenuItem = Shared.ViewModel.GTMenuItem;
using Shared.Messages;
using Shared.Messages.Impl;

namespace GARDENOR.ViewModel
{
    [NotifyPropertyChanged(ExcludeExplicitProperties = true)]
    public abstract class GTGenericMainViewModel : GTAbstractMainViewModel
    {

        /// <summary>
        /// Menu entries that LangChanged relabels; only entries that are also HamburgerMenuItem are
        /// updated.
        /// </summary>
        protected readonly List<IGTMenuItem> MenuItemList = new List<IGTMenuItem>();

        /// <summary>
        /// Static, so every main view model binds the same command instance, and OpenHelpSystem is
        /// static too.
        /// </summary>
        public static GTDelegateCommand OpenHelpSystemCmd { get; } = new GTDelegateCommand(OpenHelpSystem);

        /// <summary>
        /// Runs on a language-change message and rewrites Label and ToolTip in place for each
        /// registered menu item.
        /// </summary>
        protected override void LangChanged(object recipient, GTLangChangedMessage obj)
        {
            foreach (IGTMenuItem item in MenuItemList)
            {
                if (item is not HamburgerMenuItem ham) continue;
                // An empty key leaves the current text as it is rather than replacing it with a
                // lookup of an empty key.
                if (!item.LabelLangKey.IsEmpty())
                    ham.Label = GTLangUtil.GetTranslation(item.LabelLangKey);
                if (!item.ToolTipLangKey.IsEmpty())
                    ham.ToolTip = GTLangUtil.GetTranslation(item.ToolTipLangKey);
            }
        }

        private static string DecideHelpPage()
        {
            // This compares the whole code, so "DE" selects German but "de-AT" falls back to the
            // English page.
            bool isGerman = string.Equals(GTLangUtil.CurrentLang, "de", System.StringComparison.OrdinalIgnoreCase);
            return isGerman ? DefaultSupportPageDe : DefaultSupportPageEn;
        }

        private static void OpenHelpSystem()
        {
            try
            {
                // A non-empty HelpUrl has its environment variables expanded first, so
                // "%TEMP%\help.html" opens the file under the real temp folder.
                Process.Start(GTGlobals.SystemEnvHandler.GetSysEnv<IGTStandardSystemEnvs>().HelpUrl.IsEmpty()
                    ? DecideHelpPage()
                    : Environment.ExpandEnvironmentVariables(GTGlobals.SystemEnvHandler.GetSysEnv<IGTStandardSystemEnvs>().HelpUrl));
            }
            catch (Exception e)
            {
                // The dialog and the log both read HelpUrl again, so with an empty HelpUrl they
                // show no address even though a default page was tried.
                GTMessenger.Send(new GTAskUserMessage("Support not found",
                                                      $"Support not found {GTGlobals.SystemEnvHandler.GetSysEnv<IGTStandardSystemEnvs>().HelpUrl}",
                                                      MessageDialogStyle.Affirmative));

                Logger.Info("Support not found {0}", GTGlobals.SystemEnvHandler.GetSysEnv<IGTStandardSystemEnvs>().HelpUrl);
                Logger.Debug(e);
            }
        }
    }
}
