/*
 * Mirrors a match's events (type, minute, titles, score and video link) from the remote API into a
 * local SQLite table. The async Create factory opens the connection at the database path and
 * ensures the MatchEvent table before returning an instance. The download method fetches the
 * events, loads the stored rows for the same match, reconciles the two through DbSync keyed on
 * HistoryCounter, and returns the fetched list without rereading the table. Failures in either
 * public method are logged and turned into empty lists.
 */
using Newtonsoft.Json;
using SQLite;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Threading.Tasks;

namespace GalneVel.Shared
{
    /// <summary>
    /// Serves both as the API JSON shape and as the SQLite row; Id is the primary key that
    /// DeleteAsync and InsertOrReplaceAsync use to find rows.
    /// </summary>
    public class MatchEvent
    {
        [PrimaryKey]
        public int Id { get; set; }

        /// <summary>
        /// Compared by DbSync to detect changed events; a null counter counts as equal to another
        /// null counter.
        /// </summary>
        public string HistoryCounter { get; set; }

        [Indexed]
        public int MatchId { get; set; }

        public int Type { get; set; }

        public int TeamId { get; set; }

        public int Minute { get; set; }

        public int MinuteExtra { get; set; }

        public string Title1 { get; set; }

        public string Title2 { get; set; }

        public string Score { get; set; }

        /// <summary>
        /// The two flags arrive as separate values from the API, and nothing here keeps them
        /// mutually exclusive.
        /// </summary>
        public bool IsHomeTeam { get; set; }

        public bool IsAwayTeam { get; set; }

        public int DisplayOrder { get; set; }

        public string VideoUrl { get; set; }
    }

    public class MatchEventRepository
    {
        #region Dependency Injection
        private readonly IApplicationOptions appOptions;
        private readonly IConstants constants;

        private SQLiteAsyncConnection _db;

        public static async Task<MatchEventRepository> Create(IApplicationOptions appOptions, IDevice device, IConstants constants)
        {
            var db = new SQLiteAsyncConnection(constants.GetDbPath(), storeDateTimeAsTicks: true);
            await db.CreateTableAsync<MatchEvent>();

            return new MatchEventRepository(appOptions, device, constants, db);
        }

        private MatchEventRepository(IApplicationOptions appOptions, IDevice device, IConstants constants, SQLiteAsyncConnection db)
        {
            this.appOptions = appOptions;
            this.constants = constants;

            _db = db;
        }
        #endregion

        public async Task<List<MatchEvent>> GetMatchEventsByMatchIdAsync(int matchId)
        {
            try
            {
                // If this query throws, the empty list returned below becomes dbItems in the
                // download path, so every API row is inserted and nothing is deleted.
                return await _db.Table<MatchEvent>().Where(i => i.MatchId == matchId).ToListAsync();
            }
            catch (Exception e)
            {
                ErrorLog.Log(e);
            }

            return new List<MatchEvent>();
        }

        public async Task<List<MatchEvent>> DownloadMatchEventsByMatchIdAsync(int matchId)
        {
            try
            {
                using var client = new WebClient();
                var data = await client.DownloadStringTaskAsync(string.Format("{0}/match/{1}/events?payload={2}", appOptions.ApiUrl, matchId, constants.GetRequestPayload()));
                // Deserializing on the thread pool keeps parsing off the awaiting context; a body
                // of JSON null falls through to an empty list and leaves the table unchanged.
                var apiItems = await Task.Run(() => JsonConvert.DeserializeObject<List<MatchEvent>>(data));

                if (apiItems != null)
                {
                    // Compare api items with database
                    var dbItems = await GetMatchEventsByMatchIdAsync(matchId);

                    // Perform database sync
                    await DbSync(_db, apiItems, dbItems);

                    // Return valid new data
                    return apiItems;
                }
            }
            catch (Exception e)
            {
                ErrorLog.Log(e);
            }

            return new List<MatchEvent>();
        }

        /// <summary>
        /// Stored rows whose counter is absent from the API list are deleted, and API rows whose
        /// counter is not yet stored are written. dbItems holds only this match's rows, so the
        /// delete pass removes rows of this match only.
        /// </summary>
        private async Task DbSync(SQLiteAsyncConnection db, List<MatchEvent> apiItems, List<MatchEvent> dbItems)
        {
            // Find outdated items in database
            var newKeys = apiItems.Select(i => i.HistoryCounter).ToList();
            var itemsToDelete = dbItems.Where(i => !newKeys.Contains(i.HistoryCounter)).ToList();
            foreach (var item in itemsToDelete)
            {
                // Deletes must finish before the inserts; otherwise a removed row sharing an Id
                // with a new one would wipe out the freshly written row.
                await db.DeleteAsync(item);
            }

            // Find updated items
            var existingKeys = dbItems.Select(i => i.HistoryCounter).ToList();
            var itemsToAdd = apiItems.Where(i => !existingKeys.Contains(i.HistoryCounter)).ToList();
            foreach (var item in itemsToAdd)
            {
                // Overwrites any row with the same Id instead of failing on the primary key.
                await db.InsertOrReplaceAsync(item);
            }
        }
    }
}
