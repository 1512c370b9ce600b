/*
 * Caches the squad of one team in one season in a local SQLite table and refreshes it from a web
 * API. Create opens the database and creates the table before the repository is handed out. The
 * download fetches the squad as JSON, reads the stored members for the same season and team, and
 * lets DbSync reconcile them by HistoryCounter. Any failure is logged and yields an empty list.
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
    public class TeamSquadMemberRepository
	{
		readonly IApplicationOptions appOptions;
		readonly IConstants constants;

		SQLiteAsyncConnection _db;

		public static async Task<TeamSquadMemberRepository> Create(IApplicationOptions appOptions, IDevice device, IConstants constants)
		{
			var db = new SQLiteAsyncConnection(constants.GetDbPath());
			await db.CreateTableAsync<TeamSquadMember>();
			return new TeamSquadMemberRepository(appOptions, device, constants, db);
		}

		private TeamSquadMemberRepository(IApplicationOptions appOptions, IDevice device, IConstants constants, SQLiteAsyncConnection db)
		{
			this.appOptions = appOptions;
			this.constants = constants;
			_db = db;
		}

		public async Task<List<TeamSquadMember>> GetTeamSquadForSeasonAsync(int seasonId, int teamId)
		{
			try
			{
				// Both season and team must match. No order is applied, so members come back in
				// whatever order the table returns.
				return await _db.Table<TeamSquadMember>().Where(i => i.SeasonId == seasonId && i.TeamId == teamId).ToListAsync();
			}
			catch (Exception ex)
			{
				ErrorLog.Log(ex);
			}
			return new List<TeamSquadMember>();
		}

		public async Task<List<TeamSquadMember>> DownloadTeamSquadSeasonAsync(int seasonId, int teamId)
		{
			try
			{
				using var client = new System.Net.WebClient();
				string data = await client.DownloadStringTaskAsync(appOptions.ApiUrl + "/season/" + seasonId + "/team/" + teamId + "/squad?payload=" + constants.GetRequestPayload());
				{
					List<TeamSquadMember> apiItems = await Task.Run(() =>
					{
						return JsonConvert.DeserializeObject<List<TeamSquadMember>>(data);
					});
					// A null deserialization result skips the sync and falls through to the empty
					// list.
					if (apiItems != null)
					{
						List<TeamSquadMember> dbItems = await this.GetTeamSquadForSeasonAsync(seasonId, teamId);
						await DbSync(_db, apiItems, dbItems);
						return apiItems;
					}
				}
			}
			catch (Exception ex)
			{
				ErrorLog.Log(ex);
			}
			return new List<TeamSquadMember>();
		}

		/// <summary>
		/// Removes stored members whose HistoryCounter the download lacks and inserts or replaces
		/// downloaded members with a new key. Example: stored keys x and y with downloaded keys y
		/// and z deletes x, adds z and keeps the stored y unchanged.
		/// </summary>
		private async Task DbSync(SQLiteAsyncConnection db, List<TeamSquadMember> apiItems, List<TeamSquadMember> dbItems)
		{
			List<string> newKeys = apiItems.Select(i => i.HistoryCounter).ToList();
			List<TeamSquadMember> dbToDelete = dbItems.Where(i => !newKeys.Contains(i.HistoryCounter)).ToList();
			foreach (TeamSquadMember deleteItem in dbToDelete)
			{
				await db.DeleteAsync(deleteItem);
			}

			List<string> existingKeys = dbItems.Select(i => i.HistoryCounter).ToList();
			List<TeamSquadMember> apiToInsert = apiItems.Where(i => !existingKeys.Contains(i.HistoryCounter)).ToList();
			foreach (TeamSquadMember insertItem in apiToInsert)
			{
				await db.InsertOrReplaceAsync(insertItem);
			}
		}
	}
}
