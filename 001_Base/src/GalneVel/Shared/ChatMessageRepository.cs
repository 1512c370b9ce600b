using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Newtonsoft.Json;

namespace GalneVel.Shared
{
	/// <summary>
	/// Reads chat messages and sends likes over the API's chat routes; nothing is cached.
	/// </summary>
	public class ChatMessageRepository
	{
		readonly IApplicationOptions appOptions;

		public static ChatMessageRepository Create(IApplicationOptions appOptions, IDevice device, IConstants constants)
		{
			return new ChatMessageRepository(appOptions);
		}

		private ChatMessageRepository(IApplicationOptions appOptions)
		{
			this.appOptions = appOptions;
		}

		static string Room(int appId, ChatRoomType room, int itemId, string language)
		{
			return $"appId={appId}&roomType={(int)room}&itemId={itemId}&language={language}";
		}

		/// <summary>
		/// Errors are logged and give the fallback value.
		/// </summary>
		async Task<T> Download<T>(string route, T fallback)
		{
			try
			{
				using var client = new System.Net.WebClient();
				string data = await client.DownloadStringTaskAsync(appOptions.ApiUrl + "/chat/" + route);
				return JsonConvert.DeserializeObject<T>(data);
			}
			catch (Exception ex)
			{
				ErrorLog.Log(ex);
			}
			return fallback;
		}

		async Task<IList<ChatMessage>> DownloadList(string route)
		{
			return await Download<List<ChatMessage>>(route, new List<ChatMessage>());
		}

		/// <summary>
		/// The most liked messages first.
		/// </summary>
		public Task<IList<ChatMessage>> GetTopLikedMessages(int appId, ChatRoomType room, int itemId, string language, int count)
		{
			return DownloadList($"top?{Room(appId, room, itemId, language)}&count={count}");
		}

		public Task<int> GetAllChatMessagesCountForRoom(int appId, ChatRoomType room, int itemId, string language)
		{
			return Download($"count?{Room(appId, room, itemId, language)}", 0);
		}

		/// <summary>
		/// Returns the message's new like count, or -1 when the request fails.
		/// </summary>
		public Task<int> LikeTheComment(int messageId, string sessionToken, bool setLike)
		{
			return Download($"like?messageId={messageId}&sessionToken={sessionToken}&setLike={setLike}", -1);
		}

		/// <summary>
		/// The count messages just older than fromMessageId (0: the newest), oldest first.
		/// </summary>
		public Task<IList<ChatMessage>> GetChatMessagesForRoom(int appId, ChatRoomType room, int itemId, string language, int fromMessageId, int count)
		{
			return DownloadList($"messages?{Room(appId, room, itemId, language)}&fromMessageId={fromMessageId}&count={count}");
		}

		/// <summary>
		/// The count messages just newer than fromMessageId (0: the first), oldest first.
		/// </summary>
		public Task<IList<ChatMessage>> GetChatMessagesForRoomChronologically(int appId, ChatRoomType room, int itemId, string language, int fromMessageId, int count)
		{
			return DownloadList($"messages?{Room(appId, room, itemId, language)}&fromMessageId={fromMessageId}&count={count}&chronologically=true");
		}

		/// <summary>
		/// Every message from the first up to messageId.
		/// </summary>
		public Task<IList<ChatMessage>> GetAllChatMessagesForRoomChronologicallyTo(int messageId, int appId, ChatRoomType room, int itemId, string language)
		{
			return DownloadList($"messages/all?messageId={messageId}&{Room(appId, room, itemId, language)}&chronologically=true");
		}

		/// <summary>
		/// Every message from messageId to the newest.
		/// </summary>
		public Task<IList<ChatMessage>> GetAllChatMessagesForRoomFrom(int messageId, int appId, ChatRoomType room, int itemId, string language)
		{
			return DownloadList($"messages/all?messageId={messageId}&{Room(appId, room, itemId, language)}");
		}
	}
}
