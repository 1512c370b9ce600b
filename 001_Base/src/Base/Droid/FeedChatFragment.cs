using Android.OS;
using Android.Views;
using GalneVel.Shared;

namespace Base.Droid
{
    /// <summary>
    /// Comments of a news item: a SharedChatFragment for the news room under the toolbar.
    /// </summary>
    public class FeedChatFragment : BaseFragment
    {
        private const string NEWS_ID_BUNDLE_KEY = "NewsId";
        private const string LOAD_FROM_MESSAGE_ID_BUNDLE_KEY = "LoadFromMessageId";

        private int _newsId;
        private SharedChatFragment _chatFragment;

        public override bool IsNavigationRootFragment => false;

        /// <param name="loadFromMessageId">The comment to open the list at; 0 for the start</param>
        public static FeedChatFragment NewInstance(int newsId, int loadFromMessageId = 0)
        {
            var fragment = new FeedChatFragment();
            var args = new Bundle();
            args.PutInt(NEWS_ID_BUNDLE_KEY, newsId);
            args.PutInt(LOAD_FROM_MESSAGE_ID_BUNDLE_KEY, loadFromMessageId);
            fragment.Arguments = args;
            return fragment;
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            _newsId = Arguments.GetInt(NEWS_ID_BUNDLE_KEY, 0);
            Activity.SetTitle(Resource.String.comments);
            var fragmentView = inflater.Inflate(Resource.Layout.SmallToolbarEmptyFragment, container, false);

            // The chat is added once per instance, so a recreated view does not stack a second one.
            if (_chatFragment == null)
            {
                _chatFragment = SharedChatFragment.NewInstance(ChatDisplayType.Comments, ChatRoomType.News, _newsId, Arguments.GetInt(LOAD_FROM_MESSAGE_ID_BUNDLE_KEY, 0));
                var transaction = ChildFragmentManager.BeginTransaction();
                transaction.Add(Resource.Id.coordinatorLayout, _chatFragment, BaseActivity.GenerateFragmentTag(_chatFragment, _newsId.ToString()));
                transaction.CommitAllowingStateLoss();
            }

            return fragmentView;
        }

        public override string OnBecomeVisible()
        {
            return $"news/{_newsId}/comments";
        }

        public override string SetYandexMetricaAlias()
        {
            return $"news/{_newsId}/comments";
        }
    }
}
