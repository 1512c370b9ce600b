/*
 * Fetches the app's configuration record from the remote API by alias and copies its team, season,
 * review, prediction and id values into the shared static Settings. App is the JSON shape of that
 * record, and AppRepository builds the request from the application options. DownloadAsync returns
 * the parsed App on success and null on any failure, so a null result means Settings was not
 * refreshed.
 */
using Newtonsoft.Json;
using SQLite;
using System;
using System.Net;
using System.Threading.Tasks;

namespace GalneVel.Shared
{
    /// <summary>
    /// Filled by Json.NET, which matches JSON fields to these properties by name; a field missing
    /// from the response leaves its default of 0, false or null.
    /// </summary>
    public class App
    {
        #region Info.
        /// <summary>
        /// The id of the given app.
        /// </summary>
        [PrimaryKey]
        public int Id { get; set; }

        /// <summary>
        /// Service name.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// The alias of the given app.
        /// </summary> 
        public string Alias { get; set; }
        #endregion

        /// <summary>
        /// The team related to the given app.
        /// </summary>
        public int RelatedTeamId { get; set; }

        /// <summary>
        /// The season related to the given app.
        /// </summary>
        public int RelatedSeasonId { get; set; }

        public bool IsInReview { get; set; }

        public bool AreMatchPredictionsEnabled { get; set; }
    }

    public class AppRepository
    {
        #region Dependency Injection
        private readonly IApplicationOptions appOptions;

        public static AppRepository Create(IApplicationOptions appOptions, IDevice device, IConstants constants)
        {
            return new AppRepository(appOptions, device, constants);
        }

        private AppRepository(IApplicationOptions appOptions, IDevice device, IConstants constants)
        {
            this.appOptions = appOptions;
        }
        #endregion

        public async Task<App> DownloadAsync(string alias)
        {
            try
            {
                using var client = new WebClient();
                // The query sends the alias together with the app version and the free-version
                // flag; string.Format writes the boolean as True or False.
                var data = await client.DownloadStringTaskAsync(string.Format("{0}/app?alias={1}&version={2}&free={3}", appOptions.ApiUrl, alias, appOptions.AppVersion, appOptions.IsFreeVersion));
                // Parsing runs on the thread pool so a large body is not parsed on the awaiting
                // context; a body of JSON null yields null, which skips the Settings writes and
                // returns null without logging anything.
                var info = await Task.Run(() => JsonConvert.DeserializeObject<App>(data));

                // Settings is global state, and these writes happen only after a successful parse,
                // so a failed download keeps the previous values; Name and Alias are not copied.
                if (info != null)
                {
                    Settings.AppRelatedTeamId = info.RelatedTeamId;
                    Settings.AppRelatedSeasonId = info.RelatedSeasonId;
                    Settings.AppIsInReview = info.IsInReview;
                    Settings.AreMatchPredictionsEnabled = info.AreMatchPredictionsEnabled;
                    Settings.AppId = info.Id;

                    return info;
                }
            }
            catch (Exception e)
            {
                // Network and parse errors are logged and swallowed here, and control falls
                // through to return null.
                ErrorLog.Log(e);
            }

            return null;
        }
    }
}
