/*
 * Keeps adverts in a local SQLite table and refreshes that table from the web API. Create opens
 * the shared connection and makes sure the Advert table exists before any query runs.
 * DownloadAllAsync fetches and parses the JSON list, reads the stored rows and hands both to
 * DbSync, which deletes and inserts by HistoryCounter with one awaited call per row and no
 * transaction. Reads log failures through ErrorLog and return an empty list or null instead of
 * throwing.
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
    public class AdvertRepository
    {
        private readonly IApplicationOptions appOptions;
        private readonly IConstants constants;
        private SQLiteAsyncConnection _db;

        /// <summary>
        /// Async factory, needed because table creation must finish before a usable repository is
        /// handed out; the second connection argument stores DateTime values as ticks.
        /// </summary>
        public static async Task<AdvertRepository> Create(IApplicationOptions appOptions, IDevice device, IConstants constants)
        {
            var db = new SQLiteAsyncConnection(constants.GetDbPath(), true);
            await db.CreateTableAsync<Advert>();

            return new AdvertRepository(appOptions, device, constants, db);
        }

        private AdvertRepository(IApplicationOptions appOptions, IDevice device, IConstants constants, SQLiteAsyncConnection db)
        {
            this.appOptions = appOptions;
            this.constants = constants;
            this._db = db;
        }

        /// <summary>
        /// Read by DownloadAllAsync before syncing; a failed read yields an empty list, so every
        /// downloaded item is then treated as new.
        /// </summary>
        private async Task<List<Advert>> GetAllAsync()
        {
            try
            {
                var list = await _db.Table<Advert>().ToListAsync();
                if (list != null)
                    return list;
            }
            catch (Exception e)
            {
                ErrorLog.Log(e);
            }

            return new List<Advert>();
        }

        public async Task<List<Advert>> GetByTypeAsync(List<AdvertType> advertTypes)
        {
            try
            {
                // The Type column holds the enum as an int, so the filter values are converted
                // first; Contains becomes an IN condition in the query.
                List<int> types = advertTypes.Select(i => (int)i).ToList();
                var list = await _db.Table<Advert>().Where(i => types.Contains(i.Type)).ToListAsync();
                if (list != null)
                    return list;
            }
            catch (Exception e)
            {
                ErrorLog.Log(e);
            }

            return new List<Advert>();
        }

        /// <summary>
        /// One generator per repository, so repeated calls draw from one sequence instead of
        /// reseeding.
        /// </summary>
        Random random = new Random();
        public async Task<Advert> GetMoPubFullscreenRandomAsync(DeviceTypes deviceType)
        {
            try
            {
                List<Advert> list;
                if (deviceType == DeviceTypes.Pad)
                    list = await _db.Table<Advert>().Where(i => i.Type == (int)AdvertType.MoPubFullscreenTablet).ToListAsync();
                else
                    list = await _db.Table<Advert>().Where(i => i.Type == (int)AdvertType.MoPubFullscreen).ToListAsync();

                if (list != null)
                {
                    // The upper bound is exclusive: with 3 adverts n is 0, 1 or 2 and Skip(n)
                    // lands on that advert; with none, n is 0 and FirstOrDefault gives null.
                    int n = random.Next(0, list.Count);
                    return list.Skip(n).FirstOrDefault();
                }
            }
            catch (Exception e)
            {
                ErrorLog.Log(e);
            }
            
            return null;
        }

        public async Task<IList<Advert>> DownloadAllAsync()
        {
            try
            {
                using WebClient client = new WebClient();
                string url = string.Format("{0}/advert?payload={1}", appOptions.ApiUrl, constants.GetRequestPayload());
                string data = await client.DownloadStringTaskAsync(url);

                // Parsing runs on the thread pool; a body holding the JSON literal null yields
                // null and falls through to the empty list.
                var apiItems = await Task.Run(() => JsonConvert.DeserializeObject<List<Advert>>(data));
                if (apiItems != null)
                {
                    var dbItems = await GetAllAsync();
                    await DbSync(_db, apiItems, dbItems);
                    return apiItems;
                }
            }
            catch (Exception e)
            {
                ErrorLog.Log(e);
            }

            return new List<Advert>();
        }

        /// <summary>
        /// Rows match by HistoryCounter only. Example: stored A and B, downloaded B and C: A is
        /// deleted, C is inserted, and B is left as stored even if its other fields changed.
        /// </summary>
        private async Task DbSync(SQLiteAsyncConnection db, List<Advert> apiItems, List<Advert> dbItems)
        {
            //Delete old items (not in api items)
            List<string> newKeys = apiItems.Select(i => i.HistoryCounter).ToList();
            List<Advert> itemsToDelete = dbItems.Where(i => !newKeys.Contains(i.HistoryCounter)).ToList();
            foreach (var item in itemsToDelete)
                await db.DeleteAsync(item);

            //Create new items (not in db items)
            List<string> existingKeys = dbItems.Select(i => i.HistoryCounter).ToList();
            List<Advert> itemsToAdd = apiItems.Where(i => !existingKeys.Contains(i.HistoryCounter)).ToList();
            // Insert-or-replace overwrites a row with the same primary key instead of failing on
            // it.
            foreach (var newItem in itemsToAdd)
                await db.InsertOrReplaceAsync(newItem);
        }
    }
}
