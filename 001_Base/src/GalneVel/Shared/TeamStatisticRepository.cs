/*
 * Caches team statistics per season and statistic type in a local SQLite table and refreshes them
 * from a web API. Create opens the database and creates the table before the repository exists.
 * The download fetches JSON for one season and type, reads the rows stored for that pair, and lets
 * DbSync reconcile them by HistoryCounter. Failures are logged and yield an empty list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Net;
using Newtonsoft.Json;
using SQLite;

namespace GalneVel.Shared
{
    public class TeamStatisticRepository
	{
		readonly IApplicationOptions appOptions;
		readonly IConstants constants;

		SQLiteAsyncConnection _db;

		public static async Task<TeamStatisticRepository> Create(IApplicationOptions appOptions, IDevice device, IConstants constants)
		{
			var db = new SQLiteAsyncConnection(constants.GetDbPath());

			await db.CreateTableAsync<TeamStatistic>();

			return new TeamStatisticRepository(appOptions, device, constants, db);
		}

		private TeamStatisticRepository(IApplicationOptions appOptions, IDevice device, IConstants constants, SQLiteAsyncConnection db)
		{
			this.appOptions = appOptions;
			this.constants = constants;
			_db = db;
		}

		public async Task<List<TeamStatistic>> GetTeamStatisticsForSeasonAsync(int seasonId, TeamStatisticType type)
		{
			try
			{
				// The enum is compared through its int value, the form in which Type is stored.
				return await _db.Table<TeamStatistic>().Where(i => i.SeasonId == seasonId && i.Type == (int)type).ToListAsync();
			}
			catch (Exception ex)
			{
				ErrorLog.Log(ex);
			}
			return new List<TeamStatistic>();
		}

		public async Task<List<TeamStatistic>> DownloadTeamStatisticsForSeasonAsync(int seasonId, TeamStatisticType type)
		{
			try
			{
				using var client = new System.Net.WebClient();
				// The type goes into the URL as its integer value, so a type with value 3 requests
				// /teamstats/type/3.
				string data = await client.DownloadStringTaskAsync(appOptions.ApiUrl + "/season/" + seasonId + "/teamstats/type/" + (int)type + "?payload=" + constants.GetRequestPayload());
				{
					List<TeamStatistic> apiItems = await Task.Run(() =>
					{
						return JsonConvert.DeserializeObject<List<TeamStatistic>>(data);
					});
					if (apiItems != null)
					{
						// Reading the stored rows with the same season and type limits DbSync to
						// that slice of the table.
						List<TeamStatistic> dbItems = await this.GetTeamStatisticsForSeasonAsync(seasonId, type);
						await DbSync(_db, apiItems, dbItems);
						return apiItems;
					}
				}
			}
			catch (Exception ex)
			{
				ErrorLog.Log(ex);
			}
			return new List<TeamStatistic>();
		}

		/// <summary>
		/// Stored rows whose HistoryCounter is absent from the download are deleted, and downloaded
		/// rows with a new key are inserted or replaced. Rows whose key is on both sides keep their
		/// stored values.
		/// </summary>
		private async Task DbSync(SQLiteAsyncConnection db, List<TeamStatistic> apiItems, List<TeamStatistic> dbItems)
		{
			List<string> newKeys = apiItems.Select(i => i.HistoryCounter).ToList();
			List<TeamStatistic> dbToDelete = dbItems.Where(i => !newKeys.Contains(i.HistoryCounter)).ToList();
			foreach (TeamStatistic deleteItem in dbToDelete)
			{
				await db.DeleteAsync(deleteItem);
			}

			List<string> existingKeys = dbItems.Select(i => i.HistoryCounter).ToList();
			List<TeamStatistic> apiToInsert = apiItems.Where(i => !existingKeys.Contains(i.HistoryCounter)).ToList();
			foreach (TeamStatistic insertItem in apiToInsert)
			{
				await db.InsertOrReplaceAsync(insertItem);
			}
		}
	}
}
