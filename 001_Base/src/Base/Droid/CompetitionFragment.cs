/*
 * Shows one competition season as a set of swipeable tabs, with an options menu for switching to
 * another season of the same competition. The season id comes in through the fragment arguments.
 * LoadSeasons fills _season and _allSeasons, first from the local database and then from the API.
 * It then rebuilds the menu, pager and tabs on the UI thread. SetupViewPager and SetupTabs must
 * agree on tab order, because SetupTabs finds tabs by position. When the team matches tab reports
 * no items, the pager and tabs are rebuilt without it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Android.OS;
using Android.Support.Design.Widget;
using Android.Support.V4.App;
using Android.Views;
using GalneVel.Shared;

namespace Base.Droid
{
    public class CompetitionFragment : BaseFragment
    {
        /// <summary>
        /// Key under which NewInstance stores the season id and OnCreate reads it back.
        /// </summary>
        const string SEASON_ID_BUNDLE_KEY = "SeasonId";

        /// <summary>
        /// Season whose data is shown. A menu selection changes it, and it stays 0 when the
        /// fragment was created without arguments.
        /// </summary>
        int _seasonId;

        /// <summary>
        /// _season is the loaded season, or null if none was found. _allSeasons lists the seasons
        /// of its competition and feeds the options menu.
        /// </summary>
        Season _season = null;
        List<Season> _allSeasons = null;

        ViewPagerAdapter _adapter;
        Android.Support.V4.View.ViewPager _viewPager;
        TabLayout _tabLayout;
        /// <summary>
        /// Set while LoadSeasons runs, so an overlapping call returns at once instead of loading in
        /// parallel.
        /// </summary>
        bool _updatingSeasonsNow = false;

        /// <summary>
        /// Kept so that its NoItemsFoundEvent can trigger a rebuild without the team matches tab.
        /// </summary>
        SharedMatchesFragment _teamMatchesFragment;

        public override bool IsNavigationRootFragment => true;

        public CompetitionFragment() : base()
        {

        }

        /// <summary>
        /// Puts the season id in the fragment arguments, which Android keeps when it recreates the
        /// fragment through the default constructor.
        /// </summary>
        public static CompetitionFragment NewInstance(int seasonId)
        {
            CompetitionFragment fragment = new CompetitionFragment();
            Bundle bundle = new Bundle();
            bundle.PutInt(SEASON_ID_BUNDLE_KEY, seasonId);
            fragment.Arguments = bundle;

            return fragment;
        }

        /// <summary>
        /// Built from _seasonId, so after a menu selection it reflects the newly chosen season.
        /// </summary>
        public override string OnBecomeVisible()
        {
            return $"competition/{_seasonId}";
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            HasOptionsMenu = true;

            if (Arguments != null)
            {
                _seasonId = Arguments.GetInt(SEASON_ID_BUNDLE_KEY, 0);
            }
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = inflater.Inflate(Resource.Layout.CompetitionFragment, container, false);
            _tabLayout = view.FindViewById<TabLayout>(Resource.Id.tabs);
            _viewPager = view.FindViewById<Android.Support.V4.View.ViewPager>(Resource.Id.viewPager);
            _tabLayout.Visibility = ViewStates.Visible;

            return view;
        }

        /// <summary>
        /// The load starts only after OnCreateView has set _viewPager and _tabLayout, which
        /// LoadSeasons fills once data arrives.
        /// </summary>
        public override async void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            if (Activity != null)
            {
                Activity.Title = "";
            }

            await this.LoadSeasons(fromDb: true, fromApi: true);
        }

        public override void OnPrepareOptionsMenu(IMenu menu)
        {
            base.OnPrepareOptionsMenu(menu);
            // The menu is rebuilt from scratch on each call; LoadSeasons triggers this through
            // InvalidateOptionsMenu after loading.
            menu.Clear();

            if (_allSeasons != null && _allSeasons.Any())
            {
                var order = 0;
                foreach (var season in _allSeasons)
                {
                    order++;
                    // Group and item id are both the season id, which OnOptionsItemSelected
                    // matches against. Order runs 1, 2, 3 in list order, and the season already
                    // shown is disabled so it cannot be picked again.
                    var item = menu.Add(season.SeasonId, season.SeasonId, order, season.Name);

                    if (_season != null && season.SeasonId == _season.SeasonId)
                        item.SetEnabled(false);
                }
            }
            else if (_season != null)
            {
                // With no season list, the menu shows only the current season as a disabled item.
                var seasonItem = menu.Add(_season.SeasonId, _season.SeasonId, 1, _season.Name);
                seasonItem.SetEnabled(false);
            }
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            // Maps the menu item back to a season by id. This gives null when the list is not
            // loaded or the item is not a season, and then the base handler gets the item.
            var season = _allSeasons?.FirstOrDefault(i => i.SeasonId == item.ItemId);

            if (season != null)
            {
                if (Activity is MainActivity)
                {
                    this._seasonId = season.SeasonId;
                    // Runs fire-and-forget. If a load is already running, the guard in LoadSeasons
                    // drops this request, and that load runs once more for the new _seasonId.
                    this.LoadSeasons(fromDb: true, fromApi: true).Forget();
                }

                // The selection is reported as handled even when the host is not MainActivity and
                // nothing is reloaded.
                return true;
            }

            return base.OnOptionsItemSelected(item);
        }

        async Task LoadSeasons(bool fromDb, bool fromApi)
        {
            if (_updatingSeasonsNow)
            {
                return;
            }
            _updatingSeasonsNow = true;
            // Captured so the end of the method can tell whether _seasonId changed while this load
            // was awaiting.
            var seasonId = _seasonId;

            // A new repository is created on every load.
            var seasonRepository = await SeasonRepository.Create(ApplicationOptions.Current, Device.Instance, C.Instance);

            if (fromDb)
            {
                _season = await seasonRepository.GetSeasonByIdAsync(_seasonId);

                if (_season != null)
                {
                    _allSeasons = await seasonRepository.GetAllSeasonsForCompetitionAsync(_season.CompetitionId);

                    Log.WriteLine("Got competition seasons from db: {0}", _allSeasons.Count);
                }
            }

            if (fromApi)
            {
                // When the download returns null, the database copy of the season is kept.
                _season = await seasonRepository.DownloadSeasonByIdAsync(_seasonId) ?? _season;

                if (_season != null)
                {
                    var apiSeasons = await seasonRepository.DownloadAllSeasonsForCompetitionAsync(_season.CompetitionId);

                    Log.WriteLine("Updated competition seasons from api: {0}", apiSeasons?.Count ?? 0);

                    // A null or empty download keeps the database list, so the menu keeps its
                    // entries when the API returns nothing.
                    if (apiSeasons != null && apiSeasons.Any())
                    {
                        _allSeasons = apiSeasons;
                    }
                }
            }

            // The UI is updated once, after both sources, and only if a season was found and the
            // fragment is still attached.
            if (_season != null && Activity != null)
            {
                Activity.Title = _season.CompetitionName;

                Activity.RunOnUiThread(() =>
                {
                    // Makes OnPrepareOptionsMenu run again with the new season list.
                    Activity.InvalidateOptionsMenu();

                    if (this._viewPager != null)
                    {
                        SetupViewPager(this._viewPager, _season);
                    }

                    // SetupWithViewPager recreates the tabs from the adapter, so SetupTabs must
                    // run after it to set icons and custom views.
                    if (this._tabLayout != null && this._adapter != null && _adapter.HasFragments)
                    {
                        _tabLayout.SetupWithViewPager(this._viewPager);
                        this.SetupTabs(this._tabLayout, _season);
                    }
                });
            }

            // Cleared before the follow-up load below; otherwise that call would hit the guard and
            // return immediately.
            _updatingSeasonsNow = false;

            // Another season picked while this load ran: it is loaded now.
            if (seasonId != _seasonId)
            {
                await LoadSeasons(fromDb, fromApi);
            }
        }

        /// <summary>
        /// Builds a fresh adapter with the tabs in this order. First comes the feed for the
        /// Competition and Complex app types, or otherwise team matches when showTeamMatches is
        /// true. Then come all matches, standings when the season has a table, and player stats.
        /// For example, a Competition app with a table gets four tabs. Another app type without
        /// team matches and without a table gets two.
        /// </summary>
        void SetupViewPager(Android.Support.V4.View.ViewPager viewPager, Season season, bool showTeamMatches = true)
        {
            viewPager.Adapter = null;
            _adapter = new ViewPagerAdapter(ChildFragmentManager);

            if (ApplicationOptions.Current.AppType == AppTypes.Competition ||
                ApplicationOptions.Current.AppType == AppTypes.Complex)
            {
                _adapter.AddFragment(SharedFeedFragment.NewInstance(FeedPlacement.Season, _seasonId), string.Empty);
            }
            else if (showTeamMatches)
            {
                // Add team matches tab if at least one match was found
                _teamMatchesFragment = SharedMatchesFragment.NewInstance(isSimple: false, seasonId: _seasonId, teamId: Settings.AppRelatedTeamId);
                // If this tab finds no matches, TeamMatchesNotFoundHandler rebuilds the pager and
                // tabs with showTeamMatches false.
                _teamMatchesFragment.NoItemsFoundEvent += TeamMatchesNotFoundHandler;
                _adapter.AddFragment(_teamMatchesFragment, string.Empty);
            }

            // All matches tab
            _adapter.AddFragment(SharedMatchesFragment.NewInstance(isSimple: true, seasonId: _seasonId, allowRoundSelection: true), string.Empty);

            // Standings
            if (season.HasTable)
            {
                _adapter.AddFragment(SharedStandingsFragment.NewInstance(_seasonId), string.Empty);
            }

            // Player stats
            _adapter.AddFragment(SharedPlayerStatsFragment.NewInstance(_seasonId, PlayerStatisticType.Goals, allowTypeSelection: true), string.Empty);

            // Keeps one page on each side of the current page alive.
            viewPager.OffscreenPageLimit = 1;
            viewPager.Adapter = _adapter;
        }

        /// <summary>
        /// Sets tab icons by position, so its index arithmetic must follow the order SetupViewPager
        /// used for the same showTeamMatches value.
        /// </summary>
        void SetupTabs(TabLayout tabLayout, Season season, bool showTeamMatches = true)
        {
            if (tabLayout != null)
            {
                // True when SetupViewPager put a feed or team matches tab before all matches,
                // which shifts every later tab by one.
                var isFirstFragmentTeamMatches = ApplicationOptions.Current.AppType == AppTypes.Competition ||
                                                 ApplicationOptions.Current.AppType == AppTypes.Complex ||
                                                 showTeamMatches;

                if (isFirstFragmentTeamMatches)
                {
                    // Club team matches
                    var tab = tabLayout.GetTabAt(0);
                    tab.SetCustomView(new TabViewWithBadge(Context));

                    if (ApplicationOptions.Current.AppType == AppTypes.Competition ||
                        ApplicationOptions.Current.AppType == AppTypes.Complex)
                    {
                        // Feed
                        tab.SetIcon(Resource.Drawable.ic_feed_44dp);
                    }
                    else
                    {
                        // Team matches
                        tab.SetIcon(Resource.Drawable.ic_match_44dp);
                    }
                }

                // All matches
                var tabAfterTeamMatches = tabLayout.GetTabAt(isFirstFragmentTeamMatches ? 1 : 0);
                tabAfterTeamMatches.SetCustomView(new TabViewWithBadge(Context));
                tabAfterTeamMatches.SetIcon(Resource.Drawable.ic_trophy_44dp);

                if (season.HasTable)
                {
                    var tabAfterMatches = tabLayout.GetTabAt(isFirstFragmentTeamMatches ? 2 : 1);
                    tabAfterMatches.SetCustomView(new TabViewWithBadge(Context));
                    tabAfterMatches.SetIcon(Resource.Drawable.ic_tables_44dp);
                }

                // Stats is always the last tab. With a first tab and a table it is index 3; with
                // neither, it is index 1.
                var statisticsTab = tabLayout.GetTabAt(isFirstFragmentTeamMatches ? (season.HasTable ? 3 : 2) : (season.HasTable ? 2 : 1));
                statisticsTab.SetCustomView(new TabViewWithBadge(Context));
                statisticsTab.SetIcon(Resource.Drawable.ic_stats_44dp);
            }
        }

        /// <summary>
        /// Only subscribed for app types other than Competition and Complex. On the UI thread it
        /// rebuilds the pager and tabs without the team matches tab, and it does nothing while no
        /// season is loaded.
        /// </summary>
        void TeamMatchesNotFoundHandler(object sender, EventArgs e)
        {
            Activity?.RunOnUiThread(() =>
            {
                if (_season == null)
                {
                    return;
                }

                if (this._viewPager != null)
                {
                    SetupViewPager(this._viewPager, _season, false);
                }

                if (this._tabLayout != null && this._adapter != null && _adapter.HasFragments)
                {
                    _tabLayout.SetupWithViewPager(this._viewPager);
                    this.SetupTabs(this._tabLayout, _season, false);
                }
            });
        }

        public override string SetYandexMetricaAlias()
        {
            return $"tournament/{_seasonId}/matches";
        }
    }
}
