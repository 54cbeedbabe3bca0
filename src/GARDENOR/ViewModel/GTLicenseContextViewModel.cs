/*
 * Merges license-server responses into one total per feature and sorts them into bound collections
 * for base licenses, extensions, options and not-found features, then sets the free-license text,
 * count and tooltip. CalcLics is the entry point: under a lock on _responseList it filters the
 * server's Requester entries, merges them into _dict, copies _dict into _responseList, then runs
 * FillCollections and CalcFreeLics, which ends in DecideUiText. A 60-second DispatcherTimer ages
 * LastAnalyze, and a language-change message retranslates it from _lastAnalyzeKey and _requestAge.
 * ClearLics resets the totals, and Dispose stops the timer and drops the message registration.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows;
using System.Windows.Threading;
using GARDENOR.Core.DApp.Creo;
using CommunityToolkit.Mvvm.DependencyInjection;
using CommunityToolkit.Mvvm.Messaging;
using GARDENOR.Shared.DApp.Creo.License;
using GARDENOR.Shared.DApp.Creo.UI;
using Shared;
using Shared.AppStatus;
using Shared.Extensions;
using Shared.i18n;
using Shared.Messages;
using Shared.Messages.Impl;
using Shared.Threading;
using Shared.ViewModel;
using PostSharp.Patterns.Model;

namespace GARDENOR.ViewModel
{
    [NotifyPropertyChanged(ExcludeExplicitProperties = true)]
    public class GTLicenseContextViewModel : GTBindableBaseNoValidation, IDisposable
    {
        /// <summary>
        /// Held weakly; LicMightChanged treats a collected project as the signal to stop the timer
        /// and drop the message registration.
        /// </summary>
        private readonly WeakReference<GTCreoProject> _prj;
        private readonly List<GTLicServerResponse> _responseList;
        private readonly DispatcherTimer _timer;

        /// <summary>
        /// One merged response per feature name, built up across CalcLics calls until ClearLics
        /// replaces it.
        /// </summary>
        private Dictionary<string, GTLicServerResponse> _dict;
        /// <summary>
        /// Feature names already counted from a response with triad servers, so the same triad
        /// feature from another server is not counted twice.
        /// </summary>
        private Dictionary<string, string> _dictTriad;

        private bool _dupGroup;
        private bool _isCalcExtensions;
        private bool _iShownExtensions;
        /// <summary>
        /// Ticks since the last analysis, one per 60-second timer tick; -1 is read as "never
        /// requested" by Timer_Tick and SetServerStatus.
        /// </summary>
        private int _requestAge;
        /// <summary>
        /// Remembers which translation key LastAnalyze was built from, so OnLangChanged can rebuild
        /// it in the new language.
        /// </summary>
        private string _lastAnalyzeKey;

        #region props

        public ObservableCollection<GTLicServerResponse> BaseLic { get; set; }
        public ObservableCollection<GTLicServerResponse> Extensions { get; set; }
        public int FreeLicCount { get; private set; }
        public string FreeLics { get; set; }
        public string LastAnalyze { get; set; }
        public ObservableCollection<GTLicServerResponse> NotFoundCollection { get; set; }
        public ObservableCollection<GTLicServerResponse> Options { get; set; }
        public string TooltipLic { get; set; }
        public List<GTPtcLicUser> User { get; set; }
        #endregion

        public GTLicenseContextViewModel()
        {
            _dict = new Dictionary<string, GTLicServerResponse>();
            _dictTriad = new Dictionary<string, string>();
            _requestAge = 0;
            _lastAnalyzeKey = "PTC_Lic_Analyze_Age_Now";

            LastAnalyze = GTLangUtil.GetTranslation("PTC_Lic_Analyze_Age_Now");

            _responseList = new List<GTLicServerResponse>();
            User = new List<GTPtcLicUser>();
            BaseLic = new ObservableCollection<GTLicServerResponse>();
            Extensions = new ObservableCollection<GTLicServerResponse>();
            Options = new ObservableCollection<GTLicServerResponse>();
            NotFoundCollection = new ObservableCollection<GTLicServerResponse>();

            _timer = new DispatcherTimer(DispatcherPriority.Background, Application.Current.Dispatcher);
            _timer.Interval = TimeSpan.FromSeconds(60);
            // The Tick handler goes through WeakEventManager, and ReleaseUnmanagedResources
            // removes it the same way.
            WeakEventManager<DispatcherTimer, EventArgs>.AddHandler(_timer, nameof(DispatcherTimer.Tick), Timer_Tick);
            _timer.Start();

            WeakReferenceMessenger.Default.Register<GTLangChangedMessage>(this, OnLangChanged);
        }

        public GTLicenseContextViewModel(GTCreoProject prj) : this()
        {
            _prj = new WeakReference<GTCreoProject>(prj);
        }

        private void OnLangChanged(object recipient, GTLangChangedMessage message)
        {
            // Uses the stored key with the current age, so an "age in minutes" text keeps its
            // number after a language switch.
            LastAnalyze = GTLangUtil.GetTranslation(_lastAnalyzeKey, _requestAge);
        }

        #region IDisposable
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        protected virtual void Dispose(bool disposing)
        {
            if (!disposing)
                return;

            ReleaseUnmanagedResources();
        }
        #endregion

        #region methods
        /// <summary>
        /// Calls may accumulate: each call merges into the existing _dict, and the flags passed
        /// here also steer the later FillCollections and CalcFreeLics.
        /// </summary>
        public void CalcLics(GTPtcLicServer server, List<string> features, bool iShownExtensions, bool isCalcExtensions, bool dupGroup, bool isBorrowed)
        {
            lock (_responseList)
            {
                _dupGroup = dupGroup;
                _isCalcExtensions = isCalcExtensions;
                _iShownExtensions = iShownExtensions;

                // For a non-borrowed check the server counts as requested and is up only if at
                // least one feature came back found. A borrowed check leaves both flags as they
                // are.
                if (!isBorrowed)
                {
                    server.NotRequested = false;
                    server.Up = server.Requester.Any(x => !x.Value.NotFound);
                }

                if (server.Up)
                {
                    if (server.Requester != null)
                        foreach (var x in server.Requester
                                                .Where(licServerResponse =>
                                                    features.Contains(licServerResponse.Key) || IsKnownFeature(licServerResponse.Value))
                                                .Where(licServerResponse =>
                                                    licServerResponse.Value.TriadServers.IsEmpty() || !_dictTriad.ContainsKey(licServerResponse.Key))
                                                .Select(x => x.Value)
                                                )
                        {
                            if (!x.TriadServers.IsEmpty())
                                _dictTriad.Add(x.FeatureName, x.TriadServers);

                            if (!_dict.ContainsKey(x.FeatureName))
                            {
                                _dict.Add(x.FeatureName, new GTLicServerResponse(x));
                            }
                            else
                            {
                                // A feature already seen from another server has its counts and
                                // users added onto the existing merged entry.
                                _dict[x.FeatureName].AddToCount(x);
                                _dict[x.FeatureName].AddUsers(x.User);
                            }
                        }

                    // Every _dict value is appended again on each call, so _responseList can hold
                    // the same object more than once. FillCollections skips items a collection
                    // already contains.
                    foreach (var item in _dict)
                    {
                        _responseList.Add(item.Value);
                    }
                }
                FillCollections();
                CalcFreeLics();
            }
        }

        public void ClearLics()
        {
            User = new List<GTPtcLicUser>();
            _responseList.Clear();
            BaseLic.Clear();
            Extensions.Clear();
            Options.Clear();
            NotFoundCollection.Clear();

            FreeLics = "";

            // Replaces the dictionaries instead of clearing them and resets the age to "now". The
            // flags from the last CalcLics call are kept.
            _dict = new Dictionary<string, GTLicServerResponse>();
            _dictTriad = new Dictionary<string, string>();
            _requestAge = 0;
            _lastAnalyzeKey = "PTC_Lic_Analyze_Age_Now";

            LastAnalyze = GTLangUtil.GetTranslation("PTC_Lic_Analyze_Age_Now");
        }

        public bool HasAnyUsers()
        {
            return _dict.Any(x => x.Value.User.Count > 0);
        }

        public void LicMightChanged()
        {
            // Returns quietly when the view model was built without a project.
            if (_prj == null)
                return;
            _prj.TryGetTarget(out var prj);
            if (prj == null)
            {
                ReleaseUnmanagedResources();
                return;
            }

            prj.LicMightChanged();
        }

        public void SetServerStatus()
        {
            var ptcLicServerVm = Ioc.Default.GetService<GTPtcLicServerViewModel>();
            if (ptcLicServerVm == null)
                return;

            foreach (var server in ptcLicServerVm)
            {
                // Marks every registered server as not requested only while the age is -1.
                server.NotRequested = _requestAge == -1;
            }
        }
        #endregion

        #region private methods
        private void CalcFreeLics()
        {
            #region sum up licencse count
            var free = 0;
            var max = 0;
            var sb = new StringBuilder();

            var freeExt = int.MinValue;
            var maxExt = 0;
            var sbExt = new StringBuilder();

            // Base licenses are summed: free adds each Free, and max adds each Used and then the
            // total free, so max is used plus free.
            foreach (var x in BaseLic)
            {
                if (free == x.Free)
                    sb.Append(x.TranslatedFeatureName).Append("\n");

                free += x.Free;
                max += x.Used;
                sb = new StringBuilder(x.TranslatedFeatureName).Append("\n");
            }
            max += free;

            if (_isCalcExtensions)
            {
                // The Where is evaluated lazily against the changing freeExt, so only entries
                // whose Free is above the best so far are visited. For example, Free values 2, 1,
                // 4 set freeExt to 2, then 4, leaving the largest Free and its Free+Used as
                // maxExt.
                foreach (var lic in Extensions.Where(lic => freeExt < lic.Free))
                {
                    if (freeExt == lic.Free)
                    {
                        sbExt.Append(lic.TranslatedFeatureName).Append("\n");
                    }
                    else
                    {
                        freeExt = lic.Free;
                        maxExt = lic.Free + lic.Used;
                        sbExt = new StringBuilder(lic.TranslatedFeatureName).Append("\n");
                    }
                }
            }

            // The extension figures replace the base ones only when extensions are counted,
            // present and scarcer. For example, with base free 5 and best extension free 4, the
            // text shows 4 free of maxExt. When _iShownExtensions is false, Extensions is empty
            // and the base figures always apply.
            var censlFreeCount = (_isCalcExtensions && Extensions.Count > 0 && freeExt < free) ? freeExt : free;
            var censlMaxCount = (_isCalcExtensions && Extensions.Count > 0 && freeExt < free) ? maxExt : max;

            TooltipLic = (_isCalcExtensions && Extensions.Count > 0 && freeExt < free) ? sbExt.ToString().TrimEnd() : sb.ToString().TrimEnd();
            // An empty tooltip, such as when no base licenses are listed, shows the literal
            // "Uncounted".
            if (TooltipLic.IsEmpty())
                TooltipLic = "Uncounted";

            #endregion

            DecideUiText(censlFreeCount, censlMaxCount);
        }

        private void DecideUiText(int free, int max)
        {
            #region holen der Nachrichten

            // The checks run in order: any positive free count wins even over a timeout, then the
            // timeout status, then int.MinValue, then other negative values, and a zero count
            // falls through to the last branch.
            if (free > 0)
            {
                // übrig
                FreeLics = GTLangUtil.GetTranslation("PTC_Lic_Free", free, max);
                FreeLicCount = free;
            }
            else if (GTGlobals.AppStatus.Contains(GTAppStates.LicTimeout))
            {
                // timeout
                FreeLics = GTLangUtil.GetTranslation("PTC_Lic_Timeout");
                FreeLicCount = 9999;
            }
            else if (free == int.MinValue)
            {
                // nicht geholt
                FreeLics = GTLangUtil.GetTranslation("PTC_Lic_Free", 0, 0);
                FreeLicCount = 0;
            }
            else if (free < 0)
            {
                // ungezählt
                FreeLics = GTLangUtil.GetTranslation("PTC_Lic_Uncounted");
                FreeLicCount = 9999;
            }
            else
            {
                // suche und subnachricht 
                if (GTGlobals.AppStatus.Contains(GTAppStates.XtopFound) && _dupGroup && max > 0)
                    FreeLics = GTLangUtil.GetTranslation("PTC_Lic_Dup_Group", max);
                else
                    FreeLics = GTLangUtil.GetTranslation("PTC_Lic_Free", free, max);
                FreeLicCount = free;
            }
            #endregion
        }

        private void FillCollections()
        {
            // Each query adds only items not already in the target collection, so repeated
            // CalcLics calls do not duplicate bound rows.
            foreach (var x in from x in _responseList where x.IsBase where !BaseLic.Contains(x) select x)
            {
                BaseLic.Add(x);
            }

            // Extensions and options are both shown or both cleared under the same flag.
            if (_iShownExtensions)
            {
                foreach (var x in from x in _responseList where x.IsExtension where !Extensions.Contains(x) select x)
                {
                    Extensions.Add(x);
                }
            }
            else
            {
                Extensions.Clear();
            }

            if (_iShownExtensions)
            {
                foreach (var x in from x in _responseList where x.IsOption where !Options.Contains(x) select x)
                {
                    Options.Add(x);
                }
            }
            else
            {
                Options.Clear();
            }

            foreach (var x in from x in _responseList where x.NotFound where !NotFoundCollection.Contains(x) select x)
            {
                NotFoundCollection.Add(x);
            }
        }

        private static bool IsKnownFeature(GTLicServerResponse licServerResponse)
        {
            // Options the server reported as not found are never known. Anything else must be
            // listed in the analyzer's options list.
            if (licServerResponse.NotFound && licServerResponse.IsOption)
                return false;
            return GTAbstractLicAnalyzer.OptionsList.Contains(licServerResponse.FeatureName);
        }

        private void ReleaseUnmanagedResources()
        {
            GTMessenger.Unregister<GTLangChangedMessage>(this);
            // Stopping the timer and removing the handler means LastAnalyze stops aging after
            // disposal or after the project is collected.
            WeakEventManager<DispatcherTimer, EventArgs>.RemoveHandler(
                _timer,
                nameof(DispatcherTimer.Tick),
                Timer_Tick);
            _timer.Stop();
        }

        private void Timer_Tick(object sender, EventArgs e)
        {
            //update UI
            GTDispatcherHelper.CheckBeginInvokeOnUI(() =>
            {
                if (_requestAge == -1)
                {
                    _lastAnalyzeKey = "PTC_Lic_Analyze_Age_Never";
                    LastAnalyze = GTLangUtil.GetTranslation("PTC_Lic_Analyze_Age_Never");
                }
                else
                {
                    // Age 0 becomes 1 on the first tick, so the text reads one period after the
                    // analysis. The increment is interlocked because the field is also read and
                    // reset outside this callback.
                    Interlocked.Increment(ref _requestAge);
                    _lastAnalyzeKey = "PTC_Lic_Analyze_Age_Time";
                    LastAnalyze = GTLangUtil.GetTranslation("PTC_Lic_Analyze_Age_Time", _requestAge);
                }
            });
        }
        #endregion
    }
}
