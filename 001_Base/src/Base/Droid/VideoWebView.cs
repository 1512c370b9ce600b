using Android.Content;
using Android.Util;
using Android.Webkit;

namespace Base.Droid
{
    /// <summary>
    /// Web view that shows an embedded video (set up by VideoHelper.SetupWebView).
    /// </summary>
    public class VideoWebView : WebView
    {
        public VideoWebView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }
    }
}
