/*
 * Shows one news item on screen. The item's id comes from the fragment arguments. OnViewCreated
 * loads the item from the local repository, or downloads it when it is missing there, and then
 * fills in the title, date, source, video, lead image, HTML body, source link, share panel, ad and
 * top comments. The total comment count is fetched separately on every resume and pushed into the
 * adapter and the floating panel. A scroll listener shows the floating comment panel only while
 * the comment block is off screen. Comment taps open the chat screen, and like taps go through
 * Like and then update the local database and the adapter.
 */
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Support.V4.App;
using Android.Support.V4.Widget;
using Android.Support.V7.Widget;
using Android.Text;
using Android.Text.Style;
using Android.Views;
using Android.Webkit;
using Android.Widget;
using Java.Lang;
using Square.Picasso;
using GalneVel.Shared;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace Base.Droid
{
    /// <summary>
    /// Create instances through NewInstance so that Arguments carries the item id. Without
    /// arguments, _newsId stays 0 and every query and analytics path uses id 0.
    /// </summary>
    public class FeedItemFragment : BaseFragment
    {
        /// <summary>
        /// Bundle key that NewInstance writes and OnCreate reads. The two must match or the id
        /// silently falls back to 0.
        /// </summary>
        private const string NEWS_ID_BUNDLE_KEY = "NewsId";

        /// <summary>
        /// Id of the shown item. It feeds the repository queries, the chat fragments, the share
        /// dialog and the analytics paths such as "content/123".
        /// </summary>
        private int _newsId;
        /// <summary>
        /// Total comment count for this item's chat room. It stays 0 until the first
        /// UpdateCommentsCount query completes.
        /// </summary>
        private int _allCommentsCount;

        /// <summary>
        /// Kept as fields because UpdateCommentsCount and the click handlers run outside
        /// OnViewCreated. _adapter stays null when the item has no top comments, and those methods
        /// check it before use.
        /// </summary>
        private RecyclerView _rvTopComments;
        private TopCommentsAdapter _adapter;
        private ViewGroup _commentsFloatingPanel;

        /// <summary>
        /// Always false, so the host never treats this screen as a navigation root.
        /// </summary>
        public override bool IsNavigationRootFragment {
            get { return false; }
        }

        /// <summary>
        /// Android re-creates fragments through a parameterless constructor. All state therefore
        /// has to come from Arguments, not from constructor parameters.
        /// </summary>
        public FeedItemFragment()
        {
        }

        /// <summary>
        /// Example: NewInstance(123) stores 123 under "NewsId". When Android restores the fragment,
        /// OnCreate reads 123 back from the same bundle.
        /// </summary>
        public static FeedItemFragment NewInstance(int newsId)
        {
            var fragment = new FeedItemFragment();
            var bundle = new Bundle();
            bundle.PutInt(NEWS_ID_BUNDLE_KEY, newsId);
            fragment.Arguments = bundle;
            return fragment;
        }

        /// <summary>
        /// Returns the screen path, for example "feed/123" when _newsId is 123.
        /// </summary>
        public override string OnBecomeVisible()
        {
            return string.Format("feed/{0}", _newsId);
        }

        /// <summary>
        /// The count is refreshed on every resume, so returning from the chat screen shows new
        /// comments. UpdateCommentsCount is async void, so OnResume returns before the count
        /// arrives.
        /// </summary>
        public override void OnResume()
        {
            base.OnResume();
            UpdateCommentsCount();
        }

        /// <summary>
        /// HasOptionsMenu must be true for OnCreateOptionsMenu to be called. Missing arguments, or
        /// a missing key, leave _newsId at 0.
        /// </summary>
        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            HasOptionsMenu = true;

            if (Arguments != null)
            {
                _newsId = Arguments.GetInt(NEWS_ID_BUNDLE_KEY, 0);
            }
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            if (Activity != null)
            {
                // The title is blanked, and only when the fragment is attached; Activity is null
                // when it is detached.
                Activity.Title = string.Empty;
            }
            return inflater.Inflate(Resource.Layout.FeedItemFragment, container, false);
        }

        /// <summary>
        /// This is async void, so the lifecycle does not wait for it, and the fragment can be
        /// detached at each await. The order is: find the views, set the fonts, load the item,
        /// fetch the top comments, check the Context, then fill the views.
        /// </summary>
        public override async void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            var imageViewContainer = view.FindViewById<ViewGroup>(Resource.Id.imageViewContainer);
            var imageView = view.FindViewById<ImageView>(Resource.Id.imageView);
            var imageViewPhotoIcon = view.FindViewById<ImageView>(Resource.Id.imageViewPhotoIcon);
            var textViewPhotosCount = view.FindViewById<TextView>(Resource.Id.textViewPhotosCount);

            var layoutDateSourceTop = view.FindViewById<ViewGroup>(Resource.Id.layoutDateSourceTop);
            var textViewDateTop = view.FindViewById<TextView>(Resource.Id.textViewDateTop);
            var textViewSourceTop = view.FindViewById<TextView>(Resource.Id.textViewSourceTop);

            var layoutDateSourceBottom = view.FindViewById<ViewGroup>(Resource.Id.layoutDateSourceBottom);
            var textViewDateBottom = view.FindViewById<TextView>(Resource.Id.textViewDateBottom);
            var textViewSourceBottom = view.FindViewById<TextView>(Resource.Id.textViewSourceBottom);

            var textViewTitle = view.FindViewById<TextView>(Resource.Id.textViewTitle);
            var textViewSmallTitle = view.FindViewById<TextView>(Resource.Id.textViewSmallTitle);
            var webView = view.FindViewById<WebView>(Resource.Id.webView);

            var videoWebView = view.FindViewById<VideoWebView>(Resource.Id.videoWebView);

            var layoutMoreContainer = view.FindViewById<LinearLayout>(Resource.Id.layoutMoreContainer);
            var textViewMoreLabel = view.FindViewById<TextView>(Resource.Id.textViewMoreLabel);
            var textViewMoreSource = view.FindViewById<TextView>(Resource.Id.textViewMoreSource);

            var sharePanel = view.FindViewById<SharePanelView>(Resource.Id.sharePanelView);

            var commentsDefaultUnit = view.FindViewById<ViewGroup>(Resource.Id.layoutCommentsDefault);
            var btnWriteComment = view.FindViewById<Button>(Resource.Id.btnWriteComment);

            _rvTopComments = view.FindViewById<RecyclerView>(Resource.Id.recyclerViewTopComments);
            _commentsFloatingPanel = view.FindViewById<ViewGroup>(Resource.Id.layoutCommentsFloatingPanel);
            var textViewCommentsCount = view.FindViewById<TextView>(Resource.Id.textViewCommentsCount);

            var scrollViewMain = view.FindViewById<NestedScrollView>(Resource.Id.scrollViewMain);
            var imageViewArrow = view.FindViewById<ImageView>(Resource.Id.imageViewArrow);

            textViewPhotosCount.SetTypeface(Font.RobotoMedium, TypefaceStyle.Normal);

            textViewTitle.SetTypeface(Font.RobotoMedium, TypefaceStyle.Normal);
            textViewSmallTitle.SetTypeface(Font.RobotoRegular, TypefaceStyle.Normal);

            textViewDateTop.SetTypeface(Font.RobotoRegular, TypefaceStyle.Normal);
            textViewSourceTop.SetTypeface(Font.RobotoRegular, TypefaceStyle.Normal);

            textViewDateBottom.SetTypeface(Font.RobotoRegular, TypefaceStyle.Normal);
            textViewSourceBottom.SetTypeface(Font.RobotoRegular, TypefaceStyle.Normal);

            textViewMoreLabel.SetTypeface(Font.RobotoRegular, TypefaceStyle.Normal);
            textViewMoreSource.SetTypeface(Font.RobotoRegular, TypefaceStyle.Normal);

            textViewCommentsCount.SetTypeface(Font.RobotoRegular, TypefaceStyle.Normal);

            // JavaScript is enabled for the body WebView that receives the article HTML below.
            webView.Settings.JavaScriptEnabled = true;

            // Only the news repository has an awaited factory; the comment repository is created
            // synchronously.
            var repository = await NewsRepository.Create(ApplicationOptions.Current, Device.Instance, C.Instance);

            var commentsRepository = ChatMessageRepository.Create(ApplicationOptions.Current, Device.Instance, C.Instance);

            // The item is looked up locally first. If the local miss is followed by a failed
            // download, both misses are logged and the method returns, leaving the layout in its
            // inflated defaults.
            News newsItem = await repository.GetAsync(_newsId);

            // DB
            if (newsItem == null)
            {
                ErrorLog.Log(new System.Exception(string.Format("Can't find news item in DB. ID: {0}", _newsId)));
                newsItem = await repository.DownloadAsync(_newsId);

                if (newsItem == null)
                {
                    ErrorLog.Log(new System.Exception(string.Format("Can't get news item from API. ID: {0}", _newsId)));
                    return;
                }
            }

            // Fetches at most three of the most-liked comments, in the device language. The count
            // of this list decides which comment layout is shown further down.
            var topMessages = await commentsRepository.GetTopLikedMessages(Settings.AppId, ChatRoomType.News, _newsId, Device.Instance.Language, 3);

            // The user may have left the screen while the item was loading.
            if (Context == null)
            {
                return;
            }

            // The date is converted to local time before formatting. Items with web content show
            // the date and source at the top with the large title. Other items show them at the
            // bottom with the small title. In each pair exactly one view is visible.
            var dateStr = DateUtility.Format(DateUtility.ConvertToLocalTimeZone(newsItem.Date), DateUtility.DateFormat.NewsDateTime);
            if (newsItem.HasWebViewContent)
            {
                layoutDateSourceTop.Visibility = ViewStates.Visible;
                layoutDateSourceBottom.Visibility = ViewStates.Gone;

                textViewDateTop.Text = dateStr;
                ViewHelper.DisplayNewsSource(textViewSourceTop, newsItem);

                textViewTitle.Visibility = ViewStates.Visible;
                textViewSmallTitle.Visibility = ViewStates.Gone;

                textViewTitle.Text = newsItem.Title;
            }
            else
            {
                layoutDateSourceTop.Visibility = ViewStates.Gone;
                layoutDateSourceBottom.Visibility = ViewStates.Visible;

                textViewDateBottom.Text = dateStr;
                ViewHelper.DisplayNewsSource(textViewSourceBottom, newsItem);

                textViewTitle.Visibility = ViewStates.Gone;
                textViewSmallTitle.Visibility = ViewStates.Visible;

                textViewSmallTitle.Text = newsItem.Title;
            }

            if (newsItem.HasVideo)
            {
                // The player height keeps a 320:180 ratio to the width in dp. For example, a width
                // of 360 dp gives 360 * 180 / 320 = 202, because integer division drops the .5.
                var html = C.VideoHtmlTemplate(newsItem.VideoUrl, Device.Instance.ScreenWidthDp, Device.Instance.ScreenWidthDp * 180 / 320, newsItem.Id);

                videoWebView.Visibility = ViewStates.Visible;
                VideoHelper.SetupWebView(videoWebView);

                if (newsItem.VideoUrl.ToLower().Contains("//twitter.com"))
                {
                    videoWebView.LoadDataWithBaseURL("https://twitter.com", html, "text/html; charset=UTF-8", "UTF-8", "");
                }
                else
                {
                    videoWebView.LoadData(html, "text/html; charset=UTF-8", "UTF-8");
                }
            }
            else
            {
                videoWebView.Visibility = ViewStates.Gone;
            }

            // TitlePhoto takes priority. When it is empty, the first entry of Photos is used. When
            // both are absent, image is null and the image container is hidden.
            var photosList = Photo.ParseList(newsItem.Photos);
            var image = string.IsNullOrEmpty(newsItem.TitlePhoto) ? photosList.FirstOrDefault() : Photo.ParseOne(newsItem.TitlePhoto);

            if (image != null && imageView != null)
            {
                imageViewContainer.Visibility = ViewStates.Visible;

                // The height here uses ScreenWidth in pixels, unlike the dp width used for the
                // video. For example, 1080 px gives 1080 * 180 / 320 = 607 px.
                imageView.LayoutParameters.Height = Device.Instance.ScreenWidth * 180 / 320;

                Picasso.With(Context).Load(image.ImageUrl).Into(imageView);
                // The photo icon is shown only for items of type 40.
                imageViewPhotoIcon.Visibility = newsItem.Type == 40 ? ViewStates.Visible : ViewStates.Gone;

                // The count appears only for two or more photos. The text starts with three
                // spaces, and the first one (range 0 to 1) is replaced by the gallery icon. For
                // example, 5 photos gives an icon followed by "  5 photos", using the localized
                // word.
                if (photosList.Count > 1)
                {
                    var photosCountText = string.Format("   {0} {1}", photosList.Count, Localization.Get("photos"));
                    var icon = new ImageSpan(textViewPhotosCount.Context, Resource.Drawable.ic_news_gallery_22dp);
                    var photosCountSpannable = new Android.Text.SpannableString(photosCountText);
                    photosCountSpannable.SetSpan(icon, 0, 1, default(Android.Text.SpanTypes));
                    textViewPhotosCount.TextFormatted = photosCountSpannable;
                    textViewPhotosCount.Visibility = ViewStates.Visible;
                }
                else
                {
                    textViewPhotosCount.Visibility = ViewStates.Gone;
                }

                // Type 20 opens the full photo list at index 0. Type 40 opens a one-item gallery
                // with only the title photo. Other types ignore the tap, as does a host that is
                // not a MainActivity.
                imageView.Click += (sender, e) =>
                {
                    var activity = this.Activity as MainActivity;
                    if (activity != null && newsItem != null)
                    {
                        switch (newsItem.Type)
                        {
                            case 20:
                                var photos = Photo.ParseList(newsItem.Photos);
                                activity.StartGalleryActivity(photos, 0, 0);
                                break;
                            case 40:
                                var photo = Photo.ParseOne(newsItem.TitlePhoto);
                                if (photo != null)
                                {
                                    activity.StartGalleryActivity(new System.Collections.Generic.List<Photo>() { photo }, 0, 0);
                                }
                                break;
                        }
                    }
                };
            }
            else
            {
                imageView.SetImageDrawable(null);
                imageViewContainer.Visibility = ViewStates.Gone;
            }

            // The annotation is wrapped in its own div only when it is non-empty; otherwise
            // nothing precedes the body text.
            var annotation = string.Empty;
            if (!string.IsNullOrEmpty(newsItem.Annotation))
            {
                annotation = string.Format("<div class=\"annotation\">{0}</div>", newsItem.Annotation);
            }

            // The primary color's 0 to 255 channels are scaled to 0 to 1 floats for the shared
            // Color type. For example, R = 255 gives 1.0 and R = 51 gives 0.2. The result becomes
            // the link color in the generated style.
            var color = new Android.Graphics.Color(Android.Support.V4.Content.ContextCompat.GetColor(Context, Resource.Color.ColorPrimary));
            var linkColor = GalneVel.Shared.Color.FromRgb(color.R / 255.0f, color.G / 255.0f, color.B / 255.0f);

            // The page is the style block, followed by a container holding the annotation and then
            // the item text. The style also receives flags for Spanish language and right-to-left
            // layout.
            var htmlData = string.Format("<div id=\"description\">{0}<div class=\"container\">{1}{2}</div></div>",
                News.GetStyle(linkColor, false, Device.Instance.Language == "es", Device.Instance.IsRightToLeft),
                annotation,
                newsItem.Text);

            // LoadData would read the HTML as a data: address, cut at the first '#' and decoding '%'.
            webView.LoadDataWithBaseURL(null, htmlData, "text/html; charset=UTF-8", "UTF-8", null);

            // Only auto-posted items get the "more" block. Tapping it reports an event and pushes
            // a web fragment with the item's original URL. All other items hide the block.
            if (newsItem.IsAutoPost)
            {
                layoutMoreContainer.Visibility = ViewStates.Visible;
                textViewMoreSource.Text = StringUtil.FormatNewsSource(newsItem.Source);

                layoutMoreContainer.Click += (sender, e) =>
                {
                    YandexMetrikaHelper.ReportEvent("to_source", newsItem.Id.ToString(), string.Format("content/{0}", newsItem.Id));

                    var fragment = FeedWebItemFragment.NewInstance(newsItem.Url);
                    var tag = BaseActivity.GenerateFragmentTag(fragment, newsItem.Id.ToString());
                    ((BaseActivity)Activity).PushFragment(fragment, tag, false, false, true);
                };
            }
            else
            {
                layoutMoreContainer.Visibility = ViewStates.Gone;
            }

            // The share panel is bound to this item, with 0 as the third argument and the
            // fragment's analytics screen name, then its buttons are enabled.
            sharePanel.Initialize(ShareType.News, newsItem.Id, 0, YandexMetrikaScreenName);
            sharePanel.EnableButtons();

            // The ad is requested only when adverts are active and the layout contains the ad
            // view. Forget starts the ad task without awaiting it.
            if (ApplicationOptions.Current.IsAdvertsActive)
            {
                var moPubBigNativeAdView = view.FindViewById<MoPubBigNativeAdView>(Resource.Id.moPubNativeAdView);
                if (moPubBigNativeAdView != null)
                {
                    moPubBigNativeAdView.ShowAd().Forget();
                }
            }

            ViewHelper.TintTextViewDrawables(textViewCommentsCount, GalneVel.Shared.Color.FromResource(Resource.Color.ColorPrimary));

            // With top comments, the list is shown and it becomes the scroll listener's trigger
            // view. Without them, the default "write comment" block is shown and becomes the
            // trigger instead. Either way the floating panel appears only while that trigger is
            // scrolled out of sight.
            if (topMessages.Any())
            {
                commentsDefaultUnit.Visibility = ViewStates.Gone;

                if (Device.Instance.IsRightToLeft)
                {
                    // A ScaleX of -1 mirrors the arrow horizontally for right-to-left languages.
                    imageViewArrow.ScaleX = -1; // LEFT
                }

                // _allCommentsCount is filled by UpdateCommentsCount, which starts in OnResume and
                // finishes asynchronously. The value here is whatever that call has produced so
                // far; the adapter and this label get the final count through UpdateCommentsCount.
                textViewCommentsCount.Text = CommentHelper.FormatCount(_allCommentsCount);

                if (_rvTopComments != null)
                {
                    // The listener is registered on this view's tree observer each time the view
                    // is created.
                    scrollViewMain.ViewTreeObserver.AddOnScrollChangedListener(new MainScrollChangedListener(scrollViewMain, _rvTopComments, _commentsFloatingPanel));

                    var layoutManager = new LinearLayoutManager(Activity);
                    _rvTopComments.SetLayoutManager(layoutManager);
                    _rvTopComments.HasFixedSize = true;
                    _rvTopComments.Visibility = ViewStates.Visible;

                    // The adapter receives the count known at this moment. Later counts arrive
                    // through its UpdateCommentsCount, called from this fragment's
                    // UpdateCommentsCount.
                    _adapter = new TopCommentsAdapter(topMessages, ChatDisplayType.Comments, ChatRoomType.News, _newsId, _allCommentsCount);
                    _adapter.ItemClick += OnItemClick;
                    _adapter.ItemLikesClick += OnItemLikesClick;

                    // SwapAdapter with false installs the new adapter without removing and
                    // recycling the views already attached.
                    _rvTopComments.SwapAdapter(_adapter, false);
                }
            }
            else
            {
                commentsDefaultUnit.Visibility = ViewStates.Visible;
                _rvTopComments.Visibility = ViewStates.Gone;

                textViewCommentsCount.Text = Localization.Get("write_comment");

                scrollViewMain.ViewTreeObserver.AddOnScrollChangedListener(new MainScrollChangedListener(scrollViewMain, commentsDefaultUnit, _commentsFloatingPanel));

                if (btnWriteComment != null)
                {
                    btnWriteComment.Click += (sender, e) =>
                    {
                        StartWritingComment(newsItem.Id);
                    };
                }
            }

            // In both comment layouts, tapping the floating panel opens the chat for this item
            // with message id 0.
            if (_commentsFloatingPanel != null)
            {
                _commentsFloatingPanel.Click += (sender, e) =>
                {
                    StartWritingComment(newsItem.Id);
                };
            }
        }

        public override void OnCreateOptionsMenu(IMenu menu, MenuInflater inflater)
        {
            // The menu is inflated here only because OnCreate set HasOptionsMenu.
            inflater.Inflate(Resource.Menu.FeedItemMenu, menu);
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            // Sharing logs a screen view and an event, then opens the share dialog, but only when
            // the host is a MainActivity. The return value is always the base result, so this
            // handler never reports the item as consumed itself.
            if (item.ItemId == Resource.Id.menu_share)
            {
                YandexMetrikaHelper.ReportScreenView(string.Format("content/{0}/share", _newsId));
                YandexMetrikaHelper.ReportEvent("share_top", string.Empty, YandexMetrikaScreenName);

                var activity = this.Activity as MainActivity;
                if (activity != null)
                {
                    var shareDialogFragment = ShareDialogFragment.NewInstance(ShareType.News, _newsId, 0, YandexMetrikaScreenName);
                    shareDialogFragment.Show(activity.SupportFragmentManager, BaseActivity.GenerateFragmentTag(shareDialogFragment));
                }
            }

            return base.OnOptionsItemSelected(item);
        }

        public override string SetYandexMetricaAlias()
        {
            // Alias used for analytics, for example "content/123".
            return string.Format("content/{0}", _newsId);
        }

        /// <summary>
        /// Opens the chat for the item with message id 0 and pushes it through the host. The host
        /// must be a BaseActivity, because the cast throws otherwise.
        /// </summary>
        private void StartWritingComment(int newsItemId)
        {
            // metrika
            YandexMetrikaHelper.ReportEvent("to_source", newsItemId.ToString(), string.Format("content/{0}", newsItemId));

            FeedChatFragment fragment = FeedChatFragment.NewInstance(newsItemId, 0);
            string tag = BaseActivity.GenerateFragmentTag(fragment, newsItemId.ToString());
            ((BaseActivity)Activity).PushFragment(fragment, tag, false, false, true);
        }

        #region STUFF

        /// <summary>
        /// Re-evaluated on every scroll of the main scroll view. The floating panel is hidden while
        /// the trigger view's hit rectangle overlaps the scroll view's drawing rectangle, and shown
        /// otherwise.
        /// </summary>
        public class MainScrollChangedListener : Java.Lang.Object, ViewTreeObserver.IOnScrollChangedListener
        {
            private NestedScrollView _mainScrollView;
            private ViewGroup _triggerView;
            private ViewGroup _topCommentsFloatingPanel;

            public MainScrollChangedListener(NestedScrollView mainScrollView, ViewGroup triggerView, ViewGroup topCommentsFloatingPanel)
            {
                _mainScrollView = mainScrollView;
                _triggerView = triggerView;
                _topCommentsFloatingPanel = topCommentsFloatingPanel;
            }

            public void OnScrollChanged()
            {
                var triggerBounds = new Rect();
                _triggerView.GetHitRect(triggerBounds);

                var mainBounds = new Rect();
                _mainScrollView.GetDrawingRect(mainBounds);

                // Rect.Intersects is true when the two rectangles share any area. A trigger that
                // touches the visible region by even one pixel hides the panel.
                if (Rect.Intersects(mainBounds, triggerBounds))
                {
                    _topCommentsFloatingPanel.Visibility = ViewStates.Gone;
                }
                else
                {
                    _topCommentsFloatingPanel.Visibility = ViewStates.Visible;
                }
            }
        }

        /// <summary>
        /// This is async void, started from OnResume, and it may finish before or after
        /// OnViewCreated builds the adapter. The count is always stored in _allCommentsCount. The
        /// UI is touched only when the top comments list was set up; in the empty case the label
        /// keeps its "write comment" text.
        /// </summary>
        private async void UpdateCommentsCount()
        {
            var repository = ChatMessageRepository.Create(ApplicationOptions.Current, Device.Instance, C.Instance);
            // DB
            _allCommentsCount = await repository.GetAllChatMessagesCountForRoom(Settings.AppId, ChatRoomType.News, _newsId, Device.Instance.Language);

            if (_rvTopComments != null && _adapter != null)
            {
                _adapter.UpdateCommentsCount(_allCommentsCount);
                // The count label is looked up inside the floating panel, so the panel must
                // contain a view with this id.
                _commentsFloatingPanel.FindViewById<TextView>(Resource.Id.textViewCommentsCount).Text = CommentHelper.FormatCount(_allCommentsCount);
            }
        }

        /// <summary>
        /// The tapped position is mapped back to a list item through the adapter. Message cells
        /// open the chat focused on that message's id. The header and footer open the chat at
        /// message id 0. Other cell styles, and positions with no item, do nothing.
        /// </summary>
        private void OnItemClick(object sender, ClickParameters clickParameters)
        {
            if (_adapter != null)
            {
                var item = _adapter.Find(clickParameters.Position);
                if (item != null)
                {
                    switch (item.CellStyle)
                    {
                        case ChatCellStyle.IncomingMessage:
                        case ChatCellStyle.OutgoingMessage:
                            {
                                var message = item.Entity as ChatMessage;
                                if (message != null)
                                {
                                    FeedChatFragment fragment = FeedChatFragment.NewInstance(_newsId, message.Id);
                                    string tag = BaseActivity.GenerateFragmentTag(fragment, _newsId.ToString());
                                    ((BaseActivity)Activity).PushFragment(fragment, tag, false, false, true);
                                }
                            }
                            break;

                        case ChatCellStyle.TopCommentsHeader:
                        case ChatCellStyle.TopCommentsFooter:
                            {
                                FeedChatFragment fragment = FeedChatFragment.NewInstance(_newsId, 0);
                                string tag = BaseActivity.GenerateFragmentTag(fragment, _newsId.ToString());
                                ((BaseActivity)Activity).PushFragment(fragment, tag, false, false, true);
                            }
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Likes need a session token. Without one, the login screen is pushed and the click is
        /// otherwise dropped. Only other users' comments handle likes.
        /// </summary>
        private async void OnItemLikesClick(object sender, LikesClickEventArgs args)
        {
            // must be logged in

            if (string.IsNullOrEmpty(SessionManager.Instance.GetSessionToken()))
            {
                var activity = Activity as MainActivity;
                if (activity != null)
                {
                    var fragment = new LoginFragment();
                    var tag = BaseActivity.GenerateFragmentTag(fragment);
                    activity.PushFragment(fragment, tag, false, false, true);
                }
            }
            else if (_adapter != null)
            {
                // Only incoming messages reach the like request, so likes on outgoing messages or
                // other cells are ignored here.
                var listItem = _adapter.Find(args.ClickParameters.Position);
                if (listItem != null)
                {
                    switch (listItem.CellStyle)
                    {
                        case ChatCellStyle.IncomingMessage:
                            {
                                var message = listItem.Entity as ChatMessage;
                                if (message != null)
                                {
                                    // Like returns -1 when no request was made. Any value of 0 or
                                    // above is the new like count from the server and is what gets
                                    // stored.
                                    var likesCount = await Like(message.Id, args.IsLiked);

                                    if (likesCount >= 0)
                                    {
                                        // update comment and database
                                        var repository = await DbSettingsRepository.Create(C.Instance);
                                        // The like state is saved locally, then the message's
                                        // count is updated in place and the adapter redraws that
                                        // message. A count of -1 skips all three steps.
                                        await repository.SetChatMessageLike(message.Id, args.IsLiked);
                                        message.LikeCount = likesCount;
                                        _adapter.UpdateMessage(message);
                                    }
                                }
                            }
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// A request is sent only when the session manager reports a login and a non-empty token is
        /// present. It returns the server's like count and records analytics events after the call.
        /// In every other case it returns -1.
        /// </summary>
        private async Task<int> Like(int messageId, bool setLike)
        {
            Log.WriteLine("Like: {0}", messageId);

            if (SessionManager.Instance.IsLoggedIn())
            {
                var sessionToken = SessionManager.Instance.GetSessionToken();
                if (!string.IsNullOrEmpty(sessionToken))
                {
                    var repository = ChatMessageRepository.Create(ApplicationOptions.Current, Device.Instance, C.Instance);
                    var likeCount = await repository.LikeTheComment(messageId, sessionToken, setLike);
                    Log.WriteLine("Like sent to server");
                    GAnalytics.Instance.TrackAppEvent("comment_like", messageId.ToString());

                    // metrika
                    YandexMetrikaHelper.ReportEvent("comment_like", messageId.ToString(), string.Empty);

                    return likeCount;
                }
            }

            return -1;
        }

        #endregion STUFF
    }
}
