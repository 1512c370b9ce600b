/*
 * Lets the user pick favourite teams, and the competition itself, for the one competition id
 * passed in the arguments. When the view is created, the list is filled from the local database
 * first and then from the server, and swipe-to-refresh repeats the server load. Each load replaces
 * the adapter only when it gets at least one team. Tapping a team or competition row updates the
 * matching saved favourites and redraws that row and the activity's menu, and the Ready item
 * replaces the stack with the favourites screen.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Android.OS;
using Android.Support.V4.Widget;
using Android.Support.V7.Widget;
using Android.Views;
using GalneVel.Shared;

namespace Base.Droid
{
	/// <summary>
	/// Favourites editor for one competition: the competition and the teams of its active season,
	/// each tap toggling its alias in the saved favourites (as InitialFavoriteTeamsFragment does in
	/// the first-run flow). "Ready" returns to the favourites list.
	/// </summary>
	public class FavoriteTeamsFragment : BaseFragment
	{
		public override bool IsNavigationRootFragment => false;

		private const string COMPETITION_ID_BUNDLE_KEY = "CompetitionId";

		private int _competitionId;
		private RecyclerView _recyclerView;
		private FavoritesAdapter _adapter;
		private SwipeRefreshLayout _swipeRefreshLayout;
		private LoadingView _loadingView;

		public static FavoriteTeamsFragment NewInstance(int competitionId)
		{
			var fragment = new FavoriteTeamsFragment();
			var bundle = new Bundle();
			bundle.PutInt(COMPETITION_ID_BUNDLE_KEY, competitionId);
			fragment.Arguments = bundle;
			return fragment;
		}

		public override string OnBecomeVisible()
		{
			return "favorites-edit-teams";
		}

		public override void OnCreate(Bundle savedInstanceState)
		{
			base.OnCreate(savedInstanceState);
			HasOptionsMenu = true;
			// Arguments is read without a null check, so the fragment must be built through
			// NewInstance; a missing key gives 0.
			_competitionId = Arguments.GetInt(COMPETITION_ID_BUNDLE_KEY, 0);
		}

		public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			Activity.Title = Localization.Get("add");
			return inflater.Inflate(Resource.Layout.SmallToolbarRecyclerViewFragment, container, false);
		}

		public override async void OnViewCreated(View view, Bundle savedInstanceState)
		{
			base.OnViewCreated(view, savedInstanceState);

			_loadingView = view.FindViewById<LoadingView>(Resource.Id.loadingView);
			_swipeRefreshLayout = view.FindViewById<SwipeRefreshLayout>(Resource.Id.swipeRefreshLayout);
			_recyclerView = view.FindViewById<RecyclerView>(Resource.Id.recyclerView);
			_recyclerView.SetLayoutManager(new LinearLayoutManager(Activity));
			_swipeRefreshLayout.Refresh += async (object sender, EventArgs e) => await LoadData(fromApi: true);

			// The loads run one after the other: stored teams appear at once, then a non-empty
			// server answer replaces them.
			await LoadData(fromApi: false);
			await LoadData(fromApi: true);
		}

		public override void OnPrepareOptionsMenu(IMenu menu)
		{
			base.OnPrepareOptionsMenu(menu);

			// Clearing first drops items added elsewhere, so only Ready shows; its item id 1 is
			// what OnOptionsItemSelected matches.
			menu.Clear();
			var ready = menu.Add(1, 1, 1, Resource.String.ready);
			ready.SetShowAsAction(ShowAsAction.Always | ShowAsAction.WithText);
		}

		public override bool OnOptionsItemSelected(IMenuItem item)
		{
			if (item.ItemId == 1 && Activity is MainActivity mainActivity)
			{
				var fragment = new FavoritesFragment();
				mainActivity.PushFragment(fragment, BaseActivity.GenerateFragmentTag(fragment), replace: true, cleanStack: true, animated: true);
				return true;
			}

			return base.OnOptionsItemSelected(item);
		}

		/// <summary>
		/// The teams of the competition's active season, from the database or the server; a
		/// competition not stored yet is looked up among the top competitions on the server. An
		/// empty answer keeps the list on screen.
		/// </summary>
		private async Task LoadData(bool fromApi)
		{
			var competitionRepository = await CompetitionRepository.Create(ApplicationOptions.Current, Device.Instance, C.Instance);
			var teamRepository = await TeamRepository.Create(ApplicationOptions.Current, Device.Instance, C.Instance);
			// When the competition is not stored, it is looked up among the server's top
			// competitions; if it is not there either, no list is built.
			var competition = await competitionRepository.GetAsync(_competitionId) ?? (await competitionRepository.DownloadTopCompetitionsAsync()).FirstOrDefault(c => c.Id == _competitionId);
			if (competition != null)
			{
				var teams = fromApi
					? await teamRepository.DownloadForSeasonAsync(competition.ActiveSeasonId)
					: await teamRepository.GetForSeasonAsync(competition.ActiveSeasonId);
				if (teams != null && teams.Count > 0)
				{
					// A new adapter is built and swapped in on every successful load, so ItemClick
					// is wired again on each new one.
					_adapter = new FavoritesAdapter(new List<Competition> { competition }, teams, FavoritesPageType.TeamsList, false);
					_adapter.ItemClick += OnItemClick;
					_recyclerView.SwapAdapter(_adapter, false);
				}
			}

			// Runs whether or not data came back, so the refresh spinner and the loader stop in
			// every case.
			_swipeRefreshLayout.Refreshing = false;
			_loadingView?.HideLoader();
		}

		private void OnItemClick(object sender, ClickParameters clickParameters)
		{
			var item = _adapter.Find(clickParameters.Position);
			if (item?.Entity is Team team)
			{
				// The list returned by ToggleAlias is assigned back to Settings, so the saved
				// favourites are what changes.
				Settings.FavoriteTeams = InitialFavoriteTeamsFragment.ToggleAlias(Settings.FavoriteTeams, team.Alias);
			}
			else if (item?.Entity is Competition competition)
			{
				Settings.FavoriteCompetitions = InitialFavoriteTeamsFragment.ToggleAlias(Settings.FavoriteCompetitions, competition.Alias);
			}
			else
			{
				return;
			}

			// Only the tapped row rebinds; a row that is neither a team nor a competition returned
			// above without a redraw.
			_adapter.NotifyItemChanged(clickParameters.Position);
			(Activity as MainActivity)?.RedrawMenu();
		}

		public override string SetYandexMetricaAlias()
		{
			return string.Empty;
		}
	}
}
