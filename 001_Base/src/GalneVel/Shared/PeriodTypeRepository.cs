/*
 * Caches a season's period types in a local SQLite table and refreshes them from a web API. Create
 * opens the database and creates the table before the repository exists. DownloadForSeasonAsync
 * fetches the season's list as JSON, loads the rows stored for the same season through
 * GetForSeasonAsync, and lets DbSync reconcile the two by HistoryCounter. Failures are logged and
 * yield an empty list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Net;

using SQLite;
using Newtonsoft.Json;

namespace GalneVel.Shared
{
    public class PeriodTypeRepository
	{
		readonly IApplicationOptions appOptions;
		readonly IConstants constants;

		SQLiteAsyncConnection _db;

		public static async Task<PeriodTypeRepository> Create(IApplicationOptions appOptions, IDevice device, IConstants constants)
		{
			var db = new SQLiteAsyncConnection(constants.GetDbPath());

			await db.CreateTableAsync<PeriodType>();

			return new PeriodTypeRepository(appOptions, device, constants, db);
		}

		private PeriodTypeRepository(IApplicationOptions appOptions, IDevice device, IConstants constants, SQLiteAsyncConnection db)
		{
			this.appOptions = appOptions;
			this.constants = constants;
			_db = db;
		}

		public async Task<List<PeriodType>> GetForSeasonAsync(int seasonId)
		{
			try
			{
				// Rows come back in ascending DisplayOrder.
				return await _db.Table<PeriodType>().Where(i => i.SeasonId == seasonId).OrderBy(i => i.DisplayOrder).ToListAsync();
			}
			catch (Exception ex)
			{
				ErrorLog.Log(ex);
			}
			return new List<PeriodType>();
		}

		public async Task<List<PeriodType>> DownloadForSeasonAsync(int seasonId)
		{
			try
			{
				using var client = new System.Net.WebClient();
				string data = await client.DownloadStringTaskAsync(appOptions.ApiUrl + "/season/" + seasonId + "/periodtypes?payload=" + constants.GetRequestPayload());
				{
					List<PeriodType> apiItems = await Task.Run(() =>
					{
						return JsonConvert.DeserializeObject<List<PeriodType>>(data);
					});
					if (apiItems != null)
					{
						List<PeriodType> dbItems = await this.GetForSeasonAsync(seasonId);
						await DbSync(_db, apiItems, dbItems);
						return apiItems;
					}
				}
			}
			catch (Exception ex)
			{
				ErrorLog.Log(ex);
			}
			return new List<PeriodType>();
		}

		/// <summary>
		/// Matches rows by HistoryCounter. Stored rows whose key is absent from the download are
		/// deleted, and downloaded rows with a new key are inserted or replaced. Rows whose key
		/// appears on both sides keep their stored values. Example: stored keys a and b with
		/// downloaded keys b and c deletes a, inserts c and leaves the stored b.
		/// </summary>
		private async Task DbSync(SQLiteAsyncConnection db, List<PeriodType> apiItems, List<PeriodType> dbItems)
		{
			List<string> newKeys = apiItems.Select(i => i.HistoryCounter).ToList();
			List<PeriodType> dbToDelete = dbItems.Where(i => !newKeys.Contains(i.HistoryCounter)).ToList();
			foreach (PeriodType deleteItem in dbToDelete)
			{
				await db.DeleteAsync(deleteItem);
			}

			List<string> existingKeys = dbItems.Select(i => i.HistoryCounter).ToList();
			List<PeriodType> apiToInsert = apiItems.Where(i => !existingKeys.Contains(i.HistoryCounter)).ToList();
			foreach (PeriodType insertItem in apiToInsert)
			{
				await db.InsertOrReplaceAsync(insertItem);
			}
		}
	}
}
