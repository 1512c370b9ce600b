/*
 * Shows the season's teams as a selectable list. Tapping a row toggles that team in the favourite
 * set, and the Done button replaces the back stack with a feed screen. Loading starts from a 150
 * ms timer that OnBecomeVisible starts. The timer handler first draws locally stored teams and
 * then, when ShouldUpdateDataFromApi allows it, downloads them and redraws. Pull-to-refresh always
 * downloads. Timer and data callbacks may run off the UI thread, so drawing and hiding the spinner
 * go through RunOnUiThread and are skipped when the fragment has no Activity.
 */
using System;
using System.Threading.Tasks;
using Android.App;
using Android.Graphics;
using Android.OS;
using Android.Support.V4.Widget;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;

using GalneVel.Shared;

namespace Base.Droid
{
    public class TeamSelectorFragment : BaseFragment
    {
        public override bool IsNavigationRootFragment
            => true;

        private const string SEASON_ID_BUNDLE_KEY = "SeasonId";
        /// <summary>
        /// 600 seconds, that is 10 minutes, passed to ShouldUpdateDataFromApi on each timer run;
        /// pull-to-refresh does not consult it.
        /// </summary>
        private readonly TimeSpan dataUpdateFrequency = TimeSpan.FromSeconds(600);
        private int _seasonId;
        private RecyclerView _recyclerView;
        private TeamsAdapter _adapter;
        private SwipeRefreshLayout _swipeRefreshLayout;
        private RecyclerView.LayoutManager _layoutManager;
        private System.Timers.Timer _delayTimer;
        private ProgressBar _bgProgressBar;
        /// <summary>
        /// Keeps its default value until the first timer-driven download finishes, and is set only
        /// after such a download.
        /// </summary>
        private DateTime lastDataUpdate;

        public TeamSelectorFragment()
        {
        }

        /// <summary>
        /// A value set here is lost when the framework recreates the fragment through the empty
        /// constructor; OnSaveInstanceState and OnCreate carry it across instead.
        /// </summary>
        public TeamSelectorFragment(int seasonId)
        {
            _seasonId = seasonId;
        }

        public override string OnBecomeVisible()
        {
            // The timer exists only after OnViewCreated, so becoming visible earlier starts no
            // load. Each later return to the screen restarts it and reloads.
            if (_delayTimer != null)
            {
                _delayTimer.Start();
            }

            return "teams_selector";
        }

        public override void OnCreate(Bundle savedInstanceState)
		{
			base.OnCreate(savedInstanceState);

			// 0 means unset, so the saved value is used only when the constructor gave no id.
			if (savedInstanceState != null && _seasonId == 0)
            {
                _seasonId = savedInstanceState.GetInt(SEASON_ID_BUNDLE_KEY);
            }
		}

        public override void OnSaveInstanceState(Bundle outState)
        {
            base.OnSaveInstanceState(outState);

			// A 0 id is not saved, which matches the check in OnCreate.
			if (_seasonId != 0)
            {
                outState.PutInt(SEASON_ID_BUNDLE_KEY, _seasonId);
			}
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            return inflater.Inflate(Resource.Layout.TeamSelectorFragment, container, false);
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            // View is already set here and is the same view as the parameter, because OnCreateView
            // has returned it.
            var textTitle = View.FindViewById<TextView>(Resource.Id.textViewTitle);
            var textNote = View.FindViewById<TextView>(Resource.Id.textViewNote);
            _bgProgressBar = View.FindViewById<ProgressBar>(Resource.Id.bgProgressBar);
            _swipeRefreshLayout = View.FindViewById<SwipeRefreshLayout>(Resource.Id.swipeRefreshLayout);
            _recyclerView = View.FindViewById<RecyclerView>(Resource.Id.recyclerView);
            var doneBtn = View.FindViewById<Button>(Resource.Id.doneButton);

            textTitle.SetTypeface(Font.DinDisplayProMedium, TypefaceStyle.Normal);
            textTitle.Text = Localization.Get("select_team");

            textNote.SetTypeface(Font.RobotoRegular, TypefaceStyle.Normal);
            textNote.Text = Localization.Get("club_select_message");

            doneBtn.SetTypeface(Font.DinDisplayProMedium, TypefaceStyle.Normal);
            doneBtn.Text = Localization.Get("ready");
            doneBtn.Click += (sender, e) =>
            {
                var activity = base.Activity as MainActivity;
                if (activity != null)
                {
                    var feedFragment = new FeedFragment(-1, -1, -1, -1, -1);
                    // Clearing first leaves the pushed feed without this selector beneath it.
                    activity.ClearBackStack();
                    var tag = BaseActivity.GenerateFragmentTag(feedFragment, string.Empty);
                    activity.PushFragment(feedFragment, tag, true, false, true);
                }
            };

            // Stays hidden until DrawData installs the first adapter.
            _recyclerView.Visibility = ViewStates.Invisible;
            _layoutManager = new LinearLayoutManager(Activity);
            _recyclerView.SetLayoutManager(_layoutManager);

            // Created here but started only from OnBecomeVisible, so the first load begins 150 ms
            // after the screen becomes visible.
            _delayTimer = new System.Timers.Timer();
            _delayTimer.Interval = 150;
            _delayTimer.Elapsed += DelayTimerElapsed;

            // Reports the pull-to-refresh event, then downloads without reading local data first.
            _swipeRefreshLayout.Refresh += async (sender, e) => 
            {
                YandexMetrikaHelper.ReportEvent("ptr", string.Empty, YandexMetrikaScreenName);
                await LoadData(fromDb: false, fromApi: true);
            };
        }

        /// <summary>
        /// Elapsed runs on a thread-pool thread. The timer is stopped first because it would
        /// otherwise keep firing every 150 ms during the awaits below.
        /// </summary>
        async void DelayTimerElapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            if (_delayTimer != null)
            {
                _delayTimer.Stop();
            }

            await LoadData(fromDb: true);

            // lastDataUpdate is set only after the download completes, so it marks the last
            // finished download.
            if (DateUtility.ShouldUpdateDataFromApi(lastDataUpdate, this.dataUpdateFrequency))
            {
                await LoadData(fromDb: false, fromApi: true);
                lastDataUpdate = DateUtility.NSNow;
            }
        }

        /// <summary>
        /// With both flags set, local teams are drawn first and the downloaded list replaces them.
        /// A null result from either source skips that draw. The refresh indicator and loader are
        /// cleared whatever the result.
        /// </summary>
        async Task LoadData(bool fromDb, bool fromApi = false)
        {
            var teamRepository = await TeamRepository.Create(ApplicationOptions.Current, Device.Instance, C.Instance);

            if (fromDb)
            {
                Log.WriteLine("Get teams from DB.");
                var teams = await teamRepository.GetForSeasonAsync(_seasonId);
                if (teams != null)
                {
                    DrawData(teams);
                }
            }

            if (fromApi)
            {
                var teams = await teamRepository.DownloadForSeasonAsync(_seasonId);
                if (teams != null)
                {
                    Log.WriteLine("Update teams from API.");
                    DrawData(teams);
                }
            }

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
        }

        void DrawData(System.Collections.Generic.IList<Team> items)
        {
            if (Activity != null)
            {
                Activity.RunOnUiThread(() =>
                {
                    // Each draw creates a fresh adapter instead of updating the existing one, and
                    // the click handler is attached to every new adapter.
                    _adapter = new TeamsAdapter(items, isTeamSelector: true);
                    _adapter.ItemClick += OnItemClick;

                    if (_recyclerView != null)
                    {
                        _recyclerView.SwapAdapter(_adapter, false);
                        _recyclerView.Visibility = ViewStates.Visible;
                    }

                    HideLoader();
                });
            }
        }

        void OnItemClick(object sender, ClickParameters clickParameters)
        {
            var activity = base.Activity as MainActivity;
            if (activity != null && _adapter != null)
            {
                // Find returns null for a position past the end of the list.
                var item = _adapter.Find(clickParameters.Position);

                // Only selector-style rows toggle; DrawData creates every adapter here with
                // isTeamSelector true.
                if (item != null && item.CellStyle == TeamsCellStyle.TeamSelector)
                {
                    var team = (Team)item.Entity;
                    var favoriteTeams = Settings.FavoriteTeams;

                    if (favoriteTeams.Contains(team.Alias))
                    {
                        favoriteTeams.Remove(team.Alias);
                    }
                    else
                    {
                        favoriteTeams.Add(team.Alias);
                    }

                    Settings.FavoriteTeams = favoriteTeams;
                    // Rebinds just this row so its background and check icon show the new state.
                    _adapter.NotifyItemChanged(clickParameters.Position);
                    activity.RedrawMenu();
                }
            }
        }

        /// <summary>
        /// Can be called from any thread because it posts the change to the UI thread.
        /// </summary>
        void HideLoader()
        {
            if (Activity != null)
            {
                Activity.RunOnUiThread(() =>
                {
                    if (_bgProgressBar != null)
                    {
                        _bgProgressBar.Visibility = ViewStates.Gone;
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
