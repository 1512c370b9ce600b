// Stand-in for Google Analytics: hands out trackers that record hits, nothing is dispatched.
using Android.Content;

namespace Android.Gms.Analytics
{
	public class GoogleAnalytics : Java.Lang.Object
	{
		static readonly GoogleAnalytics _instance = new GoogleAnalytics();

		public static GoogleAnalytics GetInstance(Context context)
		{
			return _instance;
		}

		public void SetLocalDispatchPeriod(int dispatchPeriodInSeconds)
		{
		}

		public Tracker NewTracker(string trackingId)
		{
			return new Tracker();
		}
	}
}
