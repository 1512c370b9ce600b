/*
 * Shows one match's text broadcast in a pull-to-refresh list and keeps it current. Each visit
 * starts a 150 ms delay timer. Its handler draws the cached match and incidents from the database,
 * then downloads from the API if ShouldUpdateDataFromApi allows it, based on the last download
 * time. For Live matches, and Played ones within 180 minutes of kickoff, a one-second timer counts
 * _currentSecond down from 60, fills a progress bar and downloads again when the count runs out.
 * Every load goes through LoadData, which skips a call while another runs, and each draw builds a
 * fresh adapter on the UI thread.
 */
using Android.App;
using Android.OS;
using Android.Support.V4.View;
using Android.Support.V4.Widget;
using Android.Support.V7.Widget;
using Android.Support.V7.Widget.Helper;
using Android.Util;
using Android.Views;
using Android.Content.Res;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Text;
using Android.Text.Style;
using Android.Widget;
using GalneVel.Shared;
using System;
using System.Collections.Generic;
using Plugin.Settings;
using Android.Text.Method;
using Android.Animation;
using System.Diagnostics;
using Android.Support.Percent;
using static Android.Views.ViewGroup;
using Android.Views.Animations;
using Android.Net;
using System.Threading.Tasks;
using System.Timers;
using Color = Android.Graphics.Color;
using Math = System.Math;
using Socket = Microsoft.AspNet.SignalR.Client.IConnection;

namespace Base.Droid
{
    public class SharedMatchBroadcastFragment : BaseViewPagerFragment
    {
        /// <summary>
        /// Bundle key for the match id, written by NewInstance and read in OnCreate.
        /// </summary>
        const string MATCH_ID_BUNDLE_KEY = "MatchId";
        /// <summary>
        /// Bundle key under which the ticks of _lastDataUpdate survive recreation.
        /// </summary>
        const string UPDATE_DATE = "UpdateDate";
        int _matchId;
        Match _match = null;
        /// <summary>
        /// Set while LoadData runs; a second call during that time returns at once without loading.
        /// </summary>
        bool _loadingNow = false;

        SwipeRefreshLayout _swipeRefreshLayout;
        Android.Support.V7.Widget.RecyclerView _recyclerView;
        RecyclerView.LayoutManager _layoutManager;
        MatchIncidentsAdapter _adapter;
        /// <summary>
        /// Ten minutes, passed with _lastDataUpdate to decide whether the delay-timer path also
        /// downloads.
        /// </summary>
        readonly TimeSpan _dataUpdateFrequency = TimeSpan.FromSeconds(60 * 10);
        System.Timers.Timer _delayTimer;
        /// <summary>
        /// Seconds per auto-update cycle, also used as the divisor for the progress bar.
        /// </summary>
        const int AUTO_UPDATE_INTERVAL = 60;
        System.Timers.Timer _autoUpdateTimer = null;
        ProgressBar _autoUpdateProgressBar = null;
        /// <summary>
        /// Seconds left in the current cycle. Each tick lowers it by one, and LoadData resets it to
        /// 60.
        /// </summary>
        float _currentSecond = 0;
        /// <summary>
        /// Time of the last API load that finished without throwing. It holds default(DateTime) on
        /// a fresh fragment until it is loaded or restored.
        /// </summary>
        DateTime _lastDataUpdate;

        public SharedMatchBroadcastFragment()
        {
            // System.Timers.Timer repeats by default, so its handler stops it first to act once
            // per Start.
            _delayTimer = new System.Timers.Timer();
            _delayTimer.Interval = 150;
            _delayTimer.Elapsed += DelayTimerElapsed;
        }

        public static SharedMatchBroadcastFragment NewInstance(int matchId)
        {
            var fragment = new SharedMatchBroadcastFragment();

            var bundle = new Bundle();
            // The id travels in Arguments so it is there again when the system recreates the
            // fragment.
            bundle.PutInt(MATCH_ID_BUNDLE_KEY, matchId);
            fragment.Arguments = bundle;

            return fragment;
        }
        public override void OnPause()
        {
            base.OnPause();
            _autoUpdateTimer?.Stop();
            // The rows leave the window, so a countdown row stops its timer; a visit draws them again.
            _recyclerView?.SwapAdapter(null, true);
        }
        public override string OnBecomeVisible()
        {
            _delayTimer?.Start();
            // _autoUpdateTimer is only created in OnViewCreated after the match is read, so a
            // visit before that starts nothing; OnViewCreated starts it.
            if (IsAutoUpdateAllowed(_match) && _autoUpdateTimer != null)
            {
                // Resetting the count to 60 gives a full cycle after each visit.
                _currentSecond = AUTO_UPDATE_INTERVAL;
                _autoUpdateTimer.Start();
            }
            return $"match/{_matchId}/broadcast";
        }
        public override void OnSaveInstanceState(Bundle outState)
        {
            base.OnSaveInstanceState(outState);
            // Stored as ticks because a Bundle holds no DateTime; OnCreate rebuilds it so the
            // update check carries over recreation.
            outState.PutLong(UPDATE_DATE, _lastDataUpdate.Ticks);
        }
        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            if (Arguments != null)
                _matchId = Arguments.GetInt(MATCH_ID_BUNDLE_KEY, 0);

            if (savedInstanceState != null)
            {
                var updateDateTicks = savedInstanceState.GetLong(UPDATE_DATE);
                _lastDataUpdate = new DateTime(updateDateTicks);
            }
        }
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            return inflater.Inflate(Resource.Layout.MatchBroadcastSwipeRefreshRecyclerView, container, false);
        }
        public override async void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);
            _swipeRefreshLayout = View.FindViewById<SwipeRefreshLayout>(Resource.Id.swipeRefreshLayout);
            _recyclerView = View.FindViewById<Android.Support.V7.Widget.RecyclerView>(Resource.Id.recyclerView);
            _autoUpdateProgressBar = View.FindViewById<ProgressBar>(Resource.Id.autoUpdateProgressBar);

            //hide recycle view until we draw data
            _recyclerView.Visibility = ViewStates.Gone;

            _layoutManager = new LinearLayoutManager(Activity);
            _recyclerView.SetLayoutManager(_layoutManager);

            _recyclerView.SetBackgroundResource(Resource.Color.global_bg_color);

            // The match is read here only to decide on auto-update; nothing is drawn until the
            // delay timer fires.
            var matchRepository = await MatchRepository.Create(ApplicationOptions.Current, Device.Instance, C.Instance);
            _match = await matchRepository.GetMatchByIdAsync(_matchId);

            if (IsAutoUpdateAllowed(_match))
            {
                _autoUpdateProgressBar.Visibility = ViewStates.Visible;
                // Started without resetting _currentSecond: if no load has set it to 60 yet, its
                // initial 0 makes the first tick download at once.
                _autoUpdateTimer = new System.Timers.Timer();
                _autoUpdateTimer.Interval = 1000;
                _autoUpdateTimer.Elapsed += AutoUpdateTimerElapsed;
                _autoUpdateTimer.Start();
            }
            else
                _autoUpdateProgressBar.Visibility = ViewStates.Gone;

            // Pull-to-refresh downloads from the API only, skipping the database.
            _swipeRefreshLayout.Refresh += async (sender, e) =>
            {
                YandexMetrikaHelper.ReportEvent("ptr", string.Empty, YandexMetrikaScreenName);
                await LoadData(false, true);
            };
        }

        async void DelayTimerElapsed(object sender, ElapsedEventArgs e)
        {
            // Stopped before loading so the 150 ms timer cannot fire again during the awaits.
            _delayTimer?.Stop();
            await LoadData(true, false);

            // The cached rows are drawn first. Whether a download follows is decided from
            // _lastDataUpdate and the ten-minute frequency.
            if (DateUtility.ShouldUpdateDataFromApi(_lastDataUpdate, _dataUpdateFrequency))
                await LoadData(false, true);
        }
        bool IsAutoUpdateAllowed(Match match)
        {
            // A null match, for example one not in the database, allows no auto-update.
            if (match != null)
            {
                // A Played match is refreshed only within 180 minutes of its scheduled
                // start. After that it is treated as finished. MatchIncidentsAdapter uses the same
                // cutoff to choose the order of the list.
                if (match.Status == MatchStatus.Played)
                {
                    var matchTimeSpan = DateUtility.NSNow - DateUtility.ConvertToLocalTimeZone(match.Date);
                    if (matchTimeSpan <= TimeSpan.FromMinutes(180))
                        return true;
                }
                else if (match.Status == MatchStatus.Live)
                    return true;
            }

            return false;
        }

        async void AutoUpdateTimerElapsed(object sender, ElapsedEventArgs e)
        {
            // Works on a copy and writes _currentSecond back at the end. Starting from 60, ticks
            // reach 0 after 60 seconds, and only the 61st tick, at -1, reloads.
            float current = _currentSecond;
            current--;

            if (current < 0)
            {
                current = AUTO_UPDATE_INTERVAL;
                // Stopped during the await so ticks do not pile up while the download runs.
                _autoUpdateTimer?.Stop();
                await LoadData(false, true);
                // A page paused meanwhile stays still; its next visit starts the timer.
                if (IsResumed)
                    _autoUpdateTimer?.Start();
            }
            _currentSecond = current;

            if (Activity != null)
            {
                Activity.RunOnUiThread(() =>
                {
                    if (_autoUpdateProgressBar != null)
                    {
                        // Progress is the share of the cycle that has passed: 45 seconds left
                        // gives (60-45)/60*100 = 25. Just after a reload it is 0.
                        int targetProgress = (int)((AUTO_UPDATE_INTERVAL - _currentSecond) / AUTO_UPDATE_INTERVAL * 100);
                        var animator = ObjectAnimator.OfInt(_autoUpdateProgressBar, "progress", targetProgress);
                        // The 300 ms animation ends well inside the one-second tick, so the bar
                        // moves smoothly between values.
                        animator.SetDuration(300);
                        animator.SetInterpolator(new LinearInterpolator());
                        animator.Start();
                    }
                });
            }
        }

        async Task LoadData(bool fromDb, bool fromApi)
        {
            if (_loadingNow)
                return;

            // Set before the first await so a call arriving during the load sees it.
            _loadingNow = true;

            // A failed load is logged; the spinner and the flag are still cleared below.
            try
            {
                var incidentRepository = await BroadcastRepository.Create(ApplicationOptions.Current, Device.Instance, C.Instance);
                var matchRepository = await MatchRepository.Create(ApplicationOptions.Current, Device.Instance, C.Instance);

                // The cached match is read first, and the list is drawn only when it exists; an
                // unknown match draws nothing from the database.
                if (fromDb)
                {
                    _match = await matchRepository.GetMatchByIdAsync(_matchId);
                    if (_match != null)
                    {
                        var incidents = await incidentRepository.GetMatchTextBroadcastByMatchIdAsync(_matchId);
                        DrawData(incidents);
                    }
                }
                if (fromApi)
                {
                    // A failed download gives no match; the one read before stays, and the
                    // incidents are drawn with it.
                    _match = await matchRepository.DownloadMatchByIdAsync(_matchId) ?? _match;

                    var incidents = await incidentRepository.DownloadMatchTextBroadcastByMatchIdAsync(_matchId);
                    DrawData(incidents);
                    // Reached only when both downloads return without throwing, so after a failed
                    // load the next check still uses the earlier time.
                    _lastDataUpdate = DateUtility.NSNow;
                }
            }
            catch (Exception e)
            {
                ErrorLog.Log(e);
            }

            // Posted to the UI thread because LoadData also runs from timer threads.
            if (Activity != null)
            {
                Activity.RunOnUiThread(() =>
                {
                    if (_swipeRefreshLayout != null)
                        _swipeRefreshLayout.Refreshing = false;

                    HideLoader();
                });
            }
            // A finished load starts a fresh 60-second cycle, whatever started it.
            _currentSecond = AUTO_UPDATE_INTERVAL;
            _loadingNow = false;
        }

        void DrawData(IList<MatchBroadcast> items)
        {
            if (Activity != null)
            {
                Activity.RunOnUiThread(() =>
                {

                    // A new adapter for each draw, built from _match as it is now; its
                    // SetDataItems adds the synthetic rows into items.
                    _adapter = new MatchIncidentsAdapter(_match, items, Activity);
                    _adapter.ItemClick += OnItemClick;

                    // Passing false swaps in the new adapter without removing and recycling the
                    // views already shown.
                    _recyclerView?.SwapAdapter(_adapter, false);
                    if (_recyclerView != null)
                        _recyclerView.Visibility = ViewStates.Visible;

                    HideLoader();
                });
            }
        }

        private void OnItemClick(object sender, ClickParameters clickParameters)
        {
            // The sender is the adapter that raised the click, so Position is looked up in that
            // adapter's rows, adverts included.
            var adapter = sender as MatchIncidentsAdapter;
            if (adapter == null)
                return;

            var appIncident = adapter.Find(clickParameters.Position);
            // Rows without a photo, and positions past the end, do nothing.
            if (appIncident == null || string.IsNullOrEmpty(appIncident.Photo))
                return;

            var sharedPhoto = Photo.ParseOne(appIncident.Photo);
            if (sharedPhoto != null)
            {
                // The gallery opens only from MainActivity; from any other activity the click is
                // ignored.
                if (Activity is MainActivity)
                {
                    var mainActivity = Activity as MainActivity;
                    // The parsed photo is shown alone, as the only entry in the list.
                    mainActivity.StartGalleryActivity(new List<Photo> { sharedPhoto }, 0, 0);
                }
            }
        }

        public override string SetYandexMetricaAlias()
        {
            return $"match/{_matchId}/broadcasting";
        }
    }
}
