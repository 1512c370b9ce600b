/*
 * Builds the match centre for a match id passed in the arguments. Once the view exists, it loads
 * the match from the local store or, failing that, from the server, and puts both team names in
 * the title. It then creates the tabs: info and comments always, and broadcast, line-ups,
 * statistics and news only when the match flags them. Each page fragment and its icon are appended
 * together, so the icon list stays index-aligned with the adapter's pages and SetupTabs can put
 * icon i on tab i.
 */
using System.Collections.Generic;
using Android.OS;
using Android.Support.Design.Widget;
using Android.Support.V4.View;
using Android.Views;
using GalneVel.Shared;

namespace Base.Droid
{
    /// <summary>
    /// The match centre: the match's teams in the title and one tab per part of the match (info,
    /// text broadcast, line-ups, statistics, news, comments). Each tab is a page fragment that
    /// loads and refreshes itself.
    /// </summary>
    public class MatchItemFragment : BaseFragment
    {
        const string MATCH_ID_BUNDLE_KEY = "MatchId";

        private int _matchId;
        private ViewPagerAdapter _adapter;
        private ViewPager _viewPager;
        private TabLayout _tabLayout;
        private readonly List<int> _tabIcons = new List<int>();

        public override bool IsNavigationRootFragment => false;

        public static MatchItemFragment NewInstance(int matchId)
        {
            var fragment = new MatchItemFragment();
            var bundle = new Bundle();
            bundle.PutInt(MATCH_ID_BUNDLE_KEY, matchId);
            fragment.Arguments = bundle;
            return fragment;
        }

        public override string OnBecomeVisible()
        {
            return $"match/{_matchId}";
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            if (Arguments != null)
            {
                // _matchId stays 0 when there are no arguments or no key.
                _matchId = Arguments.GetInt(MATCH_ID_BUNDLE_KEY, 0);
            }
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = inflater.Inflate(Resource.Layout.MatchItemFragment, container, false);

            _tabLayout = view.FindViewById<TabLayout>(Resource.Id.tabs);
            _viewPager = view.FindViewById<ViewPager>(Resource.Id.viewPager);

            return view;
        }

        public override async void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);
            // Set once this page's toolbar is the action bar, so the screen below keeps its title.
            Activity.SetTitle(Resource.String.match_centre);

            // The stored match decides the tabs; a match not stored yet is downloaded.
            var matchRepository = await MatchRepository.Create(ApplicationOptions.Current, Device.Instance, C.Instance);
            // The stored match is tried first; the download runs only when that lookup returns
            // null.
            var match = await matchRepository.GetMatchByIdAsync(_matchId) ?? await matchRepository.DownloadMatchByIdAsync(_matchId);
            // The awaits may finish after the fragment has left its activity, so a null Activity
            // stops here before the toolbar or pager is touched; a match found nowhere leaves the
            // screen without tabs.
            if (match == null || Activity == null)
            {
                return;
            }

            Activity.Title = $"{match.Team1Name} - {match.Team2Name}";
            SetupViewPager(match);
            // Must follow SetupViewPager, so the tab layout creates one tab for each page already
            // in the adapter.
            _tabLayout.SetupWithViewPager(_viewPager);
            SetupTabs();
        }

        private void SetupViewPager(Match match)
        {
            _adapter = new ViewPagerAdapter(ChildFragmentManager);
            // The icons are cleared together with the new adapter, so a second setup leaves no
            // stale icons out of step with the pages.
            _tabIcons.Clear();
            AddPage(SharedMatchEventsFragment.NewInstance(_matchId), Resource.Drawable.ic_match_info_44dp);
            if (match.HasBroadcast)
            {
                AddPage(SharedMatchBroadcastFragment.NewInstance(_matchId), Resource.Drawable.ic_broadcast_44dp);
            }
            if (match.HasLineups)
            {
                AddPage(SharedMatchLineupsFragment.NewInstance(_matchId), Resource.Drawable.ic_lineup_44dp);
            }
            if (match.HasStatistics)
            {
                AddPage(SharedMatchStatsFragment.NewInstance(_matchId), Resource.Drawable.ic_stats_44dp);
            }
            if (match.HasNews)
            {
                AddPage(SharedFeedFragment.NewInstance(FeedPlacement.Match, _matchId), Resource.Drawable.ic_feed_44dp);
            }
            AddPage(SharedChatFragment.NewInstance(ChatDisplayType.Comments, ChatRoomType.Match, _matchId), Resource.Drawable.ic_match_chat_44dp);

            // Keeps one page on each side of the current one alive.
            _viewPager.OffscreenPageLimit = 1;
            _viewPager.Adapter = _adapter;
        }

        private void AddPage(Android.Support.V4.App.Fragment fragment, int icon)
        {
            _adapter.AddFragment(fragment, string.Empty);
            _tabIcons.Add(icon);
        }

        private void SetupTabs()
        {
            for (var i = 0; i < _tabIcons.Count; i++)
            {
                // _tabIcons has one entry per page, so GetTabAt(i) finds a tab for each index.
                var tab = _tabLayout.GetTabAt(i);
                tab.SetCustomView(new TabViewWithBadge(Context));
                tab.SetIcon(_tabIcons[i]);
            }
        }

        public override string SetYandexMetricaAlias()
        {
            return $"match/{_matchId}";
        }
    }
}
