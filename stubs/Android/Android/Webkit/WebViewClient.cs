// Stand-in for Android's WebViewClient.
namespace Android.Webkit
{
	public class WebViewClient : Java.Lang.Object
	{
		public virtual void OnPageFinished(WebView view, string url) { }
	}
}
