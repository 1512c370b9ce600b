/*
 * Sends screen views, events and exception reports to two Google Analytics trackers at once.
 * Initialize builds the shared GoogleAnalytics object and both trackers into static fields, once
 * per process, under a lock. Instance throws until then, so Initialize must run before any Track
 * call. Each Track method builds one hit and sends it first to the default tracker and then to the
 * additional one. The two trackers are set up the same way and differ only in their tracking IDs.
 */
using Android.Content;
using Android.Gms.Analytics;
using Android.Gms.Analytics.HitBuilders;
using System;
using System.Collections.Generic;
using GalneVel.Shared;

namespace Base.Droid
{
	public class GAnalytics
	{
		/// <summary>
		/// Guards the second null check in Initialize, so that two threads calling it together
		/// create only one instance and one pair of trackers.
		/// </summary>
		private static readonly object _lockObj = new object();

		private static GoogleAnalytics _analytics;
		private static Tracker _trackerDefault;
		private static Tracker _trackerAdditional;
		private static GAnalytics _instance;

		public static GAnalytics Instance
		{
			get
			{
				if (_instance == null)
				{
					throw new ApplicationException("GAnalytics singleton instance hasn't been initialized.");
				}
				return _instance;
			}
		}

		public static bool IsInitialized()
		{
			return _instance != null;
		}

		private GAnalytics()
		{
		}

		public static void Initialize(Context context)
		{
			if (_instance == null)
			{
				lock (_lockObj)
				{
					if (_instance == null)
					{
						_instance = new GAnalytics();

						_analytics = GoogleAnalytics.GetInstance(context.ApplicationContext);
						// Hits are queued locally and dispatched every 10 seconds.
						_analytics.SetLocalDispatchPeriod(10);

						_trackerDefault = _analytics.NewTracker(ApplicationOptions.Current.GoogleAnalyticsID);
						_trackerDefault.SetAppId(ApplicationOptions.Current.PackageName);
						_trackerDefault.SetAppName(ApplicationOptions.Current.AppName);
						_trackerDefault.SetAppVersion(ApplicationOptions.Current.AppVersion);
						_trackerDefault.EnableExceptionReporting(true);
						_trackerDefault.EnableAdvertisingIdCollection(true);
						// Automatic per-activity tracking is off, so screens are reported only
						// through TrackAppPage.
						_trackerDefault.EnableAutoActivityTracking(false);

						_trackerAdditional = _analytics.NewTracker(ApplicationOptions.Current.NewGoogleAnalyticsID);
						_trackerAdditional.SetAppId(ApplicationOptions.Current.PackageName);
						_trackerAdditional.SetAppName(ApplicationOptions.Current.AppName);
						_trackerAdditional.SetAppVersion(ApplicationOptions.Current.AppVersion);
						_trackerAdditional.EnableExceptionReporting(true);
						_trackerAdditional.EnableAdvertisingIdCollection(true);
						_trackerAdditional.EnableAutoActivityTracking(false);
					}
				}
			}
		}

		public void TrackAppPage(string pageNameToTrack)
		{
			// The screen name stays set on the tracker, so later hits from the same tracker also
			// carry it.
			_trackerDefault.SetScreenName(pageNameToTrack);
			_trackerDefault.Send(new ScreenViewBuilder().Build());

			_trackerAdditional.SetScreenName(pageNameToTrack);
			_trackerAdditional.Send(new ScreenViewBuilder().Build());
		}

		public void TrackAppEvent(string gaEventCategory, string eventToTrack)
		{
			var eventBuilder = new EventBuilder();
			eventBuilder.SetCategory(gaEventCategory);
			eventBuilder.SetAction(eventToTrack);
			// Every event carries the fixed label AppEvent; only the category and the action come
			// from the caller.
			eventBuilder.SetLabel("AppEvent");
			IDictionary<string, string> builtEvent = eventBuilder.Build();
			
			_trackerDefault.Send(builtEvent);
			_trackerAdditional.Send(builtEvent);
		}

		public void TrackAppException(string exceptionMessage, bool isFatal)
		{
			var exceptionBuilder = new ExceptionBuilder();
			exceptionBuilder.SetDescription(exceptionMessage);
			exceptionBuilder.SetFatal(isFatal);
			IDictionary<string, string> builtEvent = exceptionBuilder.Build();
			
			_trackerDefault.Send(builtEvent);
			_trackerAdditional.Send(builtEvent);
        }
	}
}
