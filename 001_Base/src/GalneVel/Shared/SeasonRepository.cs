/*
 * Keeps a local SQLite copy of seasons in step with the remote API. Create opens the database and
 * makes the Season table, and it is the only way to build the repository because the constructor
 * is private. The Get methods read local rows. The Download methods fetch JSON from the API, write
 * it to the database and return what the API sent. Every method catches and logs its own
 * exceptions and returns an empty list or null, so a failure looks the same as having no data.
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
    public class SeasonRepository
    {
        private readonly IApplicationOptions appOptions;
        private readonly IConstants constants;
        private SQLiteAsyncConnection _db;

        /// <summary>
        /// The table is created before the constructor runs, so every query below can assume it
        /// exists.
        /// </summary>
        public static async Task<SeasonRepository> Create(IApplicationOptions appOptions, IDevice device, IConstants constants)
        {
            var db = new SQLiteAsyncConnection(constants.GetDbPath());
            await db.CreateTableAsync<Season>();

            return new SeasonRepository(appOptions, device, constants, db);
        }

        private SeasonRepository(IApplicationOptions appOptions, IDevice device, IConstants constants, SQLiteAsyncConnection db)
        {
            this.appOptions = appOptions;
            this.constants = constants;
            _db = db;
        }

        public async Task<List<Season>> GetAllSeasonsForCompetitionAsync(int competitionId)
        {
            try
            {
                return await _db.Table<Season>().Where(i => i.CompetitionId == competitionId).ToListAsync();
            }
            catch (Exception ex)
            {
                ErrorLog.Log(ex);
            }

            // return empty list by default
            return new List<Season>();
        }

        public async Task<List<Season>> DownloadAllSeasonsForCompetitionAsync(int competitionId)
        {
            try
            {
                using var client = new WebClient();
                string data = await client.DownloadStringTaskAsync(
                     string.Format(@"{0}/competition/{1}/seasons?payload={2}",
                     appOptions.ApiUrl, competitionId, constants.GetRequestPayload()));

                // Deserialization runs on the thread pool so a large body does not block the
                // caller's context. A body of null yields null and skips the sync.
                var apiItems = await Task.Run(() => JsonConvert.DeserializeObject<List<Season>>(data));
                if (apiItems != null)
                {
                    // Only this competition's rows are compared, so the sync never deletes seasons
                    // of other competitions.
                    var dbItems = await GetAllSeasonsForCompetitionAsync(competitionId);
                    await DbSync(_db, apiItems, dbItems);
                    // The API list is returned, not a fresh read of the database, and a sync that
                    // throws partway leaves earlier deletes and inserts in place.
                    return apiItems;
                }
            }
            catch (Exception ex)
            {
                ErrorLog.Log(ex);
            }

            // return empty list by default
            return new List<Season>();
        }

        public async Task<Season> GetSeasonByIdAsync(int seasonId)
        {
            try
            {
                // SeasonId is indexed but is not the key, so if several rows share it, one of them
                // is returned. The result is null when none match.
                return await _db.FindAsync<Season>(i => i.SeasonId == seasonId);
            }
            catch (Exception ex)
            {
                ErrorLog.Log(ex);
            }
            return null;
        }

        public async Task<Season> DownloadSeasonByIdAsync(int seasonId)
        {
            try
            {
                using var client = new WebClient();
                string data = await client.DownloadStringTaskAsync(
                       string.Format(@"{0}/seasons/{1}/?payload={2}",
                       appOptions.ApiUrl, seasonId, constants.GetRequestPayload()));

                var apiItem = await Task.Run(() => JsonConvert.DeserializeObject<Season>(data));
                if (apiItem != null)
                {
                    // Upserts by HistoryCounter. Other rows with the same SeasonId but a different
                    // HistoryCounter stay.
                    await _db.InsertOrReplaceAsync(apiItem);
                    return apiItem;
                }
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
        private async Task DbSync(SQLiteAsyncConnection db, List<Season> apiItems, List<Season> dbItems)
        {
            // Delete all items with keys that don't exist on the remote server
            var newKeys = apiItems.Select(i => i.HistoryCounter).ToList();
            // Example: with A and B stored and B and C from the API, A is deleted here, C is
            // inserted below, and B stays as stored.
            var deletable = dbItems.Where(i => !newKeys.Contains(i.HistoryCounter)).ToList();
            foreach (var deletableItem in deletable)
            {
                await db.DeleteAsync(deletableItem);
            }

            // Create all items with key values that don't exist yet on the local database
            var existingKeys = dbItems.Select(i => i.HistoryCounter).ToList();
            var insertable = apiItems.Where(i => !existingKeys.Contains(i.HistoryCounter)).ToList();
            foreach (var insertableItem in insertable)
            {
                // Because HistoryCounter is the primary key, this replaces any row with that
                // counter, even one stored under another competition that existingKeys never saw.
                await db.InsertOrReplaceAsync(insertableItem);
            }
        }
    }
}
