/*
 * Keeps a local SQLite table of Match rows in step with a remote HTTP API, and answers queries
 * from that table. Each Get method filters the table by season, round and gameweek, team, id or
 * date. On any exception it logs the error and returns an empty list, or null for single matches.
 * Each Download method fetches JSON from a URL built from appOptions.ApiUrl and the payload from
 * constants, and parses it on a worker thread. It then reconciles the result through DbSync
 * against the rows its paired Get method returns for the same scope, and returns the downloaded
 * list.
 */
using Newtonsoft.Json;
using SQLite;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;

namespace GalneVel.Shared
{
    public class MatchRepository
    {
        /// <summary>
        /// The single connection used by every query and write; it is set once in the constructor.
        /// </summary>
        private SQLiteAsyncConnection _db;

        readonly IApplicationOptions appOptions;
        readonly IConstants constants;
        /// <summary>
        /// The constructor is private, so instances come only from this factory. CreateTableAsync
        /// is awaited before the repository is returned, so no query can run before the Match table
        /// exists.
        /// </summary>
        public static async Task<MatchRepository> Create(IApplicationOptions appOptions, IDevice device, IConstants constants)
        {
            var db = new SQLiteAsyncConnection(constants.GetDbPath());
            await db.CreateTableAsync<Match>();
            return new MatchRepository(appOptions, device, constants, db);
        }

        private MatchRepository(IApplicationOptions appOptions, IDevice device, IConstants constants, SQLiteAsyncConnection db)
        {
            this.appOptions = appOptions;
            this.constants = constants;

            _db = db;
        }
        
        /// <summary>
        /// Reads only the local cache and makes no network call.
        /// </summary>
        public async Task<List<Match>> GetAllMatchesForSeasonAsync(int seasonId)
        {
            try
            {
                return await _db.Table<Match>().Where(i => i.SeasonId == seasonId).ToListAsync();
            }
            catch (Exception e)
            {
                ErrorLog.Log(e);
            }

            // This fallback follows a logged error, so callers see the same empty list whether the
            // cache is empty or the query failed.
            return new List<Match>();
        }
        
        /// <summary>
        /// Steps: download the season, parse it off the calling thread, read the cached rows for
        /// the same season, reconcile them, then return the parsed list. If the download or parse
        /// throws, or the body deserializes to null, the cache is left untouched and an empty list
        /// comes back.
        /// </summary>
        public async Task<List<Match>> DownloadAllMatchesForSeasonAsync(int seasonId)
        {
            try
            {
                using var client = new System.Net.WebClient();

                var data = await client.DownloadStringTaskAsync(string.Format("{0}/season/{1}/allmatches?payload={2}", appOptions.ApiUrl, seasonId, constants.GetRequestPayload()));

                var apiItems = await Task.Run(() =>
                {
                    return JsonConvert.DeserializeObject<List<Match>>(data);
                });

                if (apiItems != null)
                {
                    // The cached set must cover exactly the scope of the URL. DbSync deletes every
                    // row in dbItems that is missing from the download, so a wider set would
                    // delete rows this response never covered.
                    var dbItems = await GetAllMatchesForSeasonAsync(seasonId);

                    await DbSync(_db, apiItems, dbItems);

                    // The caller gets the API objects as parsed, not a fresh read of the table.
                    return apiItems;
                }
            }
            catch (Exception e)
            {
                ErrorLog.Log(e);
            }

            return new List<Match>();
        }
        
        public async Task<List<Match>> GetAllMatchesBySeasonRoundAndGameweekAsync(int seasonId, int roundId, int gameweek)
        {
            try
            {
                // All three fields must match, so a round or gameweek of another season is never
                // picked up.
                return await _db.Table<Match>().Where(i => i.SeasonId == seasonId && i.RoundId == roundId && i.Gameweek == gameweek).ToListAsync();
            }
            catch (Exception e)
            {
                ErrorLog.Log(e);
            }

            return new List<Match>();
        }
        
        public async Task<List<Match>> DownloadAllMatchesBySeasonRoundAndGameweekAsync(int seasonId, int roundId, int gameweek)
        {
            try
            {
                using var client = new System.Net.WebClient();

                // Follows the same download, parse and sync pattern, scoped to one season, round
                // and gameweek.
                var data = await client.DownloadStringTaskAsync(string.Format("{0}/season/{1}/round/{2}/gameweek/{3}/matches?payload={4}", appOptions.ApiUrl, seasonId, roundId, gameweek, constants.GetRequestPayload()));

                var apiItems = await Task.Run(() =>
                {
                    return JsonConvert.DeserializeObject<List<Match>>(data);
                });

                if (apiItems != null)
                {
                    var dbItems = await GetAllMatchesBySeasonRoundAndGameweekAsync(seasonId, roundId, gameweek);

                    await DbSync(_db, apiItems, dbItems);

                    return apiItems;
                }
            }
            catch (Exception e)
            {
                ErrorLog.Log(e);
            }

            return new List<Match>();
        }
        
        public async Task<List<Match>> GetMatchesForTeamInSeasonAsync(int seasonId, int teamId)
        {
            try
            {
                // A team matches whether it sits in the Team1Id or the Team2Id slot.
                return await _db.Table<Match>().Where(i => i.SeasonId == seasonId && (i.Team1Id == teamId || i.Team2Id == teamId)).ToListAsync();
            }
            catch (Exception e)
            {
                ErrorLog.Log(e);
            }

            return new List<Match>();
        }
        
        public async Task<List<Match>> DownloadMatchesForTeamInSeasonAsync(int seasonId, int teamId)
        {
            try
            {
                using var client = new System.Net.WebClient();

                var data = await client.DownloadStringTaskAsync(string.Format("{0}/season/{1}/matches?teamId={2}&payload={3}", appOptions.ApiUrl, seasonId, teamId, constants.GetRequestPayload()));

                var apiItems = await Task.Run(() =>
                {
                    return JsonConvert.DeserializeObject<List<Match>>(data);
                });

                if (apiItems != null)
                {
                    // Scoped by the same team-in-either-slot filter, so other teams' season rows
                    // survive the sync.
                    var dbItems = await GetMatchesForTeamInSeasonAsync(seasonId, teamId);

                    await DbSync(_db, apiItems, dbItems);

                    return apiItems;
                }
            }
            catch (Exception e)
            {
                ErrorLog.Log(e);
            }

            return new List<Match>();
        }

        public async Task<Match> GetMatchByIdAsync(int matchId)
        {
            try
            {
                // FindAsync yields null when no row matches, and the catch also ends in null, so
                // null means either not found or failed.
                return await _db.FindAsync<Match>(i => i.Id == matchId);
            }
            catch (Exception e)
            {
                ErrorLog.Log(e);
            }

            return null;
        }
        
        /// <summary>
        /// Unlike the other methods this has no try/catch, so database exceptions reach the caller.
        /// The result is the row count sqlite-net reports for the update.
        /// </summary>
        public async Task<int> UpdateItemInDb(Match item)
        {
            return await _db.UpdateAsync(item);
         }

        public async Task<Match> DownloadMatchByIdAsync(int matchId)
        {
            try
            {
                using var client = new System.Net.WebClient();

                var data = await client.DownloadStringTaskAsync(string.Format("{0}/matches/{1}?payload={2}", appOptions.ApiUrl, matchId, constants.GetRequestPayload()));

                var apiItem = await Task.Run(() =>
                {
                    return JsonConvert.DeserializeObject<Match>(data);
                });

                if (apiItem != null)
                {
                    // A single match is written with InsertOrReplaceAsync instead of going through
                    // DbSync, so no cached row is ever deleted here.
                    await _db.InsertOrReplaceAsync(apiItem);

                    return apiItem;
                }
            }
            catch (Exception e)
            {
                ErrorLog.Log(e);
            }

            return null;
        }

        /// <summary>
        /// Returns at most seven matches around a cutoff of now minus three hours in UTC. Matches
        /// dated before the cutoff count as finished, and the rest as current. It takes up to three
        /// newest finished matches, then fills up to seven with the soonest current ones. If fewer
        /// than four current matches exist, it reloads finished with the freed slots. Example: 10
        /// finished and 2 current gives finished 3, then current Take(4) returns 2, then finished
        /// Take(5) returns 5, for 7 in total. A seasonId or teamId of zero or below drops that
        /// filter.
        /// </summary>
        public async Task<List<Match>> GetHotMatchesAsync(int seasonId = 0, int teamId = 0)
        {
            try
            {
                // Because the cutoff is three hours back, a match that began within the last three
                // hours still counts as current.
                var date = DateUtility.NSNow.ToUniversalTime().AddHours(-3);

                if (seasonId > 0 && teamId > 0)
                {
                    // All four branches run the same three-query selection and differ only in
                    // their Where filters.
                    var finished = await _db.Table<Match>().Where(i => i.Date < date && i.SeasonId == seasonId && (i.Team1Id == teamId || i.Team2Id == teamId)).OrderByDescending(i => i.Date).Take(3).ToListAsync();

                    var current = await _db.Table<Match>().Where(i => i.Date >= date && i.SeasonId == seasonId && (i.Team1Id == teamId || i.Team2Id == teamId)).OrderBy(i => i.Date).Take(7 - finished.Count).ToListAsync();

                    if (current.Count < 4)
                        finished = await _db.Table<Match>().Where(i => i.Date < date && i.SeasonId == seasonId && (i.Team1Id == teamId || i.Team2Id == teamId)).OrderByDescending(i => i.Date).Take(7 - current.Count).ToListAsync();

                    // The finished part is newest-first and the current part oldest-first, so the
                    // result is not chronological. For example, yesterday, then two days ago, then
                    // tomorrow.
                    return finished.Concat(current).ToList();
                }
                else if (seasonId > 0)
                {
                    var finished = await _db.Table<Match>().Where(i => i.Date < date && i.SeasonId == seasonId).OrderByDescending(i => i.Date).Take(3).ToListAsync();

                    var current = await _db.Table<Match>().Where(i => i.Date >= date && i.SeasonId == seasonId).OrderBy(i => i.Date).Take(7 - finished.Count).ToListAsync();

                    if (current.Count < 4)
                        finished = await _db.Table<Match>().Where(i => i.Date < date && i.SeasonId == seasonId).OrderByDescending(i => i.Date).Take(7 - current.Count).ToListAsync();

                    return finished.Concat(current).ToList();
                }
                else if (teamId > 0)
                {
                    var finished = await _db.Table<Match>().Where(i => i.Date < date && (i.Team1Id == teamId || i.Team2Id == teamId)).OrderByDescending(i => i.Date).Take(3).ToListAsync();

                    var current = await _db.Table<Match>().Where(i => i.Date >= date && (i.Team1Id == teamId || i.Team2Id == teamId)).OrderBy(i => i.Date).Take(7 - finished.Count).ToListAsync();

                    if (current.Count < 4)
                        finished = await _db.Table<Match>().Where(i => i.Date < date && (i.Team1Id == teamId || i.Team2Id == teamId)).OrderByDescending(i => i.Date).Take(7 - current.Count).ToListAsync();

                    return finished.Concat(current).ToList();
                }
                else
                {
                    // With no filter, the window is picked from every cached match.
                    var finished = await _db.Table<Match>().Where(i => i.Date < date).OrderByDescending(i => i.Date).Take(3).ToListAsync();

                    var current = await _db.Table<Match>().Where(i => i.Date >= date).OrderBy(i => i.Date).Take(7 - finished.Count).ToListAsync();

                    if (current.Count < 4)
                        finished = await _db.Table<Match>().Where(i => i.Date < date).OrderByDescending(i => i.Date).Take(7 - current.Count).ToListAsync();

                    return finished.Concat(current).ToList();
                }
            }
            catch (Exception e)
            {
                ErrorLog.Log(e);
            }

            return new List<Match>();
        }

        public async Task<List<Match>> DownloadHotMatchesAsync(int seasonId = 0, int teamId = 0)
        {
            try
            {
                using var client = new System.Net.WebClient();

                // Zero values are sent as they are, so the server receives seasonId=0 or teamId=0
                // for an unfiltered request.
                var data = await client.DownloadStringTaskAsync(string.Format("{0}/matches/hot?seasonId={1}&teamId={2}&payload={3}", appOptions.ApiUrl, seasonId, teamId, constants.GetRequestPayload()));

                var apiItems = await Task.Run(() =>
                {
                    return JsonConvert.DeserializeObject<List<Match>>(data);
                });

                if (apiItems != null)
                {
                    // The cached hot set is picked by local time rules and holds at most seven
                    // matches. Only its rows of the downloaded matches take part, so a cached match
                    // the server's list leaves out (its pick may differ) stays for the season and
                    // team queries, and API matches already in it by HistoryCounter are left unwritten.
                    var dbItems = (await GetHotMatchesAsync(seasonId, teamId)).Where(i => apiItems.Any(a => a.Id == i.Id)).ToList();

                    await DbSync(_db, apiItems, dbItems);

                    return apiItems;
                }
            }
            catch (Exception e)
            {
                ErrorLog.Log(e);
            }

            return new List<Match>();
        }
        
        public async Task<List<Match>> GetMatchesForCurrentAppInSeasonAsync(int seasonId)
        {
            try
            {
                // ApplicationTeamId is compared within each row and not against a parameter. A row
                // matches when either of its teams equals its own ApplicationTeamId.
                return await _db.Table<Match>().Where(i => i.SeasonId == seasonId && (i.Team1Id == i.ApplicationTeamId || i.Team2Id == i.ApplicationTeamId)).ToListAsync();
            }
            catch (Exception e)
            {
                ErrorLog.Log(e);
            }

            return new List<Match>();
        }
        
        public async Task<List<Match>> DownloadMatchesForCurrentAppInSeasonAsync(int seasonId)
        {
            try
            {
                using var client = new System.Net.WebClient();

                // The URL carries no team id, yet the sync scope is the ApplicationTeamId filter
                // above. Season rows outside that filter are therefore never deleted by this
                // download.
                var data = await client.DownloadStringTaskAsync(string.Format("{0}/season/{1}/matches?payload={2}", appOptions.ApiUrl, seasonId, constants.GetRequestPayload()));

                var apiItems = await Task.Run(() =>
                {
                    return JsonConvert.DeserializeObject<List<Match>>(data);
                });

                if (apiItems != null)
                {
                    var dbItems = await GetMatchesForCurrentAppInSeasonAsync(seasonId);

                    await DbSync(_db, apiItems, dbItems);

                    return apiItems;
                }
            }
            catch (Exception e)
            {
                ErrorLog.Log(e);
            }

            return new List<Match>();
        }

        /// <summary>
        /// Bounds are exclusive, and matches must also be dated more than 24 hours before now in
        /// UTC, whatever maxDate is. No season filter applies.
        /// </summary>
        public async Task<List<Match>> GetFinishedDateRangeAsync(DateTime minDate, DateTime maxDate)
        {
            try
            {
                var limitDate = DateUtility.NSNow.ToUniversalTime().AddHours(-24);

                // Competition and Complex app types see every team's matches. Other types see only
                // rows where one team equals that row's ApplicationTeamId.
                if (appOptions.AppType == AppTypes.Competition || appOptions.AppType == AppTypes.Complex)
                    return await _db.Table<Match>().Where(i => i.Date > minDate && i.Date < maxDate && i.Date < limitDate).ToListAsync();
                else
                    return await _db.Table<Match>().Where(i => (i.Team1Id == i.ApplicationTeamId || i.Team2Id == i.ApplicationTeamId) && i.Date > minDate && i.Date < maxDate && i.Date < limitDate).ToListAsync();
            }
            catch (Exception e)
            {
                ErrorLog.Log(e);
            }

            return new List<Match>();
        }

        /// <summary>
        /// Reconciles by HistoryCounter, not by Id. First it deletes cached rows whose
        /// HistoryCounter is absent from the download. Then it writes API rows whose HistoryCounter
        /// is absent from the cache. API rows with a counter already cached are skipped as
        /// unchanged. Example: cache {A:5, B:6} and API {A:7, B:6, C:8} deletes A:5, writes A:7 and
        /// C:8, and leaves B alone.
        /// </summary>
        private async Task DbSync(SQLiteAsyncConnection db, List<Match> apiItems, List<Match> dbItems)
        {
            var newKeys = apiItems.Select(i => i.HistoryCounter).ToList();
            var deleteList = dbItems.Where(i => !newKeys.Contains(i.HistoryCounter)).ToList();
            // Deletes run before writes. If a stale row and its replacement share a primary key,
            // the delete therefore cannot remove the freshly written row.
            foreach (var item in deleteList)
            {
                await db.DeleteAsync(item);
            }

            var existingKeys = dbItems.Select(i => i.HistoryCounter).ToList();
            // Both checks use List.Contains, so each pass compares every API row against every
            // cached row, and duplicate counters count as present.
            var changedList = apiItems.Where(i => !existingKeys.Contains(i.HistoryCounter)).ToList();
            foreach (var item in changedList)
            {
                await db.InsertOrReplaceAsync(item);
            }
        }
    }
}
