/*
 * App settings; ChatMessageRepository joins ApiUrl, "/chat/" and a route to build every request
 * URL. Only ClubAlias can be set.
 */
using System.Collections.Generic;

namespace GalneVel.Shared
{
	public interface IApplicationOptions
	{
		string ApiUrl { get; }
		AppTypes AppType { get; }
		string AppVersion { get; }
		bool IsFreeVersion { get; }
		string ClubAlias { get; set; }
		List<string> SupportedLanguages { get; }
	}
}
