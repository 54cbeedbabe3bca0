/*
 * Collects licence-server responses for one SolidWorks project and turns them into bindable text,
 * counts and lists. CalcLics merges each server's per-feature responses by feature name under a
 * lock, sorts them into the main "solidworks" list and the option list, then sums free and used
 * seats into a display string and tooltip. ClearLics resets this state between analyses. A
 * one-minute timer shows how many minutes have passed since the last analysis, and it is stopped
 * by Dispose or once the project has been garbage collected.
 */
#region u

using GARDENOR.Core.DApp.SolidWorks;
using GARDENOR.DApp.SolidWorks.License.Data;
using GARDENOR.Shared.DApp.Creo.License;
using NLog;
using PostSharp.Patterns.Threading;
using PostSharp.Patterns.Model;
using Shared.AppStatus;
using Shared.Extensions;
using Shared.i18n;
using Shared.Threading;
using Shared.ViewModel;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows;
using System.Windows.Threading;
using CommunityToolkit.Mvvm.DependencyInjection;
using CommunityToolkit.Mvvm.Input;

#endregion

// ReSharper disable ExplicitCallerInfoArgument

namespace GARDENOR.DApp.SolidWorks.UI.ViewModel
{
    /// <summary>
    /// PostSharp adds change notification to the properties, so the plain setters below still
    /// update bindings.
    /// </summary>
    [NotifyPropertyChanged(ExcludeExplicitProperties = true)]
    public class GTSolidWorksLicViewModel : GTBindableBaseNoValidation, IDisposable
    {
        /// <summary>
        /// Held weakly so this view model does not keep the project alive; LicMightChanged stops
        /// the timer once the project is gone.
        /// </summary>
        private readonly WeakReference<GTSolidWorksProject> _prj;
        /// <summary>
        /// Flat list of merged responses, used as the source for FillCollections and as the lock
        /// object in CalcLics.
        /// </summary>
        private readonly List<GTSwLicServerResponse> _responseList;
        private readonly DispatcherTimer _timer;
        /// <summary>
        /// Keyed by feature name, so responses for the same feature from several servers add into
        /// one entry.
        /// </summary>
        private Dictionary<string, GTSwLicServerResponse> _dict;
        private int _freeLicCount;
        /// <summary>
        /// Minutes since the last analysis, reset to 0 by ClearLics; -1 shows the "never" text and
        /// marks servers as not requested.
        /// </summary>
        private int _requestAge;

        /// <summary>
        /// The licence status of one SolidWorks project, which is held weakly. The age of the last
        /// analysis counts up once a minute, on the UI thread's dispatcher, as the view model is
        /// built on the project builder's pool thread.
        /// </summary>
        public GTSolidWorksLicViewModel(GTSolidWorksProject prj)
        {
            _prj = new WeakReference<GTSolidWorksProject>(prj);
            _dict = new Dictionary<string, GTSwLicServerResponse>();
            _responseList = new List<GTSwLicServerResponse>();
            User = new List<GTPtcLicUser>();
            Lics = new ObservableCollection<GTSwLicServerResponse>();
            Options = new ObservableCollection<GTSwLicServerResponse>();
            LastAnalyze = GTLangUtil.GetTranslation("PTC_Lic_Analyze_Age_Now");

            _timer = new DispatcherTimer(DispatcherPriority.Background, Application.Current.Dispatcher) { Interval = TimeSpan.FromSeconds(60) };
            // A weak subscription means the running timer, which the dispatcher keeps reachable,
            // does not also keep this view model reachable through the handler.
            WeakEventManager<DispatcherTimer, EventArgs>.AddHandler(_timer, nameof(DispatcherTimer.Tick), Timer_Tick);
            _timer.Start();
        }

        /// <summary>
        /// 9999 stands in when seats are uncounted or the licence check timed out, so the value
        /// never looks like a shortage.
        /// </summary>
        public int FreeLicCount
        {
            get { return _freeLicCount; }
            private set { _freeLicCount = value; }
        }


        private string _freeLics;

        public string FreeLics
        {
            get { return _freeLics; }
            set { _freeLics = value; }
        }

        private string _lastAnalyze;

        public string LastAnalyze
        {
            get { return _lastAnalyze; }
            set { _lastAnalyze = value; }
        }

        private ObservableCollection<GTSwLicServerResponse> _lics;

        public ObservableCollection<GTSwLicServerResponse> Lics
        {
            get { return _lics; }
            set { _lics = value; }
        }

        private ObservableCollection<GTSwLicServerResponse> _options;

        public ObservableCollection<GTSwLicServerResponse> Options
        {
            get { return _options; }
            set { _options = value; }
        }

        private string _tooltipLic;

        public string TooltipLic
        {
            get { return _tooltipLic; }
            set { _tooltipLic = value; }
        }


        private List<GTPtcLicUser> _user;
        public List<GTPtcLicUser> User
        {
            get { return _user; }
            set { _user = value; }
        }

        #region Public Methods


        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion

        #region Protected Methods

        /// <summary>
        /// The timer is only stopped when called from Dispose, not from a finalizer.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing) ReleaseUnmanagedResources();
        }

        #endregion


        /// <summary>
        /// Borrowed licences are ignored: with isBorrowed true nothing is changed.
        /// </summary>
        public void CalcLics(GTSolidWorksLicServer server, bool isBorrowed)
        {
            lock (_responseList)
            {
                if (!isBorrowed)
                {
                    server.NotRequested = false;
                    server.Up = server.Requester.Any();

                    if (server.Up)
                    {
                        if (server.Requester != null)
                            foreach (var live in server.Requester.Select(x => x.Value))
                                if (!_dict.ContainsKey(live.FeatureName))
                                {
                                    _dict.Add(live.FeatureName, new GTSwLicServerResponse(live));
                                }
                                else
                                {
                                    _dict[live.FeatureName].AddToCount(live);
                                    _dict[live.FeatureName].AddUsers(live.User);
                                }


                        // Copies every merged entry into the list; FillCollections then adds only
                        // the entries that Lics or Options do not already hold.
                        foreach (var kp in _dict) _responseList.Add(kp.Value);
                    }

                    FillCollections();

                    CalcFreeLics();
                }
            } // lock
        }

        /// <summary>
        /// Resets all results without taking the lock, so it should not run while CalcLics is
        /// running.
        /// </summary>
        public void ClearLics()
        {
            User = new List<GTPtcLicUser>();
           _responseList.Clear();
            Lics.Clear();
            Options.Clear();
            FreeLics = "";
            _dict = new Dictionary<string, GTSwLicServerResponse>();
            _requestAge = 0;
            LastAnalyze = GTLangUtil.GetTranslation("PTC_Lic_Analyze_Age_Now");
        }

        public bool HasAnyUsers()
        {
            return _dict.Any(x => x.Value.User.Count > 0);
        }

        /// <summary>
        /// If the project has been collected, the timer is stopped instead of forwarding the
        /// notice.
        /// </summary>
        public void LicMightChanged()
        {
            if (_prj is null) return;
            _prj.TryGetTarget(out var prj);
            if (prj is null) ReleaseUnmanagedResources();
            else prj.LicMightChanged();
        }

        public void SetServerStatus()
        {
            var vm = Ioc.Default.GetService<GTSwLicServerViewModel>();
            if (vm is null) return;
            // Every registered server is marked not requested only while the age is -1, and marked
            // requested otherwise.
            foreach (var ser in vm) ser.NotRequested = _requestAge == -1;
        }


        /// <summary>
        /// Sums Free and Used over the main list only, leaving options out; for example Free 3 Used
        /// 2 plus Free 1 Used 4 gives free 4 and max 4 + 6 = 10.
        /// </summary>
        private void CalcFreeLics()
        {
            var free = 0;
            var max = 0;
            var tooltip = new StringBuilder();
            foreach (var resp in Lics)
            {
                if (free == resp.Free) tooltip.Append(resp.FeatureName).Append("\n");
                free += resp.Free;
                max += resp.Used;
                tooltip = new StringBuilder(resp.FeatureName).Append("\n");
            }

            max = free + max;

            TooltipLic = tooltip.ToString().TrimEnd();
            // An empty Lics list leaves the tooltip empty, which is replaced with this fallback.
            if (TooltipLic.IsEmpty()) TooltipLic = "Uncounted";

            DecideUiText(free, max);
        }

        /// <summary>
        /// The timeout state wins over any sum; int.MinValue shows 0 of 0, and any other negative
        /// total shows the uncounted text.
        /// </summary>
        private void DecideUiText(int free, int max)
        {
            if (GTGlobals.AppStatus.Contains(GTAppStates.LicTimeout))
            {
                FreeLics = GTLangUtil.GetTranslation("PTC_Lic_Timeout");
                FreeLicCount = 9999;
            }
            else if (free == int.MinValue)
            {
                FreeLics = GTLangUtil.GetTranslation("PTC_Lic_Free", 0, 0);
                FreeLicCount = 0;
            }
            else if (free < 0)
            {
                FreeLics = GTLangUtil.GetTranslation("PTC_Lic_Uncounted");
                FreeLicCount = 9999;
            }
            else
            {
                FreeLics = GTLangUtil.GetTranslation("PTC_Lic_Free", free, max);
                FreeLicCount = free;
            }
        }

        private void FillCollections()
        {
            // Entries are split on the exact feature name, so every other feature lands in
            // Options.
            var found = _responseList.Where(x => !Lics.Contains(x) && x.FeatureName == "solidworks");
            foreach (var f in found) Lics.Add(f);

            var option = _responseList.Where(x => !Options.Contains(x) && x.FeatureName != "solidworks");
            foreach (var f in option) Options.Add(f);
        }

        private void ReleaseUnmanagedResources()
        {
               WeakEventManager<DispatcherTimer, System.EventArgs>.RemoveHandler(_timer, nameof(DispatcherTimer.Tick), Timer_Tick);
            _timer.Stop();
        }

        [SafeForDependencyAnalysis]
        private void Timer_Tick(object sender, System.EventArgs e)
        {
            // The age changes on the UI thread; the first tick after ClearLics raises it from 0 to
            // 1 and shows one minute.
            GTDispatcherHelper.CheckBeginInvokeOnUI(() =>
                {
                    if (_requestAge == -1)
                        LastAnalyze = GTLangUtil.GetTranslation("PTC_Lic_Analyze_Age_Never");
                    else
                    {
                        Interlocked.Increment(ref _requestAge);
                        LastAnalyze = GTLangUtil.GetTranslation("PTC_Lic_Analyze_Age_Time", _requestAge);
                    }
                }
            );
        }
    }
}
