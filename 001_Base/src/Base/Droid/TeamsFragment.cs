/*
 * Lists the teams of one season and lets the user either open a team or mark it as a favorite. The
 * season id comes from the arguments bundle built by NewInstance. Loading follows the same pattern
 * as the member list. A 150 ms one-shot timer, started when the fragment becomes visible, reads
 * teams from the local store and then downloads them when DateUtility.ShouldUpdateDataFromApi
 * approves; pull-to-refresh downloads directly. Each draw builds a new TeamsAdapter on the UI
 * thread and swaps it in, and taps come back through OnItemClick.
 */
using System;
using System.Linq;
using System.Timers;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Support.V4.Widget;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using GalneVel.Shared;
using DU = GalneVel.Shared.DateUtility;

namespace Base.Droid
{
	public class TeamsFragment : BaseFragment
	{
        private const string SEASON_ID_BUNDLE_KEY = "SeasonId";

		/// <summary>
		/// Stays 0 when the fragment was created without a season id argument.
		/// </summary>
		private int _seasonId;
		private RecyclerView _recyclerView;
        private TeamsAdapter _adapter;
		private SwipeRefreshLayout _swipeRefreshLayout;
		RecyclerView.LayoutManager _layoutManager;
		private TeamRepository _teamRepository;
		private Timer _delayTimer;
		private ProgressBar _bgProgressBar;

		public override bool IsNavigationRootFragment
		{
			get
			{
				return true;
			}
		}

		public TeamsFragment()
		{

		}

		public static TeamsFragment NewInstance(int seasonId)
		{
			var fragment = new TeamsFragment();
			Bundle args = new Bundle();
			args.PutInt(SEASON_ID_BUNDLE_KEY, seasonId);
			fragment.Arguments = args;
			return fragment;
		}

        public override string OnBecomeVisible()
		{
			// Null until OnViewCreated, so becoming visible before the view exists starts no load.
			if (_delayTimer != null)
			{
				_delayTimer.Start();
			}
            return "teams";
		}

		private readonly TimeSpan dataUpdateFrequency = TimeSpan.FromSeconds(600);
		/// <summary>
		/// Holds the default DateTime until the first API load started by the timer sets it;
		/// pull-to-refresh leaves it unchanged.
		/// </summary>
		private DateTime lastDataUpdate;

		public override void OnCreate(Bundle savedInstanceState)
		{
			base.OnCreate(savedInstanceState);
			if (Arguments != null && Arguments.ContainsKey(SEASON_ID_BUNDLE_KEY))
			{
				_seasonId = Arguments.GetInt(SEASON_ID_BUNDLE_KEY, 0);
			}
		}

        public override View OnCreateView(LayoutInflater inflater, Android.Views.ViewGroup container, Bundle savedInstanceState)
        {
            if (Activity != null)
            {
                Activity.SetTitle(Resource.String.teams);
            }

            return inflater.Inflate(Resource.Layout.SmallToolbarRecyclerViewFragment, container, false);
		}

		public override void OnViewCreated(View view, Bundle savedInstanceState)
		{
			base.OnViewCreated(view, savedInstanceState);

			_bgProgressBar = View.FindViewById<ProgressBar>(Resource.Id.bgProgressBar);

			_swipeRefreshLayout = View.FindViewById<SwipeRefreshLayout>(Resource.Id.swipeRefreshLayout);

			_recyclerView = View.FindViewById<RecyclerView>(Resource.Id.recyclerView);
			_recyclerView.Visibility = ViewStates.Invisible;
			_layoutManager = new LinearLayoutManager(Activity);
			_recyclerView.SetLayoutManager(_layoutManager);

			_delayTimer = new System.Timers.Timer();
			_delayTimer.Interval = 150;
			_delayTimer.Elapsed += DelayTimerElapsed;

			_swipeRefreshLayout.Refresh += async (sender, e) =>
			{
                YandexMetrikaHelper.ReportEvent("ptr", string.Empty, this.YandexMetrikaScreenName);
				await LoadData(fromDb: false, fromApi: true);
			};
		}

		private async void DelayTimerElapsed(object sender, ElapsedEventArgs e)
		{
			// Stopping first keeps the timer, whose AutoReset defaults to true, from firing again
			// every 150 ms while the load runs.
			if (_delayTimer != null)
			{
				_delayTimer.Stop();
			}

			await LoadData(fromDb: true, fromApi: false);

			if (DU.ShouldUpdateDataFromApi(lastDataUpdate, dataUpdateFrequency))
			{
				await LoadData(fromDb: false, fromApi: true);
				lastDataUpdate = DateUtility.NSNow;
			}
		}

		private async System.Threading.Tasks.Task LoadData(bool fromDb, bool fromApi)
		{
			_teamRepository = _teamRepository ?? await TeamRepository.Create(ApplicationOptions.Current, Device.Instance, C.Instance);

            System.Collections.Generic.IList<Team> items;

			if (fromDb)
			{
				Log.WriteLine("Get teams from DB.");
				items = await _teamRepository.GetForSeasonAsync(_seasonId);
				// Unlike the member list, an empty but non-null list is still drawn and replaces
				// the current rows.
				if (items != null)
				{
					DrawData(items);
				}
			}

			if (fromApi)
			{
				items = await _teamRepository.DownloadForSeasonAsync(_seasonId);
				if (items != null)
				{
                    Log.WriteLine("Update teams from API.");
                    DrawData(items);
				}
			}

			// Clears the refresh spinner and the loader even when neither source returned data.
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

        private void DrawData(System.Collections.Generic.IList<Team> items)
		{
			if (Activity != null)
			{
				Activity.RunOnUiThread(() =>
				{
					// The adapter is created inside the UI-thread callback, so _adapter is
					// replaced on the same thread that handles row taps in OnItemClick.
					_adapter = new TeamsAdapter(items, false);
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

		private void OnItemClick(object sender, ClickParameters clickParameters)
		{
			var mainActivity = Activity as MainActivity;
			if (mainActivity != null && _adapter != null)
			{
				var item = _adapter.Find(clickParameters.Position);
				if (item != null && item.CellStyle == TeamsCellStyle.Team)
				{
					var team = (Team)item.Entity;

					if (clickParameters.ItemId == 0)
					{
						// Тап в область звездочки 
						// - профит, тогда вместо перехода к команде меняем состояние фаворита
						var favoriteTeams = Settings.FavoriteTeams;
						// Favorites are keyed by team alias, while the like counter is updated by
						// team id without waiting for the request to finish.
						if (favoriteTeams.Contains(team.Alias))
						{
							favoriteTeams.Remove(team.Alias);
							this._teamRepository.IncrementLikesAsync(team.Id, false).Forget();
						}
						else
						{
							favoriteTeams.Add(team.Alias);
							this._teamRepository.IncrementLikesAsync(team.Id, true).Forget();
						}
						// The changed list is assigned back through the Settings.FavoriteTeams
						// setter instead of being left as an edited local.
						Settings.FavoriteTeams = favoriteTeams;
						// Rebinding only this row lets its star show the new favorite state.
						_adapter.NotifyItemChanged(clickParameters.Position);

						// Ререндерим меню, шоб звезда обновила свой внешний вид
						mainActivity.RedrawMenu();
					}
					else
					{
						// Тап в остальную облать ячейки - переходим на команду
						var fragment = TeamItemFragment.NewInstance(team.Id);
						// Passes the team id as text (7 becomes "7"), so the tag depends on which
						// team is opened.
						var tag = BaseActivity.GenerateFragmentTag(fragment, team.Id.ToString());
						mainActivity.PushFragment(fragment, tag, false, false, true);
					}
				}
			}
		}

		private void HideLoader()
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
			// Returns an empty alias for this screen, while OnBecomeVisible reports "teams".
			return string.Empty;
		}
	}
}
