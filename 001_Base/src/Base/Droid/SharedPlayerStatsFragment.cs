/*
 * Shows one season's player statistics of a chosen type in a pull-to-refresh list. A Bundle
 * supplies the season, the type, and whether a type spinner appears. OnBecomeVisible starts a
 * short one-shot timer, and its handler draws cached rows from the local database, then downloads
 * from the API when the last download is older than the update frequency. LoadData runs one load
 * at a time, guarded by _loadingNow, and DrawData replaces the list's adapter on the UI thread but
 * skips rows for a type no longer selected. The time of the last download is saved with the
 * instance state, so a recreated fragment does not download again too soon.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Timers;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Support.V4.Widget;
using Android.Support.V7.Widget;
using Android.Support.V7.Widget.Helper;
using Android.Views;
using Android.Widget;
using GalneVel.Shared;

namespace Base.Droid
{
    public class SharedPlayerStatsFragment : BaseViewPagerFragment
    {
        /// <summary>
        /// NewInstance writes the first three keys and OnCreate reads them; UpdateDate is used only
        /// in the saved instance state.
        /// </summary>
        private const string SEASON_ID_BUNDLE_KEY = "SeasonId";
        private const string UPDATE_DATE_BUNDLE_KEY = "UpdateDate";
        private const string PLAYER_STATS_TYPE_BUNDLE_KEY = "PlayerStatsType";
        private const string ALLOW_TYPE_SELECTION_BUNDLE_KEY = "AllowTypeSelection";

        /// <summary>
        /// Processes whether the fragment was already loaded,
        /// to prevent multiple simultaneous calls to LoadStream method, which caused to multiple cells in list items.
        /// If true, then all the following LoadStream calls are ignored.
        /// </summary>
        private bool _loadingNow = false;

        private SwipeRefreshLayout _swipeRefreshLayout;

        private int _seasonId;
        private PlayerStatisticType _type;
        private bool _allowTypeSelection;

        private RecyclerView _recyclerView;
        private RecyclerView.LayoutManager _layoutManager;
        private PlayerStatsAdapter _adapter;

        private AppCompatSpinner _spinner;

        /// <summary>
        /// One-shot delay between becoming visible and the first load; DelayTimerElapsed stops it
        /// each time it fires.
        /// </summary>
        private System.Timers.Timer _delayTimer;

        private LoadingView _loadingView;

        /// <summary>
        /// Time of the last completed API download; it holds the default DateTime until a download
        /// finishes or a saved value is restored.
        /// </summary>
        private DateTime lastDataUpdate;

        /// <summary>
        /// Analytics name of the selected type, set in SpinnerSelectedHandler.
        /// </summary>
        private string statType;

        /// <summary>
        /// When the fragment becomes visible, data older than ten minutes is downloaded again.
        /// </summary>
        private readonly TimeSpan dataUpdateFrequency = TimeSpan.FromSeconds(600);

        /// <summary>
        /// The timer fires 150 ms after Start. System.Timers.Timer with no synchronizing object
        /// raises Elapsed on a thread-pool thread, so later UI changes go through RunOnUiThread.
        /// </summary>
        public SharedPlayerStatsFragment()
        {
            _delayTimer = new System.Timers.Timer();
            _delayTimer.Interval = 150;
            _delayTimer.Elapsed += DelayTimerElapsed;
        }

        /// <summary>
        /// In OnCreate, an absent argument reads back as season 0, type value 0, or no type
        /// selection.
        /// </summary>
        public static SharedPlayerStatsFragment NewInstance(int seasonId, PlayerStatisticType type, bool allowTypeSelection = false)
        {
            var fragment = new SharedPlayerStatsFragment();

            var bundle = new Bundle();
            bundle.PutInt(SEASON_ID_BUNDLE_KEY, seasonId);
            bundle.PutInt(PLAYER_STATS_TYPE_BUNDLE_KEY, (int)type);
            bundle.PutBoolean(ALLOW_TYPE_SELECTION_BUNDLE_KEY, allowTypeSelection);
            fragment.Arguments = bundle;

            return fragment;
        }

        /// <summary>
        /// Each time the page becomes visible the delay timer restarts, so loading runs again; the
        /// returned path holds the season ID and the type's enum name.
        /// </summary>
        public override string OnBecomeVisible()
        {
            _delayTimer?.Start();

            return $"player_stats/{_seasonId}/details/{_type}";
        }

        public override void OnSaveInstanceState(Bundle outState)
        {
            base.OnSaveInstanceState(outState);

            // A Bundle has no DateTime entry, so the time is stored as ticks in a long and
            // OnCreate rebuilds it.
            outState.PutLong(UPDATE_DATE_BUNDLE_KEY, lastDataUpdate.Ticks);
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            if (Arguments != null)
            {
                _seasonId = Arguments.GetInt(SEASON_ID_BUNDLE_KEY, 0);
                _type = (PlayerStatisticType)Arguments.GetInt(PLAYER_STATS_TYPE_BUNDLE_KEY, 0);
                _allowTypeSelection = Arguments.GetBoolean(ALLOW_TYPE_SELECTION_BUNDLE_KEY, false);
            }

            if (savedInstanceState != null)
            {
                var updateTicks = savedInstanceState.GetLong(UPDATE_DATE_BUNDLE_KEY);
                lastDataUpdate = new DateTime(updateTicks);
            }
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            return inflater.Inflate(Resource.Layout.SwipeRefreshRecyclerView, container, false);
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            _loadingView = View.FindViewById<LoadingView>(Resource.Id.loadingView);
            _spinner = View.FindViewById<AppCompatSpinner>(Resource.Id.spinner);
            _swipeRefreshLayout = View.FindViewById<SwipeRefreshLayout>(Resource.Id.swipeRefreshLayout);
            _recyclerView = View.FindViewById<RecyclerView>(Resource.Id.recyclerView);

            // The loading view starts with the empty message for the type and stays until DrawData
            // hides it; the list stays gone until then.
            if(_type == PlayerStatisticType.Goals)
                _loadingView.ShowNoGoals();
            else if (_type == PlayerStatisticType.Assists)
                _loadingView.ShowNoAssists();
            else if (_type == PlayerStatisticType.RedCards || _type == PlayerStatisticType.YellowCards)
                _loadingView.ShowNoCards();

            _recyclerView.Visibility = ViewStates.Gone;

            _layoutManager = new LinearLayoutManager(Activity);
            _recyclerView.SetLayoutManager(_layoutManager);

            // Pull-to-refresh skips the database and only downloads; LoadData turns off the
            // refresh indicator when it ends.
            _swipeRefreshLayout.Refresh += async (sender, e) => {
                YandexMetrikaHelper.ReportEvent("ptr", string.Empty, YandexMetrikaScreenName);
                await LoadData(fromDb: false, fromApi: true);
            };

            DrawTypeSpinner();
        }

        /// <summary>
        /// Stopping the timer first makes it fire once per Start. Cached rows are drawn before a
        /// download is considered, so the list fills without waiting for the network.
        /// </summary>
        private async void DelayTimerElapsed(object sender, ElapsedEventArgs e)
        {
            _delayTimer?.Stop();
            await LoadData(fromDb: true, fromApi: false);

            if (lastDataUpdate.ShouldUpdateDataFromApi(dataUpdateFrequency))
            {
                await LoadData(fromDb: false, fromApi: true);
            }
        }

        /// <summary>
        /// Each source draws only a non-empty result, so an empty database read or download leaves
        /// the screen as it is. lastDataUpdate changes only when the download call returns without
        /// throwing, even with no rows, so a failed download is tried again the next time the page
        /// becomes visible.
        /// </summary>
        private async System.Threading.Tasks.Task LoadData(bool fromDb, bool fromApi)
        {
            if (_loadingNow)
            {
                return;
            }
            _loadingNow = true;
            // The type this load is for: a type picked while it runs is loaded when it ends.
            var type = _type;

            try
            {
                var statisticsRepository = await PlayerStatisticRepository.Create(ApplicationOptions.Current, Device.Instance, C.Instance);

                IList<PlayerStatistic> statistics;

                if (fromDb)
                {
                    statistics = await statisticsRepository.GetPlayerStatisticsForSeasonAsync(_seasonId, type);
                    if (statistics != null && statistics.Any())
                    {
                        DrawData(statistics, type);
                    }
                }

                if (fromApi)
                {
                    statistics = await statisticsRepository.DownloadPlayerStatisticsForSeasonAsync(_seasonId, type);
                    if (statistics != null && statistics.Any())
                    {
                        DrawData(statistics, type);
                    }

                    lastDataUpdate = DateUtility.NSNow;
                }
            }
            catch (Exception e)
            {
                ErrorLog.Log(e);
            }

            // Runs after success and failure alike, so the refresh indicator stops and the loader
            // is hidden either way.
            Activity?.RunOnUiThread(() => {
                if (_swipeRefreshLayout != null)
                {
                    _swipeRefreshLayout.Refreshing = false;
                }

                HideLoader();
            });

            // A failure above is logged and caught, so the guard is always cleared here.
            _loadingNow = false;

            // That follow-up load reads both the database and the API for the type now selected.
            if (type != _type)
            {
                await LoadData(fromDb: true, fromApi: true);
            }
        }

        /// <summary>
        /// Rows of a type no longer selected are not drawn.
        /// </summary>
        private void DrawData(IList<PlayerStatistic> items, PlayerStatisticType type)
        {
            Activity?.RunOnUiThread(() =>
            {
                if (type != _type)
                {
                    return;
                }

                // Each draw creates a new adapter; passing false tells SwapAdapter not to remove
                // and recycle the views already shown.
                _adapter = new PlayerStatsAdapter(items, _type);

                if (_recyclerView != null)
                {
                    _recyclerView.SwapAdapter(_adapter, false);

                    _loadingView.Visibility = ViewStates.Gone;
                    _recyclerView.Visibility = ViewStates.Visible;
                }
            });
        }

        /// <summary>
        /// Only pages created with type selection show the spinner. An entry's position plus one
        /// gives its type value, so the entries must follow the type values from 1 upward, with
        /// bookings third.
        /// </summary>
        private void DrawTypeSpinner()
        {
            if (!_allowTypeSelection)
            {
                return;
            }

            Activity?.RunOnUiThread(() => {
                if (_spinner != null)
                {
                    _spinner.Visibility = ViewStates.Visible;

                    _spinner.Adapter = null;
                    var spinnerItems = new List<string>();
                    spinnerItems.Add(Localization.Get("goals_count"));
                    spinnerItems.Add(Localization.Get("assists_count"));
                    spinnerItems.Add(Localization.Get("bookings_count"));
                    var spinnerAdapter = new ArrayAdapter<string>(Activity.ApplicationContext, Resource.Layout.SpinnerItem, spinnerItems);
                    _spinner.Adapter = spinnerAdapter;

                    // Removing the handler before adding it keeps a single subscription when this
                    // runs more than once.
                    _spinner.ItemSelected -= SpinnerSelectedHandler;
                    _spinner.ItemSelected += SpinnerSelectedHandler;
                    // The handler is attached first, so a selection event raised here reaches
                    // SpinnerSelectedHandler.
                    _spinner.SetSelection((int)_type - 1);
                }
            });
        }

        private void SpinnerSelectedHandler(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            // The inverse of the SetSelection call above: position 0 gives type value 1 and
            // position 2 gives value 3.
            var selectedType = (PlayerStatisticType)(e.Position + 1);
            var typeChanged = selectedType != _type;
            _type = selectedType;
            // Another type takes the previous type's rows off at once: its empty list shows until
            // its own rows are drawn.
            if (typeChanged)
            {
                DrawData(new List<PlayerStatistic>(), _type);
            }
            // The load runs unawaited, so the analytics report below does not wait for the data.
            // If a load is already running, it loads the new _type when it ends.
            LoadData(fromDb: true, fromApi: true).Forget();

            // Yellow and red cards share the name "cards"; a type not listed leaves the name
            // empty.
            statType = string.Empty;
            switch (_type)
            {
                case PlayerStatisticType.Goals:
                    statType = "goals";
                    break;

                case PlayerStatisticType.Assists:
                    statType = "passes";
                    break;
                case PlayerStatisticType.YellowCards:
                case PlayerStatisticType.RedCards:
                    statType = "cards";
                    break;
            }

            YandexMetrikaHelper.ReportScreenView($"tournament/{_seasonId}/stats/{statType}");
        }

        /// <summary>
        /// The alias names goals whatever _type is.
        /// </summary>
        public override string SetYandexMetricaAlias()
        {
            return $"tournament/{_seasonId}/stats/goals";
        }
    }
}
