/*
 * Keeps a local SQLite table of a match's lineup entries (player, shirt number, pitch position,
 * cards, goals) in step with the remote API. Create opens the database at the configured path and
 * creates or updates the MatchLineup table before an instance exists. The download method fetches
 * the lineup, reads the stored rows for that match, reconciles them through DbSync on
 * HistoryCounter and returns the fetched list. Stored rows can be read on their own through
 * GetMatchLineupsByMatchIdAsync. Both public methods catch and log every exception and return an
 * empty list.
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
    public class MatchLineup
    {
        #region Process fields
        [PrimaryKey]
        public int Id { get; set; }

        /// <summary>
        /// Version marker that decides whether DbSync keeps, deletes or inserts a row; Id is used
        /// only as the SQLite key.
        /// </summary>
        public string HistoryCounter { get; set; }
        #endregion

        #region Criterion fields
        [Indexed]
        public int MatchId { get; set; }

        public int TeamId { get; set; }
        #endregion

        #region Entity fields
        public string PlayerName { get; set; }

        public int PlayerShirtNumber { get; set; }

        public string Logo { get; set; }

        /// <summary>
        /// Integer coordinates taken as received from the API; no range is checked here.
        /// </summary>
        public int PositionX { get; set; }

        public int PositionY { get; set; }

        public bool HasSubstitution { get; set; }

        public int CardType { get; set; }

        /// <summary>
        /// Stored as a raw JSON text column and returned exactly as received; this file never
        /// parses it.
        /// </summary>
        public string GoalsJson { get; set; }

        public bool IsHomeTeam { get; set; }
        public bool IsAwayTeam { get; set; }
        #endregion
    }

    /// <summary>
    /// Plain three-field shape with no table of its own, since Create registers only MatchLineup.
    /// </summary>
    public class LineupGoalViewModel
    {
        public int Type { get; set; }
        public int Minute { get; set; }
        public int MinuteExtra { get; set; }
    }

    public class MatchLineupRepository
    {
        #region Dependency Injection
        private readonly IApplicationOptions appOptions;
        private readonly IConstants constants;

        private SQLiteAsyncConnection _db;

        /// <summary>
        /// The private constructor makes this factory the only way to get an instance, so the table
        /// always exists before the first query.
        /// </summary>
        public static async Task<MatchLineupRepository> Create(IApplicationOptions appOptions, IDevice device, IConstants constants)
        {
            var db = new SQLiteAsyncConnection(constants.GetDbPath(), storeDateTimeAsTicks: true);
            await db.CreateTableAsync<MatchLineup>();

            return new MatchLineupRepository(appOptions, device, constants, db);
        }

        private MatchLineupRepository(IApplicationOptions appOptions, IDevice device, IConstants constants, SQLiteAsyncConnection db)
        {
            this.appOptions = appOptions;
            this.constants = constants;

            _db = db;
        }
        #endregion

        public async Task<List<MatchLineup>> GetMatchLineupsByMatchIdAsync(int matchId)
        {
            try
            {
                // Reads the indexed MatchId column; on failure the catch below returns an empty
                // list, which callers cannot tell apart from a match with no lineup.
                return await _db.Table<MatchLineup>().Where(i => i.MatchId == matchId).ToListAsync();
            }
            catch (Exception e)
            {
                ErrorLog.Log(e);
            }

            return new List<MatchLineup>();
        }

        public async Task<List<MatchLineup>> DownloadMatchLineupsByMatchIdAsync(int matchId)
        {
            try
            {
                using var client = new WebClient();
                var data = await client.DownloadStringTaskAsync(string.Format("{0}/match/{1}/lineups?payload={2}", appOptions.ApiUrl, matchId, constants.GetRequestPayload()));
                var apiItems = await Task.Run(() => JsonConvert.DeserializeObject<List<MatchLineup>>(data));

                // A null parse result skips the sync and returns an empty list, leaving stored
                // rows untouched.
                if (apiItems != null)
                {
                    // Compare api items with database
                    var dbItems = await GetMatchLineupsByMatchIdAsync(matchId);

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

            return new List<MatchLineup>();
        }

        /// <summary>
        /// Reconciles by HistoryCounter in two passes. Example: stored counters X and Y, API
        /// counters Y and Z; X is deleted, Z is inserted or replaced by Id, and Y keeps its stored
        /// fields even if the API copy changed.
        /// </summary>
        private async Task DbSync(SQLiteAsyncConnection db, List<MatchLineup> apiItems, List<MatchLineup> dbItems)
        {
            // Find outdated items in database
            var newKeys = apiItems.Select(i => i.HistoryCounter).ToList();
            var itemsToDelete = dbItems.Where(i => !newKeys.Contains(i.HistoryCounter)).ToList();
            // The deletes run first; if they ran after the inserts, deleting a stale row by Id
            // would remove a new row written under the same Id.
            foreach (var item in itemsToDelete)
            {
                await db.DeleteAsync(item);
            }

            // Find updated items
            var existingKeys = dbItems.Select(i => i.HistoryCounter).ToList();
            var itemsToAdd = apiItems.Where(i => !existingKeys.Contains(i.HistoryCounter)).ToList();
            foreach (var item in itemsToAdd)
            {
                // There is no transaction around these writes, so an exception part way through
                // leaves the earlier deletes and inserts in place.
                await db.InsertOrReplaceAsync(item);
            }
        }
    }
}
