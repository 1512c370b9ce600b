/*
 * Lets the user mark teams, and in some cases a competition, as favourites during initial setup,
 * for one season. NewInstance packs the competition and season ids into the fragment arguments.
 * OnCreate reads them back and creates a one-shot 150 ms load timer, which becoming visible
 * starts. The timer's handler attaches the done button handler and loads teams for the season,
 * stored ones first and server ones when the update interval has passed. In Complex apps the
 * season comes from the competition instead of the argument. Tapping a row toggles its alias in
 * Settings, and in Competition apps the done button leads on to the feed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Timers;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Support.V4.Widget;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using Newtonsoft.Json;
using Plugin.Settings;
using GalneVel.Shared;
using Color = Android.Graphics.Color;
using RecyclerView = Android.Support.V7.Widget.RecyclerView;

namespace Base.Droid
{
	public class InitialFavoriteTeamsFragment : BaseFragment
	{
        public override bool IsNavigationRootFragment => false;

        /// <summary>
        /// Bundle keys shared by NewInstance and OnCreate; keeping the ids in the arguments bundle
        /// lets them survive the fragment being recreated by the system.
        /// </summary>
        private const string COMPETITION_ID_BUNDLE_KEY = "CompetitionId";
		private const string SEASON_ID_BUNDLE_KEY = "SeasonId";

        /// <summary>
        /// 0 when no arguments were given, matching the default read in OnCreate.
        /// </summary>
        private int _competitionId;
        private int _seasonId;

		private RecyclerView _recyclerView;
		private FavoritesAdapter _adapter;
		private SwipeRefreshLayout _swipeRefreshLayout;
		private RecyclerView.LayoutManager _layoutManager;
        private ProgressBar _bgProgressBar;
		private Button _btnDone;
		private TextView _topLabel;
        private Timer _delayTimer;
        private DateTime lastDataUpdate;
        readonly TimeSpan dataUpdateFrequency = TimeSpan.FromSeconds(600);

        public InitialFavoriteTeamsFragment()
		{
		}

        /// <summary>
        /// seasonId defaults to 0; in Complex apps LoadData replaces it with the competition's
        /// active season, so callers there may omit it.
        /// </summary>
        public static InitialFavoriteTeamsFragment NewInstance(int competitionId, int seasonId = 0)
		{
			var fragment = new InitialFavoriteTeamsFragment();

			var bundle = new Bundle();
            bundle.PutInt(COMPETITION_ID_BUNDLE_KEY, competitionId);
			bundle.PutInt(SEASON_ID_BUNDLE_KEY, seasonId);
			fragment.Arguments = bundle;

			return fragment;
		}

        public override string OnBecomeVisible()
		{
            _delayTimer?.Start();
			return "favorites-edit-teams";
		}

		/// <summary>
		/// Pairs with BindHandlers in DelayTimerElapsed, detaching the done button handler whenever
		/// the screen pauses.
		/// </summary>
		public override void OnPause()
		{
			base.OnPause();
            UnbindHandlers();
		}

		public override void OnCreate(Bundle savedInstanceState)
		{
			base.OnCreate(savedInstanceState);

			if (Arguments != null)
			{
                _competitionId = Arguments.GetInt(COMPETITION_ID_BUNDLE_KEY, 0);
                _seasonId = Arguments.GetInt(SEASON_ID_BUNDLE_KEY, 0);
			}

            // Created here rather than in OnViewCreated, so OnBecomeVisible can start it any time
            // after OnCreate, even before the view exists.
            _delayTimer = new Timer();
            _delayTimer.Interval = 150;
            _delayTimer.Elapsed += DelayTimerElapsed;
		}

		public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			if (Activity != null)
			{
                Activity.Title = Localization.Get("initial_favorites_title");
			}

			return inflater.Inflate(Resource.Layout.InitialFavoritesListFragment, container, false);
		}

		public override void OnViewCreated(View view, Bundle savedInstanceState)
		{
			base.OnViewCreated(view, savedInstanceState);

			_bgProgressBar = View.FindViewById<ProgressBar>(Resource.Id.bgProgressBar);
			_swipeRefreshLayout = View.FindViewById<SwipeRefreshLayout>(Resource.Id.swipeRefreshLayout);
			_recyclerView = View.FindViewById<Android.Support.V7.Widget.RecyclerView>(Resource.Id.recyclerView);
			_btnDone = View.FindViewById<Button>(Resource.Id.doneButton);
			_topLabel = View.FindViewById<TextView>(Resource.Id.textViewTopLabel);

			// Only Competition apps show the done button and prompt label; other app types hide
			// both, and BindHandlers and UnbindHandlers skip the button to match.
			if (ApplicationOptions.Current.AppType == AppTypes.Competition)
			{
				_btnDone.Visibility = Android.Views.ViewStates.Visible;
				_btnDone.SetTypeface(Font.DinDisplayProMedium, Android.Graphics.TypefaceStyle.Normal);
				_btnDone.Text = Localization.Get("ready");

				_topLabel.Visibility = Android.Views.ViewStates.Visible;
				_topLabel.SetTypeface(Font.RobotoMedium, Android.Graphics.TypefaceStyle.Normal);
                _topLabel.Text = Localization.Get("club_select_message");
			}
			else
			{
				_btnDone.Visibility = Android.Views.ViewStates.Gone;
				_topLabel.Visibility = Android.Views.ViewStates.Gone;
			}

            _recyclerView.Visibility = Android.Views.ViewStates.Invisible;


			_layoutManager = new LinearLayoutManager(Activity);
			_recyclerView.SetLayoutManager(_layoutManager);
			// Transparent so the layout's own background shows through the list.
			_recyclerView.SetBackgroundColor(Color.Transparent);

            _swipeRefreshLayout.Refresh += async (object sender, EventArgs e) =>
            {
                YandexMetrikaHelper.ReportEvent("ptr", string.Empty, YandexMetrikaScreenName);
				// Pull-to-refresh skips the stored pass and does not update lastDataUpdate.
				await LoadData(fromDb: false, fromApi: true);
			};
            
        }

        async void DelayTimerElapsed(object sender, ElapsedEventArgs e)
        {
            if (_delayTimer != null)
            {
                _delayTimer.Stop();
            }

            // Binding on each tick balances the unbinding done in OnPause.
            BindHandlers();
            await LoadData(fromDb: true, fromApi: false);

            // The server pass runs only when DateUtility judges lastDataUpdate older than 600
            // seconds; the field starts at the default DateTime.
            if (DateUtility.ShouldUpdateDataFromApi(lastDataUpdate, dataUpdateFrequency))
            {
				await LoadData(fromDb: false, fromApi: true);
                lastDataUpdate = DateUtility.NSNow;
            }
        }

		private async Task LoadData(bool fromDb, bool fromApi)
		{
			var competitionRepository = await CompetitionRepository.Create(ApplicationOptions.Current, Device.Instance, C.Instance).ConfigureAwait(false);
			var teamRepository = await TeamRepository.Create(ApplicationOptions.Current, Device.Instance, C.Instance).ConfigureAwait(false);
            var teams = new List<Team>();
            Competition competition = null;
            // A local copy, so the Complex branch can swap in the competition's season without
            // changing the argument value used by later loads.
            var seasonId = _seasonId;

            if (ApplicationOptions.Current.AppType == AppTypes.Complex)
			{
                // The ?? operator means the top competitions are downloaded only when the store
                // has no competition with this id.
                competition = await competitionRepository.GetAsync(_competitionId).ConfigureAwait(false)
                    ?? (await competitionRepository.DownloadTopCompetitionsAsync().ConfigureAwait(false)).FirstOrDefault(c => c.Id == _competitionId);
                // In Complex apps the season comes from the competition, looked up among the top
                // competitions on the server when it is not stored yet. Without it nothing is
                // loaded, but the refresh indicator and loader are still cleared below.
                if (competition == null) { fromDb = fromApi = false; }
                else { seasonId = competition.ActiveSeasonId; }
			}

            if (fromDb)
			{
                // Stored teams go into the same variable that the server pass later overwrites.
                teams = await teamRepository.GetForSeasonAsync(seasonId).ConfigureAwait(false);

                // An empty stored result draws nothing, leaving the list invisible until the
                // server pass draws.
                if (teams != null && teams.Any())
				{
                    Log.WriteLine("Get teams from db: {0}", teams.Count);
                    DrawData(competition, teams);
				}
			}

            if (fromApi)
            {
                teams = await teamRepository.DownloadForSeasonAsync(seasonId).ConfigureAwait(false);

                // An empty server result draws nothing, so the stored drawing stays in place.
                if (teams != null && teams.Any())
                {
                    Log.WriteLine("Update teams from api: {0}", teams.Count);
                    DrawData(competition, teams);
                }
            }


			// Always reached, even if nothing was drawn, so pull-to-refresh and the loader never
			// stay stuck.
			if (Activity != null)
			{
				Activity.RunOnUiThread(() =>
				{
					if (_swipeRefreshLayout != null) _swipeRefreshLayout.Refreshing = false;
					HideLoader();
				});
			}
		}

		private void DrawData(Competition competition, List<Team> teams)
		{
			if (Activity != null)
			{
				Activity.RunOnUiThread(() =>
				{
                    var competitions = new List<Competition>();
                    // A null competition, as in non-Complex apps, gives an empty list, so the
                    // adapter gets teams only.
                    if (competition != null) { competitions.Add(competition); }

					_adapter = new FavoritesAdapter(competitions, teams, FavoritesPageType.TeamsList, true);
					// A new adapter is built for each draw, so the click handler is attached to
					// each one.
					_adapter.ItemClick += OnItemClick;

					if (_recyclerView != null)
					{
						_recyclerView.SwapAdapter(_adapter, false);
						_recyclerView.Visibility = Android.Views.ViewStates.Visible;
					}

					HideLoader();
				});
			}
		}

		private void OnItemClick(object sender, ClickParameters clickParameters)
		{
            var mainActivity = Activity as MainActivity;
			if (mainActivity != null && _adapter != null)
			{
                // Find may return null, and rows of other cell styles fall through both checks and
                // do nothing.
                var item = _adapter.Find(clickParameters.Position);
                if (item == null) { return; }

                if (item.CellStyle == FavoritesCellStyle.TeamInitial)
				{
                    var team = (Team)item.Entity;

					// ToggleAlias edits the list it is given and returns it; assigning it back
					// through the Settings property is what stores the change.
					Settings.FavoriteTeams = ToggleAlias(Settings.FavoriteTeams, team.Alias);

                    // Only the tapped row is redrawn, so it can show its new state without the
                    // list being rebuilt.
                    _adapter.NotifyItemChanged(clickParameters.Position);
                    mainActivity.RedrawMenu();

				}

				if (item.CellStyle == FavoritesCellStyle.CompetitionInitial)
				{
                    var competition = (Competition)item.Entity;

					Settings.FavoriteCompetitions = ToggleAlias(Settings.FavoriteCompetitions, competition.Alias);

                    _adapter.NotifyItemChanged(clickParameters.Position);
					mainActivity.RedrawMenu();
				}
			}
		}

		/// <summary>
		/// Adds the alias when the list lacks it and removes it when the list has it.
		/// </summary>
		internal static List<string> ToggleAlias(List<string> aliases, string alias)
		{
			// Example: with ["a", "b"], toggling "b" gives ["a"] and toggling "c" gives ["a", "b",
			// "c"]. Remove takes out only the first match, so a list that holds an alias twice
			// keeps one copy. aliases must not be null.
			if (aliases.Contains(alias)) { aliases.Remove(alias); }
			else { aliases.Add(alias); }
			return aliases;
		}

		private void HideLoader()
		{
			if (Activity != null)
			{
				Activity.RunOnUiThread(() =>
				{
                    if (_bgProgressBar != null) { _bgProgressBar.Visibility = ViewStates.Gone; }
				});
			}
		}

		private void BindHandlers()
		{
			// Uses the same app type check as the visibility setup in OnViewCreated, so the
			// handler is attached only where the button is shown.
			if (ApplicationOptions.Current.AppType == AppTypes.Competition)
			{
				_btnDone.Click += BtnDone_Click;
			}
		}

		private void UnbindHandlers()
		{
			if (ApplicationOptions.Current.AppType == AppTypes.Competition)
			{
				_btnDone.Click -= BtnDone_Click;
			}
		}

		private void BtnDone_Click(object sender, EventArgs e)
		{
			var mainActivity = Activity as MainActivity;
			if (mainActivity != null)
			{
                // The back stack is emptied and the feed replaces this screen.
                var feedFragment = new FeedFragment(-1, -1, -1, -1, -1);
				mainActivity.ClearBackStack();
				string fragmentTag = BaseActivity.GenerateFragmentTag(feedFragment);
				mainActivity.PushFragment(feedFragment, fragmentTag, replace: true, cleanStack: true, animated: true);
			}
		}
        
        public override string SetYandexMetricaAlias()
        {
            return string.Empty;
        }
	}
}
