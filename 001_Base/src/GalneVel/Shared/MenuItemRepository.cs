/*
 * Keeps a local SQLite copy of the menu in step with the remote API. Create must run first: it
 * opens the database and ensures the MenuItem table exists before any query. GetAllAsync reads the
 * cached rows. DownloadAllAsync fetches the API list, reconciles the table through DbSync, and
 * then returns the freshly downloaded list. Every public read logs any exception and returns an
 * empty list rather than throwing.
 */
using System;
using SQLite;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace GalneVel.Shared
{
    public class MenuItemRepository
    {
        private readonly IApplicationOptions appOptions;
        private readonly IConstants constants;
        private readonly SQLiteAsyncConnection _db;

        /// <summary>
        /// The constructor is private, so this async factory is the only way to build the
        /// repository, and it guarantees the table exists before the instance is used.
        /// </summary>
        public static async Task<MenuItemRepository> Create(
            IApplicationOptions appOptions, IDevice device, IConstants constants)
        {
            SQLiteAsyncConnection db = new SQLiteAsyncConnection(constants.GetDbPath(), storeDateTimeAsTicks: true);
            await db.CreateTableAsync<MenuItem>();
            return new MenuItemRepository(appOptions, device, constants, db);
        }

        private MenuItemRepository(IApplicationOptions appOptions, IDevice device, IConstants constants, SQLiteAsyncConnection db)
        {
            this.appOptions = appOptions;
            this.constants = constants;
            _db = db;
        }

        public async Task<List<MenuItem>> GetAllAsync()
        {
            try
            {
                // Sorted by DisplayOrder, so the caller gets menu order without sorting again.
                return await _db.Table<MenuItem>().OrderBy(i => i.DisplayOrder).ToListAsync();
            }
            catch (Exception exc)
            {
                ErrorLog.Log(exc);
            }
            return new List<MenuItem>();
        }

        public async Task<List<MenuItem>> DownloadAllAsync()
        {
            try
            {
                using var webClient = new WebClient();
                var json = await webClient.DownloadStringTaskAsync($"{appOptions.ApiUrl}/menu?payload={constants.GetRequestPayload()}");
                // Deserialization runs on the thread pool, which keeps parsing of the JSON off the
                // caller's context.
                var apiItems = await Task.Run(() => JsonConvert.DeserializeObject<List<MenuItem>>(json));

                // When the JSON parses to null, the table is left untouched and the method falls
                // through to the empty list.
                if (apiItems != null)
                {
                    var dbItems = await GetAllAsync();
                    await DbSync(_db, apiItems, dbItems);

                    // Returns the API list itself rather than re-reading the table, so its order
                    // is the server's, not DisplayOrder.
                    return apiItems;
                }
            }
            catch (Exception exc)
            {
                ErrorLog.Log(exc);
            }

            return new List<MenuItem>();
        }

        /// <summary>
        /// Reconciles by HistoryCounter. For example, stored counters {a,b} and downloaded {b,c}
        /// give: row a is deleted, item c is inserted, and row b is kept as stored even if its
        /// other fields changed remotely.
        /// </summary>
        async Task DbSync(SQLiteAsyncConnection db, List<MenuItem> apiItems, List<MenuItem> dbItems)
        {
            var newKeys = apiItems.Select(i => i.HistoryCounter).ToList();
            var itemsForDelete = dbItems.Where(i => !newKeys.Contains(i.HistoryCounter)).ToList();
            foreach (var item in itemsForDelete)
            {
                await db.DeleteAsync(item);
            }

            var existingKeys = dbItems.Select(i => i.HistoryCounter).ToList();
            var itemsForInsertOrReplace = apiItems.Where(i => !existingKeys.Contains(i.HistoryCounter)).ToList();
            foreach (var item in itemsForInsertOrReplace)
            {
                await db.InsertOrReplaceAsync(item);
            }
        }
    }
}
