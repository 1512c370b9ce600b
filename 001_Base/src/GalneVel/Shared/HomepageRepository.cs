/*
 * Keeps a local SQLite table of homepage cards in step with a web API. Create opens the database
 * at the configured path and creates the table before the repository is built, so every instance
 * starts with a usable table. DownloadAsync fetches the card list as JSON, reads the stored rows
 * through GetAsync, and hands both to DbSync, which rewrites the table from the download. Any
 * failure is logged and turns into an empty list rather than an exception.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Newtonsoft.Json;

using SQLite;

namespace GalneVel.Shared
{
	public class HomepageRepository
	{
		readonly IApplicationOptions appOptions;
		readonly IConstants constants;

		SQLiteAsyncConnection _db;

		public static async Task<HomepageRepository> Create(IApplicationOptions appOptions, IDevice device
            , IConstants constants)
		{
			var db = new SQLiteAsyncConnection(constants.GetDbPath());

			await db.CreateTableAsync<HomepageCard>();

			return new HomepageRepository(appOptions, device, constants, db);
		}

		private HomepageRepository(IApplicationOptions appOptions, IDevice device, IConstants constants, SQLiteAsyncConnection db)
		{
			this.appOptions = appOptions;
			this.constants = constants;
			_db = db;
		}

		/// <summary>
		/// Reads every stored card, with no filter or ordering.
		/// </summary>
		public async Task<List<HomepageCard>> GetAsync()
		{
			try
			{
				return await _db.Table<HomepageCard>().ToListAsync();
			}
			catch (Exception ex)
			{
				ErrorLog.Log(ex);
			}
			return new List<HomepageCard>();
		}

		public async Task<List<HomepageCard>> DownloadAsync()
		{
			try
			{
				using var client = new System.Net.WebClient();
				string data = await client.DownloadStringTaskAsync(appOptions.ApiUrl + "/homepage?payload=" + constants.GetRequestPayload());
				{
					List<HomepageCard> apiItems = await Task.Run(() =>
					{
						return JsonConvert.DeserializeObject<List<HomepageCard>>(data);
					});
					// A null result, such as a JSON body of null, skips the sync and falls through
					// to the empty list.
					if (apiItems != null)
					{
						List<HomepageCard> dbItems = await this.GetAsync();
						await DbSync(_db, apiItems, dbItems);
						return apiItems;
					}
				}
			}
			catch (Exception ex)
			{
				ErrorLog.Log(ex);
			}
			return new List<HomepageCard>();
		}

		/// <summary>
		/// Replaces the table contents. Every stored row is deleted before each downloaded card is
		/// inserted or replaced, so cards missing from the download disappear from the cache.
		/// </summary>
		private async Task DbSync(SQLiteAsyncConnection db, List<HomepageCard> apiItems, List<HomepageCard> dbItems)
		{
            var dbItemsCopy = new List<HomepageCard>(dbItems);

			foreach (HomepageCard deleteItem in dbItemsCopy)
			{
				await db.DeleteAsync(deleteItem);
			}
			foreach (HomepageCard insertItem in apiItems)
			{
				await db.InsertOrReplaceAsync(insertItem);
			}
		}
	}
}
