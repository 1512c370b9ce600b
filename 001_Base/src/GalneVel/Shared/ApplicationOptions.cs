/*
 * Holds the app's options in one shared instance, Current, which other code reads, for example to
 * build the share FileProvider authority from PackageName. Every constructor argument goes
 * straight to the base class.
 */
using System.Collections.Generic;

namespace GalneVel.Shared
{
	/// <summary>
	/// The app's options (SplashActivity reads API_URL).
	/// </summary>
	public class ApplicationOptions : ApplicationOptionsBase, IApplicationOptions
	{
		/// <summary>
		/// Stays null until something assigns it.
		/// </summary>
		public static ApplicationOptions Current { get; set; }

		/// <summary>
		/// The constructor does not set this; it must be assigned separately.
		/// </summary>
		public string PackageName { get; set; }

		public ApplicationOptions(List<string> supportedLanguages, AppTypes appType, bool isFreeVersion, int appStoreId, string facebookAppId,
			string appVersion, string clubAlias, string apiUrl, string googleAnalyticsId, string newGoogleAnalyticsId, string googleServiceClientId, string appName, string sharingClubName)
			: base(supportedLanguages, appType, isFreeVersion, appStoreId, facebookAppId, appVersion, clubAlias,
				apiUrl, googleAnalyticsId, newGoogleAnalyticsId, googleServiceClientId, appName, sharingClubName)
		{
		}
	}
}
