/*
 * Shows team members as a list with sections and opens a member's page on tap. Each time the
 * fragment becomes visible, a 150 ms timer fires once and loads the stored members. It then
 * downloads fresh ones if DateUtility.ShouldUpdateDataFromApi approves, given the last update time
 * and a 600-second frequency. Pull-to-refresh downloads directly. Loads run off the UI thread, so
 * view changes are posted through RunOnUiThread, and each draw replaces the adapter with a new
 * TeamAdapter.
 */
using System;
using System.Linq;
using System.Timers;
using Android.OS;
using Android.Support.V4.Widget;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using GalneVel.Shared;
using DU = GalneVel.Shared.DateUtility;

namespace Base.Droid
{
    public class TeamMembersFragment : BaseFragment
	{

		private RecyclerView _recyclerView;
		private TeamAdapter _adapter;
		private SwipeRefreshLayout _swipeRefreshLayout;
		RecyclerView.LayoutManager _layoutManager;
		private TeamMemberRepository _repository;
		private Timer _delayTimer;
		private ProgressBar _bgProgressBar;

		public override bool IsNavigationRootFragment
		{
			get
			{
				return true;
			}
		}

		public TeamMembersFragment()
		{

		}

		public override string OnBecomeVisible()
		{
			// The timer exists only after OnViewCreated, so becoming visible before then starts no
			// load.
			if (_delayTimer != null)
			{
				_delayTimer.Start();
			}
			return "team";
		}

		private readonly TimeSpan dataUpdateFrequency = TimeSpan.FromSeconds(600);
		/// <summary>
		/// Starts at the default DateTime and is set only after an API load started by the timer;
		/// pull-to-refresh does not update it.
		/// </summary>
		private DateTime lastDataUpdate;


		public override View OnCreateView(LayoutInflater inflater, Android.Views.ViewGroup container, Bundle savedInstanceState)
		{
            if (Activity != null)
            {
                Activity.SetTitle(Resource.String.team);
            }

            return inflater.Inflate(Resource.Layout.SmallToolbarRecyclerViewFragment, container, false);
		}

		public override void OnViewCreated(View view, Bundle savedInstanceState)
		{
			base.OnViewCreated(view, savedInstanceState);

			_bgProgressBar = View.FindViewById<ProgressBar>(Resource.Id.bgProgressBar);

			_swipeRefreshLayout = View.FindViewById<SwipeRefreshLayout>(Resource.Id.swipeRefreshLayout);

			_recyclerView = View.FindViewById<RecyclerView>(Resource.Id.recyclerView);
			// Stays invisible until DrawData has a list to show.
			_recyclerView.Visibility = ViewStates.Invisible;
			_layoutManager = new LinearLayoutManager(Activity);
			_recyclerView.SetLayoutManager(_layoutManager);

			_delayTimer = new System.Timers.Timer();
			// DelayTimerElapsed stops the timer first, because AutoReset defaults to true and the
			// timer would otherwise fire every 150 ms. Elapsed runs on a thread-pool thread.
			_delayTimer.Interval = 150;
			_delayTimer.Elapsed += DelayTimerElapsed;

			_swipeRefreshLayout.Refresh += async (sender, e) =>
			{
                YandexMetrikaHelper.ReportEvent("ptr", string.Empty, YandexMetrikaScreenName);
                await LoadData(fromDb: false, fromApi: true);
			};
		}

		private async void DelayTimerElapsed(object sender, ElapsedEventArgs e)
		{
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
            // The repository is created on the first load and reused after that.
            _repository = _repository ?? await TeamMemberRepository.Create(ApplicationOptions.Current, Device.Instance, C.Instance);

            if (fromDb)
			{
				var items = await _repository.GetAllAsync();
				// An empty or null result leaves the current list on screen.
				if (items != null && items.Any())
				{
					DrawData(items);
				}
			}

			if (fromApi)
			{
				// Update data
				var items = await _repository.DownloadAllAsync("");
				if (items != null && items.Any())
				{
					DrawData(items);
				}
			}

			// Runs whether or not any data was drawn, so an empty result still clears the refresh
			// spinner and the loader.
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

		private void DrawData(System.Collections.Generic.IList<TeamMember> items)
		{
			// The new adapter is built on the calling thread; only subscribing to it and swapping
			// it into the RecyclerView happen on the UI thread.
			_adapter = new TeamAdapter(items);

			if (Activity != null)
			{
				Activity.RunOnUiThread(() =>
				{
					_adapter.ItemClick += OnItemClick;

					if (_recyclerView != null)
					{
						_recyclerView?.SwapAdapter(_adapter, false);
						_recyclerView.Visibility = ViewStates.Visible;
					}

				});
			}
		}

		private void OnItemClick(object sender, ClickParameters clickParameters)
		{
			var mainActivity = Activity as MainActivity;
			if (mainActivity != null && _adapter != null)
			{
				var item = _adapter.Find(clickParameters.Position);
				// Header rows also report taps, but only Player rows open a member page.
				if (item != null && item.CellStyle == TeamCellStyle.Player)
				{
					var teamMember = (TeamMember)item.Entity;

					var fragment = TeamMemberFragment.NewInstance(teamMember.Id);
					var tag = BaseActivity.GenerateFragmentTag(fragment, teamMember.Id.ToString());

					mainActivity.PushFragment(fragment, tag, false, false, true);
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
			return "team";
		}
	}
}
