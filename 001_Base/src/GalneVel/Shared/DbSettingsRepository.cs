using System.Threading.Tasks;
using SQLite;

namespace GalneVel.Shared
{
	/// <summary>
	/// Chat state kept in the database: the last message seen in a room and the messages liked here.
	/// </summary>
	public class DbSettingsRepository
	{
		readonly SQLiteAsyncConnection _db;

		public static async Task<DbSettingsRepository> Create(IConstants constants)
		{
			var db = new SQLiteAsyncConnection(constants.GetDbPath());
			await db.CreateTableAsync<DbSetting>();
			return new DbSettingsRepository(db);
		}

		private DbSettingsRepository(SQLiteAsyncConnection db)
		{
			_db = db;
		}

		public Task SetChatLastSeenMessageId(ChatRoomType room, int itemId, int messageId)
		{
			return _db.InsertOrReplaceAsync(new DbSetting { Key = $"chat-last-seen-{(int)room}-{itemId}", Value = messageId.ToString() });
		}

		/// <summary>
		/// 0 when nothing has been seen in that room yet.
		/// </summary>
		public async Task<int> GetChatLastSeenMessageId(ChatRoomType room, int itemId)
		{
			var setting = await _db.FindAsync<DbSetting>($"chat-last-seen-{(int)room}-{itemId}");
			return setting == null ? 0 : int.Parse(setting.Value);
		}

		public async Task<bool> GetChatMessageLike(int messageId)
		{
			var setting = await _db.FindAsync<DbSetting>($"chat-like-{messageId}");
			return setting?.Value == bool.TrueString;
		}

		public Task SetChatMessageLike(int messageId, bool liked)
		{
			return _db.InsertOrReplaceAsync(new DbSetting { Key = $"chat-like-{messageId}", Value = liked.ToString() });
		}
	}
}
