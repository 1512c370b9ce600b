/*
 * Shows the user's saved favourite competitions and teams, looked up by the aliases kept in
 * Settings. Becoming visible starts a 150 ms one-shot timer. Its handler draws from the local
 * store, then, when the update interval has passed, downloads the top competitions and teams,
 * re-reads the favourites and redraws. Pull-to-refresh runs only the download pass. Repository
 * calls resume off the UI thread, so drawing and hiding the progress bar are posted back with
 * RunOnUiThread. The edit menu item opens the competition picker in place of this screen.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Timers;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using GalneVel.Shared;
using RecyclerView = Android.Support.V7.Widget.RecyclerView;

namespace Base.Droid
{
	public class FavoritesFragment : BaseFragment
	{
        /// <summary>
        /// True here, whereas the competition picker this screen opens returns false.
        /// </summary>
        public override bool IsNavigationRootFragment => true;

		private RecyclerView _recyclerView;
		private FavoritesAdapter _adapter;
		private Android.Support.V4.Widget.SwipeRefreshLayout _swipeRefreshLayout;
		private Android.Support.V7.Widget.RecyclerView.LayoutManager _layoutManager;
        private Timer _delayTimer;
        private ProgressBar _bgProgressBar;
        /// <summary>
        /// Keeps its default value until the first timer-driven download completes; pull-to-refresh
        /// does not update it.
        /// </summary>
        private DateTime lastDataUpdate;
        readonly TimeSpan dataUpdateFrequency = TimeSpan.FromSeconds(600);

        public FavoritesFragment()
		{
		}

        public override string OnBecomeVisible()
		{
            // OnBecomeVisible can run before OnViewCreated, in which case the null timer means no
            // load starts.
            _delayTimer?.Start();
			return "favorites";
		}

		public override void OnCreate(Bundle savedInstanceState)
		{
			base.OnCreate(savedInstanceState);
			HasOptionsMenu = true;
		}

		public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			if (Activity != null)
			{
				Activity.Title = Localization.Get("favorites");
			}

			return inflater.Inflate(Resource.Layout.SmallToolbarRecyclerViewFragment, container, false);
		}

		public override void OnViewCreated(View view, Bundle savedInstanceState)
		{
			base.OnViewCreated(view, savedInstanceState);

			_bgProgressBar = View.FindViewById<ProgressBar>(Resource.Id.bgProgressBar);
			_swipeRefreshLayout = View.FindViewById<Android.Support.V4.Widget.SwipeRefreshLayout>(Resource.Id.swipeRefreshLayout);
			_recyclerView = View.FindViewById<Android.Support.V7.Widget.RecyclerView>(Resource.Id.recyclerView);
            _recyclerView.Visibility = Android.Views.ViewStates.Invisible;


			_layoutManager = new Android.Support.V7.Widget.LinearLayoutManager(Activity);
			_recyclerView.SetLayoutManager(_layoutManager);

			_delayTimer = new Timer();
			_delayTimer.Interval = 150;
			_delayTimer.Elapsed += DelayTimerElapsed;

            _swipeRefreshLayout.Refresh += async (object sender, EventArgs e) =>
            {
                YandexMetrikaHelper.ReportEvent("ptr", string.Empty, YandexMetrikaScreenName);
                await LoadData(fromDb: false, fromApi: true);
            };
		}

		public override void OnPrepareOptionsMenu(IMenu menu)
		{
			base.OnPrepareOptionsMenu(menu);

			// Cleared first so that preparing the menu again still yields a single edit item.
			menu.Clear();

			var edit = menu.Add(
				groupId: 1,
				itemId: 1,
				order: 1,
				titleRes: Resource.String.edit);

			edit.SetShowAsAction(ShowAsAction.Always | ShowAsAction.WithText);
			edit.SetEnabled(true);
		}

		public override bool OnOptionsItemSelected(IMenuItem item)
		{
			if (item.ItemId == 1)
			{
				var mainActivity = Activity as MainActivity; 
				if (mainActivity != null)
				{
					var fragment = new FavoriteCompetitionsFragment();
					string fragmentTag = BaseActivity.GenerateFragmentTag(fragment);
					// Unlike the other pushes in these screens, this one is not animated, and
					// cleanStack is set.
					mainActivity.PushFragment(fragment, fragmentTag, replace: true, cleanStack: true, animated: false);
				}

				return true;
			}

			return base.OnOptionsItemSelected(item);
        }

        async void DelayTimerElapsed(object sender, ElapsedEventArgs e)
        {
            if (_delayTimer != null)
            {
                // Stopping here makes each OnBecomeVisible call produce a single tick.
                _delayTimer.Stop();
            }

            await LoadData(fromDb: true, fromApi: false);

            // The stored pass runs on every tick, but the server pass runs only when DateUtility
            // judges lastDataUpdate older than the 600 second frequency.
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
            
			// The alias lists are read once, before both passes, so favourites changed during a
			// load show up on the next load.
			var favoriteTeamAliases = Settings.FavoriteTeams;
			var favoriteCompetitionAliases = Settings.FavoriteCompetitions;

			if (fromDb)
			{
				var teams = await teamRepository.GetListByAliasesAsync(favoriteTeamAliases).ConfigureAwait(false);
				var competitions = await competitionRepository.GetListByAliasesAsync(favoriteCompetitionAliases).ConfigureAwait(false);

				// The stored pass draws only when both lists have at least one item; with no
				// favourite teams, for example, it draws nothing and leaves the screen to the
				// server pass.
				if (teams != null && teams.Any() && competitions != null && competitions.Any())
                {
                    Log.WriteLine("Get competitions from db: {0}", competitions.Count);
                    Log.WriteLine("Get teams from db: {0}", teams.Count);
					DrawData(competitions, teams);
				}
			}

			// The second pass first brings the top competitions and teams from the server into the
			// local store, then reads the same lookups and also draws empty lists. After it, the
			// screen always reflects the saved favourites, even when there are none.
			if (fromApi)
			{
				await competitionRepository.DownloadTopCompetitionsAsync().ConfigureAwait(false);
				await teamRepository.DownloadTopTeamsAsync().ConfigureAwait(false);
				var teams = await teamRepository.GetListByAliasesAsync(favoriteTeamAliases).ConfigureAwait(false);
				var competitions = await competitionRepository.GetListByAliasesAsync(favoriteCompetitionAliases).ConfigureAwait(false);

                if (teams != null && competitions != null)
				{
                    Log.WriteLine("Get competitions from db: {0}", competitions.Count);
                    Log.WriteLine("Get teams from db: {0}", teams.Count);
                    DrawData(competitions, teams);
				}
			}


			// Clears the spinner and progress bar even when neither pass drew anything.
			if (Activity != null)
			{
				Activity.RunOnUiThread(() =>
				{
                    if (_swipeRefreshLayout != null) _swipeRefreshLayout.Refreshing = false;
					HideLoader();
				});
			}
		}

		private void DrawData(List<Competition> competitions, List<Team> teams)
		{
			if (Activity != null)
			{
				Activity.RunOnUiThread(() =>
				{
					// Unlike the competition picker, no ItemClick handler is attached, so rows
					// here do not navigate.
					_adapter = new FavoritesAdapter(competitions, teams, FavoritesPageType.Tabs, false);

					if (_recyclerView != null)
					{
						_recyclerView.SwapAdapter(_adapter, false);
						_recyclerView.Visibility = Android.Views.ViewStates.Visible;
					}

					// HideLoader posts again to the UI thread, so the progress bar goes away just
					// after the new adapter is set.
					HideLoader();
				});
			}
		}

        /// <summary>
        /// Callable from any thread, since it posts its change to the UI thread; it does nothing
        /// once the fragment has no Activity.
        /// </summary>
        void HideLoader()
        {            
            if (Activity != null)
            {
                Activity.RunOnUiThread(() =>
                {
                    if (_bgProgressBar != null) { _bgProgressBar.Visibility = ViewStates.Gone; }
                });
            }
        }
        
        public override string SetYandexMetricaAlias()
        {
            return string.Empty;
        }
	}
}
