using Android.Webkit;

namespace Base.Droid
{
    public static class VideoHelper
    {
        /// <summary>
        /// Prepares a web view for an embedded video player (C.VideoHtmlTemplate): the player
        /// needs JavaScript and a chrome client to play.
        /// </summary>
        public static void SetupWebView(WebView webView)
        {
            webView.Settings.JavaScriptEnabled = true;
            webView.SetWebChromeClient(new WebChromeClient());
        }
    }
}
