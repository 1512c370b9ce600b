// Stand-in for a Google Analytics tracker: hits are recorded in Hits with the screen name set, nothing is sent.
using System.Collections.Generic;

namespace Android.Gms.Analytics
{
	public class Tracker : Java.Lang.Object
	{
		string _screenName;

		public List<IDictionary<string, string>> Hits { get; } = new List<IDictionary<string, string>>();

		public void SetAppId(string appId) { }
		public void SetAppName(string appName) { }
		public void SetAppVersion(string appVersion) { }
		public void EnableExceptionReporting(bool enable) { }
		public void EnableAdvertisingIdCollection(bool enable) { }
		public void EnableAutoActivityTracking(bool enable) { }

		public void SetScreenName(string screenName)
		{
			_screenName = screenName;
		}

		public void Send(IDictionary<string, string> hit)
		{
			lock (Hits)
			{
				Hits.Add(new Dictionary<string, string>(hit) { ["&cd"] = _screenName });
			}
		}
	}
}
