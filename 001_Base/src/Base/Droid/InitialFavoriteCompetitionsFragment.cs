/*
 * Shows top competitions and teams in the initial style and lets the user pick favourite teams
 * before opening the feed. Each time the screen becomes visible a short timer is started. When it
 * fires it stops itself, draws competitions from the local store, and then reloads from the server
 * if ten minutes have passed since the last server load. Pull to refresh goes straight to the
 * server. Every draw builds a new FavoritesAdapter on the UI thread. Tapping a team toggles its
 * alias in Settings.FavoriteTeams, tapping a competition opens the team picker for it, and the
 * done button clears the back stack and shows the feed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using Java.Lang;
using GalneVel.Shared;

namespace Base.Droid
{
    public class InitialFavoriteCompetitionsFragment : BaseFragment
    {
        /// <summary>
        /// Assigned in OnViewCreated. Code that may run after the view is gone checks it for null.
        /// </summary>
        RecyclerView _recyclerView;

        private FavoritesAdapter _adapter;

        private Android.Support.V4.Widget.SwipeRefreshLayout _swipeRefreshLayout;

        private RecyclerView.LayoutManager _layoutManager;
				private ProgressBar _bgProgressBar;
        // Top teams last downloaded: the local store keeps no list of them, so a redraw from it
        // (the screen shown again after Back) uses these.
        private List<Team> teams = new List<Team>();
        
        public override bool IsNavigationRootFragment
        {
            get{ return false; }
        }

        /// <summary>
        /// Created in OnViewCreated, so OnBecomeVisible called before that starts nothing.
        /// </summary>
        private System.Timers.Timer _delayTimer;
        /// <summary>
        /// Begins as the default DateTime and is set only after a server load attempt has finished.
        /// </summary>
        private DateTime lastDataUpdate;
        private readonly TimeSpan dataUpdateFrequency = TimeSpan.FromSeconds(600); // 10 min

        public InitialFavoriteCompetitionsFragment() : base()
        {}

        /// <summary>
        /// Restarts the delay timer each time the screen is shown. The handler stops the timer on
        /// its first tick, so every showing leads to one load about 150 ms later.
        /// </summary>
        public override string OnBecomeVisible()
        {
						if (_delayTimer != null) {
							_delayTimer.Start ();
						}

            return "favorites-edit-competitions";
        }

        public override View OnCreateView (LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            if (Activity != null) {
                Activity.Title = Localization.Get("initial_favorites_title");
            }

            return inflater.Inflate (Resource.Layout.InitialFavoritesListFragment, container, false);
        }

        public override void OnViewCreated (View view, Bundle savedInstanceState)
        {
            base.OnViewCreated (view, savedInstanceState);

						_bgProgressBar = View.FindViewById<ProgressBar> (Resource.Id.bgProgressBar);
            _swipeRefreshLayout = View.FindViewById<Android.Support.V4.Widget.SwipeRefreshLayout> (Resource.Id.swipeRefreshLayout);
            _recyclerView = View.FindViewById<RecyclerView> (Resource.Id.recyclerView);

            Button doneButton = View.FindViewById<Button>(Resource.Id.doneButton);
            doneButton.SetTypeface (Font.DinDisplayProMedium, Android.Graphics.TypefaceStyle.Normal);
            doneButton.Text = Localization.Get("ready");
            // Acts only when hosted by MainActivity. The back stack is cleared before the feed is
            // pushed, so Back does not return to this picker.
            doneButton.Click += (sender, e) => {
                if (Activity is MainActivity) {
                    var activityAsMain = (MainActivity)Activity;

                    var feedFragment = new FeedFragment (-1, -1, -1, -1, -1);
                    activityAsMain.ClearBackStack ();
                    var tag = BaseActivity.GenerateFragmentTag (feedFragment, "");

                    activityAsMain.PushFragment (feedFragment, tag, true, false, true);
                }
            };

            // Kept invisible until DrawData swaps in the first adapter.
            _recyclerView.Visibility = ViewStates.Invisible;

						_layoutManager = new LinearLayoutManager (Activity);
            _recyclerView.SetLayoutManager (_layoutManager);

            // System.Timers.Timer raises Elapsed on a thread-pool thread. That is why every view
            // change below is posted with RunOnUiThread.
            _delayTimer = new System.Timers.Timer ();
            _delayTimer.Interval = 150;
            _delayTimer.Elapsed += DelayTimerElapsed;

            // Pull to refresh loads only from the server and does not touch lastDataUpdate.
            _swipeRefreshLayout.Refresh += async (object sender, System.EventArgs e) => {
                YandexMetrikaHelper.ReportEvent("ptr", string.Empty, YandexMetrikaScreenName);

                await LoadData(false, true);
            };
        }


        /// <summary>
        /// Stops the timer first, because AutoReset is on by default and the tick would otherwise
        /// repeat every 150 ms. The local draw gives a quick first screen, and the server load then
        /// replaces it when it is due.
        /// </summary>
        async void DelayTimerElapsed (object sender, System.Timers.ElapsedEventArgs e)
        {
						if (_delayTimer != null) {
							_delayTimer.Stop ();
						}

            await LoadData (fromDb: true, fromApi: false);

						if (DateUtility.ShouldUpdateDataFromApi (lastDataUpdate, dataUpdateFrequency)) {
							await LoadData (fromDb: false, fromApi: true);
							// Set after the server load whether or not it returned data, so an
							// empty answer is not retried until the next ten-minute window.
							lastDataUpdate = DateUtility.NSNow;
						}
        }

        /// <summary>
        /// Loads and draws top competitions and teams. Data from the server is drawn only when both
        /// lists are non-empty. The local store is read only when no competitions came from the
        /// server, and it supplies competitions only; that draw shows the teams last downloaded.
        /// The spinner is hidden in every case.
        /// </summary>
        private async Task LoadData(bool fromDb, bool fromApi)
        {
            // New repository instances are created on each call.
            var competitionRepository = await CompetitionRepository.Create(ApplicationOptions.Current, Device.Instance, C.Instance);
            var teamRepository = await TeamRepository.Create(ApplicationOptions.Current, Device.Instance, C.Instance);

            List<Competition> competitions = new List<Competition>();

            if (fromApi) {
                competitions = await competitionRepository.DownloadTopCompetitionsAsync ();
                // Writes the field, so a later local-store draw reuses these teams. A null result
                // leaves the field null, and the adapter then shows no teams.
                teams = await teamRepository.DownloadTopTeamsAsync();

                                if (competitions != null && competitions.Any() && teams != null && teams.Any())
                {
                    Log.WriteLine("Update Competitions from api: {0}", competitions.Count);
                    Log.WriteLine("Update Teams from api: {0}", teams.Count);

                    DrawData (competitions, teams);
                }
            }

						// competitions is still empty unless the server call above filled it, so a
						// store-only call always reads the store.
						if (fromDb && competitions.Count == 0)
            {
                competitions = await competitionRepository.GetTopCompetitionsAsync();

								if (competitions != null && competitions.Any())
                {
                    Log.WriteLine("Get Competitions from db: {0}", competitions.Count);

                    DrawData (competitions, teams);
                }
            }
            
						// Runs whether or not anything was drawn, so the refresh spinner and the
						// background loader stop in every case.
						if (Activity != null) {
							Activity.RunOnUiThread(() => 
							{
								if (_swipeRefreshLayout != null) {
									_swipeRefreshLayout.Refreshing = false;
								}

								HideLoader();
							});
						}
        }

				/// <summary>
				/// Builds a new adapter on every draw instead of updating the old one. The click
				/// handler is attached to the new adapter each time.
				/// </summary>
				private void DrawData(List<Competition> competitions, List<Team> teams)
        {
						if (Activity != null) {
							Activity.RunOnUiThread (() => 
							{
								_adapter = new FavoritesAdapter(competitions, teams, FavoritesPageType.CompetitionsList, isInitial: true);
								_adapter.ItemClick += OnItemClick;

								if (_recyclerView != null) {
									_recyclerView.SwapAdapter (_adapter, false);
									_recyclerView.Visibility = ViewStates.Visible;
								}

								HideLoader ();
							});
						}
        }

        private void OnItemClick (object sender, ClickParameters clickParameters)
        {
            MainActivity mainActivity = Activity as MainActivity;

            if (mainActivity != null && _adapter != null)
            {
                // Turns the reported position back into the row shown by the current adapter. A
                // position with no row is ignored.
                FavoritesListItem item = _adapter.Find(clickParameters.Position);

                if (item == null)
                {
                    return;
                }

                if (item.CellStyle == FavoritesCellStyle.TeamInitial)
                {
                    Team team = (Team)item.Entity;
                    // Changes the list read from Settings and assigns it back, so the setter
                    // stores the new set. NotifyItemChanged then rebinds only that row, which
                    // reads Settings again for its mark.
                    List<string> favoriteTeamAliases = Settings.FavoriteTeams;

                    if (favoriteTeamAliases.Contains(team.Alias))
                    {
                        favoriteTeamAliases.Remove(team.Alias);
                    } else
                    {
                        favoriteTeamAliases.Add(team.Alias);
                    }

                    Settings.FavoriteTeams = favoriteTeamAliases;
                    _adapter.NotifyItemChanged(clickParameters.Position);

                    // refresh menu
                    mainActivity.RedrawMenu();
                }

                if (item.CellStyle == FavoritesCellStyle.CompetitionInitial)
                {
                    // A competition tap opens the team picker for that competition's Id, pushed
                    // over this screen.
                    InitialFavoriteTeamsFragment fragment = InitialFavoriteTeamsFragment.NewInstance(((Competition)item.Entity).Id, 0);
                    string tag = BaseActivity.GenerateFragmentTag(fragment, "");
                    mainActivity.PushFragment(fragment, tag, true, false, true);
                }
            }
        }

        /// <summary>
        /// Posts itself to the UI thread, so it can be called from the timer thread or the UI
        /// thread.
        /// </summary>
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

        public override string SetYandexMetricaAlias ()
        {
            return string.Empty;
        }
    }
}
