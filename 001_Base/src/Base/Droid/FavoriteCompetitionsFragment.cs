/*
 * Shows a list of top competitions that the user can open to pick favourite teams from. Becoming
 * visible starts a short one-shot timer. Its handler first draws competitions from the local
 * store, then downloads fresh ones and redraws when the last server download is older than the
 * update interval. Pull-to-refresh only downloads. Each draw replaces the adapter on the UI
 * thread, because repository calls resume off it. Tapping a competition pushes a team list for it,
 * and the ready menu item returns to the favourites screen with an emptied back stack.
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
using Plugin.Settings;
using GalneVel.Shared;
using RecyclerView = Android.Support.V7.Widget.RecyclerView;

namespace Base.Droid
{
	public class FavoriteCompetitionsFragment : BaseFragment
    {
        public override bool IsNavigationRootFragment => false;

        private RecyclerView _recyclerView;
		private FavoritesAdapter _adapter;
		private SwipeRefreshLayout _swipeRefreshLayout;
		private RecyclerView.LayoutManager _layoutManager;
        private Timer _delayTimer;
        private LoadingView _loadingView;
        /// <summary>
        /// Starts at the default DateTime and is set only after a timer-driven download, so
        /// pull-to-refresh never moves it.
        /// </summary>
        private DateTime lastDataUpdate;
        /// <summary>
        /// Ten minutes; DateUtility.ShouldUpdateDataFromApi compares it with lastDataUpdate to
        /// decide whether the timer path also downloads.
        /// </summary>
        readonly TimeSpan dataUpdateFrequency = TimeSpan.FromSeconds(600);

        public FavoriteCompetitionsFragment()
		{
		}

        public override string OnBecomeVisible()
		{
            // The timer is null until OnViewCreated, so becoming visible earlier starts nothing;
            // otherwise loading begins 150 ms later on a timer thread.
            _delayTimer?.Start();
			return "favorites-edit-competitions";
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
				Activity.Title = Localization.Get("add");
			}

			return inflater.Inflate(Resource.Layout.SmallToolbarRecyclerViewFragment, container, false);
		}

		public override void OnViewCreated(View view, Bundle savedInstanceState)
		{
			base.OnViewCreated(view, savedInstanceState);

			_loadingView = View.FindViewById<LoadingView>(Resource.Id.loadingView);
			_swipeRefreshLayout = View.FindViewById<SwipeRefreshLayout>(Resource.Id.swipeRefreshLayout);
			_recyclerView = View.FindViewById<Android.Support.V7.Widget.RecyclerView>(Resource.Id.recyclerView);
            _recyclerView.Visibility = Android.Views.ViewStates.Invisible;


			_layoutManager = new LinearLayoutManager(Activity);
			_recyclerView.SetLayoutManager(_layoutManager);

			// System.Timers.Timer raises Elapsed on a thread-pool thread, which is why every view
			// change below goes through RunOnUiThread.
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

			// Clearing first stops the ready item from being added again each time the menu is
			// prepared.
			menu.Clear();

			var ready = menu.Add(
				groupId: 1,
				itemId: 1,
				order: 1,
				titleRes: Resource.String.ready);

			ready.SetShowAsAction(ShowAsAction.Always | ShowAsAction.WithText);
			ready.SetEnabled(true);
		}

		public override bool OnOptionsItemSelected(IMenuItem item)
		{
			// Item id 1 is the ready item added in OnPrepareOptionsMenu.
			if (item.ItemId == 1)
			{
				var mainActivity = Activity as MainActivity;
				if (mainActivity != null)
				{
					var fragment = new FavoritesFragment();
					// The back stack is emptied before the favourites screen replaces this one.
					mainActivity.ClearBackStack();
					string fragmentTag = BaseActivity.GenerateFragmentTag(fragment);
					mainActivity.PushFragment(fragment, fragmentTag, replace: true, cleanStack: true, animated: true);
				}

				return true;
			}

			return base.OnOptionsItemSelected(item);
		}

        async void DelayTimerElapsed(object sender, ElapsedEventArgs e)
        {
            if (_delayTimer != null)
            {
                // Stopping on the first tick makes the timer fire once per OnBecomeVisible call.
                _delayTimer.Stop();
            }

            // The stored list is drawn first, so the screen fills before any network wait.
            await LoadData(fromDb: true, fromApi: false);

            if (DateUtility.ShouldUpdateDataFromApi(lastDataUpdate, dataUpdateFrequency))
            {
                await LoadData(fromDb: false, fromApi: true);
                lastDataUpdate = DateUtility.NSNow;
            }
        }

        private async Task LoadData(bool fromDb, bool fromApi)
		{
			// ConfigureAwait(false) lets the rest of this method continue off the UI thread, so
			// DrawData and the final block marshal back with RunOnUiThread.
			var competitionRepository = await CompetitionRepository.Create(ApplicationOptions.Current, Device.Instance, C.Instance).ConfigureAwait(false);

			if (fromDb)
			{
                var dbCompetitions = await competitionRepository.GetTopCompetitionsAsync().ConfigureAwait(false);

                // A non-null but empty stored list is still drawn, which makes the list visible
                // with no rows.
                if (dbCompetitions != null)
				{
	                Log.WriteLine("Get Competitions from db: {0}", dbCompetitions.Count);
                    DrawData(dbCompetitions);
				}
			}

            if (fromApi)
            {
                var apiCompetitions = await competitionRepository.DownloadTopCompetitionsAsync().ConfigureAwait(false);

                // An empty server reply draws nothing, so whatever the stored pass drew stays on
                // screen.
                if (apiCompetitions != null && apiCompetitions.Any())
                {
                    Log.WriteLine("Update Competitions from api: {0}", apiCompetitions.Count);
                    DrawData(apiCompetitions);
                }
            }
            
			// Runs whether or not anything was drawn, so the pull-to-refresh spinner and loader
			// are cleared after every load.
			if (Activity != null)
			{
				Activity.RunOnUiThread(() =>
				{
					if (_swipeRefreshLayout != null) _swipeRefreshLayout.Refreshing = false;
					if (_loadingView != null) _loadingView.HideLoader();
				});
			}
		}

		private void DrawData(List<Competition> competitions)
		{
			if (Activity != null)
			{
				Activity.RunOnUiThread(() =>
				{
					// A fresh adapter with no teams is built for each draw, so ItemClick must be
					// attached to each new one.
					_adapter = new FavoritesAdapter(competitions, new List<Team>(), FavoritesPageType.CompetitionsList, false);
					_adapter.ItemClick += OnItemClick;

					if (_recyclerView != null)
					{
						_recyclerView.SwapAdapter(_adapter, false);
						// The list starts invisible in OnViewCreated and becomes visible only once
						// some data has been drawn.
						_recyclerView.Visibility = Android.Views.ViewStates.Visible;
					}
				});
			}
		}

		private void OnItemClick(object sender, ClickParameters clickParameters)
		{
			var mainActivity = Activity as MainActivity; 
			if (mainActivity != null && _adapter != null)
			{
                // Find can return null for a position with no item, and only competition cells
                // react; other cell styles are ignored.
                var item = _adapter.Find(clickParameters.Position);
				if (item == null) { return; }

				if (item.CellStyle == FavoritesCellStyle.Competition)
				{
                    var competition = (Competition)item.Entity;
					var fragment = FavoriteTeamsFragment.NewInstance(competition.Id);
					// The competition id is part of the tag, so different competitions get
					// different tags.
					string fragmentTag = BaseActivity.GenerateFragmentTag(fragment, competition.Id.ToString());
					// cleanStack is false here, unlike the ready action, so this screen is not
					// cleared away when the team list opens.
					mainActivity.PushFragment(fragment, fragmentTag, replace: true, cleanStack: false, animated: true);
				}
			}
		}
        
        public override string SetYandexMetricaAlias()
        {
            return string.Empty;
        }
	}
}
