// Stand-in for MoPub's static native ad renderer: keeps the binder; there is never an ad to render.
namespace Com.Mopub.Nativeads
{
	public class MoPubStaticNativeAdRenderer : Java.Lang.Object
	{
		public MoPubStaticNativeAdRenderer(ViewBinder viewBinder)
		{
		}
	}
}
