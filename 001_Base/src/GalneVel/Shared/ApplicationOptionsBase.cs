/*
 * Holds app-wide settings that a derived class passes once to the constructor. Most values are
 * public get/set properties that can be changed later, while the free-version flag is fixed at
 * construction and read through two properties.
 */
using System;
using System.Collections.Generic;

namespace GalneVel.Shared
{
    public abstract class ApplicationOptionsBase
    {
        /// <summary>
        /// Backs both IsAdvertsActive and IsFreeVersion, so the two always report the same value;
        /// nothing outside the constructor writes it.
        /// </summary>
        private bool _isFreeVersion;

        public List<string> SupportedLanguages { get; set; }
        public AppTypes AppType { get; set; }
        public bool IsAdvertsActive { get { return _isFreeVersion; } }
        public bool IsFreeVersion { get { return _isFreeVersion; } }

        public int AppStoreId { get; set; }
        public string FacebookAppId { get; set; }
        public string AppVersion { get; set; }
        public string ClubAlias { get; set; }
        public string ApiUrl { get; set; }
        public string GoogleAnalyticsID { get; set; }
        public string NewGoogleAnalyticsID { get; set;  }
        public string GoogleServiceClientId { get; set; }
        public string AppName { get; set; }
        public string SharingClubName { get; set; }

        public ApplicationOptionsBase(List<string> supportedLanguages, AppTypes appType, bool isFreeVersion, int appStoreId, string facebookAppId, 
            string appVersion, string clubAlias, string apiUrl, string googleAnalyticsId, string newGoogleAnalyticsId, string googleServiceClientId, string appName, string sharingClubName)
        {
            // An empty list throws a plain Exception, and a null list throws
            // NullReferenceException at the Count read, both before any property is set.
            if (supportedLanguages.Count == 0)
            {
                throw new Exception("Supported languages count must be greater than 0.");
            }

            // The caller's list is kept by reference, so later changes to it show through
            // SupportedLanguages.
            SupportedLanguages = supportedLanguages;

            AppType = appType;

            _isFreeVersion = isFreeVersion;

            AppStoreId = appStoreId;

            FacebookAppId = facebookAppId;

            AppVersion = appVersion;

            ClubAlias = clubAlias;

            ApiUrl = apiUrl;

            GoogleAnalyticsID = googleAnalyticsId;

            NewGoogleAnalyticsID = newGoogleAnalyticsId;

            GoogleServiceClientId = googleServiceClientId;

            AppName = appName;

            SharingClubName = sharingClubName;
        }
    }
}
