/*
 * Stores league standings rows locally in SQLite and refreshes them from the web API, either for a
 * whole season or for the group one team plays in. StandingRepository is built through its async
 * Create factory, which ensures the Standing table exists before use. Each Download method fetches
 * JSON, reads the matching local rows with its Get counterpart and passes both to DbSync, so the
 * sync only touches rows within that same scope. Errors are logged and turned into empty lists.
 * StandingGroup holds a group's id, name and season, and GroupComparer compares groups by Id
 * alone.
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
    public class StandingGroup
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public int SeasonId { get; set; }
    }

    /// <summary>
    /// Two groups are equal when their Id values match, whatever their Name or SeasonId. The Id
    /// also serves as the hash code, so equal groups always hash alike.
    /// </summary>
    public class GroupComparer: IEqualityComparer<StandingGroup>
    {
        public bool Equals(StandingGroup x, StandingGroup y)
        {
            return x.Id == y.Id;
        }

        public int GetHashCode(StandingGroup obj)
        {
            return obj.Id;
        }
    }

    public class Standing
    {
        /// <summary>
        /// Id is the primary key that DeleteAsync and InsertOrReplaceAsync act on during DbSync.
        /// </summary>
        [PrimaryKey]
        public int Id { get; set; }
        public string HistoryCounter { get; set; }
        /// <summary>
        /// The three indexed columns are the ones the repository filters on: SeasonId for season
        /// lists, TeamId to locate a team and GroupId to gather that team's group.
        /// </summary>
        [Indexed]
        public int SeasonId { get; set; }
        [Indexed]
        public int GroupId { get; set; }
        public string GroupName { get; set; }
        [Indexed]
        public int TeamId { get; set; }
        public string TeamAlias { get; set; }

        /// <summary>
        /// Идентификатор спортивного приложения, за которым закреплена команда-участница турнира. Можно по нему блокировать у фаната функцию просмотра страницы команды
        /// </summary>
        public int ApplicationTeamId { get; set; }

        /// <summary>
        /// Логотип клуба (если TagType = 1) или команды. Если null – использовать Игрок.logo
        /// </summary>
        public string Logo { get; set; }

        /// <summary>
        /// Название клуба (если TagType = 1) или команды
        /// </summary>
        public string TeamName { get; set; }

        /// <summary>
        /// Позиция в турнирной таблице
        /// </summary>
        public int Rank { get; set; }

        /// <summary>
        /// Количество набранных очков
        /// </summary>
        public int Points { get; set; }

        /// <summary>
        /// Всего сыграно игр
        /// </summary>
        public int Played { get; set; }

        /// <summary>
        /// Количество выигранных встреч
        /// </summary>
        public int Wins { get; set; }

        /// <summary>
        /// Количество ничьих
        /// </summary>
        public int Draws { get; set; }

        /// <summary>
        /// Количество поражений
        /// </summary>
        public int Losses { get; set; }

        /// <summary>
        /// Забито голов
        /// </summary>
        public int GoalsFor { get; set; }

        /// <summary>
        /// Пропущено шайб
        /// </summary>
        public int GoalsAgainst { get; set; }

        /// <summary>
        /// Определяет какой тэг сновать над данной командой. 1 - основной клуб, 2 - фарм-команда
        /// </summary>
        public int TagType { get; set; }
    }

    public class StandingRepository
    {
        private readonly IApplicationOptions appOptions;
        private readonly IConstants constants;

        SQLiteAsyncConnection _db;

        /// <summary>
        /// As in the promo repository, the connection is opened and the table created here because
        /// a constructor cannot await.
        /// </summary>
        public static async Task<StandingRepository> Create(IApplicationOptions appOptions, IDevice device, IConstants constants)
        {
            var db = new SQLiteAsyncConnection(constants.GetDbPath(), true);
            await db.CreateTableAsync<Standing>();
            return new StandingRepository(appOptions, device, constants, db);
        }

        StandingRepository(IApplicationOptions appOptions, IDevice device, IConstants constants, SQLiteAsyncConnection db)
        {
            this.appOptions = appOptions;
            this.constants = constants;

            _db = db;
        }

        public async Task<List<Standing>> GetStandingsForSeasonAsync(int seasonId)
        {
            try
            {
                // No ordering is applied, so rows are not sorted by Rank; a failure yields an
                // empty list.
                return await _db.Table<Standing>().Where(i => i.SeasonId == seasonId).ToListAsync();
            }
            catch (Exception e)
            {
                ErrorLog.Log(e);
            }

            return new List<Standing>();
        }

        public async Task<List<Standing>> DownloadStandingsForSeasonAsync(int seasonId)
        {
            try
            {
                using (var client = new WebClient())
                {
                    var data = await client.DownloadStringTaskAsync(string.Format("{0}/season/{1}/standings?payload={2}", appOptions.ApiUrl, seasonId, constants.GetRequestPayload()));
                    var apiItems = await Task.Run(() => JsonConvert.DeserializeObject<List<Standing>>(data));
                    if (apiItems != null)
                    {
                        // Only this season's stored rows are compared, so rows of other seasons
                        // survive the sync untouched.
                        var dbItems = await GetStandingsForSeasonAsync(seasonId);
                        await DbSync(_db, apiItems, dbItems);
                        return apiItems;
                    }
                }
            }
            catch (Exception e)
            {
                ErrorLog.Log(e);
            }

            return new List<Standing>();
        }

        public async Task<List<Standing>> GetStandingsForSeasonAndTeamAsync(int seasonId, int teamId)
        {
            try
            {
                // This takes two steps. The first row for the team in the season supplies its
                // GroupId, and then every row of that group and season is returned. If the team
                // has no stored row, the result is empty.
                var teamItem = await _db.Table<Standing>().Where(i => i.SeasonId == seasonId && i.TeamId == teamId).FirstOrDefaultAsync();
                if (teamItem != null)
                {
                    return await _db.Table<Standing>().Where(i => i.GroupId == teamItem.GroupId && i.SeasonId == teamItem.SeasonId).ToListAsync();
                }
            }
            catch (Exception e)
            {
                ErrorLog.Log(e);
            }

            return new List<Standing>();
        }

        public async Task<List<Standing>> DownloadStandingsForSeasonAndTeamAsync(int seasonId, int teamId)
        {
            try
            {
                using (var client = new WebClient())
                {
                    var data = await client.DownloadStringTaskAsync(string.Format("{0}/season/{1}/standings/team/{2}?payload={3}", appOptions.ApiUrl, seasonId, teamId, constants.GetRequestPayload()));
                    var apiItems = await Task.Run(() => JsonConvert.DeserializeObject<List<Standing>>(data));
                    if (apiItems != null)
                    {
                        // Example: a stored group holds teams A, B and C, and the API returns A
                        // with the same counter and B with a new one. DbSync deletes C and the old
                        // B, inserts the new B and leaves A as it is. If the team is not stored
                        // yet, dbItems is empty and every API row is inserted, replacing any row
                        // with the same Id.
                        var dbItems = await GetStandingsForSeasonAndTeamAsync(seasonId, teamId);
                        await DbSync(_db, apiItems, dbItems);
                        return apiItems;
                    }
                }
            }
            catch (Exception e)
            {
                ErrorLog.Log(e);
            }

            return new List<Standing>();
        }

        /// <summary>
        /// Both key lists come from the snapshot read before any delete. Deletes run before inserts
        /// so that a row whose counter changed under the same Id is removed and then rewritten.
        /// Rows with an unchanged counter are never rewritten, even if other fields differ.
        /// </summary>
        private async Task DbSync(SQLiteAsyncConnection db, List<Standing> apiItems, List<Standing> dbItems)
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
