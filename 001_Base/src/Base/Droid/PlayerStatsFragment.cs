/*
 * Shows player statistics for one season as three pages of the shared statistics fragment (goals,
 * assists and yellow cards) in a swipeable pager, with an icon tab strip above it. The season id
 * comes in through the constructor, is saved in the instance state, and is read back when the
 * fragment is recreated through the parameterless constructor. OnCreateView builds the pager first
 * and sets up the tabs only once the adapter holds pages, because the tabs are created from the
 * pager's pages.
 */
using Android.Views;
using Android.OS;
using Android.Support.Design.Widget;
using Android.Support.V4.View;
using GalneVel.Shared;

namespace Base.Droid
{
    public class PlayerStatsFragment : BaseFragment
    {
        private const string SEASON_ID_BUNDLE_KEY = "SeasonId";

        private int _seasonId;

        private ViewPagerAdapter _adapter;

        private ViewPager _viewPager;
        private TabLayout _tabLayout;

        public override bool IsNavigationRootFragment { get { return true; } }

        public PlayerStatsFragment()
        {
        }

        public PlayerStatsFragment(int seasonId)
        {
            _seasonId = seasonId;
        }

        /// <summary>
        /// Returns "player_stats/" plus the season id, e.g. "player_stats/12". The id is 0 when
        /// none was given or restored.
        /// </summary>
        public override string OnBecomeVisible() => $"player_stats/{_seasonId}";

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            HasOptionsMenu = false;

            // Only a zero id is replaced, so an id passed to the constructor wins over a saved
            // one. A missing key also yields 0.
            if (savedInstanceState != null && _seasonId == 0)
            {
                _seasonId = savedInstanceState.GetInt(SEASON_ID_BUNDLE_KEY, 0);
            }
        }

        public override void OnSaveInstanceState(Bundle outState)
        {
            base.OnSaveInstanceState(outState);
            // A zero id is not stored, which matches the 0 default that OnCreate reads back.
            if (_seasonId != 0)
            {
                outState.PutInt(SEASON_ID_BUNDLE_KEY, _seasonId);
            }
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            if (Activity != null)
            {
                Activity.Title = Localization.Get("stats");
            }

            View view = inflater.Inflate(Resource.Layout.PlayerStatsFragment, container, false);

            _tabLayout = view.FindViewById<TabLayout>(Resource.Id.tabs);
            _viewPager = view.FindViewById<ViewPager>(Resource.Id.viewPager);

            if (_viewPager != null)
            {
                SetupViewPager(_viewPager);
            }

            // The tab strip is shown and linked only when the pager exists and has pages.
            // SetupWithViewPager creates one tab per page, and SetupTabs relies on that.
            if (_tabLayout != null && _adapter != null && _adapter.HasFragments)
            {
                _tabLayout.Visibility = ViewStates.Visible;
                _tabLayout.SetupWithViewPager(_viewPager);

                SetupTabs(_tabLayout);
            }

            return view;
        }

        private void SetupViewPager(ViewPager viewPager)
        {
            _adapter = new ViewPagerAdapter(ChildFragmentManager);

            _adapter.AddFragment(SharedPlayerStatsFragment.NewInstance(_seasonId, PlayerStatisticType.Goals, false), string.Empty);
            _adapter.AddFragment(SharedPlayerStatsFragment.NewInstance(_seasonId, PlayerStatisticType.Assists, false), string.Empty);
            _adapter.AddFragment(SharedPlayerStatsFragment.NewInstance(_seasonId, PlayerStatisticType.YellowCards, false), string.Empty);

            // Keeps one page on each side of the current one alive, so from the middle page all
            // three stay loaded.
            viewPager.OffscreenPageLimit = 1;
            viewPager.Adapter = _adapter;
        }

        private void SetupTabs(TabLayout tabLayout)
        {
            // The count check ties the three icons to the three pages added in SetupViewPager.
            // With any other count, the tabs keep their default look.
            if (tabLayout != null && tabLayout.TabCount == 3)
            {
                var tabGoals = tabLayout.GetTabAt(0);
                var tabAssists = tabLayout.GetTabAt(1);
                var tabYellowCards = tabLayout.GetTabAt(2);

                tabGoals.SetCustomView(new TabViewWithBadge(Context));
                tabAssists.SetCustomView(new TabViewWithBadge(Context));
                tabYellowCards.SetCustomView(new TabViewWithBadge(Context));

                tabGoals.SetIcon(Resource.Drawable.ic_stats_goals_44dp);
                tabAssists.SetIcon(Resource.Drawable.ic_stats_assists_44dp);
                tabYellowCards.SetIcon(Resource.Drawable.ic_stats_cards_44dp);
            }
        }

        public override string SetYandexMetricaAlias() => string.Empty;
    }
}
