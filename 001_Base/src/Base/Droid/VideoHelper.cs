using Android.Webkit;

namespace Base.Droid
{
    public static class VideoHelper
    {
        /// <summary>
        /// Prepares a web view for an embedded video player (C.VideoHtmlTemplate), which needs
        /// JavaScript to play.
        /// </summary>
        public static void SetupWebView(WebView webView)
        {
            webView.Settings.JavaScriptEnabled = true;
        }
    }
}
