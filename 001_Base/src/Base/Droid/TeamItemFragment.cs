/*
 * Shows one team's screen. A fragment is created with a team id in its arguments, loads that team
 * once its view exists, sets the activity title, builds four paged child screens with icon tabs
 * and wires a favourite button. The id goes from NewInstance through the arguments bundle into
 * _teamId in OnCreate, and every later step reads it from there. OnCreateView only inflates the
 * layout and finds the pager and tabs. OnViewCreated fills them asynchronously, so pages and tabs
 * appear only after the team lookup finishes. The favourite button toggles the team alias in
 * Settings.FavoriteTeams, changes the shown likes count locally and then reports the change to the
 * repository.
 */
using System;
using Android.OS;
using Android.Graphics;
using Android.Views;
using Android.Widget;
using Android.Support.V4.View;
using Android.Support.Design.Widget;

using GalneVel.Shared;
using System.Collections.Generic;
using System.Linq;

namespace Base.Droid
{
    public class TeamItemFragment : BaseFragment
    {
        public override bool IsNavigationRootFragment
            => false;

        /// <summary>
        /// Key under which NewInstance stores the team id and OnCreate reads it back; both sides
        /// must use this same string.
        /// </summary>
        const string TEAM_ID_BUNDLE_KEY = "TeamId";
        private int _teamId;
        /// <summary>
        /// Created in SetupViewPager, so it stays null until a team has loaded; the tab setup
        /// checks for that.
        /// </summary>
        private ViewPagerAdapter _adapter;
        private ViewPager _viewPager;
        private TabLayout _tabLayout;
        /// <summary>
        /// Assigned only after the team loads in OnViewCreated, so UpdateFavouritesCount relies on
        /// that having happened first.
        /// </summary>
        private TextView _btnFavCount;

        public TeamItemFragment() { }

        /// <summary>
        /// The id is passed through Arguments because the framework recreates fragments with the
        /// empty constructor and restores Arguments, not constructor values.
        /// </summary>
        public static TeamItemFragment NewInstance(int teamId)
        {
            var fragment = new TeamItemFragment();

            var bundle = new Bundle();
            bundle.PutInt(TEAM_ID_BUNDLE_KEY, teamId);
            fragment.Arguments = bundle;

            return fragment;
        }

        public override string OnBecomeVisible()
        {
            // Screen identifier built from the id, e.g. a team id of 12 yields "team/12".
            return $"team/{_teamId}";
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            // Without this flag OnCreateOptionsMenu is not called and TeamItemMenu never appears.
            HasOptionsMenu = true;

            if (Arguments != null)
            {
                // A missing key yields 0, and with no Arguments at all _teamId also keeps its
                // default of 0.
                _teamId = Arguments.GetInt(TEAM_ID_BUNDLE_KEY, 0);
            }
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = inflater.Inflate(Resource.Layout.TeamItemFragment, container, false);

            _tabLayout = view.FindViewById<TabLayout>(Resource.Id.tabs);
            _viewPager = view.FindViewById<ViewPager>(Resource.Id.viewPager);
            _tabLayout.Visibility = ViewStates.Visible;

            return view;
        }

        /// <summary>
        /// Being async void, this returns to the lifecycle at the first await, and the rest resumes
        /// later, possibly after the user has moved on.
        /// </summary>
        public override async void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            // A team not stored yet (the drawer's own team on a first start) is looked up among the
            // teams of the app's season on the server.
            var teamRepository = await TeamRepository.Create(ApplicationOptions.Current, Device.Instance, C.Instance);
            // The local GetAsync is tried first, and only a null result triggers the season
            // download. FirstOrDefault then picks the matching id, leaving team null if the season
            // does not contain it.
            var team = await teamRepository.GetAsync(_teamId) ?? (await teamRepository.DownloadForSeasonAsync(Settings.AppRelatedSeasonId)).FirstOrDefault(t => t.Id == _teamId);

            // A screen the user left while the team loaded is no longer added: it builds no pages.
            if (team != null && IsAdded)
            {
                if (Activity != null)
                {
                    Activity.Title = team.Name;
                }

                if (_viewPager != null)
                {
                    // Must run before the tab setup, because SetupWithViewPager creates one tab
                    // per adapter page.
                    SetupViewPager(_viewPager);
                }

                // The tabs are wired only when the adapter actually holds pages.
                if (_tabLayout != null && _adapter != null && _adapter.HasFragments)
                {
                    _tabLayout.SetupWithViewPager(_viewPager);
                    SetupTabs(_tabLayout);
                }

                _btnFavCount = view.FindViewById<TextView>(Resource.Id.textViewFavBtn);
                _btnFavCount.Visibility = ViewStates.Visible;

                if (_btnFavCount != null)
                {
                    _btnFavCount.SetTypeface(Font.DinDisplayProMedium, TypefaceStyle.Normal);
                    // The icon reflects whether the alias is currently in Settings.FavoriteTeams.
                    _btnFavCount.SetCompoundDrawablesWithIntrinsicBounds(GetFavouriteButtonDrawableResource(team.Alias), 0, 0, 0);

                    // The handler captures this load's team and teamRepository, so every later
                    // click updates that same team instance.
                    _btnFavCount.Click += async (sender, e) =>
                    {
                        // The changed collection is assigned back to Settings.FavoriteTeams so
                        // that its setter receives the change.
                        var favoriteTeams = Settings.FavoriteTeams;

                        if (favoriteTeams.Contains(team.Alias))
                        {
                            favoriteTeams.Remove(team.Alias);
                            Settings.FavoriteTeams = favoriteTeams;
                            // Runs after the settings write, so GetFavouriteButtonDrawableResource
                            // already sees the team as removed and returns the "none" icon.
                            _btnFavCount.SetCompoundDrawablesWithIntrinsicBounds(GetFavouriteButtonDrawableResource(team.Alias), 0, 0, 0);
                            // The local count changes before the repository call, so the label
                            // updates without waiting for the server.
                            team.LikesCount--;
                            UpdateFavouritesCount(team);
                            // false reports an unlike and true in the other branch reports a like.
                            await teamRepository.IncrementLikesAsync(team.Id, false);
                        }
                        else
                        {
                            favoriteTeams.Add(team.Alias);
                            Settings.FavoriteTeams = favoriteTeams;
                            _btnFavCount.SetCompoundDrawablesWithIntrinsicBounds(GetFavouriteButtonDrawableResource(team.Alias), 0, 0, 0);
                            team.LikesCount++;
                            UpdateFavouritesCount(team);
                            await teamRepository.IncrementLikesAsync(team.Id, true);
                        }

                        // The menu is redrawn only when the host activity is a MainActivity.
                        var activity = Activity as MainActivity;
                        if (activity != null)
                        {
                            activity.RedrawMenu();
                        }
                    };
                }

                // Shows the loaded count once, before any click.
                UpdateFavouritesCount(team);
            }
        }

        public override void OnCreateOptionsMenu(IMenu menu, MenuInflater inflater)
        {
            inflater.Inflate(Resource.Menu.TeamItemMenu, menu);
        }

        private void SetupViewPager(ViewPager viewPager)
        {
            // The child fragment manager makes the pages children of this fragment.
            _adapter = new ViewPagerAdapter(ChildFragmentManager);
            // The order of these four pages fixes the tab indices 0 to 3 that SetupTabs uses.
            // Titles stay empty because the tabs show icons.
            _adapter.AddFragment(SharedFeedFragment.NewInstance(FeedPlacement.Team, _teamId), string.Empty);
            _adapter.AddFragment(SharedMatchesFragment.NewInstance(false, Settings.AppRelatedSeasonId, _teamId, 0, 0, false), string.Empty);
            _adapter.AddFragment(SharedStandingsFragment.NewInstance(Settings.AppRelatedSeasonId, _teamId), string.Empty);
            _adapter.AddFragment(SharedSquadFragment.NewInstance(Settings.AppRelatedSeasonId, _teamId), string.Empty);

            // Keeps one page on each side of the current page alive.
            viewPager.OffscreenPageLimit = 1;
            viewPager.Adapter = _adapter;
        }

        private void SetupTabs(TabLayout tabLayout)
        {
            // Icons are set only when there are exactly four tabs, matching the four pages; any
            // other count leaves the default tabs untouched.
            if (tabLayout != null && tabLayout.TabCount == 4)
            {
                var feedTab = tabLayout.GetTabAt(0);
                var matchesTab = tabLayout.GetTabAt(1);
                var standingsTab = tabLayout.GetTabAt(2);
                var squadTab = tabLayout.GetTabAt(3);

                feedTab.SetCustomView(new TabViewWithBadge(Context));
                matchesTab.SetCustomView(new TabViewWithBadge(Context));
                standingsTab.SetCustomView(new TabViewWithBadge(Context));
                squadTab.SetCustomView(new TabViewWithBadge(Context));

                feedTab.SetIcon(Resource.Drawable.ic_feed_44dp);
                matchesTab.SetIcon(Resource.Drawable.ic_match_44dp);
                standingsTab.SetIcon(Resource.Drawable.ic_tables_44dp);
                squadTab.SetIcon(Resource.Drawable.ic_lineup_44dp);
            }
        }

        private void UpdateFavouritesCount(Team team)
        {
            // A zero or negative count shows "0" instead of going through the formatter. For
            // example, a count of 0 that is unliked becomes -1 and still displays 0.
            if (team.LikesCount > 0)
            {
                _btnFavCount.Text = StringUtil.FormatLikesCount(team.LikesCount);
            }
            else
            {
                _btnFavCount.Text = string.Format("{0}", 0);
            }
        }

        /// <summary>
        /// Returns the "on" bell for favourites and the "none" bell otherwise.
        /// </summary>
        private int GetFavouriteButtonDrawableResource(string teamAlias)
        {
            if (!Settings.FavoriteTeams.Contains(teamAlias))
            {
                return Resource.Drawable.ic_notifications_none_white_24dp;
            }

            return Resource.Drawable.ic_notifications_on_white_24dp;
        }

        public override string SetYandexMetricaAlias()
        {
            return string.Empty;
        }
    }
}
