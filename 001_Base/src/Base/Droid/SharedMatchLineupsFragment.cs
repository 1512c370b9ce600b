/*
 * Shows a match's starting lineups as player views laid out on a pitch image, plus a bench list,
 * using data read from the local database and downloaded from the API through the repositories.
 * Becoming visible starts a 150 ms delay timer whose handler reads cached data, then downloads
 * fresh data when the last download is older than ten minutes. Pull-to-refresh and, for live or
 * recently finished matches, a countdown timer trigger further API loads. Every load goes through
 * LoadData, which lets only one run at a time. DrawData rebuilds the bench adapter and repositions
 * the pooled player views on the UI thread, because the timers raise their events off it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

using Android;
using Android.App;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Content;
using Android.Graphics;
using Android.Support.V4.Widget;
using Android.Support.V7.Widget;
using Android.Animation;
using Android.Views.Animations;

using GalneVel.Shared;
using System.Timers;
using ElapsedEventArgs = System.Timers.ElapsedEventArgs;

namespace Base.Droid
{
    public class SharedMatchLineupsFragment : BaseViewPagerFragment
    {
        /// <summary>
        /// Bundle keys: the match id passed in Arguments and the last download time kept in saved
        /// instance state.
        /// </summary>
        private const string MATCH_ID_BUNDLE_KEY = "MatchId";
        private const string UPDATE_DATE = "UpdateDate";
        /// <summary>
        /// Maximum age of the last download before DelayTimerElapsed fetches from the API again.
        /// </summary>
        private readonly TimeSpan _dataUpdateFrequency = TimeSpan.FromMinutes(10);

        private int _matchId = 0;
        private Match _match = null;
        /// <summary>
        /// Set while LoadData runs; a second call during that time returns at once, so its load is
        /// dropped, not queued.
        /// </summary>
        private bool _loadingNow = false;
        private ViewGroup _lineupContentContainer;
        private SwipeRefreshLayout _swipeRefreshLayout;
        private RecyclerView _recyclerView;
        private RecyclerView.LayoutManager _layoutManager;
        private LineupBenchAdapter _adapter;
        private Timer _delayTimer;
        private LoadingView _loadingView;

        /// <summary>
        /// Pool of player views reused across draws; _lineupUnitCounter counts how many of them the
        /// current draw has placed.
        /// </summary>
        private List<LineupPlayerView> _lineupUnits = new List<LineupPlayerView>();

        private TextView _team1Title;
        private TextView _team2Title;
        private TextView _team1Formation;
        private TextView _team2Formation;
        private ViewGroup _fieldContainer;
        private ImageView _fieldBg;

        /// <summary>
        /// Seconds between automatic API loads; _currentSecond counts down from it once per timer
        /// tick.
        /// </summary>
        private const int AUTO_UPDATE_INTERVAL = 20;
        private Timer _autoUpdateTimer;
        private ProgressBar _autoUpdateProgressBar;
        private float _currentSecond;

        /// <summary>
        /// Time of the last API load; default DateTime until one finishes or a saved value is
        /// restored in OnCreate.
        /// </summary>
        private DateTime _lastDataUpdate;

        private int _lineupUnitCounter = 0;

        public SharedMatchLineupsFragment()
        {
            // The handler stops the timer on its first tick, so each start from OnBecomeVisible
            // yields a single load pass 150 ms later.
            _delayTimer = new Timer();
            _delayTimer.Interval = 150;
            _delayTimer.Elapsed += DelayTimerElapsed;
        }

        /// <summary>
        /// The match id goes into Arguments so OnCreate can read it back, also after the system
        /// recreates the fragment; a missing id becomes 0.
        /// </summary>
        public static SharedMatchLineupsFragment NewInstance(int matchId)
        {
            var fragment = new SharedMatchLineupsFragment();
            var bundle = new Bundle();
            bundle.PutInt(MATCH_ID_BUNDLE_KEY, matchId);
            fragment.Arguments = bundle;
            return fragment;
        }

        public override void OnPause()
        {
            base.OnPause();

            // Only the auto-update timer is stopped; AutoUpdateTimerElapsed checks IsResumed
            // before restarting it after a load.
            if (_autoUpdateTimer != null)
            {
                _autoUpdateTimer.Stop();
            }
        }

        public override string OnBecomeVisible()
        {
            if (_delayTimer != null)
            {
                _delayTimer.Start();
            }

            // The countdown restarts from the full 20 seconds each time the page becomes visible.
            // Until OnViewCreated has read the match and created the timer, no auto-update starts
            // here.
            if (IsAutoUpdateAllowed(_match) && _autoUpdateTimer != null)
            {
                _currentSecond = AUTO_UPDATE_INTERVAL;
                _autoUpdateTimer.Start();
            }

            // The returned route identifies this page with its match id, for example
            // match/42/lineups.
            return $"match/{_matchId}/lineups";
        }

        public override void OnSaveInstanceState(Bundle outState)
        {
            base.OnSaveInstanceState(outState);

            // Stored as ticks because the bundle holds longs; OnCreate rebuilds the DateTime from
            // them.
            outState.PutLong(UPDATE_DATE, _lastDataUpdate.Ticks);
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            if (Arguments != null)
            {
                _matchId = Arguments.GetInt(MATCH_ID_BUNDLE_KEY, 0);
            }

            // Only a recreated fragment has a saved update time; a new one keeps the default
            // DateTime.
            if (savedInstanceState != null)
            {
                long ticks = savedInstanceState.GetLong(UPDATE_DATE);
                _lastDataUpdate = new DateTime(ticks);
            }
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            return inflater.Inflate(Resource.Layout.MatchLineupsFragment, container, false);
        }

        public override async void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            _loadingView = View.FindViewById<LoadingView>(Resource.Id.loadingView);
            _lineupContentContainer = View.FindViewById<ViewGroup>(Resource.Id.lineupContentContainer);
            _swipeRefreshLayout = View.FindViewById<SwipeRefreshLayout>(Resource.Id.swipeRefreshLayout);
            _recyclerView = View.FindViewById<RecyclerView>(Resource.Id.recyclerView);
            _autoUpdateProgressBar = View.FindViewById<ProgressBar>(Resource.Id.autoUpdateProgressBar);

            // The loading view starts in its no-squad state, and the lineup content stays hidden
            // until DrawData has lineup data to show.
            _loadingView.ShowNoSquad();

            _team1Title = View.FindViewById<TextView>(Resource.Id.textViewTeam1Title);
            _team2Title = View.FindViewById<TextView>(Resource.Id.textViewTeam2Title);
            _team1Formation = View.FindViewById<TextView>(Resource.Id.textViewFormation1);
            _team2Formation = View.FindViewById<TextView>(Resource.Id.textViewFormation2);
            _fieldContainer = View.FindViewById<ViewGroup>(Resource.Id.layoutFieldContainer);
            _fieldBg = View.FindViewById<ImageView>(Resource.Id.imageViewFieldBg);

            _lineupContentContainer.Visibility = ViewStates.Gone;

            _recyclerView.Visibility = ViewStates.Gone;
            _layoutManager = new LinearLayoutManager(Activity);
            _recyclerView.SetLayoutManager(_layoutManager);
            // With nested scrolling and focus turned off, the list neither handles nested scrolls
            // nor grabs focus.
            _recyclerView.NestedScrollingEnabled = false;
            _recyclerView.Focusable = false;
            _recyclerView.FocusableInTouchMode = false;

            _team1Title.SetTypeface(Font.RobotoRegular, TypefaceStyle.Bold);
            _team2Title.SetTypeface(Font.RobotoRegular, TypefaceStyle.Bold);
            _team1Formation.SetTypeface(Font.RobotoRegular, TypefaceStyle.Normal);
            _team2Formation.SetTypeface(Font.RobotoRegular, TypefaceStyle.Normal);

            // If this returns null, auto-update stays off and DrawData leaves the team names
            // blank.
            _match = await (await MatchRepository.Create(ApplicationOptions.Current, Device.Instance, C.Instance)).GetMatchByIdAsync(_matchId);

            // The timer ticks every second, and a load happens only once the countdown in
            // AutoUpdateTimerElapsed runs out. It is created only here, so a match that turns live
            // later gets no auto-update from this view.
            if (IsAutoUpdateAllowed(_match))
            {
                _autoUpdateProgressBar.Visibility = ViewStates.Visible;
                _autoUpdateTimer = new Timer();
                _autoUpdateTimer.Interval = 1000;
                _autoUpdateTimer.Elapsed += AutoUpdateTimerElapsed;
                _autoUpdateTimer.Start();
            }
            else
            {
                _autoUpdateProgressBar.Visibility = ViewStates.Gone;
            }

            // Pull-to-refresh skips the database and always downloads; LoadData clears the spinner
            // afterwards.
            _swipeRefreshLayout.Refresh += async (sender, e) =>
            {
                YandexMetrikaHelper.ReportEvent("ptr", string.Empty, YandexMetrikaScreenName);
                await LoadData(fromDb: false, fromApi: true);
            };

            if (ApplicationOptions.Current.IsAdvertsActive)
            {
                var ad = view.FindViewById<MoPubSmallNativeAdView>(Resource.Id.moPubNativeAdView);
                ad?.ShowAd(true).Forget(); // no need await, because the adv will be shown amomentarily
            }
        }

        /// <summary>
        /// Runs on a thread-pool thread. The database read is drawn first so cached lineups appear
        /// quickly, and the download follows only when the last one is older than
        /// _dataUpdateFrequency. If another load is in progress, both calls return without loading.
        /// </summary>
        private async void DelayTimerElapsed(object sender, ElapsedEventArgs e)
        {
            if (_delayTimer != null)
            {
                _delayTimer.Stop();
            }

            await LoadData(fromDb: true, fromApi: false);

            if (DateUtility.ShouldUpdateDataFromApi(_lastDataUpdate, _dataUpdateFrequency))
            {
                await LoadData(fromDb: false, fromApi: true);
            }
        }

        /// <summary>
        /// Auto-update applies to live matches and to played matches whose date, converted to local
        /// time, lies at most 180 minutes before NSNow.
        /// </summary>
        private bool IsAutoUpdateAllowed(Match match)
        {
            if (match != null)
            {
                // if match is finished, but not older than 3 hours
                if (match.Status == MatchStatus.Played && DateUtility.NSNow - DateUtility.ConvertToLocalTimeZone(match.Date) <= TimeSpan.FromMinutes(180))
                {
                    return true;
                }

                // match in progress
                if (match.Status == MatchStatus.Live)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Counts _currentSecond down from 20; when it drops below 0 the timer is stopped during
        /// the server load so ticks cannot overlap, then restarted unless the page was paused
        /// meanwhile. Example: after 5 ticks t is 15 and progress is (20 - 15) / 20 * 100 = 25.
        /// </summary>
        private async void AutoUpdateTimerElapsed(object sender, ElapsedEventArgs e)
        {
            var t = _currentSecond;
            t--;

            if (t < 0)
            {
                t = AUTO_UPDATE_INTERVAL;

                if (_autoUpdateTimer != null)
                {
                    _autoUpdateTimer.Stop();
                }

                await LoadData(fromDb: false, fromApi: true);

                if (_autoUpdateTimer != null && IsResumed)
                {
                    _autoUpdateTimer.Start();
                }
            }
            _currentSecond = t;

            if (Activity != null)
            {
                Activity.RunOnUiThread(() =>
                {
                    if (_autoUpdateProgressBar != null)
                    {
                        // Float arithmetic keeps the ratio from truncating to 0 before the
                        // multiplication by 100.
                        var progress = (int)((AUTO_UPDATE_INTERVAL - _currentSecond) / AUTO_UPDATE_INTERVAL * 100);

                        // Animates the bar from its current value to the new one over 300 ms, so
                        // the one-second steps look continuous.
                        var animator = ObjectAnimator.OfInt(_autoUpdateProgressBar, "progress", progress);
                        animator.SetDuration(300);
                        animator.SetInterpolator(new LinearInterpolator());
                        animator.Start();
                    }
                });
            }
        }

        /// <summary>
        /// fromDb reads the local store and refreshes _match from it; fromApi downloads lineups,
        /// bench and match and stamps _lastDataUpdate. Either branch draws only when the lineups
        /// are non-empty and the bench data is non-null, so an empty result leaves the previous
        /// drawing in place.
        /// </summary>
        private async Task LoadData(bool fromDb, bool fromApi)
        {
            if (_loadingNow == true)
            {
                return;
            }
            _loadingNow = true;

            // A failed load is logged; the spinner and the flag are still cleared below.
            try
            {
                var matchLineupRepository = await MatchLineupRepository.Create(ApplicationOptions.Current, Device.Instance, C.Instance);
                var matchBenchRepository = await MatchBenchRepository.Create(ApplicationOptions.Current, Device.Instance, C.Instance);
                var matchRepository = await MatchRepository.Create(ApplicationOptions.Current, Device.Instance, C.Instance);

                if (fromDb)
                {
                    var matchLineups = await matchLineupRepository.GetMatchLineupsByMatchIdAsync(_matchId);
                    var matchBenches = await matchBenchRepository.GetMatchBenchByMatchIdAsync(_matchId);

                    if (matchLineups != null && matchLineups.Any() && matchBenches != null)
                    {
                        DrawData(matchLineups, matchBenches);
                    }

                    _match = await matchRepository.GetMatchByIdAsync(_matchId);
                }

                if (fromApi)
                {
                    var matchLineups = await matchLineupRepository.DownloadMatchLineupsByMatchIdAsync(_matchId);
                    var matchBenches = await matchBenchRepository.DownloadMatchBenchByMatchIdAsync(_matchId);

                    if (matchLineups != null && matchLineups.Any() && matchBenches != null)
                    {
                        DrawData(matchLineups, matchBenches);
                    }

                    // A failed download gives no match; the one read before stays.
                    _match = await matchRepository.DownloadMatchByIdAsync(_matchId) ?? _match;

                    // Stamped even when the download returned no lineups; an exception before this
                    // line leaves the old time.
                    _lastDataUpdate = DateUtility.NSNow;
                }
            }
            catch (Exception e)
            {
                ErrorLog.Log(e);
            }

            // Runs after success or failure so the pull-to-refresh spinner is always cleared.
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

            // Resets the countdown after any load, including pull-to-refresh, so the next
            // automatic load comes a full interval later.
            _currentSecond = AUTO_UPDATE_INTERVAL;
            _loadingNow = false;
        }

        private void DrawData(IList<MatchLineup> items, IList<MatchBench> benchItems)
        {
            if (items == null || benchItems == null || !items.Any())
            {
                return;
            }

            // Nothing is drawn when Activity is null, that is, when the fragment is detached.
            if (Activity != null)
            {
                Activity.RunOnUiThread(() =>
                {
                    _adapter = new LineupBenchAdapter(_match, benchItems);
                    _recyclerView.SwapAdapter(_adapter, false); // no need notify, because of SwapAdapter

                    _team1Title.Text = _match?.Team1Name;
                    _team2Title.Text = _match?.Team2Name;

                    // Resetting the counter makes both teams reuse the pooled views from index 0.
                    _lineupUnitCounter = 0;

                    // Home team (*, 0)
                    var homeLineups = items.Where(i => i.IsHomeTeam == true).OrderBy(i => i.PositionX).ToList();
                    string team1Formation = DrawTeamLineups(homeLineups, isHomeTeam: true);

                    // Away team (*, height)
                    var awayLineups = items.Where(i => i.IsAwayTeam == true).OrderByDescending(i => i.PositionX).ToList();
                    string team2Formation = DrawTeamLineups(awayLineups, isHomeTeam: false);

                    // Player views left over from a longer earlier draw leave the field.
                    foreach (var unit in _lineupUnits.Skip(_lineupUnitCounter))
                    {
                        _fieldContainer.RemoveView(unit);
                    }

                    if (_team1Formation != null && _team2Formation != null)
                    {
                        _team1Formation.Text = team1Formation;
                        _team2Formation.Text = team2Formation;
                    }

                    _loadingView.Visibility = ViewStates.Gone;

                    _recyclerView.Visibility = ViewStates.Visible;

                    _lineupContentContainer.Visibility = ViewStates.Visible;
                });
            }
        }

        private string DrawTeamLineups(List<MatchLineup> teamLineups, bool isHomeTeam)
        {
            string formation = string.Empty;

            int fieldHeight = _fieldBg.Height;
            int fieldWidth = _fieldBg.Width;
            // Home players fill the top half and away players the bottom half, which starts 10 px
            // above the middle: with a 1000 px high field the away rows start at 490.
            int topPadding = isHomeTeam ? 0 : fieldHeight / 2 - 10;

            // Calculate the row positions
            List<int> rowXPositions = teamLineups.Select(i => i.PositionX).Distinct().ToList();
            if (rowXPositions != null && rowXPositions.Any()) // first of all check rows
            {
                // Example: a 1000 px high field with 4 rows gives 1000 / 2 / 4 = 125 px per row.
                int playerAreaHeight = fieldHeight / 2 / rowXPositions.Count;

                int rowIndex = -1;
                foreach (var xPosition in rowXPositions)
                {
                    rowIndex++;

                    // Calculate the columns positions for X
                    var lineupItemsWithSameX = teamLineups.Where(i => i.PositionX == xPosition).ToList();

                    // Calculate the column positions
                    var yPositions = lineupItemsWithSameX.Select(i => i.PositionY).Distinct().ToList();

                    // Reverse the positions due to the array must be from Left-to-right side
                    yPositions = isHomeTeam ? yPositions.OrderByDescending(i => i).ToList() : yPositions.OrderBy(i => i).ToList();

                    if (yPositions != null && yPositions.Any()) // first of all check columns
                    {
                        // Columns share the width minus a 20 px margin on each side. A 600 px
                        // field with 4 players gives (600 - 40) / 4 = 140 px, so the second
                        // player's left edge is 20 + 140 = 160.
                        int playerAreaWidth = (fieldWidth - 40) / yPositions.Count;

                        int columnIndex = -1;
                        foreach (var yPosition in yPositions)
                        {
                            columnIndex++;

                            // If two players share both X and Y, only the first is placed.
                            var lineupItem = lineupItemsWithSameX.FirstOrDefault(i => i.PositionY == yPosition);
                            if (lineupItem != null)
                            {
                                int left = 20 + columnIndex * playerAreaWidth;
                                int top = topPadding + rowIndex * playerAreaHeight;
                                var rect = new Rect(left, top, left + playerAreaWidth, top + playerAreaHeight);

                                // Reuses the player view at this index if one exists, creating one
                                // only when the pool is short. Views beyond the new count are
                                // removed from the field by DrawData.
                                var item = _lineupUnits.Skip(_lineupUnitCounter).FirstOrDefault();
                                if (item == null)
                                {
                                    item = new LineupPlayerView(Context);
                                    item.Initialize();
                                    _lineupUnits.Add(item);
                                }
                                else
                                {
                                    // Remove from another parent if exist
                                    if (item.Parent is ViewGroup group)
                                    {
                                        group.RemoveView(item);
                                    }
                                }

                                _fieldContainer.AddView(item);
                                item.BindData(lineupItem, rect);

                                _lineupUnitCounter++;
                            }
                        }

                        // Formation
                        if (isHomeTeam && rowIndex > 0)
                        {
                            formation = $"{formation}-{yPositions.Count}";
                        }
                        // Away rows arrive in reverse, so counts are prepended and the last row is
                        // skipped. Rows of 2, 4, 4 and 1 give 2, 4-2, then 4-4-2.
                        if (isHomeTeam == false && rowIndex < rowXPositions.Count - 1)
                        {
                            formation = $"{yPositions.Count}-{formation}";
                        }
                        // Trimming removes the dash left by the first append or prepend onto an
                        // empty string.
                        formation = formation.Trim('-');
                    }
                }
            }

            return formation;
        }

        /// <summary>
        /// Returns the metrics alias for this page, built from the match id.
        /// </summary>
        public override string SetYandexMetricaAlias()
        {
            return $"match/{_matchId}/squad";
        }
    }
}
