/*
 * Keeps a local SQLite table of competitions and refreshes it from a web API. The async factory
 * Create opens the connection at the configured database path and makes sure the Competition table
 * exists before the private constructor receives it, so later queries run against a ready table.
 * The lookup methods read only the local table, while DownloadTopCompetitionsAsync fetches the
 * list, reconciles the table with it through DbSync, and returns the fetched list. Each lookup and
 * download method catches exceptions, logs them through ErrorLog and returns an empty list or null
 * instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using Newtonsoft.Json;
using SQLite;

namespace GalneVel.Shared
{
    public class CompetitionRepository
    {
        #region Factory

        public static async Task<CompetitionRepository> Create(IApplicationOptions appOptions, IDevice device, IConstants constants)
        {
            var db = new SQLiteAsyncConnection(constants.GetDbPath());
            await db.CreateTableAsync<Competition>();

            return new CompetitionRepository(appOptions, device, constants, db);
        }

        #endregion

        private readonly IApplicationOptions appOptions;
        private readonly IConstants constants;
        private SQLiteAsyncConnection _db;

        private CompetitionRepository(IApplicationOptions appOptions, IDevice device, IConstants constants, SQLiteAsyncConnection db)
        {
            this.appOptions = appOptions;
            this.constants = constants;
            _db = db;
        }

        public async Task<List<Competition>> GetTopCompetitionsAsync()
        {
            try
            {
                // Served from the local table alone, in ascending DisplayOrder, with no network
                // call.
                return await _db.Table<Competition>().OrderBy(i => i.DisplayOrder).ToListAsync();
            }
            catch (Exception e)
            {
                ErrorLog.Log(e);
            }

            return new List<Competition>();
        }

        public async Task<List<Competition>> DownloadTopCompetitionsAsync()
        {
            try
            {
                using var client = new WebClient();
                var data = await client.DownloadStringTaskAsync(string.Format("{0}/competitions/top?payload={1}", appOptions.ApiUrl, constants.GetRequestPayload()));
                // Deserialization runs on a thread-pool thread; a body that yields null skips the
                // sync and falls through to an empty list, leaving the table as it was.
                var apiItems = await Task.Run(() => JsonConvert.DeserializeObject<List<Competition>>(data));
                if (apiItems != null)
                {
                    // This read swallows its own errors and returns an empty list, in which case
                    // DbSync sees no stored rows and inserts every fetched item.
                    var dbItems = await GetTopCompetitionsAsync();
                    await DbSync(_db, apiItems, dbItems);

                    // The caller gets the fetched list itself, not a fresh read of the table, so
                    // its order is the API's rather than DisplayOrder.
                    return apiItems;
                }
            }
            catch (Exception e)
            {
                ErrorLog.Log(e);
            }

            return new List<Competition>();
        }

        public async Task<List<Competition>> GetListByAliasesAsync(List<string> aliases)
        {
            try
            {
                // Rows are matched on Alias against the given list; an empty list gives no rows.
                return await _db.Table<Competition>().Where(i => aliases.Contains(i.Alias)).OrderBy(i => i.DisplayOrder).ToListAsync();
            }
            catch (Exception e)
            {
                ErrorLog.Log(e);
            }

            return new List<Competition>();
        }

        public async Task<Competition> GetAsync(int competitionId)
        {
            try
            {
                // A missing Id also yields null, the same as the error path, so callers cannot
                // tell the two apart.
                return await _db.Table<Competition>().Where(i => i.Id == competitionId).FirstOrDefaultAsync();
            }
            catch (Exception e)
            {
                ErrorLog.Log(e);
            }

            return null;
        }

        /// <summary>
        /// Rows are matched by HistoryCounter, not Id. For example, if the table holds counters {1,
        /// 2} and the API sends {2, 3}, row 1 is deleted, item 3 is inserted, and item 2 is not
        /// written again, so its stored copy stays as it was.
        /// </summary>
        private async Task DbSync(SQLiteAsyncConnection db, List<Competition> apiItems, List<Competition> dbItems)
        {
            // Remove deleted items.
            var newKeys = apiItems.Select(i => i.HistoryCounter).ToList();
            var removedItems = dbItems.Where(i => !newKeys.Contains(i.HistoryCounter)).ToList();

            foreach (var item in removedItems)
            {
                // Each deletion is its own awaited call, with no transaction around the whole
                // sync.
                await db.DeleteAsync(item);
            }

            // Update existing or add new items.
            var existingKeys = dbItems.Select(i => i.HistoryCounter).ToList();
            var upsertItems = apiItems.Where(i => !existingKeys.Contains(i.HistoryCounter)).ToList();

            foreach (var item in upsertItems)
            {
                await db.InsertOrReplaceAsync(item);
            }
        }
    }
}
