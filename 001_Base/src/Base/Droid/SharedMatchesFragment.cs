/*
 * Shows a season's matches, optionally narrowed to one team or one round, in a pull-to-refresh
 * list with an optional round spinner. NewInstance stores the settings in the fragment arguments,
 * and OnCreate reads them back. When the page becomes visible, a 150 ms timer triggers one load of
 * rounds and matches from the local database, and then from the API if the last server update is
 * too old. LoadRounds picks the current round and fills the spinner. Choosing a spinner entry
 * changes _roundId and _gameWeek and reloads the matches. LoadMatches passes its results to
 * DrawData, which installs a new MatchesAdapter and scrolls toward the nearest unfinished match;
 * two busy flags stop loads of the same kind from overlapping.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Timers;

using Android.OS;
using Android.Views;
using Android.Support.V7.Widget;
using Android.Support.V4.Widget;
using Android.Support.V7.Widget.Helper;
using Android.Widget;

using Square.Picasso;

using GalneVel.Shared;
using GalneVel.Shared.Extensions;

using Android.Graphics.Drawables;

namespace Base.Droid
{
	public class SharedMatchesFragment : BaseViewPagerFragment
	{
	    #region Private Constants
	    
	    /// <summary>
	    /// NewInstance writes these keys into the arguments and OnCreate reads them back, so both
	    /// sides must use the same strings. OnCreate reads UPDATE_DATE_BUNDLE_KEY from the saved
	    /// instance state as the ticks of the last server update.
	    /// </summary>
	    private const string IS_SIMPLE_BUNDLE_KEY	        = "IsSimple";
	    private const string SEASON_ID_BUNDLE_KEY	        = "SeasonId";
	    private const string TEAM_ID_BUNDLE_KEY		        = "TeamId";
	    private const string ROUND_ID_BUNDLE_KEY			= "RoundId";
	    private const string GAME_WEEK_BUNDLE_KEY			= "GameWeek";
        private const string UPDATE_DATE_BUNDLE_KEY         = "UpdateDate";
        private const string ALLOW_ROUND_SELECTION_BUNDLE_KEY = "AllowRoundSelection";

        #endregion


		#region Private Members

		private bool _isSimple;
		private int _seasonId;
		private int _teamId;
	    private int _roundId;
	    private int _gameWeek;
        private bool _allowRoundSelection;

        /// <summary>
        /// Passed with lastDataUpdate to ShouldUpdateDataFromApi. The result decides whether
        /// DelayTimerElapsed follows the database load with an API load.
        /// </summary>
        readonly TimeSpan dataUpdateFrequency = TimeSpan.FromSeconds(600);
		private List<Round> _allRounds;

	    private SwipeRefreshLayout _swipeRefreshLayout;
		private RecyclerView _recyclerView;
		private RecyclerView.LayoutManager _layoutManager;
		private MatchesAdapter _adapter;
        private Timer _delayTimer;
		/// <summary>
		/// Each flag is set while LoadMatches or LoadRounds runs. A call that arrives meanwhile
		/// returns at once instead of waiting, so a refresh during a load is dropped.
		/// </summary>
		private bool _loadingNow;
		private bool _updatingRoundsNow;
		private AppCompatSpinner _roundsSpinner;
	    /// <summary>
	    /// Set when the API stage of LoadMatches completes without throwing. Until then it is
	    /// DateTime.MinValue, or the value restored in OnCreate.
	    /// </summary>
	    private DateTime lastDataUpdate;

        #endregion


        #region Events

        public event EventHandler<EventArgs> NoItemsFoundEvent;
	    
        #endregion


		#region Public Properties

        public AppCompatSpinner RoundsSpinner
        {
            get { return _roundsSpinner; }
            set { _roundsSpinner = value; }
        }
		
        #endregion


        #region Constructors and Destructor

        /// <summary>
        /// The Elapsed handler runs on a thread-pool thread 150 ms after OnBecomeVisible starts the
        /// timer. The handler stops the timer first, so each start produces a single load.
        /// </summary>
        public SharedMatchesFragment()
        {
            _delayTimer = new Timer();
            _delayTimer.Interval = 150;
            _delayTimer.Elapsed += DelayTimerElapsed;
        }

        #endregion


        #region Public Static Methods

        /// <summary>
        /// A teamId or roundId of zero means no filter, because LoadMatches only uses the round
        /// query when _roundId &gt; 0 and the team query when _teamId &gt; 0. With
        /// allowRoundSelection false, LoadRounds and DrawRoundsSpinner do nothing.
        /// </summary>
        public static SharedMatchesFragment NewInstance(bool isSimple, int seasonId, int teamId = 0, int roundId = 0, int gameWeek = 0, bool allowRoundSelection = false)
		{
		    var fragment = new SharedMatchesFragment();
		    var args = new Bundle();
		    args.PutBoolean(IS_SIMPLE_BUNDLE_KEY, isSimple);
		    args.PutInt(SEASON_ID_BUNDLE_KEY, seasonId);
		    args.PutInt(TEAM_ID_BUNDLE_KEY, teamId);
		    args.PutInt(ROUND_ID_BUNDLE_KEY, roundId);
		    args.PutInt(GAME_WEEK_BUNDLE_KEY, gameWeek);
		    args.PutBoolean(ALLOW_ROUND_SELECTION_BUNDLE_KEY, allowRoundSelection);
		    fragment.Arguments = args;
		    return fragment;
		}

		#endregion


		#region Public Methods

		/// <summary>
		/// Starts the delayed load and returns a screen path built from the current ids. For
		/// example, team 0, season 5 and round 0 give "team/0/seasons/5/round/0/matches".
		/// </summary>
		public override string OnBecomeVisible()
		{
		    if (_delayTimer != null)
		        _delayTimer.Start();

		    return $"team/{_teamId}/seasons/{_seasonId}/round/{_roundId}/matches";
		}

	    #endregion


        #region Overrides of FragmentEx

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            // Get arguments
            if (Arguments != null)
            {
                // The false and 0 fallbacks apply when a key is missing and match NewInstance's
                // own defaults.
                _isSimple = Arguments.GetBoolean(IS_SIMPLE_BUNDLE_KEY, false);
                _seasonId = Arguments.GetInt(SEASON_ID_BUNDLE_KEY, 0);
                _teamId = Arguments.GetInt(TEAM_ID_BUNDLE_KEY, 0);
                _roundId = Arguments.GetInt(ROUND_ID_BUNDLE_KEY, 0);
                _gameWeek = Arguments.GetInt(GAME_WEEK_BUNDLE_KEY, 0);
                _allowRoundSelection = Arguments.GetBoolean(ALLOW_ROUND_SELECTION_BUNDLE_KEY, false);
            }

            // Get from Bundle saves
            if (savedInstanceState != null)
            {
                // GetLong returns 0 for an absent key, which becomes DateTime.MinValue, so a
                // restored fragment without a stamp is treated as never updated.
                var updateDateTicks = savedInstanceState.GetLong(UPDATE_DATE_BUNDLE_KEY);
                lastDataUpdate = new DateTime(updateDateTicks);
            }
        }
        
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            return inflater.Inflate(Resource.Layout.SwipeRefreshRecyclerView, container, false);
        }
		
		public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            // Get our UI controls from the loaded layout
            _swipeRefreshLayout = View.FindViewById<SwipeRefreshLayout>(Resource.Id.swipeRefreshLayout);
            _recyclerView = View.FindViewById<RecyclerView>(Resource.Id.recyclerView);
            RoundsSpinner = View.FindViewById<AppCompatSpinner>(Resource.Id.spinner);
            // The list stays hidden until DrawData has an adapter to show.
            _recyclerView.Visibility = ViewStates.Invisible;

            // Plug in the linear layout manager:
            _layoutManager = new LinearLayoutManager(Activity);
            _recyclerView.SetLayoutManager(_layoutManager);

            if (!_isSimple)
                _recyclerView.SetBackgroundColor(GalneVel.Shared.Color.FromHex(0xEFF2F4));

            // Pull-to-refresh skips the database and goes straight to the API. Rounds load before
            // matches so the newly chosen current round is in place for the match query.
            _swipeRefreshLayout.Refresh += async (sender, e) =>
            {
                YandexMetrikaHelper.ReportEvent("ptr", string.Empty, YandexMetrikaScreenName);
                await LoadRounds(fromDb: false, fromApi: true);
                await LoadMatches(fromDb: false, fromApi: true);
            };
        }

        #endregion


	    #region Private Methods

        /// <summary>
        /// Database data is drawn first for a quick display, and the API is queried only when the
        /// data is stale. Both loads catch their own exceptions, which keeps this async void
        /// handler from throwing.
        /// </summary>
        async void DelayTimerElapsed(object sender, ElapsedEventArgs e)
        {
            if (_delayTimer != null)
                _delayTimer.Stop();
		    
            await LoadRounds(fromDb: true, fromApi: false);
            await LoadMatches(fromDb: true, fromApi: false);

            // Check if need to update data
            if (lastDataUpdate.ShouldUpdateDataFromApi(dataUpdateFrequency))
            {
                await LoadRounds(fromDb: false, fromApi: true);
                await LoadMatches(fromDb: false, fromApi: true);
            }
        }

        /// <summary>
        /// Runs a database stage, then an API stage; the API list replaces the database list only
        /// when it is non-empty. The current round is the one with the earliest EndDate still in
        /// the future, or the last round in list order if all have ended. For example, rounds
        /// ending on days 1, 8 and 15, with now at day 10, select the round ending on day 15. It
        /// sets _roundId and _gameWeek, which LoadMatches reads, so rounds must load before
        /// matches.
        /// </summary>
        private async Task LoadRounds(bool fromDb, bool fromApi)
        {
            if (!_allowRoundSelection)
                return;

            if (_updatingRoundsNow)
                return;

            _updatingRoundsNow = true;

            try
            {
                var roundRepository = await RoundRepository.Create(ApplicationOptions.Current, Device.Instance, C.Instance);
                var rounds = new List<Round>();
                Round currentRound;

                // Get data from database
                // Stage 1
                if (fromDb)
                {
                    rounds = await roundRepository.GetAllRoundsForSeasonAsync(_seasonId);
                    Log.WriteLine("Got season rounds from db: {0}", rounds.Count);
                }

                // Get data from server
                // Stage 2
                if (fromApi)
                {
                    var roundsFromApi = await roundRepository.DownloadAllRoundsForSeasonAsync(_seasonId);
                    Log.WriteLine("Updated season rounds from api: {0}", rounds.Count);
                    if (roundsFromApi != null && roundsFromApi.Any())
                    {
                        rounds = roundsFromApi;
                    }
                }

                _allRounds = rounds;
                currentRound = _allRounds
                    .Where(i => i.EndDate > DateTime.UtcNow)
                    .OrderBy(i => i.EndDate)
                    .FirstOrDefault();
                if (currentRound == null)
                    currentRound = _allRounds.LastOrDefault();

                if (currentRound != null)
                {
                    _roundId = currentRound.RoundId;
                    _gameWeek = currentRound.Gameweek;
                    DrawRoundsSpinner(_allRounds, currentRound);
                }
            }
            catch (Exception e)
            {
                ErrorLog.Log(e);
            }

            // Cleared after the catch, so an exception does not leave round loading blocked for
            // good.
            _updatingRoundsNow = false;
        }

       /// <summary>
       /// Each stage tries the selected round first, and falls back to the team's season matches or
       /// the app's season matches if that finds nothing. The check _gameWeek &gt;= 0 lets game
       /// week zero through. The database stage draws only non-empty results. The API stage draws
       /// non-empty results, raises NoItemsFoundEvent for an empty list and leaves the display
       /// unchanged for a null result.
       /// </summary>
       private async Task LoadMatches(bool fromDb, bool fromApi)
        {
            if (_loadingNow)
                return;

            _loadingNow = true;

            try
            {
                var matchRepository = await MatchRepository.Create(ApplicationOptions.Current, Device.Instance, C.Instance);
                var roundRepository = await RoundRepository.Create(ApplicationOptions.Current, Device.Instance, C.Instance);

                // Get data from database
                // Stage 1
                if (fromDb)
                {
                    IList<Match> matches = null;
                    if (_roundId > 0 && _gameWeek >= 0)
                    {
                        // The same round lookup is used in both stages to obtain the SeasonId,
                        // RoundId and Gameweek that the match query needs.
                        var round = await roundRepository.GetRoundByIdAndGameWeekAsync(_roundId, _gameWeek);
                        if (round != null)
                            matches = await matchRepository.GetAllMatchesBySeasonRoundAndGameweekAsync(round.SeasonId, round.RoundId, round.Gameweek);
                    }

                    if (matches == null || !matches.Any())
                        matches = _teamId > 0 ? await matchRepository.GetMatchesForTeamInSeasonAsync(_seasonId, _teamId) : await matchRepository.GetMatchesForCurrentAppInSeasonAsync(_seasonId);

                    if (matches != null && matches.Any())
                        DrawData(matches);
                }

                // Get data from server
                // Stage 2
                if (fromApi)
                {
                    IList<Match> matches = null;
                    if (_roundId > 0 && _gameWeek >= 0)
                    {
                        var round = await roundRepository.GetRoundByIdAndGameWeekAsync(_roundId, _gameWeek);
                        if (round != null)
                            matches = await matchRepository.DownloadAllMatchesBySeasonRoundAndGameweekAsync(round.SeasonId, round.RoundId, round.Gameweek);
                    }

                    if (matches == null || !matches.Any())
                        matches = _teamId > 0 ? await matchRepository.DownloadMatchesForTeamInSeasonAsync(_seasonId, _teamId) : await matchRepository.DownloadMatchesForCurrentAppInSeasonAsync(_seasonId);

                    if (matches != null)
                    {
                        if (matches.Any())
                        {
                            DrawData(matches);
                        }
                        else
                        {
                            var handler = NoItemsFoundEvent;
                            if (handler != null)
                                handler(this, null);
                        }
                    }
                    lastDataUpdate = DateUtility.NSNow;
                }

                // Hide loaders
                if (Activity != null)
                {
                    // ReSharper disable once PossibleNullReferenceException
                    Activity.RunOnUiThread(() =>
                    {
                        if (_swipeRefreshLayout != null)
                            _swipeRefreshLayout.Refreshing = false;
                        HideLoader();
                    });
                }
            }
            catch (Exception e)
            {
                ErrorLog.Log(e);
            }

            // Cleared after the catch, so a failed load still allows later loads.
            _loadingNow = false;
        }

		/// <summary>
		/// Each call builds a new adapter and swaps it in. To place the nearest unfinished match
		/// near the middle of the screen, the scroll target adds half the number of fully visible
		/// rows. For example, first and last fully visible positions 0 and 6 give a shift of 6, so
		/// a nearest index of 10 scrolls to 13.
		/// </summary>
		private void DrawData(IList<Match> matches)
		{
			// Hide loader
			HideLoader();
			if (Activity != null)
			{
				// ReSharper disable once PossibleNullReferenceException
				Activity.RunOnUiThread(() =>
				{
					_adapter = new MatchesAdapter(matches, _isSimple);
					_adapter.ItemClick += OnItemClick;

					if (_recyclerView != null)
					{
					    _recyclerView.SwapAdapter(_adapter, false);
					    _recyclerView.Visibility = ViewStates.Visible;

					    if (_adapter.NearestMatchIndex != null)
					    {
					        var layoutManager = _recyclerView.GetLayoutManager() as LinearLayoutManager;
					        if (layoutManager != null)
					        {
					            var shift = layoutManager.FindLastCompletelyVisibleItemPosition() - layoutManager.FindFirstCompletelyVisibleItemPosition();
					            var position = _adapter.NearestMatchIndex.Value + shift / 2;
					            layoutManager.SmoothScrollToPosition(_recyclerView, null, position);
					        }
					    }
					    else
							_recyclerView.SmoothScrollToPosition(0);
					}
				});
			}
		}

		/// <summary>
		/// Rebuilds the spinner from the round names in _allRounds order, so a spinner position
		/// equals an index into _allRounds, as RoundSelectedHandler expects. Removing the handler
		/// before adding it keeps exactly one subscription across repeated calls.
		/// </summary>
		private void DrawRoundsSpinner(List<Round> allRounds, Round currentRound)
		{
			if (!_allowRoundSelection)
				return;

			if (Activity != null)
			{
				// ReSharper disable once PossibleNullReferenceException
				Activity.RunOnUiThread(() =>
				{
					if (RoundsSpinner != null)
					{
					    RoundsSpinner.Visibility = ViewStates.Visible;
						RoundsSpinner.Adapter = null;
						var roundsSpinnerSource = new ArrayAdapter<string>(RoundsSpinner.Context, Resource.Layout.SpinnerItem, allRounds.Select(i => i.Name).ToList());
						RoundsSpinner.Adapter = roundsSpinnerSource;

					    RoundsSpinner.ItemSelected -= RoundSelectedHandler;
					    RoundsSpinner.ItemSelected += RoundSelectedHandler;
					    RoundsSpinner.SetSelection(allRounds.IndexOf(currentRound));
					}
				});
			}
		}

		/// <summary>
		/// e.Position indexes _allRounds directly. The match load runs database-then-API without
		/// being awaited, and it is dropped if another match load is already running.
		/// </summary>
		private void RoundSelectedHandler(object sender, AdapterView.ItemSelectedEventArgs e)
		{
			var round = _allRounds[e.Position];
			if (round != null)
			{
				_roundId = round.RoundId;
				_gameWeek = round.Gameweek;
			    LoadMatches(true, true).Forget();
				YandexMetrikaHelper.ReportScreenView(string.Format("tournament/{0}/tour/{1}", _seasonId, _roundId));
			}
		}

		/// <summary>
		/// Acts only when the host is MainActivity. Header rows are ignored. A match row pushes a
		/// MatchItemFragment for that match id, tagged with the fragment and the id.
		/// </summary>
		private void OnItemClick(object sender, ClickParameters clickParameters)
		{
			var mainActivity = Activity as MainActivity;
			if (mainActivity != null)
			{
				if (_adapter == null)
					return;

				var item = _adapter.Find(clickParameters.Position);
				if (item == null)
					return;

				switch (item.CellStyle)
				{
					case MatchCellStyle.Match:
					case MatchCellStyle.MatchSimple:
						{
							var model = (Match)item.Entity;
                            var fragment = MatchItemFragment.NewInstance(model.Id);
                            var tag = BaseActivity.GenerateFragmentTag(fragment, model.Id.ToString());
                            mainActivity.PushFragment(fragment, tag, false, false, true);
						}
						break;
				}
			}
		}

		#endregion


		#region Overrides of FragmentEx

		/// <summary>
		/// The alias contains only the season id; for example, season 5 gives
		/// "tournament/5/matches".
		/// </summary>
		public override string SetYandexMetricaAlias()
		{
			return string.Format("tournament/{0}/matches", _seasonId);
		}

		#endregion
	}
}
