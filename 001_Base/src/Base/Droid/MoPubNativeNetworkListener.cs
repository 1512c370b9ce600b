/*
 * Forwards the native ad library's load and failure callbacks to C# events, passing on the ad or
 * error code; nothing happens when no handler is subscribed.
 */
using System;
using Com.Mopub.Nativeads;
using Java.Lang;

namespace Base.Droid
{
	public class MoPubNativeNetworkListener : Java.Lang.Object, MoPubNative.IMoPubNativeNetworkListener
	{
		public event EventHandler<NativeAd> NativeAdLoaded;
		public event EventHandler<NativeErrorCode> NativeAdFailed;

		public void OnNativeLoad(NativeAd ad)
		{
			NativeAdLoaded?.Invoke(this, ad);
		}

		public void OnNativeFail(NativeErrorCode errorCode)
		{
			NativeAdFailed?.Invoke(this, errorCode);
		}
	}
}
