/*
 * Keeps a local SQLite copy of promoted applications in step with the web API. The async Create
 * factory is the only way to build a repository, and it ensures the PromoApplication table exists
 * before any query runs. DownloadAllAsync fetches the JSON list and reads the current rows through
 * GetAllAsync. It then hands both lists to DbSync, which matches rows by HistoryCounter rather
 * than by Id. Every public method logs exceptions and returns an empty list instead of throwing.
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
    public class PromoApplication
    {
        [PrimaryKey]
        public int Id { get; set; }
        /// <summary>
        /// HistoryCounter is the value DbSync compares to decide whether a stored row still matches
        /// the server's version.
        /// </summary>
        public string HistoryCounter { get; set; }
        public string Title { get; set; }
        public string Comment { get; set; }
        public string Logo { get; set; }
        public string Url { get; set; }
        public int OrderPriority { get; set; }
        public bool IsFree { get; set; }
        public string Price { get; set; }
        public string AppUrlScheme { get; set; }
    }

    public class PromoApplicationRepository
    {
        private readonly IApplicationOptions appOptions;
        private readonly IConstants constants;

        readonly SQLiteAsyncConnection _db;

        /// <summary>
        /// Table creation is awaited here because a constructor cannot await, and the private
        /// constructor leaves this factory as the only entry point.
        /// </summary>
        public static async Task<PromoApplicationRepository> Create(IApplicationOptions appOptions, IDevice device, IConstants constants)
        {
            var db = new SQLiteAsyncConnection(constants.GetDbPath(), true);
            await db.CreateTableAsync<PromoApplication>();
            return new PromoApplicationRepository(appOptions, device, constants, db);
        }

        PromoApplicationRepository(IApplicationOptions appOptions, IDevice device, IConstants constants, SQLiteAsyncConnection db)
        {
            this.appOptions = appOptions;
            this.constants = constants;

            _db = db;
        }

        public async Task<List<PromoApplication>> GetAllAsync()
        {
            try
            {
                // Rows come back sorted ascending by OrderPriority; on failure the exception is
                // logged and an empty list is returned.
                return await _db.Table<PromoApplication>().OrderBy(i => i.OrderPriority).ToListAsync();
            }
            catch (Exception e)
            {
                ErrorLog.Log(e);
            }

            return new List<PromoApplication>();
        }        

        public async Task<List<PromoApplication>> DownloadAllAsync()
        {
            try
            {
                using (var client = new WebClient())
                {
                    var data = await client.DownloadStringTaskAsync(string.Format("{0}/promoapplication?payload={1}", appOptions.ApiUrl, constants.GetRequestPayload()));
                    var apiItems = await Task.Run(() => JsonConvert.DeserializeObject<List<PromoApplication>>(data));
                    if (apiItems != null)
                    {
                        var dbItems = await GetAllAsync();
                        // If the download, parsing or sync throws, the catch path returns an empty
                        // list rather than the items already downloaded.
                        await DbSync(_db, apiItems, dbItems);
                        return apiItems;
                    }
                }
            }
            catch (Exception e)
            {
                ErrorLog.Log(e);
            }

            return new List<PromoApplication>();
        }

        /// <summary>
        /// Deletion runs first on purpose: a row whose counter changed but whose Id did not is
        /// deleted by primary key, then written back by InsertOrReplaceAsync, while the reverse
        /// order would delete the fresh row. Rows whose counter is unchanged are not rewritten.
        /// </summary>
        private async Task DbSync(SQLiteAsyncConnection db, List<PromoApplication> apiItems, List<PromoApplication> dbItems)
        {
            var newKeys = apiItems.Select(i => i.HistoryCounter).ToList();
            var itemsToDelete = dbItems.Where(i => !newKeys.Contains(i.HistoryCounter)).ToList();
            foreach (var item in itemsToDelete)
                await db.DeleteAsync(item);

            var existingKeys = dbItems.Select(i => i.HistoryCounter).ToList();
            var itemsToInsertOrUpdate = apiItems.Where(i => !existingKeys.Contains(i.HistoryCounter)).ToList();
            foreach (var item in itemsToInsertOrUpdate)
                await db.InsertOrReplaceAsync(item);
        }        
    }
}
