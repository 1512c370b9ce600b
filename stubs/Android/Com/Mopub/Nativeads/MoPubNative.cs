// Stand-in for MoPub's native ad loader: no ad is ever filled, every request fails with NETWORK_NO_FILL on the UI thread.
using Android.Content;
using Android.OS;

namespace Com.Mopub.Nativeads
{
	public class MoPubNative : Java.Lang.Object
	{
		readonly IMoPubNativeNetworkListener _listener;

		public MoPubNative(Context context, string adUnitId, IMoPubNativeNetworkListener moPubNativeNetworkListener)
		{
			_listener = moPubNativeNetworkListener;
		}

		public void RegisterAdRenderer(MoPubStaticNativeAdRenderer moPubAdRenderer)
		{
		}

		public void MakeRequest()
		{
			new Handler(Looper.MainLooper).Post(() => _listener.OnNativeFail(NativeErrorCode.NetworkNoFill));
		}

		public interface IMoPubNativeNetworkListener
		{
			void OnNativeLoad(NativeAd nativeAd);
			void OnNativeFail(NativeErrorCode errorCode);
		}
	}
}
