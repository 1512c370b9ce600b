using Newtonsoft.Json;
using SQLite;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Threading.Tasks;

namespace GalneVel.Shared
{
    public class RoundRepository
    {
        private readonly IApplicationOptions appOptions;
        private readonly IConstants constants;
        private SQLiteAsyncConnection _db;

        /// <summary>
        /// Async factory because the table must exist before any query; device is passed through
        /// but never stored.
        /// </summary>
        public static async Task<RoundRepository> Create(IApplicationOptions appOptions, IDevice device, IConstants constants)
        {
            var db = new SQLiteAsyncConnection(constants.GetDbPath());
            await db.CreateTableAsync<Round>();

            return new RoundRepository(appOptions, device, constants, db);
        }

        private RoundRepository(IApplicationOptions appOptions, IDevice device, IConstants constants, SQLiteAsyncConnection db)
        {
            this.appOptions = appOptions;
            this.constants = constants;
            _db = db;
        }

        public async Task<List<Round>> GetAllRoundsForSeasonAsync(int seasonId)
        {
            try
            {
                // Errors are logged and swallowed, so an empty list means either no rows or a
                // failed read.
                return await _db.Table<Round>().Where(i => i.SeasonId == seasonId).ToListAsync();
            }
            catch (Exception ex)
            {
                ErrorLog.Log(ex);
            }

            // return empty list by default
            return new List<Round>();
        }

        public async Task<List<Round>> DownloadAllRoundsForSeasonAsync(int seasonId)
        {
            try
            {
                using var client = new WebClient();
                string data = await client.DownloadStringTaskAsync(
                     string.Format(@"{0}/season/{1}/rounds?payload={2}",
                     appOptions.ApiUrl, seasonId, constants.GetRequestPayload()));

                // Deserialisation runs off the calling thread; a "null" JSON body yields null and
                // skips the sync.
                var apiItems = await Task.Run(() => JsonConvert.DeserializeObject<List<Round>>(data));
                if (apiItems != null)
                {
                    // The local rows are read before syncing; if that read fails it returns empty,
                    // so nothing is deleted and every remote row is inserted or replaced.
                    var dbItems = await GetAllRoundsForSeasonAsync(seasonId);
                    await DbSync(_db, apiItems, dbItems);
                    // Returns the remote list as received, not what was stored, so callers see the
                    // data even if a later database write would differ.
                    return apiItems;
                }
            }
            catch (Exception ex)
            {
                ErrorLog.Log(ex);
            }

            // return empty list by default
            return new List<Round>();
        }

        /// <summary>
        /// FindAsync returns the first match or null; several rows can share RoundId and Gameweek
        /// because neither is a key.
        /// </summary>
        public async Task<Round> GetRoundByIdAndGameWeekAsync(int roundId, int gameWeek)
        {
            try
            {
                // Both columns are indexed, but the lookup is by pair, not by primary key.
                return await _db.FindAsync<Round>(i => i.RoundId == roundId && i.Gameweek == gameWeek);
            }
            catch (Exception ex)
            {
                ErrorLog.Log(ex);
            }
            return null;
        }

        /// <summary>
        /// - Delete those items that are in the local database, but with a hash key that is not anymore on the remote server (Don't exist anymore)
        /// - Create new items that are on the API list, with a hash key that is not yet known on the local database
        /// </summary>
        private async Task DbSync(SQLiteAsyncConnection db, List<Round> apiItems, List<Round> dbItems)
        {
            // Delete all items with keys that don't exist on the remote server
            var newKeys = apiItems.Select(i => i.HistoryCounter).ToList();
            // Contains on a list is linear per item, so this step grows with the product of the
            // two list sizes.
            var deletable = dbItems.Where(i => !newKeys.Contains(i.HistoryCounter)).ToList();
            foreach (var deletableItem in deletable)
            {
                // Deletes run one at a time without a transaction; a failure midway leaves a
                // partly synced table and the exception reaches the caller's catch.
                await db.DeleteAsync(deletableItem);
            }

            // Create all items with key values that don't exist yet on the local database
            var existingKeys = dbItems.Select(i => i.HistoryCounter).ToList();
            // Keys come from the rows read before the deletes, so a key that was deleted is not
            // re-added here.
            var insertable = apiItems.Where(i => !existingKeys.Contains(i.HistoryCounter)).ToList();
            foreach (var insertableItem in insertable)
            {
                // InsertOrReplace means a remote list repeating a key keeps only the last copy.
                await db.InsertOrReplaceAsync(insertableItem);
            }
        }
    }    
}
