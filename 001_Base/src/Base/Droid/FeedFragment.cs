using Android.OS;
using Android.Views;
using GalneVel.Shared;
using Fragment = Android.Support.V4.App.Fragment;

namespace Base.Droid
{
    /// <summary>
    /// The main screen: the club's news feed (a SharedFeedFragment for FeedPlacement.Main) under
    /// the toolbar. When the app was opened for a news item, a match or a chat message (a link or
    /// a push), that screen is opened over the feed.
    /// </summary>
    public class FeedFragment : BaseFragment
    {
        #region Internal Constants

        private const string NEWS_ID_BUNDLE_KEY = "NewsId";
        private const string MATCH_ID_BUNDLE_KEY = "MatchId";
        private const string CHAT_MESSAGE_ID_BUNDLE_KEY = "ChatMessageId";
        private const string CHAT_ROOM_TYPE_BUNDLE_KEY = "ChatRoomType";
        private const string CHAT_ROOM_ITEM_ID_BUNDLE_KEY = "ChatRoomItemId";

        #endregion

        private SharedFeedFragment _feedFragment;

        public override bool IsNavigationRootFragment => true;

        /// <summary>
        /// -1 means "not supplied"; the ids go into the arguments so they survive recreation.
        /// </summary>
        public FeedFragment(int newsId = -1, int matchId = -1, int chatMessageId = -1, int chatRoomType = -1, int chatRoomItemId = -1)
        {
            var args = new Bundle();
            args.PutInt(NEWS_ID_BUNDLE_KEY, newsId);
            args.PutInt(MATCH_ID_BUNDLE_KEY, matchId);
            args.PutInt(CHAT_MESSAGE_ID_BUNDLE_KEY, chatMessageId);
            args.PutInt(CHAT_ROOM_TYPE_BUNDLE_KEY, chatRoomType);
            args.PutInt(CHAT_ROOM_ITEM_ID_BUNDLE_KEY, chatRoomItemId);
            Arguments = args;
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            Activity.Title = ApplicationOptions.Current.AppName;
            var fragmentView = inflater.Inflate(Resource.Layout.SmallToolbarEmptyFragment, container, false);

            // The feed is added once per instance, so a recreated view does not stack a second one.
            if (_feedFragment == null)
            {
                _feedFragment = SharedFeedFragment.NewInstance(FeedPlacement.Main);
                var transaction = ChildFragmentManager.BeginTransaction();
                transaction.Add(Resource.Id.coordinatorLayout, _feedFragment, BaseActivity.GenerateFragmentTag(_feedFragment));
                transaction.CommitAllowingStateLoss();
            }

            return fragmentView;
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);
            OpenTarget();
        }

        /// <summary>
        /// Opens the news item, match or chat this screen was created for, once.
        /// </summary>
        private void OpenTarget()
        {
            var mainActivity = Activity as MainActivity;
            if (mainActivity == null)
            {
                return;
            }

            var newsId = Arguments.GetInt(NEWS_ID_BUNDLE_KEY, -1);
            var matchId = Arguments.GetInt(MATCH_ID_BUNDLE_KEY, -1);
            var chatMessageId = Arguments.GetInt(CHAT_MESSAGE_ID_BUNDLE_KEY, -1);
            var chatRoomType = Arguments.GetInt(CHAT_ROOM_TYPE_BUNDLE_KEY, -1);
            var chatRoomItemId = Arguments.GetInt(CHAT_ROOM_ITEM_ID_BUNDLE_KEY, -1);

            Fragment fragment = null;
            var suffix = string.Empty;
            if (newsId > 0)
            {
                fragment = FeedItemFragment.NewInstance(newsId);
                suffix = newsId.ToString();
            }
            else if (matchId > 0)
            {
                fragment = MatchItemFragment.NewInstance(matchId);
                suffix = matchId.ToString();
            }
            else if (chatMessageId > 0)
            {
                if (chatRoomType == (int)ChatRoomType.App)
                {
                    fragment = AppChatFragment.NewInstance(chatMessageId);
                }
                else
                {
                    fragment = FeedChatFragment.NewInstance(chatRoomItemId, chatMessageId);
                    suffix = chatRoomItemId.ToString();
                }
            }

            if (fragment != null)
            {
                Arguments.PutInt(NEWS_ID_BUNDLE_KEY, -1);
                Arguments.PutInt(MATCH_ID_BUNDLE_KEY, -1);
                Arguments.PutInt(CHAT_MESSAGE_ID_BUNDLE_KEY, -1);
                mainActivity.PushFragment(fragment, BaseActivity.GenerateFragmentTag(fragment, suffix));
            }
        }

        public override string OnBecomeVisible()
        {
            // The feed page reports itself as "feed".
            return string.Empty;
        }

        public override string SetYandexMetricaAlias()
        {
            return "feed";
        }
    }
}
