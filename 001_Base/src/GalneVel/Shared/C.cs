using System.Linq;
using Android.App;
using Device = Base.Droid.Device;

namespace GalneVel.Shared
{
	/// <summary>
	/// The app's constants: the database path, what every API request carries, and fixed texts.
	/// </summary>
	public class C : IConstants
	{
		public static C Instance { get; private set; }

		readonly IApplicationOptions _appOptions;

		public static void Initialize(IApplicationOptions appOptions, IDevice device)
		{
			Instance = new C(appOptions);
		}

		private C(IApplicationOptions appOptions)
		{
			_appOptions = appOptions;
		}

		public string SupportEmail => "support@sportsfeed.example";

		public string YandexMetrikaApiKey => "YANDEX_METRIKA_API_KEY";

		public string GetDbPath()
		{
			return Application.Context.GetDatabasePath("sportsfeed.db3").AbsolutePath;
		}

		/// <summary>
		/// "club:language:version:device", e.g. "rma:en:7.00.65:3f2a..."; the club follows the options'
		/// current ClubAlias.
		/// </summary>
		public string GetRequestPayload()
		{
			return $"{_appOptions.ClubAlias}:{Device.Instance.Language}:{_appOptions.AppVersion}:{Device.Instance.Id}";
		}

		/// <summary>
		/// "flags:announcement:favourites:token"; flags are 1 or 0 for news, chat replies, match start,
		/// goals, cards, result and night mode.
		/// </summary>
		public string GetSettingsString()
		{
			var flags = new[] { Settings.IsNotifyAboutNews, Settings.IsNotifyAboutChatReplies, Settings.IsNotifyAboutMatchStart,
				Settings.IsNotifyAboutGoals, Settings.IsNotifyAboutCards, Settings.IsNotifyAboutResult, Settings.IsNotifyNightMode };
			return $"{string.Concat(flags.Select(i => i ? 1 : 0))}:{Settings.NotifyMatchAnnouncement}:{Settings.FavouriteTeamsString}:{Device.Instance.PushNotificationsToken}";
		}

		/// <summary>
		/// A page that plays the video in a frame of the given size.
		/// </summary>
		public static string VideoHtmlTemplate(string videoUrl, int width, int height, int id)
		{
			return $"<html><body style=\"margin:0\"><iframe id=\"video{id}\" width=\"{width}\" height=\"{height}\" src=\"{videoUrl}\" frameborder=\"0\" allowfullscreen></iframe></body></html>";
		}
	}
}
