/*
 * Keeps a local SQLite copy of a match's bench players in step with the remote API. Create opens
 * the database and ensures the MatchBench table exists before an instance is handed out.
 * GetMatchBenchByMatchIdAsync reads the stored rows. DownloadMatchBenchByMatchIdAsync fetches the
 * current list, reconciles the table with it through DbSync and returns the fetched rows. Both
 * public methods log and swallow exceptions and return an empty list, so an empty result can mean
 * either no rows or a failure.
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
    public class MatchBench
    {
        #region Process fields
        [PrimaryKey]
        public int Id { get; set; }

        /// <summary>
        /// Version marker that DbSync compares to decide whether a stored row is current; rows are
        /// matched on this value, not on Id.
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

        public int PositionX { get; set; }

        public int PositionY { get; set; }

        public bool HasSubstitution { get; set; }

        public int CardType { get; set; }

        public string GoalsJson { get; set; }

        public bool IsHomeTeam { get; set; }
        public bool IsAwayTeam { get; set; }
        #endregion
    }

    public class MatchBenchRepository
    {
        #region Dependency Injection
        private readonly IApplicationOptions appOptions;
        private readonly IConstants constants;

        private SQLiteAsyncConnection _db;

        /// <summary>
        /// The constructor is private, so this factory is the only path to an instance, and
        /// CreateTableAsync (create the table, or add new columns to it) always completes before
        /// any query runs.
        /// </summary>
        public static async Task<MatchBenchRepository> Create(IApplicationOptions appOptions, IDevice device, IConstants constants)
        {
            var db = new SQLiteAsyncConnection(constants.GetDbPath(), storeDateTimeAsTicks: true);
            await db.CreateTableAsync<MatchBench>();

            return new MatchBenchRepository(appOptions, device, constants, db);
        }

        private MatchBenchRepository(IApplicationOptions appOptions, IDevice device, IConstants constants, SQLiteAsyncConnection db)
        {
            this.appOptions = appOptions;
            this.constants = constants;

            _db = db;
        }
        #endregion

        public async Task<List<MatchBench>> GetMatchBenchByMatchIdAsync(int matchId)
        {
            try
            {
                // MatchId is indexed, so this filter does not have to scan every stored row.
                return await _db.Table<MatchBench>().Where(i => i.MatchId == matchId).ToListAsync();
            }
            catch (Exception e)
            {
                ErrorLog.Log(e);
            }

            return new List<MatchBench>();
        }

        public async Task<List<MatchBench>> DownloadMatchBenchByMatchIdAsync(int matchId)
        {
            try
            {
                using var client = new WebClient();
                var data = await client.DownloadStringTaskAsync(string.Format("{0}/match/{1}/bench?payload={2}", appOptions.ApiUrl, matchId, constants.GetRequestPayload()));
                var apiItems = await Task.Run(() => JsonConvert.DeserializeObject<List<MatchBench>>(data));

                // A body of JSON null skips the sync, leaving the table unchanged, and the method
                // returns an empty list.
                if (apiItems != null)
                {
                    // Compare api items with database
                    var dbItems = await GetMatchBenchByMatchIdAsync(matchId);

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

            return new List<MatchBench>();
        }

        /// <summary>
        /// Only adds and removes rows: a row whose HistoryCounter is already stored stays as it is,
        /// even if other fields in the API copy differ. Example: stored counters A and B, API
        /// counters B and C; A is deleted, C is inserted, and B is untouched.
        /// </summary>
        private async Task DbSync(SQLiteAsyncConnection db, List<MatchBench> apiItems, List<MatchBench> dbItems)
        {
            // Find outdated items in database
            var newKeys = apiItems.Select(i => i.HistoryCounter).ToList();
            var itemsToDelete = dbItems.Where(i => !newKeys.Contains(i.HistoryCounter)).ToList();
            // Deletion must run before insertion. If stored row Id 5 with counter A gives way to
            // API row Id 5 with counter C, deleting first and then inserting leaves C, while the
            // reverse order would write C and then delete Id 5.
            foreach (var item in itemsToDelete)
            {
                await db.DeleteAsync(item);
            }

            // Find updated items
            var existingKeys = dbItems.Select(i => i.HistoryCounter).ToList();
            var itemsToAdd = apiItems.Where(i => !existingKeys.Contains(i.HistoryCounter)).ToList();
            // Each write is awaited on its own with no transaction, so if one throws, the earlier
            // writes remain and the caller gets an empty list from the catch in the download
            // method.
            foreach (var item in itemsToAdd)
            {
                await db.InsertOrReplaceAsync(item);
            }
        }
    }
}
