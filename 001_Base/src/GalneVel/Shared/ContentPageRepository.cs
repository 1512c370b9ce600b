/*
 * Caches text pages, looked up by alias, in a local SQLite table and refreshes it from the web
 * API. Create opens the connection and makes sure the table exists; DownloadAllAsync fetches and
 * parses the JSON list, reads the stored rows, then runs DbSync inside one transaction to delete
 * rows whose HistoryCounter is no longer downloaded and insert those not yet stored. Failures are
 * logged through ErrorLog and turned into null or an empty list.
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
    public class ContentPage
    {
        [PrimaryKey]
        public int Id { get; set; }

        /// <summary>
        /// Sync key: DbSync compares rows by this value, not by Id.
        /// </summary>
        public string HistoryCounter { get; set; }

        public string Alias { get; set; }

        /// <summary>
        /// Becomes the declared column size when the table is created; SQLite itself does not
        /// enforce declared lengths.
        /// </summary>
        [MaxLength(3000)]
        public string Text { get; set; }
    }

    public class ContentPageRepository
    {
        private readonly IApplicationOptions appOptions;
        private readonly IConstants constants;
        private SQLiteAsyncConnection _db;

        public static async Task<ContentPageRepository> Create(IApplicationOptions appOptions, IDevice device, IConstants constants)
        {
            var db = new SQLiteAsyncConnection(constants.GetDbPath(), true);
            await db.CreateTableAsync<ContentPage>();

            return new ContentPageRepository(appOptions, device, constants, db);
        }

        private ContentPageRepository(IApplicationOptions appOptions, IDevice device, IConstants constants, SQLiteAsyncConnection db)
        {
            this.appOptions = appOptions;
            this.constants = constants;
            this._db = db;
        }

        /// <summary>
        /// First row whose Alias matches, or null when none matches or the query fails; with
        /// duplicate aliases the row returned follows no stated order.
        /// </summary>
        public async Task<ContentPage> GetAsync(string alias)
        {
            try
            {
                return await _db.Table<ContentPage>().Where(i => i.Alias == alias).FirstOrDefaultAsync();
            }
            catch (Exception e)
            {
                ErrorLog.Log(e);
            }

            return null;
        }

        public async Task<List<ContentPage>> GetAllAsync()
        {
            try
            {
                return await _db.Table<ContentPage>().ToListAsync();
            }
            catch (Exception e)
            {
                ErrorLog.Log(e);
            }

            return new List<ContentPage>();
        }

        public async Task<IList<ContentPage>> DownloadAllAsync()
        {
            try
            {
                using WebClient client = new WebClient();

                string url = string.Format("{0}/contentpage?payload={1}", appOptions.ApiUrl, constants.GetRequestPayload());
                string data = await client.DownloadStringTaskAsync(url);

                var apiItems = await Task.Run(() => JsonConvert.DeserializeObject<List<ContentPage>>(data));
                if (apiItems != null)
                {
                    var dbItems = await GetAllAsync();
                    // The whole sync runs on the synchronous connection inside one transaction, so
                    // a failing delete or insert rolls every change back and the catch below
                    // returns an empty list.
                    await _db.RunInTransactionAsync(db => DbSync(db, apiItems, dbItems));
                    return apiItems;
                }
            }
            catch (Exception e)
            {
                ErrorLog.Log(e);
            }

            return new List<ContentPage>();
        }

        /// <summary>
        /// Synchronous because it runs inside RunInTransactionAsync; a row whose HistoryCounter is
        /// unchanged keeps its stored content.
        /// </summary>
        private void DbSync(SQLiteConnection db, List<ContentPage> apiItems, List<ContentPage> dbItems)
        {
            //Delete old items (not in api items)
            List<string> newKeys = apiItems.Select(i => i.HistoryCounter).ToList();
            List<ContentPage> itemsToDelete = dbItems.Where(i => !newKeys.Contains(i.HistoryCounter)).ToList();
            foreach (var item in itemsToDelete)
                db.Delete(item);

            //Create new items (not in db items)
            List<string> existingKeys = dbItems.Select(i => i.HistoryCounter).ToList();
            List<ContentPage> itemsToAdd = apiItems.Where(i => !existingKeys.Contains(i.HistoryCounter)).ToList();
            foreach (var newItem in itemsToAdd)
                db.InsertOrReplace(newItem);
        }
    }
}
