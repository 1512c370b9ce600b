// Stand-in for a MoPub interstitial: no ad is ever filled, every load is logged and fails with NoFill on the UI thread.
using System;
using Android.App;
using Android.OS;

namespace Com.Mopub.Mobileads
{
	public class MoPubInterstitial : Java.Lang.Object
	{
		readonly string _adUnitId;

		public MoPubInterstitial(Activity activity, string adUnitId)
		{
			_adUnitId = adUnitId;
		}

		public event EventHandler<InterstitialFailedEventArgs> InterstitialFailed;
		public event EventHandler<InterstitialLoadedEventArgs> InterstitialLoaded;

		public bool IsReady => false;

		public void Load()
		{
			Android.Util.Log.Debug("MoPub", "Loading interstitial ad unit " + _adUnitId + ": no fill");
			new Handler(Looper.MainLooper).Post(() => InterstitialFailed?.Invoke(this, new InterstitialFailedEventArgs(this, MoPubErrorCode.NoFill)));
		}

		/// <summary>
		/// Always false in this stub, since nothing ever loads; MoPub's Show gives true when it
		/// displays a loaded interstitial.
		/// </summary>
		public bool Show()
		{
			return false;
		}

		public void Destroy()
		{
		}

		public class InterstitialFailedEventArgs : EventArgs
		{
			public InterstitialFailedEventArgs(MoPubInterstitial p0, MoPubErrorCode p1)
			{
				P0 = p0;
				P1 = p1;
			}

			public MoPubInterstitial P0 { get; }
			public MoPubErrorCode P1 { get; }
		}

		public class InterstitialLoadedEventArgs : EventArgs
		{
		}
	}
}
