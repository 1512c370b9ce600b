/*
 * Caches player statistics per season and statistic type in a local SQLite table and refreshes
 * them from a web API. Create opens the database and creates the table before handing out the
 * repository. The download fetches JSON for one season and type, reads the stored rows for the
 * same pair, and lets DbSync reconcile the two by HistoryCounter. Any failure is logged and yields
 * an empty list.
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
    public class PlayerStatisticRepository
	{
		readonly IApplicationOptions appOptions;
		readonly IConstants constants;

		SQLiteAsyncConnection _db;

		public static async Task<PlayerStatisticRepository> Create(IApplicationOptions appOptions, IDevice device, IConstants constants)
		{
			var db = new SQLiteAsyncConnection(constants.GetDbPath());
			await db.CreateTableAsync<PlayerStatistic>();
			return new PlayerStatisticRepository(appOptions, device, constants, db);
		}

		private PlayerStatisticRepository(IApplicationOptions appOptions, IDevice device, IConstants constants, SQLiteAsyncConnection db)
		{
			this.appOptions = appOptions;
			this.constants = constants;
			_db = db;
		}

		public async Task<List<PlayerStatistic>> GetPlayerStatisticsForSeasonAsync(int seasonId, PlayerStatisticType type)
		{
			try
			{
				// The enum is compared as its int value, which is how Type is stored in the row.
				return await _db.Table<PlayerStatistic>().Where(i => i.SeasonId == seasonId && i.Type == (int)type).ToListAsync();
			}
			catch (Exception ex)
			{
				ErrorLog.Log(ex);
			}
			return new List<PlayerStatistic>();
		}

		public async Task<List<PlayerStatistic>> DownloadPlayerStatisticsForSeasonAsync(int seasonId, PlayerStatisticType type)
		{
			try
			{
				using var client = new System.Net.WebClient();
				// The type goes into the URL as its integer value, so a type whose value is 2
				// requests /playerstats/type/2.
				string data = await client.DownloadStringTaskAsync(appOptions.ApiUrl + "/season/" + seasonId + "/playerstats/type/" + (int)type + "?payload=" + constants.GetRequestPayload());
				{
					List<PlayerStatistic> apiItems = await Task.Run(() =>
					{
						return JsonConvert.DeserializeObject<List<PlayerStatistic>>(data);
					});
					if (apiItems != null)
					{
						// The stored rows are read with the same season and type as the download,
						// so DbSync only touches that slice of the table.
						List<PlayerStatistic> dbItems = await this.GetPlayerStatisticsForSeasonAsync(seasonId, type);
						await DbSync(_db, apiItems, dbItems);
						return apiItems;
					}
				}
			}
			catch (Exception ex)
			{
				ErrorLog.Log(ex);
			}
			return new List<PlayerStatistic>();
		}

		/// <summary>
		/// Deletes stored rows whose HistoryCounter is missing from the download, then inserts or
		/// replaces downloaded rows whose key is new. A row whose key exists on both sides keeps
		/// its stored Rank and counts.
		/// </summary>
		private async Task DbSync(SQLiteAsyncConnection db, List<PlayerStatistic> apiItems, List<PlayerStatistic> dbItems)
		{
			List<string> newKeys = apiItems.Select(i => i.HistoryCounter).ToList();
			List<PlayerStatistic> dbToDelete = dbItems.Where(i => !newKeys.Contains(i.HistoryCounter)).ToList();
			foreach (PlayerStatistic deleteItem in dbToDelete)
			{
				await db.DeleteAsync(deleteItem);
			}

			List<string> existingKeys = dbItems.Select(i => i.HistoryCounter).ToList();
			List<PlayerStatistic> apiToInsert = apiItems.Where(i => !existingKeys.Contains(i.HistoryCounter)).ToList();
			foreach (PlayerStatistic insertItem in apiToInsert)
			{
				await db.InsertOrReplaceAsync(insertItem);
			}
		}
	}
}
