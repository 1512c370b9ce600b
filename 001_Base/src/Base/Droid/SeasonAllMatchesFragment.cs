/*
 * Shows every round of one season as a scrollable tab strip over a view pager, with one match-list
 * page per round. OnCreateView inflates the layout and starts an API-only LoadData. LoadData
 * fetches the rounds asynchronously and hands them to DrawData. DrawData hides the progress bar
 * and, on the UI thread, builds the pager through SetupViewPager and then selects the tab of the
 * current round. The season id comes from the constructor argument or, after re-creation, from
 * saved instance state, and _loadingNow stops loads from overlapping.
 */
using System;
using System.Collections.Generic;
using Android.OS;
using Android.Views;
using Android.Widget;
using Square.Picasso;
using Android.Graphics;
using GalneVel.Shared;
using Android.App;
using System.Linq;
using Android.Support.V4.View;
using Android.Support.Design.Widget;

namespace Base.Droid {
    public class SeasonAllMatchesFragment : BaseFragment
    {
        private const string SEASON_ID_BUNDLE_KEY = "SeasonId";

        /// <summary>
        /// Zero means no season is set: OnSaveInstanceState then writes nothing, and OnCreate tries
        /// to restore the id from the bundle.
        /// </summary>
        private int _seasonId;
        private TabLayout _tabLayout;
        private ViewPager _viewPager;
        private ViewPagerAdapter _adapter;
        private ProgressBar _bgProgressBar;
        /// <summary>
        /// Stays set for the whole of LoadData, so a second call made while one is in flight
        /// returns at once and is dropped rather than queued.
        /// </summary>
        private bool _loadingNow;

        public override bool IsNavigationRootFragment
        {
            get { return true; }
        }

        public SeasonAllMatchesFragment()
        {

        }

        /// <summary>
        /// Instances the system creates through the parameterless constructor get no id here and
        /// depend on OnCreate restoring it from the bundle.
        /// </summary>
        public SeasonAllMatchesFragment(int seasonId)
        {
            _seasonId = seasonId;
        }

        public override string OnBecomeVisible() {
            return string.Format("matchlist/{0}", _seasonId);
        }

        public override void OnSaveInstanceState(Bundle outState)
        {
            base.OnSaveInstanceState(outState);
            if(_seasonId != 0) {
                outState.PutInt(SEASON_ID_BUNDLE_KEY, _seasonId);
            }
        }
        public override void OnCreate(Bundle savedInstanceState) {
            base.OnCreate(savedInstanceState);
            if(savedInstanceState != null) {
                // An id already given by the constructor wins over the saved one; a missing key
                // yields 0.
                if(_seasonId == 0) {
                    _seasonId = savedInstanceState.GetInt(SEASON_ID_BUNDLE_KEY, 0);
                }
            }
        }
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState) {
            if(Activity != null) {
                this.Activity.SetTitle(Resource.String.matches);
            }
            var view = inflater.Inflate(Resource.Layout.SeasonAllMatchesFragment, container, false);

            _bgProgressBar = view.FindViewById<ProgressBar>(Resource.Id.bgProgressBar);
            _tabLayout = view.FindViewById<TabLayout>(Resource.Id.tabs);
            _viewPager = view.FindViewById<ViewPager>(Resource.Id.viewPager);

            _tabLayout.Visibility = ViewStates.Visible;
            _tabLayout.TabMode = TabLayout.ModeScrollable;
            // The pager stays hidden until SetupViewPager has pages to show.
            _viewPager.Visibility = ViewStates.Gone;
            LoadData(false, true);
            return view;
        }

        /// <summary>
        /// async void, so callers cannot await it; resetting _loadingNow at the end is the only
        /// sign that it finished.
        /// </summary>
        private async void LoadData(bool fromDb, bool fromApi) {
            if(_loadingNow) return;
            _loadingNow = true;
            var roundRepository = await RoundRepository.Create(ApplicationOptions.Current, Device.Instance, C.Instance);
            var allRounds = new List<Round>();
            if(fromDb) {
                allRounds = await roundRepository.GetAllRoundsForSeasonAsync(_seasonId);
            }
            // With fromDb false the list starts empty, and an API result replaces it only when it
            // is non-null and non-empty, so a failed download draws a pager with no pages and no
            // tabs.
            if(fromApi) {
                var allRoundsFromApi = await roundRepository.DownloadAllRoundsForSeasonAsync(_seasonId);
                if(allRoundsFromApi != null && allRoundsFromApi.Any()) {
                    allRounds = allRoundsFromApi;
                }
            }
            DrawData(allRounds);
            _loadingNow = false;
        }

        private void DrawData(List<Round> allRounds) {
            HideLoader();
            if(Activity != null) {
                // Posted to the UI thread because LoadData may resume off it after its awaits.
                Activity.RunOnUiThread(() => {
                    var viewPagerDefaultItemNumber = 0;
                    if(_viewPager != null) {
                        viewPagerDefaultItemNumber = SetupViewPager(_viewPager, allRounds);
                    }

                    // Tabs are wired only when the adapter has pages, and the selected index is
                    // then a valid position because it was taken from the same list.
                    if(_tabLayout != null && _adapter != null && _adapter.HasFragments) {
                        _tabLayout.SetupWithViewPager(_viewPager);
                        _tabLayout.GetTabAt(viewPagerDefaultItemNumber).Select();
                    }
                });
            }
        }

        private int SetupViewPager(ViewPager viewPager, List<Round> allRounds)
        {
            viewPager.Visibility = ViewStates.Visible;

            var viewPagerDefaultSelectedItemNumber = 0;
            // The current round is the one with the earliest EndDate still in the future; if every
            // round has ended, the last list item is used. Example: rounds ending yesterday,
            // tomorrow and next week give index 1. An empty list leaves the default 0.
            var current = allRounds.Where(i => i.EndDate > DateTime.UtcNow).OrderBy(i => i.EndDate).FirstOrDefault();
            if(current == null) {
                current = allRounds.LastOrDefault();
            }
            _adapter = new ViewPagerAdapter(ChildFragmentManager);
            for(var i = 0; i < allRounds.Count; i++) {
                var roundFragment = SharedMatchesFragment.NewInstance(true, _seasonId, 0, allRounds[i].RoundId, allRounds[i].Gameweek, false);
                _adapter.AddFragment(roundFragment, allRounds[i].Name);
                // Reference comparison, so current must be an element of this same list, which
                // both selections above ensure.
                if(allRounds[i] == current) {
                    viewPagerDefaultSelectedItemNumber = i;
                }
            }
            // Keeps one page on each side of the visible page alive.
            viewPager.OffscreenPageLimit = 1;
            viewPager.Adapter = _adapter;

            return viewPagerDefaultSelectedItemNumber;
        }

        private void HideLoader() {
            if(Activity != null) {
                Activity.RunOnUiThread(() => {
                    if(_bgProgressBar != null) {
                        _bgProgressBar.Visibility = ViewStates.Gone;
                    }
                });
            }
        }

        /// <summary>
        /// This screen reports an empty analytics alias.
        /// </summary>
        public override string SetYandexMetricaAlias()
        {
            return string.Empty;
        }
    }
}
