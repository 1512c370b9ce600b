using Android.OS;
using Android.Views;
using GalneVel.Shared;

namespace Base.Droid
{
    /// <summary>
    /// The app's chat room (drawer: AppChat): a SharedChatFragment for ChatRoomType.App under the
    /// toolbar.
    /// </summary>
    public class AppChatFragment : BaseFragment
    {
        private const string LOAD_FROM_MESSAGE_ID_BUNDLE_KEY = "LoadFromMessageId";

        private SharedChatFragment _chatFragment;

        public override bool IsNavigationRootFragment => true;

        /// <summary>
        /// Opens the room at the given message (a chat push).
        /// </summary>
        public static AppChatFragment NewInstance(int loadFromMessageId)
        {
            var fragment = new AppChatFragment();
            var args = new Bundle();
            args.PutInt(LOAD_FROM_MESSAGE_ID_BUNDLE_KEY, loadFromMessageId);
            fragment.Arguments = args;
            return fragment;
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            Activity.SetTitle(Resource.String.app_chat);
            var fragmentView = inflater.Inflate(Resource.Layout.SmallToolbarEmptyFragment, container, false);

            // The chat is added once per instance, so a recreated view does not stack a second one.
            if (_chatFragment == null)
            {
                var loadFromMessageId = Arguments?.GetInt(LOAD_FROM_MESSAGE_ID_BUNDLE_KEY, 0) ?? 0;
                _chatFragment = SharedChatFragment.NewInstance(ChatDisplayType.Messages, ChatRoomType.App, Settings.AppId, loadFromMessageId);
                var transaction = ChildFragmentManager.BeginTransaction();
                transaction.Add(Resource.Id.coordinatorLayout, _chatFragment, BaseActivity.GenerateFragmentTag(_chatFragment));
                transaction.CommitAllowingStateLoss();
            }

            return fragmentView;
        }

        public override string OnBecomeVisible()
        {
            return "chat";
        }

        public override string SetYandexMetricaAlias()
        {
            return "chat";
        }
    }
}
