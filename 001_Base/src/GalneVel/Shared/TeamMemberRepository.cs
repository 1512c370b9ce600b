/*
 * Stores team members in a SQLite table and refreshes that table from an HTTP API. Instances come
 * only from the async Create factory. DownloadAllAsync fetches JSON for a club and, for the app's
 * own club, passes the result to DbSync, which reconciles the table by HistoryCounter. Every
 * public method catches exceptions, logs them through ErrorLog and returns an empty list or null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Newtonsoft.Json;
using GalneVel.Shared;
using SQLite;

namespace GalneVel.Shared
{
    public class TeamMemberRepository
    {
        readonly IApplicationOptions appOptions;
        private readonly IConstants constants;
        SQLiteAsyncConnection _db;

        /// <summary>
        /// The only way to build an instance, since the constructor is private: it opens an async
        /// connection at constants.GetDbPath() and awaits CreateTableAsync so the TeamMember table
        /// exists before any query runs.
        /// </summary>
        public static async Task<TeamMemberRepository> Create(
            IApplicationOptions appOptions,
            IDevice device,
            IConstants constants
            )
        {
            var db = new SQLiteAsyncConnection(constants.GetDbPath(), true);
            await db.CreateTableAsync<TeamMember>();
            return new TeamMemberRepository(appOptions, device, constants, db);
        }

        TeamMemberRepository(IApplicationOptions appOptions, IDevice device, IConstants constants, SQLiteAsyncConnection db)
        {
            this.appOptions = appOptions;
            this.constants = constants;
            _db = db;
        }

        /// <summary>
        /// On any exception it logs and returns a new empty list, so an empty result means either
        /// no rows or a failed read.
        /// </summary>
        public async Task<List<TeamMember>> GetAllAsync()
        {
            try
            {
                return await _db.Table<TeamMember>().ToListAsync();
            }
            catch (Exception ex)
            {
                ErrorLog.Log(ex);
            }

            return new List<TeamMember>();
        }

        /// <summary>
        /// Returns the first row whose Id equals id; null means either no such row or a failed
        /// query.
        /// </summary>
        public async Task<TeamMember> GetAsync(int id)
        {
            try
            {
                return await _db.FindAsync<TeamMember>(i => i.Id == id);
            }
            catch (Exception ex)
            {
                ErrorLog.Log(ex);
            }

            return null;
        }

        /// <summary>
        /// Returns the downloaded list, not the stored rows; a failure before the sync, or a null
        /// body, gives an empty list with the database untouched. The table holds the app's own
        /// club only, so another club's squad is returned without a sync.
        /// </summary>
        public async Task<IList<TeamMember>> DownloadAllAsync(string clubAlias = "")
        {
            try
            {
                var data = constants.GetRequestPayload();
                if (!string.IsNullOrEmpty(clubAlias))
                {
                    // Swaps ClubAlias only around GetRequestPayload so the payload is built for
                    // the requested club, then restores it; the comparison with
                    // appOptions.ClubAlias after the download relies on this restore.
                    var oldClubAlias = appOptions.ClubAlias;
                    appOptions.ClubAlias = clubAlias;
                    data = constants.GetRequestPayload();
                    appOptions.ClubAlias = oldClubAlias;
                }

                using var wc = new System.Net.WebClient();
                data = await wc.DownloadStringTaskAsync(
                    $"{appOptions.ApiUrl}/teammember?payload={data}"
                );
                var apiItems = await System.Threading.Tasks.Task.Run(() =>
                    JsonConvert.DeserializeObject<List<TeamMember>>(data)
                );

                // ClubAlias holds the app's own club again at this point, so an empty alias, or an
                // alias equal to it, falls through to the sync.
                if (apiItems != null && !string.IsNullOrEmpty(clubAlias) && clubAlias != appOptions.ClubAlias)
                    return apiItems;
                if (apiItems != null)
                {
                    var dbItems = await GetAllAsync();
                    await DbSync(_db, apiItems, dbItems);
                    return apiItems;
                }
            }
            catch (Exception ex)
            {
                ErrorLog.Log(ex);
            }

            return new List<TeamMember>();
        }

        /// <summary>
        /// Reconciles the table with the download using HistoryCounter as the identity: stored rows
        /// whose counter is missing from apiItems are deleted first, then downloaded items with an
        /// unstored counter are inserted. An item whose counter is already stored is not rewritten.
        /// With stored counters {1,2} and downloaded {2,3}, row 1 is deleted, 3 is inserted and 2
        /// stays unchanged.
        /// </summary>
        async Task DbSync(
            SQLiteAsyncConnection db,
            List<TeamMember> apiItems,
            List<TeamMember> dbItems
            )
        {
            var newKeys = apiItems.Select(i => i.HistoryCounter).ToList();
            var toDelete = dbItems.Where(i => !newKeys.Contains(i.HistoryCounter)).ToList();
            foreach (var item in toDelete)
            {
                await db.DeleteAsync(item);
            }

            var existingKeys = dbItems.Select(i => i.HistoryCounter).ToList();
            var toInsert = apiItems.Where(i => !existingKeys.Contains(i.HistoryCounter)).ToList();
            foreach (var item in toInsert)
            {
                await db.InsertOrReplaceAsync(item);
            }
        }
    }
}
