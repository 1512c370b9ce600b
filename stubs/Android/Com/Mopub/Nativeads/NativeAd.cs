// Stand-in for a loaded MoPub native ad; none is ever loaded (MoPubNative never fills), so nothing renders.
using Android.Views;

namespace Com.Mopub.Nativeads
{
	public class NativeAd : Java.Lang.Object
	{
		NativeAd()
		{
		}

		public void RenderAdView(View view)
		{
		}

		public void Prepare(View view)
		{
		}
	}
}
