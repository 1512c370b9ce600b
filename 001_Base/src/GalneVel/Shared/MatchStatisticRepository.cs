/*
 * Syncs a match's statistic rows (a type with one value per team and a display order) from the
 * remote API into a local SQLite table. Create ensures the MatchStatistic table before handing out
 * an instance; the download method fetches the list, compares it with the stored rows for the same
 * match in DbSync, and returns the API list. Errors are logged and produce empty lists.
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
    public class MatchStatistic
    {
        /// <summary>
        /// Unlike the other match tables, the primary key is the string Key, so DeleteAsync and
        /// InsertOrReplaceAsync in DbSync find rows by this value.
        /// </summary>
        [PrimaryKey]
        public string Key { get; set; }

        /// <summary>
        /// Change marker compared by DbSync; a row is kept only while the API still sends the same
        /// counter.
        /// </summary>
        public string HistoryCounter { get; set; }

        [Indexed]
        public int MatchId { get; set; }

        public int StatisticType { get; set; }

        public int Team1Value { get; set; }

        public int Team2Value { get; set; }

        public int DisplayOrder { get; set; }
    }

    public class MatchStatisticRepository
    {
        #region Dependency Injection
        private readonly IApplicationOptions appOptions;
        private readonly IConstants constants;

        private SQLiteAsyncConnection _db;

        /// <summary>
        /// Instances come only from this factory because the constructor is private, so the table
        /// always exists before queries run.
        /// </summary>
        public static async Task<MatchStatisticRepository> Create(IApplicationOptions appOptions, IDevice device, IConstants constants)
        {
            var db = new SQLiteAsyncConnection(constants.GetDbPath(), storeDateTimeAsTicks: true);
            await db.CreateTableAsync<MatchStatistic>();

            return new MatchStatisticRepository(appOptions, device, constants, db);
        }

        private MatchStatisticRepository(IApplicationOptions appOptions, IDevice device, IConstants constants, SQLiteAsyncConnection db)
        {
            this.appOptions = appOptions;
            this.constants = constants;

            _db = db;
        }
        #endregion

        public async Task<List<MatchStatistic>> GetMatchStatisticsByMatchIdAsync(int matchId)
        {
            try
            {
                // MatchId is indexed, so the filter does not scan the whole table; failures return
                // an empty list.
                return await _db.Table<MatchStatistic>().Where(i => i.MatchId == matchId).ToListAsync();
            }
            catch (Exception e)
            {
                ErrorLog.Log(e);
            }

            return new List<MatchStatistic>();
        }

        public async Task<List<MatchStatistic>> DownloadMatchStatisticsByMatchIdAsync(int matchId)
        {
            try
            {
                using var client = new WebClient();
                var data = await client.DownloadStringTaskAsync(string.Format("{0}/match/{1}/statistics?payload={2}", appOptions.ApiUrl, matchId, constants.GetRequestPayload()));
                var apiItems = await Task.Run(() => JsonConvert.DeserializeObject<List<MatchStatistic>>(data));

                // A JSON null body leaves the table untouched and returns an empty list.
                if (apiItems != null)
                {
                    // Compare api items with database
                    var dbItems = await GetMatchStatisticsByMatchIdAsync(matchId);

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

            return new List<MatchStatistic>();
        }

        /// <summary>
        /// Example: stored counters P and Q, API counters Q and R; P's row is deleted by Key, R's
        /// row is inserted or replaces a row with the same Key, and Q's row is left as stored.
        /// </summary>
        private async Task DbSync(SQLiteAsyncConnection db, List<MatchStatistic> apiItems, List<MatchStatistic> dbItems)
        {
            // Find outdated items in database
            var newKeys = apiItems.Select(i => i.HistoryCounter).ToList();
            var itemsToDelete = dbItems.Where(i => !newKeys.Contains(i.HistoryCounter)).ToList();
            // The deletes run before the inserts so that a stale row and a new row sharing the
            // same Key end with the new row present.
            foreach (var item in itemsToDelete)
            {
                await db.DeleteAsync(item);
            }

            // Find updated items
            var existingKeys = dbItems.Select(i => i.HistoryCounter).ToList();
            var itemsToAdd = apiItems.Where(i => !existingKeys.Contains(i.HistoryCounter)).ToList();
            foreach (var item in itemsToAdd)
            {
                // Writes are awaited one at a time with no transaction; if one fails, the earlier
                // ones stay and the download method returns an empty list.
                await db.InsertOrReplaceAsync(item);
            }
        }
    }
}
