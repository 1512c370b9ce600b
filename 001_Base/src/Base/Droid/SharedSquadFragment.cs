/*
 * Shows one team's squad for one season as a pull-to-refresh list, loading first from the local
 * store and then from the API, either when the data is stale or on a pull. NewInstance puts the
 * season and team ids into Arguments, and OnCreate reads them back along with the last update time
 * saved by OnSaveInstanceState. OnBecomeVisible starts a short timer whose handler runs the loads.
 * LoadData fetches through TeamSquadMemberRepository, and DrawData hands each non-empty result to
 * a new SharedSquadAdapter on the UI thread.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Timers;
using Android.OS;
using Android.Support.V4.Widget;
using Android.Support.V7.Widget;
using Android.Views;
using GalneVel.Shared;

namespace Base.Droid
{
    public class SharedSquadFragment : BaseViewPagerFragment
    {
        private const string SEASON_ID_BUNDLE_KEY = "SeasonId";
        private const string TEAM_ID_BUNDLE_KEY = "TeamId";
        private const string UPDATE_DATE_BUNDLE_KEY = "UpdateDate";

        private int _seasonId;
        private int _teamId;

        private SwipeRefreshLayout _swipeRefreshLayout;
        private RecyclerView _recyclerView;
        private RecyclerView.LayoutManager _layoutManager;
        private SharedSquadAdapter _adapter;

        /// <summary>
        /// DateUtility.ShouldUpdateDataFromApi checks this against _lastDataUpdate to decide
        /// whether an automatic pass also downloads.
        /// </summary>
        private readonly TimeSpan _dataUpdateFrequency = TimeSpan.FromSeconds(10 * 60); //update data frequency is 10 minutes

        private Timer _delayTimer;
        /// <summary>
        /// Stays true for the whole of LoadData; a call that arrives meanwhile returns at once and
        /// does nothing.
        /// </summary>
        private bool _loadingNow;
        /// <summary>
        /// Set after each download attempt, even one that returns no members, and saved across
        /// recreation as ticks. Before any download it is default(DateTime).
        /// </summary>
        private DateTime _lastDataUpdate;

        public SharedSquadFragment()
        {
            // The timer repeats by default, so DelayTimerElapsed stops it first; each
            // OnBecomeVisible thus leads to one load pass.
            _delayTimer = new Timer();
            _delayTimer.Interval = 150; //the interval is 150 ms
            _delayTimer.Elapsed += DelayTimerElapsed;
        }

        public static SharedSquadFragment NewInstance(int seasonId, int teamId)
        {
            SharedSquadFragment fragment = new SharedSquadFragment();
            Bundle args = new Bundle();
            args.PutInt(SEASON_ID_BUNDLE_KEY, seasonId);
            args.PutInt(TEAM_ID_BUNDLE_KEY, teamId);
            fragment.Arguments = args;

            return fragment;
        }

        public override string OnBecomeVisible()
        {
            if (_delayTimer != null)
            {
                _delayTimer.Start();
            }
            // The path is built from the ids read in OnCreate; for example, season 5 and team 12
            // give "seasons/5/team/12/squad".
            return string.Format("seasons/{0}/team/{1}/squad", _seasonId, _teamId);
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
                _seasonId = Arguments.GetInt(SEASON_ID_BUNDLE_KEY, 0);
                _teamId = Arguments.GetInt(TEAM_ID_BUNDLE_KEY, 0);
            }

            if (savedInstanceState != null)
            {
                // Ticks restore the exact DateTime written in OnSaveInstanceState, so the
                // staleness check after recreation uses the last real download time.
                var lastUpdateTicks = savedInstanceState.GetLong(UPDATE_DATE_BUNDLE_KEY);
                _lastDataUpdate = new DateTime(lastUpdateTicks);
            }
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            return inflater.Inflate(Resource.Layout.SwipeRefreshRecyclerView, container, false);
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            _swipeRefreshLayout = View.FindViewById<SwipeRefreshLayout>(Resource.Id.swipeRefreshLayout);
            _recyclerView = View.FindViewById<RecyclerView>(Resource.Id.recyclerView);

            // Stays hidden until DrawData receives a non-empty squad.
            _recyclerView.Visibility = ViewStates.Invisible;

            _layoutManager = new LinearLayoutManager(Activity);
            _recyclerView.SetLayoutManager(_layoutManager);

            _swipeRefreshLayout.Refresh += async (sender, e) =>
            {
                // A pull asks only the API and skips the local store; LoadData clears the spinner
                // when it finishes.
                YandexMetrikaHelper.ReportEvent("ptr", string.Empty, YandexMetrikaScreenName);
                await LoadData(false, true);
            };
        }

        /// <summary>
        /// System.Timers raises Elapsed off the UI thread, which is why LoadData and DrawData post
        /// their view changes through RunOnUiThread. The two loads are awaited one after the other,
        /// so the API pass starts only after the local pass has cleared _loadingNow.
        /// </summary>
        protected async void DelayTimerElapsed(object sender, ElapsedEventArgs e)
        {
            if (_delayTimer != null)
            {
                _delayTimer.Stop();
            }

            await LoadData(true, false);

            if (DateUtility.ShouldUpdateDataFromApi(_lastDataUpdate, _dataUpdateFrequency))
            {
                await LoadData(false, true);
            }
        }

        private async Task LoadData(bool fromDb, bool fromApi)
        {
            if (_loadingNow)
            {
                return;
            }

            _loadingNow = true;

            // A new repository is created for each load. The local and API branches below may both
            // draw, and the later one replaces the earlier adapter.
            TeamSquadMemberRepository squadRepository = await TeamSquadMemberRepository.Create(ApplicationOptions.Current, Device.Instance, C.Instance);

            if (fromDb)
            {
                IList<TeamSquadMember> teamSquadForSeason = await squadRepository.GetTeamSquadForSeasonAsync(_seasonId, _teamId);
                if (teamSquadForSeason != null && teamSquadForSeason.Any())
                {
                    DrawData(teamSquadForSeason);
                }
            }

            if (fromApi)
            {
                IList<TeamSquadMember> teamSquadForSeason = await squadRepository.DownloadTeamSquadSeasonAsync(_seasonId, _teamId);
                if (teamSquadForSeason != null && teamSquadForSeason.Any())
                {
                    DrawData(teamSquadForSeason);
                }
                _lastDataUpdate = DateUtility.NSNow;
            }

            // Activity is null once the fragment is detached; in that case the spinner and loader
            // are left as they are.
            if (Activity != null)
            {
                Activity.RunOnUiThread(() =>
                {
                    if (_swipeRefreshLayout != null)
                    {
                        _swipeRefreshLayout.Refreshing = false;
                    }
                    HideLoader();
                });
            }

            _loadingNow = false;
        }

        private void DrawData(IList<TeamSquadMember> squadMembers)
        {
            HideLoader();

            // A fresh adapter replaces the old one instead of updating it, since
            // SharedSquadAdapter builds its rows only in its constructor.
            _adapter = new SharedSquadAdapter(squadMembers);

            if (Activity != null)
            {
                Activity.RunOnUiThread(() =>
                {
                    if (_recyclerView != null)
                    {
                        // Passing false to SwapAdapter keeps the existing views from being removed
                        // and recycled.
                        _recyclerView.SwapAdapter(_adapter, false);
                        _recyclerView.Visibility = ViewStates.Visible;
                    }
                });
            }
        }

        public override string SetYandexMetricaAlias()
        {
            return string.Empty;
        }
    }
}
