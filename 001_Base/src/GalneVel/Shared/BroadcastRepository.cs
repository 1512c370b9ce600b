using Newtonsoft.Json;
using SQLite;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Threading.Tasks;

namespace GalneVel.Shared
{
    public class BroadcastRepository
    {
        private readonly IApplicationOptions appOptions;
        private readonly IConstants constants;
        private SQLiteAsyncConnection _db;

        /// <summary>
        /// Returns the affected row count; zero means no row with this Id existed.
        /// </summary>
        public async Task<int> UpdateItemInDb(MatchBroadcast item)
        {
            return await _db.UpdateAsync(item);
        }

        public static async Task<BroadcastRepository> Create(IApplicationOptions appOptions, IDevice device, IConstants constants)
        {
            var db = new SQLiteAsyncConnection(constants.GetDbPath());
            // Every repository opens its own connection to the same database file.
            await db.CreateTableAsync<MatchBroadcast>();

            return new BroadcastRepository(appOptions, device, constants, db);
        }

        private BroadcastRepository(IApplicationOptions appOptions, IDevice device, IConstants constants, SQLiteAsyncConnection db)
        {
            this.appOptions = appOptions;
            this.constants = constants;
            _db = db;
        }

        public async Task<List<MatchBroadcast>> GetMatchTextBroadcastByMatchIdAsync(int matchId)
        {
            try
            {
                // Failures are logged and reported as an empty list.
                return await _db.Table<MatchBroadcast>().Where(i => i.MatchId == matchId).ToListAsync();
            }
            catch (Exception ex)
            {
                ErrorLog.Log(ex);
            }

            // return empty list by default
            return new List<MatchBroadcast>();
        }

        public async Task<IList<MatchBroadcast>> DownloadMatchTextBroadcastByMatchIdAsync(int matchId)
        {
            try
            {
                using var client = new WebClient();
                string data = await client.DownloadStringTaskAsync(
                    string.Format(@"{0}/match/{1}/textbroadcast?payload={2}",
                    appOptions.ApiUrl, matchId, constants.GetRequestPayload()));

                var apiItems = await Task.Run(() => JsonConvert.DeserializeObject<List<MatchBroadcast>>(data));
                if (apiItems != null)
                {
                    // A failed local read returns empty, which turns the sync into inserting every
                    // remote item.
                    var dbItems = await GetMatchTextBroadcastByMatchIdAsync(matchId);
                    await DbSync(_db, apiItems, dbItems);
                    return apiItems;
                }
            }
            catch (Exception ex)
            {
                ErrorLog.Log(ex);
            }

            // return empty list by default
            return new List<MatchBroadcast>();
        }

        /// <summary>
        /// - Delete those items that are in the local database, but with a hash key that is not anymore on the remote server (Don't exist anymore)
        /// - Create new items that are on the API list, with a hash key that is not yet known on the local database
        /// </summary>
        private async Task DbSync(SQLiteAsyncConnection db, List<MatchBroadcast> apiItems, List<MatchBroadcast> dbItems)
        {
            // Delete all items with keys that don't exist on the remote server
            var newKeys = apiItems.Select(i => i.HistoryCounter).ToList();
            // Local items whose HistoryCounter is absent remotely are deleted by their Id primary
            // key.
            var deletable = dbItems.Where(i => !newKeys.Contains(i.HistoryCounter)).ToList();
            foreach (var deletableItem in deletable)
            {
                await db.DeleteAsync(deletableItem);
            }

            // Create all items with key values that don't exist yet on the local database
            var existingKeys = dbItems.Select(i => i.HistoryCounter).ToList();
            // An item whose counter is already known is left as stored, even if its comment or
            // other fields changed remotely.
            var insertable = apiItems.Where(i => !existingKeys.Contains(i.HistoryCounter)).ToList();
            foreach (var insertableItem in insertable)
            {
                // Replacement happens by Id, so a new counter on an existing Id overwrites that
                // row.
                await db.InsertOrReplaceAsync(insertableItem);
            }
        }
    }
}
