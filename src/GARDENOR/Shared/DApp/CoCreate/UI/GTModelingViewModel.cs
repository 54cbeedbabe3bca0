/*
 * Backs a settings view for one modeling project and collects license data for it. Calc runs on
 * the UI thread and works out each value, using the project's own setting when it has one and the
 * system environment's setting when it does not. CalcLics downloads a license server's "i" page
 * and fills LicenseList with one entry per license. CalcLicUser then reads the "c" page and
 * attaches user names to those entries by key. The project is held only through a weak reference,
 * so every method checks that it is still alive before using it.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Net;
using CommunityToolkit.Mvvm.DependencyInjection;
using CreoApp.DApp.Creo.UI.Starter.Helper;
using GARDENOR.Core.DApp.CoCreate;
using GARDENOR.Core.DApp.CoCreate.License;
using PostSharp.Patterns.Model;
using Shared.Enums;
using Shared.Enums.ELROTRA;
using Shared.Extensions;
using Shared.i18n;
using Shared.Threading;

namespace GARDENOR.Shared.DApp.CoCreate.UI
{
    /// <summary>
    /// Because explicit properties are excluded, Lang and SelectedIndex raise change notification
    /// through SetProperty in their setters, while the auto-properties get it from the aspect.
    /// </summary>
    [NotifyPropertyChanged(ExcludeExplicitProperties = true)]

    public class GTModelingViewModel : GTGenericCoCreateViewModel
    {
        /// <summary>
        /// The weak reference lets the project be collected while this view model still exists.
        /// LicServers starts empty until Calc fills it.
        /// </summary>
        public GTModelingViewModel(GTModelingProject project, GTModelingApp app)
        {
            Prj = new WeakReference<GTModelingProject>(project);
            Name = project.Name;
            LicServers = new ObservableCollection<GTCedLicServer>();
            SelectableLangs = new ObservableCollection<string>(project.Prj.GetSelectableLangs());
        }

        private string _lang;
        private int _selectedIndex;

        public string CorpDir { get; set; }

        public string Lang
        {
            get => _lang;
            set
            {
                // The customization is saved even when the value has not changed, but only while
                // the project is still alive.
                SetProperty(ref _lang, value);
                if (!Prj.TryGetTarget(out GTModelingProject p))
                {
                    return;
                }
                GTGlobals.UserCustomization.AddUserCustomization(p.Id, "cedModelingLang", value);
            }
        }
        public GTYesNo LangIsSelectable { get; private set; }
        public string LastLicAnalyze { get; set; }
        public bool LicCalc { get; set; }
        public bool LicGetUsedBy { get; set; }
        public ObservableCollection<GTCedLicServer> LicServers { get; set; }
        public string Name { get; set; }
        public WeakReference<GTModelingProject> Prj { get; }
        public string SdDir { get; set; }
        public ObservableCollection<string> SelectableLangs { get; set; }
        public int SelectedIndex
        {
            get => _selectedIndex;
            set
            {
                // The index is passed to the shared helper only when it actually changed and the
                // project still exists. The helper stores it under that project.
                if (SetProperty(ref _selectedIndex, value)
                    && Prj != null
                    && Prj.TryGetTarget(out GTModelingProject p))
                {
                    GTSelectedInfoHelper defaultHelper = Ioc.Default.GetService<GTSelectedInfoHelper>();
                    if (defaultHelper != null)
                    {
                        defaultHelper[p] = SelectedIndex;
                    }
                }
            }
        }

        public string SiteDir { get; set; }
        public override int SortPos { get; set; }
        public string UserDir { get; set; }
        /// <summary>
        /// Only "Lang" is copied back to the project. Any other property name, or a collected
        /// project, leaves the project unchanged.
        /// </summary>
        protected override void ChangeSetting(string propertyName)
        {
            if (Prj == null)
            {
                return;
            }

            Prj.TryGetTarget(out GTModelingProject prj);

            if (prj == null)
            {
                return;
            }

            if (propertyName == "Lang")
            {
                prj.Prj.Lang = Lang;
            }
        }
        /// <summary>
        /// The whole body is marshalled to the UI thread, so the properties it sets are changed
        /// there.
        /// </summary>
        public void Calc() => GTDispatcherHelper.CheckBeginInvokeOnUI(() =>
        {
            Prj.TryGetTarget(out GTModelingProject p);

            if (p == null)
            {
                return;
            }

            Name = p.Prj.Name;
            SdDir = p.SysEnv.InstallDir;
            // The install directory comes from the environment. The project's own directory
            // replaces it only for the Path version when that directory is set, and the app's path
            // name is the last fallback.
            if (p.Prj.Version == App_CED.DApp.CoCreate.Enum.GTCedVersion.Path && !p.Prj.InstallDir.IsEmpty())
            {
                SdDir = p.Prj.InstallDir;
            }

            if (SdDir.IsEmpty())
            {
                SdDir = p.App.AppDefinition.PathName;
            }
            UserDir = p.Prj.UserDir.IsEmpty() ? p.SysEnv.UserDir : p.Prj.UserDir;
            Lang = p.Prj.Lang.IsEmpty() ? p.SysEnv.Lang : p.Prj.Lang;
            CorpDir = p.Prj.CorpDir;
            SiteDir = p.Prj.SiteDir;
            // Inherit takes the environment's setting. For example, project Inherit with
            // environment Yes gives true, and project No gives false whatever the environment
            // says.
            LicCalc = p.Prj.ShowLics == GTYesNo.Inherit ? p.SysEnv.ShowLics == GTYesNo.Yes : p.Prj.ShowLics == GTYesNo.Yes;
            LicGetUsedBy = p.Prj.GetUsedBy == GTYesNo.Inherit ? p.SysEnv.GetUsedBy == GTYesNo.Yes : p.Prj.GetUsedBy == GTYesNo.Yes;
            LangIsSelectable = p.SysEnv.DisplayLangSel;
            if (!p.Prj.LicServer.IsEmpty())
            {
                // Commas are treated like semicolons and empty pieces are dropped, so "a,b;;c"
                // gives the three servers a, b and c.
                string[] sF = p.Prj.LicServer.Replace(",", ";").Split(
                    new string[]
                    {
                        ";"
                    }, StringSplitOptions.RemoveEmptyEntries);

                LicServers = new ObservableCollection<GTCedLicServer>(sF.Select(x => new GTCedLicServer(x)));
            }
            else
            {
                string[] sF = p.SysEnv.LicenseServer.Replace(",", ";").Split(
                    new string[]
                    {
                        ";"
                    }, StringSplitOptions.RemoveEmptyEntries);

                LicServers = new ObservableCollection<GTCedLicServer>(sF.Select(x => new GTCedLicServer(x)));
            }

            // A user directory from the project or the environment wins. Only when both are empty
            // is a default built under the roaming application data folder.
            if (!UserDir.IsEmpty())
            {
                return;
            }

            string un = p.Prj.Version.GetDisplayNameAttribute();
            // The third space-separated word of the version's display name becomes the last
            // folder. For "A B C" that gives a folder ending in "A B C" with a subfolder "C". With
            // fewer than three words that part is an empty string, which Path.Combine leaves out.
            string n = un.Split(' ').Length < 3 ? string.Empty : un.Split(' ')[2];
            UserDir = Path.Combine(
                Environment.GetFolderPath(
                    Environment.SpecialFolder.
                    ApplicationData), "PTC", "Creo Elements " + un, n);
        });

        public void CalcLics(GTCedLicServer srv)
        {
            // The server is marked as requested and up before the download. AnalyseLicServerPage
            // sets Up back to false if the fetch or parse fails, and in that case the table is
            // empty and the list stays cleared.
            srv.NotRequested = false;
            srv.Up = true;
            LastLicAnalyze = "PTC_Lic_Analyze_Age_Now".GetTranslation();
            LicenseList = [];
            List<List<string>> table = AnalyseLicServerPage(srv, "i");
            GTDispatcherHelper.CheckBeginInvokeOnUI(() =>
            {
                foreach (List<string> tableRow in table)
                {
                    // For rows labelled "--- other ---", the real license name is taken from cell
                    // 3. Rows that share a name are merged into one entry.
                    string licName = tableRow[1] == "--- other ---" ? tableRow[3] : tableRow[1];
                    GTCoCreateLicense f = LicenseList.FirstOrDefault(x => x.LicenseName == licName);
                    if (f == null)
                    {
                        LicenseList.Add(new
                            GTCoCreateLicense(
                                tableRow[0],
                                licName,
                                tableRow[4],
                                tableRow[5]));
                        continue;
                    }

                    // Cells 4 and 5 hold the available and used counts. int.Parse throws on a
                    // non-numeric cell such as "&nbsp;", and this runs on the UI thread outside
                    // any catch. Example: "3" plus "2" stored gives "5".
                    f.LicenseAvi = ((int.Parse(f.LicenseAvi) + int.Parse(tableRow[4])).ToString()) ?? "";
                    f.LicenseUsed = ((int.Parse(f.LicenseUsed) + int.Parse(tableRow[5])).ToString()) ?? "";
                }
            });
        }

        public void CalcLicUser(GTCedLicServer srv)
        {
            // Users are only attached to licenses already in LicenseList, so CalcLics must have
            // filled it first. Rows whose keys match no license add nothing.
            List<List<string>> table = AnalyseLicServerPage(srv, "c");
            GTDispatcherHelper.CheckBeginInvokeOnUI(() =>
            {
                foreach (List<string> tableRow in table)
                {
                    // Cell 5 holds space-separated entries shaped like "KEY(...)". Only the part
                    // before "(" is kept, to match LicenseKey, and "&nbsp;" fillers are dropped.
                    List<string> lics = tableRow[5].Split(
                            new[]
                            {
                                " "
                            }, StringSplitOptions.RemoveEmptyEntries)
                        .Select(x => x.Split('(')[0])
                        .Where(x => x != "&nbsp;")
                        .ToList();

                    if (!lics.Any())
                    {
                        continue;
                    }
                    AddLicUser(lics, tableRow[0]);
                }
            });
        }
        public override void FetchData(long id)
        {
        }

        private void AddLicUser(List<string> lics, string user)
        {
            foreach (string lic in lics)
            {
                GTCoCreateLicense f = LicenseList.FirstOrDefault(x => x.LicenseKey == lic);
                if (f == null)
                {
                    continue;
                }
                // The Contains check stops a user from being added twice when several rows, or
                // repeated keys, name the same license.
                if (!f.UserList.Contains(user))
                {
                    f.UserList.Add(user);
                }
            }
        }
        
        private List<List<string>> AnalyseLicServerPage(GTCedLicServer srv, string licPage)
        {
            var tabledata = new List<List<string>>();
            using var client = new WebClient();
            try
            {
                // An empty server name means the local machine. The page name is either "i" for
                // the license list or "c" for the user list.
                string url = srv.Name.IsEmpty() ?
                        "http://localhost:17171/" + licPage + ".html" :
                        "http://" + srv.Name + ":17171/" + licPage + ".html";
                string result = client.DownloadString(url);
                var doc = new HtmlAgilityPack.HtmlDocument();
                doc.LoadHtml(result);

                // Rows from every table are collected together, and Skip(1) drops only the first
                // row of that combined sequence. Rows with at most one cell are ignored, and each
                // kept row becomes the trimmed text of its cells.
                tabledata = doc.DocumentNode.SelectNodes("//table")
                    .Descendants("tr")
                    .Skip(1)
                    .Where(tr => tr.Elements("td").Count() > 1)
                    .Select(tr => tr.Elements("td").Select(td => td.InnerText.Trim()).ToList()).ToList();
            }
            catch
            {
                // Any failure, including a null from SelectNodes when the page has no table, ends
                // up here. The server is flagged as down and the empty table is returned.
                srv.Up = false;
            }
            return tabledata;
        }
    }
}
