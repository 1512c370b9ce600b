/*
 * Shows either an HTML string or a remote page in a WebView, with a subclass supplying what to
 * show through InitAsync. OnViewCreated awaits those parameters and then wires the views. Local
 * HTML is shown at once. A remote page stays hidden behind a background progress bar until
 * WebClient raises PageLoaded, which hides the bar, reveals the view and stops the refresh
 * spinner. Remote pages can be reloaded by pull-to-refresh, and OnDestroy clears and destroys the
 * WebView.
 */
using System;
using System.Threading.Tasks;
using Android.OS;
using Android.Support.V4.Widget;
using Android.Views;
using Android.Webkit;
using Android.Widget;
using GalneVel.Shared;

namespace Base.Droid
{
    public abstract class BaseWebViewFragment : BaseFragment
    {
        /// <summary>
        /// These are assigned only after InitAsync completes in OnViewCreated, so they stay null if
        /// the fragment was detached first; HideLoader and OnDestroy check for that.
        /// </summary>
        private SwipeRefreshLayout _swipeRefreshLayout;
        private ProgressBar _bgProgressBar;
        private WebView _webView;
        private WebClient _webClient;
        private WebViewFragmentParams _params;

        /// <summary>
        /// Supplies the title and content; it is awaited once per view creation, and its IsLocal
        /// flag decides between showing HTML and loading a link.
        /// </summary>
        protected abstract Task<WebViewFragmentParams> InitAsync();

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            return inflater.Inflate(Resource.Layout.WebViewFragment, container, false);
        }

        /// <summary>
        /// As async void, everything up to the await runs during view creation and the rest
        /// continues when InitAsync finishes; no task is returned for a caller to observe failures.
        /// </summary>
        public override async void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            // The view setup waits for InitAsync; a fragment detached by then sets up nothing.
            _params = await InitAsync();
            if (Activity == null)
            {
                return;
            }
            Activity.Title = _params.Title;

            _bgProgressBar = view.FindViewById<ProgressBar>(Resource.Id.bgProgressBar);
            _swipeRefreshLayout = view.FindViewById<SwipeRefreshLayout>(Resource.Id.swipeRefreshLayout);

            _webView = view.FindViewById<WebView>(Resource.Id.webView);
            // A remote page starts hidden and is revealed by the PageLoaded handler below; local
            // HTML is visible immediately.
            _webView.Visibility = _params.IsLocal ? ViewStates.Visible : ViewStates.Gone;
            _webView.Settings.JavaScriptEnabled = true;

            _webClient = new WebClient();
            _webView.SetWebViewClient(_webClient);

            if (_params.IsLocal)
            {
                // Local HTML has no network wait, so the progress bar is hidden before loading.
                HideLoader();
                _webView.LoadDataWithBaseURL(null, _params.Content, "text/html; charset=UTF-8", "UTF-8", null);
            }
            else
            {
                _webView.LoadUrl(_params.ContentLink);
            }

            // Events subscription
            _webClient.PageLoaded += (sender, e) =>
            {
                HideLoader();

                if (_webView != null)
                {
                    _webView.Visibility = ViewStates.Visible;
                }

                if (_swipeRefreshLayout != null)
                {
                    _swipeRefreshLayout.Refreshing = false;
                }
            };

            // Only remote content gets a refresh handler; no reload is wired for local HTML.
            if (!_params.IsLocal)
            {
                _swipeRefreshLayout.Refresh += (sender, e) =>
                {
                    if (_webView != null)
                    {
                        YandexMetrikaHelper.ReportEvent("ptr", string.Empty, YandexMetrikaScreenName);
                        _webView.LoadUrl(_params.ContentLink);
                    }
                };
            }
        }

        /// <summary>
        /// Applies the change on the Activity's UI thread; with no Activity attached the bar is
        /// left as it is.
        /// </summary>
        private void HideLoader()
        {
            Activity?.RunOnUiThread(() =>
            {
                if (_bgProgressBar != null)
                {
                    _bgProgressBar.Visibility = ViewStates.Gone;
                }
            });
        }

        /// <summary>
        /// Clears navigation history and the cache, including disk files as the true argument
        /// requests, before destroying the WebView.
        /// </summary>
        public override void OnDestroy()
        {
            base.OnDestroy();

            if (_webView != null)
            {
                _webView.ClearHistory();
                _webView.ClearCache(true);
                _webView.Destroy();
            }
        }
    }

    /// <summary>
    /// Bridges WebViewClient's page-finished callback to a .NET event; the base handling runs first
    /// and subscribers receive null event args.
    /// </summary>
    public class WebClient : global::Android.Webkit.WebViewClient
    {
        public event EventHandler PageLoaded;

        public override void OnPageFinished(global::Android.Webkit.WebView view, string url)
        {
            base.OnPageFinished(view, url);

            PageLoaded?.Invoke(this, null);
        }
    }

    public class WebViewFragmentParams
    {
        public string Title { get; set; }
        public string ContentLink { get; set; }
        public string Content { get; set; }
        public bool IsLocal { get; set; }

        public WebViewFragmentParams(string title, string contentLink)
        {
            Title = title;
            ContentLink = contentLink;
            IsLocal = false;
        }

        /// <summary>
        /// The isLocal argument is not read; choosing this overload is what marks the content
        /// local.
        /// </summary>
        public WebViewFragmentParams(string title, string content, bool isLocal)
        {
            Title = title;
            Content = content;
            IsLocal = true;
        }
    }
}
