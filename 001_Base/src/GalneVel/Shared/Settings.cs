/*
 * Typed static accessors over the cross-platform settings store, which persists values between app
 * runs. Each property reads and writes one fixed key, with a default returned when the key is
 * absent. Many booleans are stored as the integers 1 for true and 2 for false, so their defaults
 * are chosen by integer value. Favourite lists are stored as comma-joined strings. Generic int and
 * string accessors let other code, such as the poll helpers, use computed keys.
 */
using System;
using System.Linq;
using Plugin.Settings;
using System.Collections.Generic;
using Plugin.Settings.Abstractions;

namespace GalneVel.Shared
{
    public static class Settings
    {
        /// <summary>
        /// Resolved on every access through CrossSettings.Current rather than cached in a field.
        /// </summary>
        private static ISettings AppSettings => CrossSettings.Current;
        public static bool FakeIsAdvertsRemoveInappPurchased
        {
            // The property name and the stored key differ. Code that reads the key directly must
            // use "IsAdvertsRemoveInappPurchased".
            get { return AppSettings.GetValueOrDefault("IsAdvertsRemoveInappPurchased", false); }
            set { AppSettings.AddOrUpdateValue("IsAdvertsRemoveInappPurchased", value); }
        }
        public static string AdvertsRemoveInappCachedPrice
        {
            get { return AppSettings.GetValueOrDefault("AdvertsRemoveInappCachedPrice", string.Empty); }
            set { AppSettings.AddOrUpdateValue("AdvertsRemoveInappCachedPrice", value); }
        }
        public static string AdvertsChampionsLeaguePriceCache
        {
            get { return AppSettings.GetValueOrDefault("AdvertsChampionsLeaguePriceCache", string.Empty); }
            set { AppSettings.AddOrUpdateValue("AdvertsChampionsLeaguePriceCache", value); }
        }
        public static int AdvertShowCounter
        {
            get { return AppSettings.GetValueOrDefault("AdvertCounter", 0); }
            set { AppSettings.AddOrUpdateValue("AdvertCounter", value); }
        }
        /// <summary>
        /// The key embeds the advert id. For example, advert 7 uses "AdvertLastUse7", and 0 is
        /// returned when nothing has been stored.
        /// </summary>
        public static int GetAdvertLastUseIndex(int advertId)
        {
            return AppSettings.GetValueOrDefault($"AdvertLastUse{advertId}", 0);
        }
        public static void SetAdvertLastUse(int advertId, int useId)
        {
            AppSettings.AddOrUpdateValue($"AdvertLastUse{advertId}", useId);
        }

        public static int AppId
        {
            get { return AppSettings.GetValueOrDefault("AppId", 0); }
            set { AppSettings.AddOrUpdateValue("AppId", value); }
        }
        public static int AppRelatedTeamId
        {
            get { return AppSettings.GetValueOrDefault("RelatedTeamId", 0); }
            set { AppSettings.AddOrUpdateValue("RelatedTeamId", value); }
        }
        public static int AppRelatedSeasonId
        {
            get { return AppSettings.GetValueOrDefault("RelatedSeasonId", 0); }
            set { AppSettings.AddOrUpdateValue("RelatedSeasonId", value); }
        }
        public static bool AppIsInReview
        {
            // Stored as 1 or 2 with a default of 2, so an app that never set the key reads false.
            get { return AppSettings.GetValueOrDefault("AppIsInR", 2) == 1; }
            set { AppSettings.AddOrUpdateValue("AppIsInR", value ? 1 : 2); }
        }
        public static bool AreMatchPredictionsEnabled
        {
            get { return AppSettings.GetValueOrDefault("AreMatchPredictionsEnabled", false); }
            set { AppSettings.AddOrUpdateValue("AreMatchPredictionsEnabled", value); }
        }


        public static int MainMenuActiveRow
        {
            get { return AppSettings.GetValueOrDefault("MainMenuActiveRow", 0);            }
            set { AppSettings.AddOrUpdateValue("MainMenuActiveRow", value); }
        }
        public static int CacheSizeCurrent
        {
            get{	return AppSettings.GetValueOrDefault("CacheSizeCurrent", 0); }
            set { AppSettings.AddOrUpdateValue("CacheSizeCurrent", value); }
        }
        public static bool IsNotifyAboutNews
        {
            // Default 1, so this notification is on until the user turns it off. Setting false
            // stores 2, not 0.
            get { return AppSettings.GetValueOrDefault("IsNotifyAboutNews", 1) == 1; }
            set { AppSettings.AddOrUpdateValue("IsNotifyAboutNews", value ? 1 : 2); }
        }
        public static bool IsNotifyAboutChatReplies
        {
            get { return AppSettings.GetValueOrDefault("IsNotifyAboutChatReplies", 1) == 1; }
            set { AppSettings.AddOrUpdateValue("IsNotifyAboutChatReplies", value ? 1 : 2); }
        }
        public static bool IsNotifyNightMode
        {
            get { return AppSettings.GetValueOrDefault("IsNotifyNightMode", 1) == 1; }
            set { AppSettings.AddOrUpdateValue("IsNotifyNightMode", value ? 1 : 2); }
        }
        /// <summary>
        /// A plain integer option rather than a 1/2 flag, defaulting to 2.
        /// </summary>
        public static int NotifyMatchAnnouncement
        {
            get { return AppSettings.GetValueOrDefault("NotifyMatchAnnouncement", 2); }
            set { AppSettings.AddOrUpdateValue("NotifyMatchAnnouncement", value); }
        }
        public static bool IsNotifyAboutMatchStart
        {
            get { return AppSettings.GetValueOrDefault("IsNotifyAboutMatchStart", 1) == 1; }
            set { AppSettings.AddOrUpdateValue("IsNotifyAboutMatchStart", value ? 1 : 2); }
        }
        public static bool IsNotifyAboutGoals
        {
            get { return AppSettings.GetValueOrDefault("IsNotifyAboutGoals", 1) == 1; }
            set { AppSettings.AddOrUpdateValue("IsNotifyAboutGoals", value ? 1 : 2); }
        }
        public static bool IsNotifyAboutCards
        {
            // Unlike the goal and start notifications, this one defaults to 2, so it reads false
            // until enabled.
            get { return AppSettings.GetValueOrDefault("IsNotifyAboutCards", 2) == 1; }
            set { AppSettings.AddOrUpdateValue("IsNotifyAboutCards", value ? 1 : 2); }
        }
        public static bool IsNotifyAboutSubstitutions
        {
            get { return AppSettings.GetValueOrDefault("IsNotifyAboutSubstitutions", 2) == 1; }
            set { AppSettings.AddOrUpdateValue("IsNotifyAboutSubstitutions", value ? 1 : 2); }
        }
        public static bool IsNotifyAboutResult
        {
            get { return AppSettings.GetValueOrDefault("IsNotifyAboutResult", 1) == 1; }
            set { AppSettings.AddOrUpdateValue("IsNotifyAboutResult", value ? 1 : 2); }
        }
        public static List<string> FavoriteTeams
        {
            get
            {
                var favTeamIds = AppSettings.GetValueOrDefault<string>("FavouriteClubs", null);

                if (string.IsNullOrEmpty(favTeamIds))
                    return new List<string>();

                // Empty segments are removed, which drops the trailing comma that the setter
                // writes.
                return favTeamIds.Split(',').Where(i => i.Length > 0).ToList();
            }
            // Each id is followed by a comma. For example, ["5","9"] is stored as "5,9,", and an
            // empty list stores an empty string, which the getter reads back as an empty list.
            set
            {
                var favTeamIds = string.Empty;
                foreach (var id in value)
                {
                    favTeamIds += id + ",";
                }
                AppSettings.AddOrUpdateValue("FavouriteClubs", favTeamIds);
            }
        }
        /// <summary>
        /// Returns the raw stored text, including the trailing comma, without splitting it.
        /// </summary>
        public static string FavouriteTeamsString
        {
            get { return AppSettings.GetValueOrDefault<string>("FavouriteClubs", string.Empty); }
        }
        public static List<int> FavoriteMatches
        {
            get
            {
                var favMatchIds = AppSettings.GetValueOrDefault<string>("FavouriteMatches", null);

                if (string.IsNullOrEmpty(favMatchIds))
                    return new List<int>();

                var favMatchIdsStrList = favMatchIds.Split(',').ToList();
                var favMatchIdsIntList = new List<int>();
                foreach (var item in favMatchIdsStrList)
                {
                    int itemInt;
                    // Segments that fail to parse leave itemInt at 0. Together with the > 0 check,
                    // this drops empty segments, non-numbers and non-positive ids. For example,
                    // "3,x,-1,8," reads as [3, 8].
                    int.TryParse(item, out itemInt);
                    if (itemInt > 0)
                        favMatchIdsIntList.Add(itemInt);
                }
                return favMatchIdsIntList;
            }
            set
            {
                var favMatchIds = string.Empty;
                // Uses the same trailing-comma format as FavoriteTeams, so the getter's parse
                // filter removes the final empty segment.
                foreach (var id in value)
                {
                    favMatchIds += id + ",";
                }
                AppSettings.AddOrUpdateValue("FavouriteMatches", favMatchIds);
            }
        }
        public static string FavouriteMatchesString
        {
            get { return AppSettings.GetValueOrDefault<string>("FavouriteMatches", string.Empty); }
        }
        public static List<string> FavoriteCompetitions
        {
            get
            {
                var favCompetitionIds = AppSettings.GetValueOrDefault<string>("FavouriteCompetitions", null);

                if (string.IsNullOrEmpty(favCompetitionIds))
                    return new List<string>();

                return favCompetitionIds.Split(',').Where(i => i.Length > 0).ToList();
            }
            set
            {
                var favCompetitionIds = string.Empty;
                foreach (var id in value)
                {
                    favCompetitionIds += id + ",";
                }
                AppSettings.AddOrUpdateValue("FavouriteCompetitions", favCompetitionIds);
            }
        }
        public static string FavoriteCompetitionsString
        {
            get { return AppSettings.GetValueOrDefault<string>("FavouriteCompetitions", string.Empty); }
        }
        /// <summary>
        /// An absent key yields 0, which callers such as the poll helpers treat as "not set".
        /// </summary>
        public static int GetIntValue(string key)
        {
            return AppSettings.GetValueOrDefault(key, 0);
        }
        /// <summary>
        /// Returns the store's result for the write, which SavePollAnswerIdToSettings passes on to
        /// its caller.
        /// </summary>
        public static bool SetIntValue(string key, int value)
        {
            return AppSettings.AddOrUpdateValue(key, value);
        }
        public static string GetStringValue(string key)
        {
            // An absent key yields an empty string rather than null.
            return AppSettings.GetValueOrDefault(key, "");
        }
        public static bool SetStringValue(string key, string value)
        {
            return AppSettings.AddOrUpdateValue(key, value);
        }
        public static bool NewFeaturesHaveBeenShown
        {
            get { return AppSettings.GetValueOrDefault("NewFeaturesHaveBeenShown", false); }
            set { AppSettings.AddOrUpdateValue("NewFeaturesHaveBeenShown", value); }
        }
    }
}
