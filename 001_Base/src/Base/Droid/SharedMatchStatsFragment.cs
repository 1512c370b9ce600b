/*
 * Shows a match's statistics as a pull-to-refresh list and keeps them current while the match is
 * live or recently played. Becoming visible starts a 150 ms one-shot timer. It draws cached
 * statistics from the local database, then downloads fresh ones if ShouldUpdateDataFromApi accepts
 * the last download time against a 600-second frequency. For a qualifying match, a one-second
 * timer counts down twenty seconds while animating a progress bar, then downloads again; pulling
 * to refresh also downloads. Every path goes through LoadData, and all drawing is posted to the UI
 * thread because the timers fire on worker threads.
 */
using System;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Support.V4.Widget;
using Android.Support.V7.Widget;
using Android.Views;
using GalneVel.Shared;
using System.Collections.Generic;
using RecyclerView = Android.Support.V7.Widget.RecyclerView;
using System.Timers;
using Android.Util;
using Android.Graphics;
using Android.Support.V4.View;
using Android.Webkit;
using Android.Widget;
using System.Linq;
using GalneVel.Shared.Models;
using Base.Droid;
using Android.Support.V4.Content.Res;
using Android.Content.Res;
using System.Drawing;
using Android.Animation;

namespace Base.Droid
{

    public class SharedMatchStatsFragment : BaseViewPagerFragment
    {
        private const string MATCH_ID_BUNDLE_KEY = "MatchId";
        private const string UPDATE_DATE_BUNDLE_KEY = "UpdateDate";

        private int _matchId;
        private Match _match;

        bool _loadingNow;

        /// <summary>
        /// This frequency applies only to the first load after the page becomes visible; the
        /// auto-update timer and pull-to-refresh download regardless of it.
        /// </summary>
        private readonly TimeSpan _dataUpdateFrequency = TimeSpan.FromSeconds(600);

        private SwipeRefreshLayout _swipeRefreshLayout;
        private RecyclerView _recyclerView;
        private RecyclerView.LayoutManager _layoutManager;
        private MatchStatsAdapter _adapter;
        private System.Timers.Timer _delayTimer;

        private LoadingView _loadingView;
        private const int AUTO_UPDATE_INTERVAL = 20;
        private System.Timers.Timer _autoUpdateTimer;
        private ProgressBar _autoUpdateProgressBar;
        /// <summary>
        /// Seconds left before the next automatic download, counted down from AUTO_UPDATE_INTERVAL
        /// (20) once per tick. It is a float so that the progress ratio avoids integer division.
        /// </summary>
        private float _currentSecond = 0;
        /// <summary>
        /// Time of the last download that completed without an exception. It is saved and restored
        /// as ticks across instance state, so a recreated page can judge whether its cached data is
        /// still fresh.
        /// </summary>
        private DateTime _lastDataUpdate;

        public SharedMatchStatsFragment()
        {
            // System.Timers.Timer repeats by default, so DelayTimerElapsed stops it on its first
            // tick to make it fire once per visit.
            _delayTimer = new System.Timers.Timer();
            _delayTimer.Interval = 150;
            _delayTimer.Elapsed += DelayTimerElapsed;
        }

        public static SharedMatchStatsFragment NewInstance(int matchId)
        {
            var fragment = new SharedMatchStatsFragment();
            var args = new Bundle();
            args.PutInt(MATCH_ID_BUNDLE_KEY, matchId);
            fragment.Arguments = args;
            return fragment;
        }

        public override void OnPause()
        {
            base.OnPause(); 
            // Only the auto-update countdown is stopped; OnBecomeVisible restarts it from the full
            // interval.
            _autoUpdateTimer?.Stop();
        }

        public override string OnBecomeVisible()
        {
            _delayTimer?.Start();
            if (IsAutoUpdateAllowed(_match) && _autoUpdateTimer != null)
            {
                _currentSecond = AUTO_UPDATE_INTERVAL;
                _autoUpdateTimer.Start();
            }
            return $"match/{_matchId}/stats";
        }

        public override void OnSaveInstanceState(Bundle outState)
        {
            base.OnSaveInstanceState(outState);
            outState.PutLong(UPDATE_DATE_BUNDLE_KEY, _lastDataUpdate.Ticks);
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            if (Arguments != null)
            {
                _matchId = Arguments.GetInt(MATCH_ID_BUNDLE_KEY, 0);
            }
            if (savedInstanceState != null)
            {
                var updateDateTicks = savedInstanceState.GetLong(UPDATE_DATE_BUNDLE_KEY);
                _lastDataUpdate = new DateTime(updateDateTicks);
            }
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            return inflater.Inflate(Resource.Layout.SwipeRefreshRecyclerView, container, false);
        }

        public override async void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);
            _loadingView = View.FindViewById<LoadingView>(Resource.Id.loadingView);
            _swipeRefreshLayout = View.FindViewById<Android.Support.V4.Widget.SwipeRefreshLayout>(Resource.Id.swipeRefreshLayout);
            _recyclerView = View.FindViewById<RecyclerView> (Resource.Id.recyclerView);
            _autoUpdateProgressBar = View.FindViewById<ProgressBar>(Resource.Id.autoUpdateProgressBar);
            // The list starts hidden behind the "no stats" view. DrawData reveals the list only
            // when statistics arrive, so a match without any keeps showing that view.
            _loadingView.ShowNoStats();
            _recyclerView.SetBackgroundResource(Resource.Color.global_bg_color);
            _recyclerView.Visibility = ViewStates.Gone;
            _layoutManager = new LinearLayoutManager(Activity);
            _recyclerView.SetLayoutManager(_layoutManager);
            // This method is async void and returns to the framework before the match is read.
            // Until then _match is null, IsAutoUpdateAllowed returns false, and _autoUpdateTimer
            // does not exist yet.
            var matchRepository = await MatchRepository.Create(ApplicationOptions.Current, Device.Instance, C.Instance);
            _match = await matchRepository.GetMatchByIdAsync(_matchId);
            if (IsAutoUpdateAllowed(_match))
            {
                _autoUpdateProgressBar.Visibility = ViewStates.Visible;

                _autoUpdateTimer = new System.Timers.Timer();
                _autoUpdateTimer.Interval = 1000;
                _autoUpdateTimer.Elapsed += AutoUpdateTimerElapsed;
                _autoUpdateTimer.Start();
            }
            else
            {
                _autoUpdateProgressBar.Visibility = ViewStates.Gone;
            }
            _swipeRefreshLayout.Refresh += async (sender, e) =>
            {
                YandexMetrikaHelper.ReportEvent("ptr", string.Empty, YandexMetrikaScreenName);
                await LoadData(false, true);
            };
        }
        
        private async void DelayTimerElapsed(object sender, ElapsedEventArgs e)
        {
            _delayTimer?.Stop();
            await LoadData(true, false);
            if (_lastDataUpdate.ShouldUpdateDataFromApi(_dataUpdateFrequency))
            {
                await LoadData(false, true);
            }
        }

        private bool IsAutoUpdateAllowed(Match match)
        {
            // For example, a played match that started 170 minutes ago qualifies and one that
            // started 190 minutes ago does not. A live match qualifies at any time; null or any
            // other status does not.
            if (match != null)
            {
                // Если матч уже начался, нужно чтобы не больше 3 часов прошло после его начала
                if (match.Status == MatchStatus.Played 
                    && DateUtility.NSNow - DateUtility.ConvertToLocalTimeZone(match.Date) <= TimeSpan.FromMinutes(180))
                {
                    return true;
                }
                // Если матч ещё не начался
                else if (match.Status == MatchStatus.Live)
                {
                    return true;
                }
            }
            return false;
        }

        private async void AutoUpdateTimerElapsed(object sender, ElapsedEventArgs e)
        {
            // With the counter starting at 20, ticks take it to 19, 18 and so on down to 0. The
            // tick that would reach -1 resets it to 20 and downloads, so one cycle lasts 21 ticks.
            // The timer is stopped during the download so that ticks do not pile up behind it.
            var count = _currentSecond;
            count--;
            if (count < 0)
            {
                count = AUTO_UPDATE_INTERVAL;
                _autoUpdateTimer?.Stop();
                await LoadData(false, true);
                // A page paused meanwhile stays still; its next visit starts the timer.
                if (IsResumed)
                    _autoUpdateTimer?.Start();
            }
            _currentSecond = count;
            Activity?.RunOnUiThread(() =>
            {
                if (_autoUpdateProgressBar != null)
                {
                    // Progress is the elapsed share of the interval: with 15 seconds left, (20 -
                    // 15) / 20 * 100 gives 25. Right after a reset it animates back to 0.
                    var progressInt = (int)(((AUTO_UPDATE_INTERVAL - _currentSecond) / AUTO_UPDATE_INTERVAL) * 100);
                    var animation = ObjectAnimator.OfInt(_autoUpdateProgressBar, "progress", progressInt);
                    animation.SetDuration(300);
                    animation.SetInterpolator(new Android.Views.Animations.LinearInterpolator());
                    animation.Start();
                }
            });
        }

        private async Task LoadData(bool fromDb, bool fromApi)
        {
            // A request made while another load is running is dropped rather than queued, and it
            // leaves the spinner untouched.
            if (_loadingNow)
                return;
            _loadingNow = true;

            // A failed load is logged; the spinner and the flag are still cleared below.
            try
            {
				var matchRepository = await MatchRepository.Create(ApplicationOptions.Current, Device.Instance, C.Instance);

				var matchStatisticRepository = await MatchStatisticRepository.Create(ApplicationOptions.Current, Device.Instance, C.Instance);

                // When both flags are set, cached data is drawn first and then replaced by the
                // download. Only the download records _lastDataUpdate.
                if (fromDb)
                {
                    _match = await matchRepository.GetMatchByIdAsync(_matchId);
                    var items = await matchStatisticRepository.GetMatchStatisticsByMatchIdAsync(_matchId);
                    DrawData(items);
                }
                if (fromApi)
                {
                    _match = await matchRepository.GetMatchByIdAsync(_matchId);
                    var items = await matchStatisticRepository.DownloadMatchStatisticsByMatchIdAsync(_matchId);
                    DrawData(items);
                    _lastDataUpdate = DateUtility.NSNow;
                }
            }
            catch (Exception e)
            {
                ErrorLog.Log(e);
            }

            if (Activity != null)
            {
				Activity.RunOnUiThread(() => {
					if (_swipeRefreshLayout != null)
					{
						_swipeRefreshLayout.Refreshing = false;
					}

					HideLoader();
				});
            }
            // Each finished load, of either kind, restarts the auto-update countdown from the full
            // interval.
            _currentSecond = AUTO_UPDATE_INTERVAL;
            _loadingNow = false;
        }

        private void DrawData(IList<MatchStatistic> items)
        {
            // Null or empty results leave whatever the list or loading view already shows, so a
            // failed or empty download never clears statistics that were already drawn.
            if (items == null || !items.Any())
            {
                return;
            }
            if (Activity != null)
            {
                Activity.RunOnUiThread(() =>
                {
                    // A fresh adapter over the new items replaces the old one on each draw.
                    _adapter = new MatchStatsAdapter(items);
                    if (_recyclerView != null)
                    {
                        _recyclerView.SwapAdapter(_adapter, false);
                        _loadingView.Hide();
                        _recyclerView.Visibility = ViewStates.Visible;
                    }
                });
            }
        }

        public override string SetYandexMetricaAlias()
        {
            return $"match/{_matchId}/stats";
        }
    }
}
