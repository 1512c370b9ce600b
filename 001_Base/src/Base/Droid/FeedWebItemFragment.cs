/*
 * Shows a remote page for a link passed in through the fragment's arguments. NewInstance stores
 * the link in a Bundle and OnCreate reads it back into _link. InitAsync, which the base class
 * awaits later in OnViewCreated, turns the link into remote parameters with an empty title.
 */
using System.Threading.Tasks;
using Android.OS;
using GalneVel.Shared;

namespace Base.Droid
{
    /// <summary>
    /// Фрагмент для отображения внутреннего тэба
    /// </summary>
    public class FeedWebItemFragment : BaseWebViewFragment
    {
        private const string FEED_WEB_ITEM_LINK_BUNDLE_KEY = "FeedWebItemLink";

        /// <summary>
        /// MainActivity.OnBackPressed looks the fragment up by this tag.
        /// </summary>
        public const string FEED_WEB_ITEM_FRAGMENT_TAG = "FeedWebItemFragment";

        private string _link;

        /// <summary>
        /// Если false, то фрагмент можно удалить из бэк стека
        /// </summary>
        public override bool IsNavigationRootFragment => false;

        public FeedWebItemFragment() { }

        /// <summary>
        /// Keeping the link in Arguments, not a constructor parameter, lets it survive when the
        /// system recreates the fragment through the empty constructor.
        /// </summary>
        public static FeedWebItemFragment NewInstance(string link)
        {
            var fragment = new FeedWebItemFragment();
            var bundle = new Bundle();
            bundle.PutString(FEED_WEB_ITEM_LINK_BUNDLE_KEY, link);
            fragment.Arguments = bundle;
            return fragment;
        }

        protected override Task<WebViewFragmentParams> InitAsync()
        {
            return Task.FromResult(new WebViewFragmentParams(string.Empty, _link));
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            if (Arguments != null)
            {
                // A missing key yields an empty link; with no Arguments at all, _link stays null.
                _link = Arguments.GetString(FEED_WEB_ITEM_LINK_BUNDLE_KEY, string.Empty);
            }
        }

        public override string OnBecomeVisible()
        {
            // Screen name built from the link; for example, link "abc" gives "feed/web/abc".
            return $"feed/web/{_link}";
        }

        public override string SetYandexMetricaAlias()
        {
            return string.Empty;
        }
    }
}
