/*
 * Caches teams in a local SQLite table and keeps them in step with a web API, including a like
 * counter that is changed locally and reported to the server. Create opens the database and
 * creates the table first. Season downloads reconcile the stored teams of that season by
 * HistoryCounter through DbSync. The top-teams download reconciles against an empty list, so it
 * only adds or replaces rows. Lookups by id or alias read the local table only, and every method
 * logs failures instead of throwing.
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
    public class TeamRepository
	{
		readonly IApplicationOptions appOptions;
		readonly IConstants constants;

		readonly SQLiteAsyncConnection _db;

		public static async Task<TeamRepository> Create(IApplicationOptions appOptions, IDevice device, IConstants constants)
		{
			var db = new SQLiteAsyncConnection(constants.GetDbPath());
			await db.CreateTableAsync<Team>();
			return new TeamRepository(appOptions, device, constants, db);
		}

		private TeamRepository(IApplicationOptions appOptions, IDevice device, IConstants constants, SQLiteAsyncConnection db)
		{
			this.appOptions = appOptions;
			this.constants = constants;
			_db = db;
		}

		public async Task<List<Team>> GetForSeasonAsync(int seasonId)
		{
			try
			{
				// Teams of the season come back sorted by Name.
				return await _db.Table<Team>().Where(i => i.SeasonId == seasonId).OrderBy(i => i.Name).ToListAsync();
			}
			catch (Exception ex)
			{
				ErrorLog.Log(ex);
			}
			return new List<Team>();
		}

		public async Task<List<Team>> DownloadForSeasonAsync(int seasonId)
		{
			try
			{
				using var client = new System.Net.WebClient();
				string data = await client.DownloadStringTaskAsync(appOptions.ApiUrl + "/season/" + seasonId + "/teams?payload=" + constants.GetRequestPayload());
				{
					List<Team> apiItems = await Task.Run(() =>
					{
						return JsonConvert.DeserializeObject<List<Team>>(data);
					});
					if (apiItems != null)
					{
						List<Team> dbItems = await this.GetForSeasonAsync(seasonId);
						await DbSync(_db, apiItems, dbItems);
						return apiItems;
					}
				}
			}
			catch (Exception ex)
			{
				ErrorLog.Log(ex);
			}
			return new List<Team>();
		}
		public async Task<Team> GetAsync(int teamId)
		{
			try
			{
				var getQuery = _db.Table<Team>().Where(i => i.Id == teamId);
				// Yields null when no team has that id.
				return await getQuery.FirstOrDefaultAsync();
			}
			catch (Exception ex)
			{
				ErrorLog.Log(ex);
			}
			return null;
		}
		public async Task<List<Team>> GetListByAliasesAsync(List<string> aliases)
		{
			try
			{
				// Matches every team whose Alias is in the list, sorted by Name.
				var getQuery = _db.Table<Team>().Where(i => aliases.Contains(i.Alias)).OrderBy(i => i.Name);
				return await getQuery.ToListAsync();
			}
			catch(Exception ex)
			{
				ErrorLog.Log(ex);
			}
			return new List<Team>();
		}
		/// <summary>
		/// The parameter is not read; the aliases always come from Settings.FavouriteTeamsString,
		/// split on ','.
		/// </summary>
		public async Task<List<int>> GetFavouriteTeamsIds(string favTeamsString)
		{
			// Distinct keeps each alias once, so a team named twice in the setting yields a single
			// id.
			var favTeamAliases = Settings.FavouriteTeamsString.Split(',').ToList().Distinct();
			var result = new List<int>();
			var allTeams = await GetListByAliasesAsync(favTeamAliases.ToList());
			// Walking the aliases instead of the query result keeps the ids in the order of the
			// settings string. For example, the string b,a gives b's id first even though the
			// query sorted by Name.
			foreach (var faveTeam in favTeamAliases)
			{
				var team = allTeams.FirstOrDefault(i => i.Alias == faveTeam);
				if (team != null)
				{
					result.Add(team.Id);
				}
			}
			return result;
		}
		/// <summary>
		/// Deletes stored teams whose HistoryCounter is missing from the download, then inserts or
		/// replaces downloaded teams whose key is new. Teams present on both sides keep their
		/// stored values, LikesCount included.
		/// </summary>
		private async Task DbSync(SQLiteAsyncConnection db, List<Team> apiItems, List<Team> dbItems)
		{
			List<string> newKeys = apiItems.Select(i => i.HistoryCounter).ToList();
			List<Team> dbToDelete = dbItems.Where(i => !newKeys.Contains(i.HistoryCounter)).ToList();
			foreach (Team deleteItem in dbToDelete)
			{
				await db.DeleteAsync(deleteItem);
			}

			List<string> existingKeys = dbItems.Select(i => i.HistoryCounter).ToList();
			List<Team> apiToInsert = apiItems.Where(i => !existingKeys.Contains(i.HistoryCounter)).ToList();
			foreach (Team insertItem in apiToInsert)
			{
				await db.InsertOrReplaceAsync(insertItem);
			}
		}

		/// <summary>
		/// Changes the local LikesCount by one in either direction before reporting the change to
		/// the server. The server request is sent even when no local row has that id.
		/// </summary>
		public async Task<Team> IncrementLikesAsync(int teamId, bool increment)
		{
			try
			{
				var getQuery = _db.Table<Team>().Where(i => i.Id == teamId);
				var team = await getQuery.FirstOrDefaultAsync();
				if (team != null)
				{
					team.LikesCount = increment ? team.LikesCount + 1 : team.LikesCount - 1;
					// A count never drops below zero: a count of 0 with increment false stays 0.
					if (team.LikesCount < 0)
					{
						team.LikesCount = 0;
					}
					await _db.UpdateAsync(team);
				}
				using var client = new System.Net.WebClient();
				// Only completion of the request matters here; the response body is discarded.
				await client.DownloadStringTaskAsync(appOptions.ApiUrl + "/team?payload=" + constants.GetRequestPayload() + "&teamId=" + teamId + "&incrementlikes=" + increment);
			}
			catch (Exception ex)
			{
				ErrorLog.Log(ex);
			}
			return null;
		}

		public async Task<List<Team>> DownloadTopTeamsAsync()
		{
			try
			{
				using var client = new System.Net.WebClient();
				string data = await client.DownloadStringTaskAsync(appOptions.ApiUrl + "/teams/top?payload=" + constants.GetRequestPayload());
				{
					List<Team> apiItems = await Task.Run(() =>
					{
						return JsonConvert.DeserializeObject<List<Team>>(data);
					});
					if (apiItems != null)
					{
						// With an empty stored list, DbSync deletes nothing and inserts or
						// replaces every downloaded team, so teams outside the top list stay
						// cached.
						List<Team> dbItems = new List<Team>();
						await DbSync(_db, apiItems, dbItems);
						return apiItems;
					}
				}
			}
			catch (Exception ex)
			{
				ErrorLog.Log(ex);
			}
			return new List<Team>();
		}
	}
}
