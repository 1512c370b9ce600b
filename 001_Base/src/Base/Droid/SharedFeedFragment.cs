/*
 * Shows a pull-to-refresh list that mixes news, finished matches, a block of hot matches and
 * native ad rows for one placement: the main feed, or the feed of one match, team or season. Each
 * time the page becomes visible, a short one-shot timer starts a load on a background thread. The
 * load first reads from the local repositories, then downloads from the server when a connection
 * exists and the data is stale. Every load rebuilds or extends the shared _dataItems list, inserts
 * ads into it, and swaps in a new adapter on the UI thread. Item clicks on that adapter push
 * detail, gallery, chat or poll screens onto the hosting MainActivity.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Android.App;
using Android.OS;
using Android.Runtime;
using Android.Support.Design.Widget;
using Android.Support.V4.Widget;
using Android.Support.V7.Widget;
using Android.Util;
using Android.Views;
using Android.Widget;
using GalneVel.Shared;

namespace Base.Droid
{
    public class SharedFeedFragment : BaseViewPagerFragment
    {
        /// <summary>
        /// Argument and saved-state keys. NewInstance and OnCreate must use the same keys for the
        /// placement and the entity id to arrive.
        /// </summary>
        private const string ENTITY_ID_BUNDLE_KEY = "EntityId";
        private const string PLACEMENT_ID_BUNDLE_KEY = "PlacementId";
        private const string UPDATE_DATE = "UpdateDate";

        /// <summary>
        /// Ten minutes. DelayTimerElapsed only hits the server again once this much time has passed
        /// since _lastDataUpdate.
        /// </summary>
        private readonly TimeSpan _dataUpdateFrequency = TimeSpan.FromSeconds(600);

        private int _entityId;
        private FeedPlacement _placement;
        /// <summary>
        /// Rows in display order, shared by LoadData, HandleMoPubNativeAd and the adapter. It is
        /// replaced on a full load and appended to on load-more.
        /// </summary>
        private List<FeedItem> _dataItems = new List<FeedItem>();
        /// <summary>
        /// Set for the whole of LoadData. A second call that starts meanwhile, from the timer, a
        /// pull, a scroll or Refresh, returns at once and loads nothing.
        /// </summary>
        private bool _loadingNow;

        private SwipeRefreshLayout _swipeRefreshLayout;
        private RecyclerView _recyclerView;
        private RecyclerView.LayoutManager _layoutManager;
        private LoadMoreScrollListener _scrollListener;
        private FeedAdapter _adapter;

        /// <summary>
        /// Raises Elapsed on a thread-pool thread. All work started from it runs off the UI thread,
        /// which is why view changes go through RunOnUiThread.
        /// </summary>
        private System.Timers.Timer _delayTimer;
        /// <summary>
        /// Time of the last finished server download. It is kept across recreation as ticks, and it
        /// stays at DateTime.MinValue when there is no saved state yet.
        /// </summary>
        private DateTime _lastDataUpdate;

        public SharedFeedFragment()
        {
            // Elapsed stops the timer before loading. Although the default AutoReset repeats, each
            // Start in OnBecomeVisible gives a single load 150 ms later.
            _delayTimer = new System.Timers.Timer();
            _delayTimer.Interval = 150;
            _delayTimer.Elapsed += DelayTimerElapsed;
        }

        /// <summary>
        /// The entity id is the match, team or season id. It is left at 0 for the main feed, which
        /// ignores it.
        /// </summary>
        public static SharedFeedFragment NewInstance(FeedPlacement placement, int entityId = 0)
        {
            var fragment = new SharedFeedFragment();
            var bundle = new Bundle();
            bundle.PutInt(PLACEMENT_ID_BUNDLE_KEY, (int)placement);
            bundle.PutInt(ENTITY_ID_BUNDLE_KEY, entityId);
            fragment.Arguments = bundle;

            return fragment;
        }

        /// <summary>
        /// Returns a route built from the placement, so Team with id 7 gives "team/7/feed", and any
        /// other placement gives an empty string. It also schedules the visibility load by starting
        /// the timer.
        /// </summary>
        public override string OnBecomeVisible()
        {
            if (_delayTimer != null)
            {
                _delayTimer.Start();
            }

            switch (_placement)
            {
            case FeedPlacement.Main:
                return "feed";
            case FeedPlacement.Match:
                return string.Format("match/{0}/feed", _entityId);
            case FeedPlacement.Team:
                return string.Format("team/{0}/feed", _entityId);
            case FeedPlacement.Season:
                return string.Format("season/{0}/feed", _entityId);
            default:
                return string.Empty;
            }
        }

        public override void OnSaveInstanceState(Bundle outState)
        {
            base.OnSaveInstanceState(outState);
            // Only the timestamp is saved, not the rows. After recreation the list is empty, so
            // the timer runs the full DB-plus-API load, while staleness still counts from the
            // saved time.
            outState.PutLong(UPDATE_DATE, _lastDataUpdate.Ticks);
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            if (Arguments != null)
            {
                _entityId = Arguments.GetInt(ENTITY_ID_BUNDLE_KEY, 0);
                // Without arguments, both the id and the placement keep their default values.
                _placement = (FeedPlacement)Arguments.GetInt(PLACEMENT_ID_BUNDLE_KEY, 0);
            }

            if (savedInstanceState != null)
            {
                var ticks = savedInstanceState.GetLong(UPDATE_DATE);
                _lastDataUpdate = new DateTime(ticks);
            }
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            return inflater.Inflate(Resource.Layout.SwipeRefreshRecyclerView, container, false);
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            _swipeRefreshLayout = view.FindViewById<SwipeRefreshLayout>(Resource.Id.swipeRefreshLayout);
            _recyclerView = view.FindViewById<RecyclerView>(Resource.Id.recyclerView);
            // Stays hidden until DrawData has assigned the first adapter.
            _recyclerView.Visibility = ViewStates.Invisible;
            _layoutManager = new LinearLayoutManager(Activity);
            _recyclerView.SetLayoutManager(_layoutManager);
            _recyclerView.SetBackgroundResource(Resource.Color.global_bg_color);

            // A pull goes to the server only and does not clean stale news. The spinner is cleared
            // at the end of LoadData, which is skipped if a load was already running; that running
            // load clears it instead.
            _swipeRefreshLayout.Refresh += async (object sender, EventArgs e) =>
            {
                YandexMetrikaHelper.ReportEvent("ptr", string.Empty, YandexMetrikaScreenName);
                await LoadData(false, true);
            };

            //append mode
            if (_placement == FeedPlacement.Main || _placement == FeedPlacement.Team || _placement == FeedPlacement.Season)
            {
                // The match feed gets no scroll listener, so it never pages. It always shows the
                // whole match feed instead.
                _scrollListener = new LoadMoreScrollListener();
                _recyclerView.AddOnScrollListener(_scrollListener);
                _scrollListener.ScrolledToEnd += async (object sender, EventArgs e) =>
                {
                    // Load-more reads the next page from the DB and then from the server. Both
                    // calls append rather than replace.
                    await LoadData(true, true, true);
                };
            }
        }

        public override void OnPause()
        {
            base.OnPause();
        }

        public void ScrollToTop()
        {
            // The null check covers calls made before the view exists.
            _recyclerView?.SmoothScrollToPosition(0);
        }

        public void Refresh()
        {
            if (_swipeRefreshLayout != null)
            {
                // Shows the spinner at once. The load below is started and not awaited, and it
                // hides the spinner when it ends.
                _swipeRefreshLayout.Refreshing = true;
            }

            LoadData(false, true).Forget();
        }

        private async void DelayTimerElapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            if (_delayTimer != null)
            {
                _delayTimer.Stop();
            }

            // With an empty list, one call reads the DB, draws, then downloads and replaces the
            // rows. With data already shown, the rows are refreshed from the DB and the server is
            // only asked when the data is older than _dataUpdateFrequency.
            if (_dataItems.Count == 0)
            {
                //load all screen
                await LoadData(true, true, false, true);
            }
            else
            {
                //load from DB only visible
                await LoadData(true, false);

                //download newest from server
                if (DateUtility.ShouldUpdateDataFromApi(_lastDataUpdate, _dataUpdateFrequency))
                {
                    await LoadData(false, true, false, true);
                }
            }
        }

        /// <summary>
        /// fromDb and fromApi pick the sources, and they run in that order when both are set.
        /// loadMore appends instead of replacing, and it skips the hot-match block.
        /// cleanNonActualNews runs the repository cleanup after drawing. Any exception ends the
        /// remaining steps but still clears _loadingNow.
        /// </summary>
        private async Task LoadData(bool fromDb, bool fromApi, bool loadMore = false, bool cleanNonActualNews = false)
        {
            if (_loadingNow)
            {
                return;
            }

            // A call that throws is logged at the end of the method and the flag is still cleared,
            // so later loads run again.
            _loadingNow = true;
            try
            {
                // For a fresh load, the range starts now in UTC.
                var startDate = DateUtility.NSNow.ToUniversalTime();

                if (loadMore)
                {
                    // Takes the oldest real row. The hot block dated MaxValue and the ad rows
                    // dated MinValue are excluded. For example, rows at 10:00 and 09:00 plus those
                    // two give 09:00 as the start of the next page. If no row qualifies, the start
                    // stays at now.
                    var lastDataItem = _dataItems.Where(item => item.Date > DateTime.MinValue && item.Date < DateTime.MaxValue).OrderBy(item => item.Date).FirstOrDefault();
                    if (lastDataItem != null)
                    {
                        startDate = lastDataItem.Date;
                    }
                }

                NewsRepository newsRepository = await NewsRepository.Create(ApplicationOptions.Current, Device.Instance, C.Instance);
                MatchRepository matchRepository = await MatchRepository.Create(ApplicationOptions.Current, Device.Instance, C.Instance);

                if (fromDb)
                {
                    IList<News> news = new List<News>();
                    IList<Match> hotMatches = new List<Match>();
                    IList<Match> finishedMatches = new List<Match>();

                    switch (_placement)
                    {
                    case FeedPlacement.Main:
                        // DB reads are capped at 50 news. The match feed ignores startDate and
                        // takes all news of the match.
                        news = await newsRepository.GetDateRangeAsync(startDate, 50);
                        break;
                    case FeedPlacement.Season:
                        news = await newsRepository.GetForSeasonAllAsync(_entityId, startDate, 50);
                        break;
                    case FeedPlacement.Team:
                        news = await newsRepository.GetForTeamAllAsync(_entityId, startDate, 50);
                        break;
                    case FeedPlacement.Match:
                        news = await newsRepository.GetForMatchAllAsync(_entityId);
                        break;
                    }

                    // Only the main feed mixes in finished matches from the DB. Their range is the
                    // span of the news just read, so a page from 09:00 to 18:00 brings in matches
                    // finished in that span.
                    if (_placement == FeedPlacement.Main && news != null && news.Any())
                    {
                        //find finished matches for news to hot blocks
                        var dateStart = news.Min(i => i.Date);
                        var dateEnd = news.Max(i => i.Date);
                        finishedMatches = await matchRepository.GetFinishedDateRangeAsync(dateStart, dateEnd);
                    }

                    // The hot block is built only on a full load, so appended pages never add a
                    // second one.
                    if (!loadMore)
                    {
                        //load superhot matches
                        switch (_placement)
                        {
                        case FeedPlacement.Main:
                            // A club app scopes hot matches to its related team, and a competition
                            // app to its related season. Any other app type passes 0 for both.
                            if (ApplicationOptions.Current.AppType == AppTypes.Club)
                            {
                                hotMatches = await matchRepository.GetHotMatchesAsync(0, Settings.AppRelatedTeamId);
                            }
                            else if (ApplicationOptions.Current.AppType == AppTypes.Competition)
                            {
                                hotMatches = await matchRepository.GetHotMatchesAsync(Settings.AppRelatedSeasonId, 0);
                            }
                            else
                            {
                                hotMatches = await matchRepository.GetHotMatchesAsync(0, 0);
                            }
                            break;
                        case FeedPlacement.Season:
                            hotMatches = await matchRepository.GetHotMatchesAsync(_entityId, 0);
                            break;
                        case FeedPlacement.Team:
                            // A team feed is limited to the app's related season as well as the
                            // team.
                            hotMatches = await matchRepository.GetHotMatchesAsync(Settings.AppRelatedSeasonId, _entityId);
                            break;
                        case FeedPlacement.Match:
                            hotMatches = new List<Match>();
                            break;
                        }
                    }

                    //draw news
                    if (loadMore)
                    {
                        // PrepareDataForAdapter sorts only the new batch, and it is placed after
                        // the rows already shown.
                        _dataItems.AddRange(PrepareDataForAdapter(news, hotMatches, finishedMatches));
                    }
                    else
                    {
                        _dataItems = PrepareDataForAdapter(news, hotMatches, finishedMatches);
                    }
                    DrawData();
                }
                // With no connection this branch is skipped, so _lastDataUpdate stays old and the
                // next visibility tries again.
                if (fromApi && Plugin.Connectivity.CrossConnectivity.Current.IsConnected)
                {
                    IList<News> news = new List<News>();
                    IList<Match> hotMatches = new List<Match>();
                    IList<Match> finishedMatches = new List<Match>();

                    switch (_placement)
                    {
                    case FeedPlacement.Main:
                        // Server pages ask for up to 100 news, and only the first 50 of them are
                        // used in either branch below.
                        news = await newsRepository.DownloadDateRangeAsync(startDate, 100);
                        break;
                    case FeedPlacement.Season:
                        news = await newsRepository.DownloadForSeasonDateRangeAsync(_entityId, startDate, 100);
                        break;
                    case FeedPlacement.Team:
                        news = await newsRepository.DownloadForTeamDateRangeAsync(_entityId, startDate, 100);
                        break;
                    case FeedPlacement.Match:
                        news = await newsRepository.DownloadForMatchAllAsync(_entityId);
                        break;
                    }

                    // A load-more page from the server is stored by the repository and its rows that
                    // the database read above did not have yet are appended to the screen.
                    if (!loadMore)
                    {
                        //hack for main
                        news = news.Take(50).ToList();

                        //load superhot matches
                        switch (_placement)
                        {
                        case FeedPlacement.Main:
                            if (ApplicationOptions.Current.AppType == AppTypes.Club)
                            {
                                hotMatches = await matchRepository.DownloadHotMatchesAsync(0, Settings.AppRelatedTeamId);
                            }
                            else if (ApplicationOptions.Current.AppType == AppTypes.Competition)
                            {
                                hotMatches = await matchRepository.DownloadHotMatchesAsync(Settings.AppRelatedSeasonId, 0);
                            }
                            else
                            {
                                hotMatches = await matchRepository.DownloadHotMatchesAsync(0, 0);
                            }
                            break;
                        case FeedPlacement.Season:
                            hotMatches = await matchRepository.DownloadHotMatchesAsync(_entityId, 0);
                            break;
                        case FeedPlacement.Team:
                            hotMatches = await matchRepository.DownloadHotMatchesAsync(Settings.AppRelatedSeasonId, _entityId);
                            break;
                        case FeedPlacement.Match:
                            hotMatches = new List<Match>();
                            break;
                        }

                        //hack for main about out of range hot matches
                        if (news != null && news.Any() && hotMatches != null && hotMatches.Any())
                        {
                            var dateStart = news.Min(i => i.Date);
                            var dateEnd = news.Max(i => i.Date);
                            finishedMatches = hotMatches.Where(i => i.Date >= dateStart && i.Date <= dateEnd).ToList();
                        }

                        _dataItems = PrepareDataForAdapter(news, hotMatches, finishedMatches);
                        DrawData();
                    }
                    else
                    {
                        // Drops downloaded news whose id matches a News row already shown. Rows
                        // without a News entity give a null id and never match. Here the match
                        // lists are still empty, so only news is appended.
                        _dataItems.AddRange(PrepareDataForAdapter(news.Take(50).Where(n => _dataItems.All(i => (i.Entity as News)?.Id != n.Id)).ToList(), hotMatches, finishedMatches));
                        DrawData();
                    }

                    // Set only after a download has been drawn. A failed or offline load leaves it
                    // unchanged.
                    _lastDataUpdate = DateUtility.NSNow;
                }

                // Skipped when the fragment is detached. In that case the spinner and loader are
                // left as they are.
                Activity?.RunOnUiThread(() =>
                {
                    if (_swipeRefreshLayout != null)
                    {
                        _swipeRefreshLayout.Refreshing = false;
                    }

                    HideLoader();
                });

                if (cleanNonActualNews)
                {
                    // Runs after the rows are drawn. Rows already on screen are not rebuilt by
                    // this call.
                    await newsRepository.DownloadActualIdsAndRemoveAsync();
                }
            }
            catch (Exception e)
            {
                ErrorLog.Log(e);
            }

            _loadingNow = false;
        }

        /// <summary>
        /// Builds a fresh list in newest-first order. Each news item whose type has no cell style
        /// is dropped. Hot matches become one row dated DateTime.MaxValue so they sort first. Each
        /// finished match becomes its own row.
        /// </summary>
        private List<FeedItem> PrepareDataForAdapter(IList<News> news, IList<Match> hotMatches, IList<Match> finishedMatches)
        {
            var dataItems = new List<FeedItem>();

            //новости
            if (news != null && news.Any())
            {
                foreach (var item in news)
                {
                    var cellStyle = FeedItem.CalculateNewsCellStyle(item.Type);
                    if (cellStyle == null)
                    {
                        continue;
                    }

                    dataItems.Add(new FeedItem()
                    {
                        Date = item.Date,
                        CellStyle = cellStyle.Value,
                        Entity = item
                    });
                }
            }

            //горячие матчи
            if (hotMatches != null && hotMatches.Any())
            {
                // Sorted oldest first. OnItemClick relies on this order, because a clicked index
                // inside the block is looked up in this list.
                hotMatches = hotMatches.OrderBy(i => i.Date).ToList();

                dataItems.Add(new FeedItem()
                {
                    Date = DateTime.MaxValue,
                    CellStyle = FeedCellStyle.HotMatches,
                    Entity = hotMatches
                });
            }

            //матчи
            if (finishedMatches != null && finishedMatches.Any())
            {
                foreach (var match in finishedMatches)
                {
                    dataItems.Add(new FeedItem()
                    {
                        Date = match.Date,
                        CellStyle = FeedCellStyle.Match,
                        Entity = match
                    });
                }
            }
            //reorder
            dataItems = dataItems.OrderByDescending(i => i.Date).ToList();

            return dataItems;
        }

        private void DrawData()
        {
            // Ads go into _dataItems itself on the calling thread, before the UI thread builds the
            // adapter. Later code therefore sees them as ordinary rows.
            if (ApplicationOptions.Current.IsAdvertsActive)
            {
                HandleMoPubNativeAd();
            }

            Activity?.RunOnUiThread(() =>
            {
                // A new adapter is built on every draw, so the click and scroll handlers are
                // attached to each new instance.
                _adapter = new FeedAdapter(_dataItems);
                _adapter.ItemClick += OnItemClick;
                _adapter.MatchesScrollStateChanged += OnMatchesScrollChanged;

                if (_recyclerView != null)
                {
                    // Passing false keeps the views already on screen for reuse by the new
                    // adapter.
                    _recyclerView.SwapAdapter(_adapter, false);
                    _recyclerView.Visibility = ViewStates.Visible;
                }
            });
        }

        private void HandleMoPubNativeAd()
        {
            // This inserts into _dataItems itself; after an append the previous ads are still
            // present, so a position that already holds an ad is skipped and only the new rows get
            // ads.
            var itemsCount = _dataItems.Count;
            // The bound stays at the count taken before inserting. For a non-match feed of 25
            // rows, ads go in at 3, 13 and 23, each before the row that is there at that moment.
            var adStartPosition = _placement == FeedPlacement.Match ? 1 : 3; //первый блок рекламы для матча - 1-й, остальные - 3й;
            var adStep = _placement == FeedPlacement.Match ? 5 : 10; //шаг между блоками рекламы для матча - 5, остальные - 10;

            //вставляем MopubNativeAd
            for (var i = adStartPosition; i < itemsCount; i += adStep)
            {
                if (_dataItems[i].CellStyle != FeedCellStyle.MoPubAdvertBig)
                {
                    _dataItems.Insert(i, new FeedItem() { Date = DateTime.MinValue, CellStyle = FeedCellStyle.MoPubAdvertBig, Entity = null });
                }
            }
        }

        private void OnItemClick(object sender, ClickParameters clickParameters)
        {
            // Clicks need the MainActivity host to push screens, and the adapter to map the
            // position back to a row.
            var mainActivity = Activity as MainActivity;
            if (mainActivity == null || _adapter == null)
            {
                return;
            }

            var item = _adapter.Find(clickParameters.Position);
            if (item == null)
            {
                return;
            }

            // A tap on the comments counter opens the chat for any row holding a News. Match rows
            // and the hot block fall through to the switch below.
            if (clickParameters.ItemId == (int)FeedAdapter.ClickedItem.CommentsCount && item.CellStyle != FeedCellStyle.Match && item.CellStyle != FeedCellStyle.HotMatches)
            {
                var itemNews = item.Entity as News;
                if (itemNews != null)
                {
                    YandexMetrikaHelper.ReportEvent("comments/tap", itemNews.Id.ToString(), string.Empty);
                    GAnalytics.Instance.TrackAppEvent("comments/tap", itemNews.Id.ToString());
                    var fragment = FeedChatFragment.NewInstance(itemNews.Id);
                    var tag = BaseActivity.GenerateFragmentTag(fragment, itemNews.Id.ToString());
                    mainActivity.PushFragment(fragment, tag, false, false, true);
                }
            }
            else
            {
                switch (item.CellStyle)
                {
                // Tapping an ad row does nothing here.
                case FeedCellStyle.OurSmallAdvert:
                case FeedCellStyle.OurSquareAdvert:
                    break;
                case FeedCellStyle.News:
                case FeedCellStyle.Briefly:
                case FeedCellStyle.Photo:
                case FeedCellStyle.Video:
                case FeedCellStyle.AutoPost:
                case FeedCellStyle.AutoInstagram:
                case FeedCellStyle.AutoTwitter:
                case FeedCellStyle.AutoYoutube:
                    
                    var news = item.Entity as News;
                    if (news == null)
                    {
                        break;
                    }

                    //картинка новости кликалась
                    if (item.CellStyle == FeedCellStyle.Briefly && clickParameters.ItemId == (int)FeedAdapter.ClickedItem.Image)
                    {
                        var galleryPhoto = Photo.ParseOne(news.TitlePhoto);
                        if (galleryPhoto != null)
                        {
                            mainActivity.StartGalleryActivity(new List<Photo>{ galleryPhoto });
                            return;
                        }
                    }

                    //картинка в фотоновости кликалась
                    if (item.CellStyle == FeedCellStyle.Photo && clickParameters.ItemId == (int)FeedAdapter.ClickedItem.Image)
                    {
                        var galleryPhotos = Photo.ParseList(news.Photos);
                        mainActivity.StartGalleryActivity(galleryPhotos);
                        return;
                    }

                    Android.Support.V4.App.Fragment fragmentWithScroll;
                    // News with a URL opens in the web screen. All other news opens the native
                    // item screen by id.
                    if (!string.IsNullOrWhiteSpace(news.Url))
                    {
                        fragmentWithScroll = FeedWebItemFragment.NewInstance(news.Url);
                    }
                    else
                    {
                        fragmentWithScroll = FeedItemFragment.NewInstance(news.Id);
                    }

                    var tagWithScroll = BaseActivity.GenerateFragmentTag(fragmentWithScroll, news.Id.ToString());

                    mainActivity.PushFragment(fragmentWithScroll, tagWithScroll, false, false, true);
                    break;
                // Poll rows also carry a News entity, but they open the poll screen.
                case FeedCellStyle.Poll:
                    var poll = item.Entity as News;
                    if (poll == null)
                    {
                        break;
                    }

                    var fragmentPoll = FeedItemPollFragment.NewInstance(poll.Id);
                    var tagPoll = BaseActivity.GenerateFragmentTag(fragmentPoll, poll.Id.ToString());

                    mainActivity.PushFragment(fragmentPoll, tagPoll, false, false, true);
                    break;
                case FeedCellStyle.Match:
                    var match = item.Entity as Match;
                    if (match == null)
                    {
                        break;
                    }

                    var fragment = MatchItemFragment.NewInstance(match.Id);
                    var tag = BaseActivity.GenerateFragmentTag(fragment, match.Id.ToString());

                    mainActivity.PushFragment(fragment, tag, false, false, true);
                    break;
                case FeedCellStyle.HotMatches:
                    var hotMatches = item.Entity as List<Match>;
                    if (hotMatches != null && hotMatches.Any())
                    {
                        // For the hot block, the item id is the index of the tapped match in the
                        // sorted list. An index past the end finds nothing and no screen opens.
                        var itemId = clickParameters.ItemId;
                        var selectedMatch = hotMatches.Skip(itemId).FirstOrDefault();
                        if (selectedMatch != null)
                        {
                            var fragmentHot = MatchItemFragment.NewInstance(selectedMatch.Id);
                            var tagHot = BaseActivity.GenerateFragmentTag(fragmentHot, selectedMatch.Id.ToString());

                            mainActivity.PushFragment(fragmentHot, tagHot, false, false, true);
                        }
                    }

                    break;
                }
            }
        }

        private void OnMatchesScrollChanged(object sender, int state)
        {
            if (_swipeRefreshLayout != null)
            {
                // Pull-to-refresh is enabled only while the inner match list is idle. A pull is
                // then not started while that list is being scrolled.
                _swipeRefreshLayout.Enabled = (state == RecyclerView.ScrollStateIdle);
            }
        }

        /// <summary>
        /// Only the match feed gives an alias, using the same route form as OnBecomeVisible. Every
        /// other placement returns an empty string.
        /// </summary>
        public override string SetYandexMetricaAlias()
        {
            switch (_placement)
            {
            case FeedPlacement.Match:
                return string.Format("match/{0}/feed", _entityId);
            }

            return string.Empty;
        }
    }
}
