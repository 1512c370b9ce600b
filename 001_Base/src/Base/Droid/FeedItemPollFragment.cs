/*
 * Shows one poll-type news item. A news id is read from the arguments, and the item is loaded from
 * the local repository or downloaded. Its title, header photo, date, source and poll view are
 * filled from it. The three most-liked comments are fetched and either listed in a RecyclerView or
 * replaced by a default write-a-comment block, and a floating comments panel opens the item's
 * chat. OnResume refreshes the total comment count into _allCommentsCount, which both the view
 * setup and the adapter read. Like taps go through a login check, then a server call, then a local
 * record of the like.
 */
using System;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Support.Design.Widget;
using Android.Support.V4.App;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using Square.Picasso;
using GalneVel.Shared;

namespace Base.Droid
{
	public class FeedItemPollFragment : BaseFragment
	{
		/// <summary>
		/// Bundle key under which NewInstance stores the news id and OnCreate reads it back.
		/// </summary>
		const string NEWS_ID_BUNDLE_KEY = "NewsId";

		/// <summary>
		/// Set from the arguments in OnCreate and stays 0 when none were given; every load, share
		/// and chat call uses it.
		/// </summary>
		int _newsId = 0;
		/// <summary>
		/// Total comment count for the room. UpdateCommentsCount writes it, and it is read when the
		/// comments block and adapter are built.
		/// </summary>
		int _allCommentsCount;
		RecyclerView _rvTopComments;
		/// <summary>
		/// Created only when top comments exist, so UpdateCommentsCount and the click handlers
		/// check it for null first.
		/// </summary>
		TopCommentsAdapter _adapter;
		ViewGroup _commentsFloatingPanel;

		public override bool IsNavigationRootFragment
		{
			get
			{
				return false;
			}
		}

		/// <summary>
		/// Packs the news id into the arguments bundle so that Android keeps it when the fragment
		/// is recreated.
		/// </summary>
		public static FeedItemPollFragment NewInstance(int newsId)
		{
			var fragment = new FeedItemPollFragment();
			var args = new Bundle();
			args.PutInt(NEWS_ID_BUNDLE_KEY, newsId);
			fragment.Arguments = args;
			return fragment;
		}

		public override string OnBecomeVisible()
		{
			return $"feed/{this._newsId}";
		}

		public override void OnResume()
		{
			base.OnResume();
			this.UpdateCommentsCount();
		}

		/// <summary>
		/// HasOptionsMenu must be set for Android to call OnCreateOptionsMenu and show the share
		/// item.
		/// </summary>
		public override void OnCreate(Bundle savedInstanceState)
		{
			base.OnCreate(savedInstanceState);
			this.HasOptionsMenu = true;

			if (this.Arguments != null)
			{
				this._newsId = this.Arguments.GetInt(FeedItemPollFragment.NEWS_ID_BUNDLE_KEY, 0);
			}
		}

		public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			if (this.Activity != null)
			{
				this.Activity.Title = string.Empty;
			}
			return inflater.Inflate(Resource.Layout.FeedItemPollFragment, container, false);
		}

		/// <summary>
		/// Runs as async void, so everything after the first await happens only once the
		/// repositories answer; until then the inflated layout stays empty.
		/// </summary>
		public override async void OnViewCreated(View view, Bundle savedInstanceState)
		{
			base.OnViewCreated(view, savedInstanceState);

			var image = view.FindViewById<ImageView>(Resource.Id.imageView);
			var title = view.FindViewById<TextView>(Resource.Id.textViewTitle);
			var pollLabel = view.FindViewById<TextView>(Resource.Id.textViewPollLabel);
			var pollCountLabel = view.FindViewById<TextView>(Resource.Id.textViewPollCount);
			var pollView = view.FindViewById<PollView>(Resource.Id.pollView);
			var shareButton = view.FindViewById<ImageView>(Resource.Id.imageViewShareFloatingButton);
			var date = view.FindViewById<TextView>(Resource.Id.textViewDate);
			var source = view.FindViewById<TextView>(Resource.Id.textViewSource);

			var commentsDefaultUnit = view.FindViewById<ViewGroup>(Resource.Id.layoutCommentsDefault);
			var btnWriteComment = view.FindViewById<Button>(Resource.Id.btnWriteComment);
			this._rvTopComments = view.FindViewById<RecyclerView>(Resource.Id.recyclerViewTopComments);
			this._commentsFloatingPanel = view.FindViewById<ViewGroup>(Resource.Id.layoutCommentsFloatingPanel);
			var textViewCommentsCount = view.FindViewById<TextView>(Resource.Id.textViewCommentsCount);
			var scrollViewMain = view.FindViewById<Android.Support.V4.Widget.NestedScrollView>(Resource.Id.scrollViewMain);

			title.SetTypeface(Font.RobotoCondensedLight, TypefaceStyle.Normal);
			pollLabel.SetTypeface(Font.RobotoCondensedLight, TypefaceStyle.Normal);
			pollCountLabel.SetTypeface(Font.RobotoCondensedLight, TypefaceStyle.Normal);
			date.SetTypeface(Font.RobotoRegular, TypefaceStyle.Normal);
			source.SetTypeface(Font.RobotoRegular, TypefaceStyle.Normal);
			textViewCommentsCount.SetTypeface(Font.RobotoRegular, TypefaceStyle.Normal);

			// Fixes the header photo at a 320:180 ratio of screen width; a 1080-pixel-wide screen
			// gives 1080 * 180 / 320 = 607 after integer division.
			image.LayoutParameters.Height = Device.Instance.ScreenWidth * 180 / 320;

			var repository = await NewsRepository.Create(ApplicationOptions.Current, Device.Instance, C.Instance);
			var commentsRepository = ChatMessageRepository.Create(ApplicationOptions.Current, Device.Instance, C.Instance);
			// Looks the item up locally first and falls back to a download. When both return null,
			// the error is logged and the method returns, leaving the views unfilled.
			var newsItem = await repository.GetAsync(this._newsId);
			if (newsItem == null)
			{
				ErrorLog.Log(new Exception($"Can't find news item in DB. ID: {this._newsId}"));
				newsItem = await repository.DownloadAsync(this._newsId);
				if (newsItem == null)
				{
					ErrorLog.Log(new Exception($"Can't get news item from API. ID: {this._newsId}"));
					return;
				}
			}

			var numberOfMessages = 3;
			// Fetches up to three most-liked comments for this item's room in the device language;
			// whether any come back picks the comments layout below.
			var messages = await commentsRepository.GetTopLikedMessages(Settings.AppId, ChatRoomType.News, this._newsId, Device.Instance.Language, numberOfMessages);

			pollLabel.Text = Localization.Get("poll").ToUpper();

			// Caps the title at the number of lines that fit in the photo height, minus two. With
			// a 607-pixel photo and a 60-pixel line height, 607 / 60 = 10, so 8 lines. A zero line
			// height would divide by zero, so 3 is used instead.
			if (title.LineHeight != 0)
			{
				// calculating max lines
				int maxLines = Device.Instance.ScreenWidth * 180 / 320 / title.LineHeight;
				title.SetMaxLines(maxLines - 2);
			}
			else
			{
				title.SetMaxLines(3);
			}
			title.Text = newsItem.Title;

			PollViewModel poll = PollViewModel.Get(newsItem.Poll);
			// Total votes is the sum of all answer counts; answers with 12, 30 and 8 votes give
			// 50, which is shown through StringUtil.DivideDigits.
			var allPollCount = poll.Answers.Sum(i => i.Count);
			pollCountLabel.Text = StringUtil.DivideDigits(allPollCount.ToString());

			var photo = Photo.ParseOne(newsItem.TitlePhoto);
			// Without a parsable title photo the image is cleared and made Invisible rather than
			// Gone, so its fixed height still takes up space.
			if (photo != null && image != null)
			{
				image.Visibility = ViewStates.Visible;
				Picasso.With(image.Context).Load(photo.ImageUrl).Into(image);
			}
			else
			{
				image.SetImageDrawable(null);
				image.Visibility = ViewStates.Invisible;
			}

			// date
			string formattedDate = DateUtility.Format(
				DateUtility.ConvertToLocalTimeZone(newsItem.Date),
				DateUtility.DateFormat.NewsDateTime);
			date.Text = formattedDate;

			ViewHelper.DisplayNewsSource(source, newsItem);

			// The poll view receives the share button and the count label along with the item, the
			// poll and the analytics screen name.
			pollView.Initialize(shareButton, newsItem, poll, PollType.Feed, false, pollCountLabel, this.YandexMetrikaScreenName);

			if (ApplicationOptions.Current.IsAdvertsActive)
			{
				// The ad view is looked up only when adverts are on, and ShowAd is started without
				// being awaited.
				var moPubNativeAdView = view.FindViewById<MoPubBigNativeAdView>(Resource.Id.moPubNativeAdView);
				if (moPubNativeAdView != null)
				{
					moPubNativeAdView.ShowAd().Forget();
				}
			}

			// With top comments, the list is shown, the count label shows the total with a
			// comments icon, and the scroll listener tracks the list. Without them, the default
			// block is shown, the label invites writing without an icon, and the listener tracks
			// the default block instead.
			if (messages.Any())
			{
				commentsDefaultUnit.Visibility = ViewStates.Gone;
				// Uses whatever UpdateCommentsCount has stored so far; a later UpdateCommentsCount
				// call refreshes the adapter and the floating panel's label.
				textViewCommentsCount.Text = CommentHelper.FormatCount(_allCommentsCount);
				textViewCommentsCount.SetCompoundDrawablesWithIntrinsicBounds(Resource.Drawable.ic_comments_20dp, 0, 0, 0);
				if (this._rvTopComments != null)
				{
					scrollViewMain.ViewTreeObserver.AddOnScrollChangedListener(new FeedItemFragment.MainScrollChangedListener(scrollViewMain, this._rvTopComments, this._commentsFloatingPanel));
					var layoutManager = new LinearLayoutManager(this.Activity);
					this._rvTopComments.SetLayoutManager(layoutManager);
					this._rvTopComments.HasFixedSize = true;
					this._rvTopComments.Visibility = ViewStates.Visible;

					// The adapter also receives the total count, and its ItemClick and
					// ItemLikesClick events are routed to OnItemClick and OnItemLikesClick.
					this._adapter = new TopCommentsAdapter(messages, ChatDisplayType.Comments, ChatRoomType.News, this._newsId, _allCommentsCount);
					this._adapter.ItemClick += this.OnItemClick;
					this._adapter.ItemLikesClick += this.OnItemLikesClick;
					// SwapAdapter with false installs the adapter without removing and recycling
					// views held for an earlier one.
					this._rvTopComments.SwapAdapter(this._adapter, false);
				}
			}
			else
			{
				commentsDefaultUnit.Visibility = ViewStates.Visible;
				this._rvTopComments.Visibility = ViewStates.Gone;
				textViewCommentsCount.Text = Localization.Get("write_comment");
				textViewCommentsCount.SetCompoundDrawablesWithIntrinsicBounds(null, null, null, null);

				scrollViewMain.ViewTreeObserver.AddOnScrollChangedListener(new FeedItemFragment.MainScrollChangedListener(scrollViewMain, commentsDefaultUnit, this._commentsFloatingPanel));

				if (btnWriteComment != null)
				{
					// The lambda captures newsItem, so the chat opens for the loaded item's id.
					btnWriteComment.Click += (sender, e) => this.StartWritingComment(newsItem.Id);
				}
			}

			if (this._commentsFloatingPanel != null)
			{
				// The floating panel opens the chat in both branches above.
				this._commentsFloatingPanel.Click += (sender, e) => this.StartWritingComment(newsItem.Id);
			}
		}

		public override void OnCreateOptionsMenu(IMenu menu, MenuInflater inflater)
		{
			inflater.Inflate(Resource.Menu.FeedItemMenu, menu);
		}

		public override bool OnOptionsItemSelected(IMenuItem item)
		{
			// The share item opens a news share dialog for this item with poll answer 0; the base
			// result is returned in every case.
			if (item.ItemId == Resource.Id.menu_share)
			{
				var mainActivity = this.Activity as MainActivity;
				if (mainActivity != null)
				{
					var dialog = ShareDialogFragment.NewInstance(ShareType.News, this._newsId, 0, this.YandexMetrikaScreenName);
					dialog.Show(mainActivity.SupportFragmentManager, BaseActivity.GenerateFragmentTag(dialog, ""));
				}
			}

			return base.OnOptionsItemSelected(item);
		}

		public override string SetYandexMetricaAlias()
		{
			return $"content/{this._newsId}";
		}

		/// <summary>
		/// Started from OnResume without being awaited. It always stores the fetched total, but
		/// pushes it to the adapter and to the floating panel's count label only when the
		/// top-comments list was built.
		/// </summary>
		async void UpdateCommentsCount()
		{
			this._allCommentsCount = await ChatMessageRepository
				.Create(ApplicationOptions.Current, Device.Instance, C.Instance)
				.GetAllChatMessagesCountForRoom(Settings.AppId, ChatRoomType.News, this._newsId, Device.Instance.Language);
			if (this._rvTopComments != null && this._adapter != null)
			{
				this._adapter.UpdateCommentsCount(this._allCommentsCount);
				this._commentsFloatingPanel.FindViewById<TextView>(Resource.Id.textViewCommentsCount).Text = CommentHelper.FormatCount(this._allCommentsCount);
			}
		}

		/// <summary>
		/// Message rows open the item's chat with that message's id. Header and footer rows open it
		/// with id 0, as StartWritingComment does. Other row styles do nothing.
		/// </summary>
		void OnItemClick(object sender, ClickParameters clickParameters)
		{
			if (this._adapter == null)
				return;

			var row = this._adapter.Find(clickParameters.Position);
			if (row == null)
				return;

			switch (row.CellStyle)
			{
				case ChatCellStyle.IncomingMessage:
				case ChatCellStyle.OutgoingMessage:
					var message = row.Entity as ChatMessage;
					if (message != null)
					{
						var fragment = FeedChatFragment.NewInstance(this._newsId, message.Id);
						var tag = BaseActivity.GenerateFragmentTag(fragment, this._newsId.ToString());
						((BaseActivity)this.Activity).PushFragment(fragment, tag, false, false, true);
					}
					break;
				case ChatCellStyle.TopCommentsHeader:
				case ChatCellStyle.TopCommentsFooter:
					var allCommentsFragment = FeedChatFragment.NewInstance(this._newsId, 0);
					var allCommentsTag = BaseActivity.GenerateFragmentTag(allCommentsFragment, this._newsId.ToString());
					((BaseActivity)this.Activity).PushFragment(allCommentsFragment, allCommentsTag, false, false, true);
					break;
			}
		}

		/// <summary>
		/// Without a session token the tap opens the login screen and nothing is liked. Otherwise
		/// the tapped row is resolved, and the like is recorded only when Like returns a
		/// non-negative count.
		/// </summary>
		async void OnItemLikesClick(object sender, LikesClickEventArgs args)
		{
			if (string.IsNullOrEmpty(SessionManager.Instance.GetSessionToken()))
			{
				var mainActivity = this.Activity as MainActivity;
				if (mainActivity != null)
				{
					var fragment = new LoginFragment();
					var tag = BaseActivity.GenerateFragmentTag(fragment, "");
					mainActivity.PushFragment(fragment, tag, false, false, true);
				}
			}
			else
			{
				if (this._adapter == null)
					return;

				var row = this._adapter.Find(args.ClickParameters.Position);
				if (row == null)
					return;

				// Only other users' comment rows take likes here.
				if (row.CellStyle == ChatCellStyle.IncomingMessage)
				{
					var message = row.Entity as ChatMessage;
					if (message != null)
					{
						var likesCount = await this.Like(message.Id, args.IsLiked);
						if (likesCount >= 0)
						{
							// The server call comes first. The local like flag, the message count
							// and the adapter row change only after it succeeds, so a failed call
							// leaves the row as it was.
							var repo = await DbSettingsRepository.Create(C.Instance);
							await repo.SetChatMessageLike(message.Id, args.IsLiked);
							message.LikeCount = likesCount;
							this._adapter.UpdateMessage(message);
						}
					}
				}
			}
		}

		/// <summary>
		/// Returns the like count the server reports, or -1 when the user is not logged in or the
		/// token is empty; callers treat a negative value as no change. Analytics events fire only
		/// after the server call returns.
		/// </summary>
		async System.Threading.Tasks.Task<int> Like(int messageId, bool setLike)
		{
			Log.WriteLine("Like: {0}", messageId);

			if (SessionManager.Instance.IsLoggedIn())
			{
				var sessionToken = SessionManager.Instance.GetSessionToken();
				if (!string.IsNullOrEmpty(sessionToken))
				{
					var likeCount = await ChatMessageRepository.Create(ApplicationOptions.Current, Device.Instance, C.Instance).LikeTheComment(messageId, sessionToken, setLike);

					Log.WriteLine("Like sent to server");
					GAnalytics.Instance.TrackAppEvent("comment_like", messageId.ToString());
					YandexMetrikaHelper.ReportEvent("comment_like", messageId.ToString(), string.Empty);

					return likeCount;
				}
			}
			return -1;
		}

		/// <summary>
		/// Reports an analytics event, then pushes the item's chat with message id 0.
		/// </summary>
		void StartWritingComment(int newsItemId)
		{
			YandexMetrikaHelper.ReportEvent("to_source", newsItemId.ToString(), $"content/{newsItemId}");
			var fragment = FeedChatFragment.NewInstance(newsItemId, 0);
			var tag = BaseActivity.GenerateFragmentTag(fragment, newsItemId.ToString());
			((BaseActivity)this.Activity).PushFragment(fragment, tag, false, false, true);
		}
	}
}
