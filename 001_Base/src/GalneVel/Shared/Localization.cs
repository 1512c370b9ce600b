/*
 * Turns string keys into localized text from Android string resources, and supplies language
 * display names and plural-form key suffixes. Get maps a key to a Resource.String id through
 * GetResourceId's switch and reads the text from the application context, so the resource
 * configuration picks the translation. GetCase builds keys such as minute1, minute2 or minute5
 * from a count, which Get then resolves. GetForTeamMember and GetForMatchStatisticType wrap Get
 * for two enums and return a visible NOT LOCALIZED marker for values they don't map.
 */
using Android.App;
using Base.Droid;
using GalneVel.Shared;

namespace GalneVel.Shared
{
	public static class Localization
	{
		/// <summary>
		/// Two-letter language codes that GetLanguageName and GetCase compare against; the
		/// comparison is exact and case-sensitive, so "RU" counts as an unknown language.
		/// </summary>
		public const string En = "en";
		public const string Ru = "ru";
		public const string De = "de";
		public const string Es = "es";
		public const string Fr = "fr";
		public const string Pt = "pt";
		public const string It = "it";
		public const string Ar = "ar";

		const string LocalizationTableEn = "en.Localizable";
		const string LocalizationTableRu = "ru.Localizable";
		const string LocalizationTableDe = "de.Localizable";
		const string LocalizationTableEs = "es.Localizable";
		const string LocalizationTableIt = "it.Localizable";
		const string LocalizationTableAr = "ar.Localizable";
		const string LocalizationTableFr = "fr.Localizable";
		const string LocalizationTablePt = "pt.Localizable";

		/// <summary>
		/// Returns the language's own name for its code; En, null, an empty string and any
		/// unrecognised code all reach the English default after the switch.
		/// </summary>
		public static string GetLanguageName(string language)
		{
			switch (language)
			{
				case Localization.Ru:
					return "Русский";
				case Localization.De:
					return "Deutsch";
				case Localization.Es:
					return "Español";
				case Localization.Fr:
					return "Français";
				case Localization.Pt:
					return "Português";
				case Localization.It:
					return "Italiano";
				case Localization.Ar:
					return "العربية";
			}
			return "English";
		}

		/// <summary>
		/// Picks a plural form for a count and appends its number to baseName: 1, 2 or 5, where 2
		/// is produced only for Russian and every other language gets 1 or 5. For example
		/// GetCase(Ru, "minute", 3) returns "minute2" while GetCase(En, "minute", 3) returns
		/// "minute5". The result is meant for Get, so each baseName used here needs keys ending in
		/// 1, 2 and 5 in GetResourceId.
		/// </summary>
		public static string GetCase(string language, string baseName, int count)
		{
			// The rules below test only the trailing characters of this string; a negative count
			// keeps its minus sign, so -1 matches the Russian "1" rule but not the exact "1" test
			// used for other languages.
			var countStr = count.ToString("0.");

			var end = 5;
			// Russian rules run in order and the first match wins, so the endings 11 to 14 must be
			// tested in the first branch, before the bare 1, 2, 3 and 4 endings.
			if (language == Ru)
			{
				// Endings 0 and 5 to 9, plus 11 to 14, give form 5: 10, 25, 111 and 214 all yield
				// 5. Since 11 also ends with "1", it would otherwise reach the last branch and get
				// form 1.
				if (countStr.EndsWith("0") ||
					countStr.EndsWith("5") ||
					countStr.EndsWith("6") ||
					countStr.EndsWith("7") ||
					countStr.EndsWith("8") ||
					countStr.EndsWith("9") ||
					countStr.EndsWith("11") ||
					countStr.EndsWith("12") ||
					countStr.EndsWith("13") ||
					countStr.EndsWith("14"))
				{
					end = 5;
				}
				else if (countStr.EndsWith("2") ||
					countStr.EndsWith("3") ||
					countStr.EndsWith("4"))
				{
					// Endings 2, 3 and 4 outside 12 to 14: 2, 23 and 104 give form 2, while 12 has
					// already been taken by the first branch.
					end = 2;
				}
				else if (countStr.EndsWith("1"))
				{
					// The remaining ending 1 outside 11: 1, 21 and 101 give form 1.
					end = 1;
				}
			}
			else
			{
				// Other languages use form 1 only for exactly one; 0, 21 and 101 all get form 5.
				if (countStr == "1")
				{
					end = 1;
				}
				else
				{
					end = 5;
				}
			}

			// The form number is concatenated directly, so "day" with 21 in Russian gives "day1".
			return baseName + end;
		}

		/// <summary>
		/// Resolves the key through GetResourceId and reads the string from the application
		/// context's resources, so the translation follows that context's configuration. An unknown
		/// key resolves to Resource.String.empty instead of throwing.
		/// </summary>
		public static string Get(string key)
		{
			return Application.Context.Resources.GetString(GetResourceId(key));
		}

		/// <summary>
		/// Matches each key exactly and case-sensitively against the case labels and returns its
		/// generated Android resource id. Any key not listed, including null, falls through to
		/// Resource.String.empty. A new translatable string needs both a string resource and a case
		/// here, because Get returns the empty resource for a key without one.
		/// </summary>
		static int GetResourceId(string key)
		{
			switch (key)
			{
				case "goalkeepers":
					return Resource.String.goalkeepers;
				case "goalkeeper":
					return Resource.String.goalkeeper;
				case "defenders":
					return Resource.String.defenders;
				case "defender":
					return Resource.String.defender;
				case "midfielders":
					return Resource.String.midfielders;
				case "midfielder":
					return Resource.String.midfielder;
				case "forwards":
					return Resource.String.forwards;
				case "forward":
					return Resource.String.forward;
				case "coaches":
					return Resource.String.coaches;
				case "coach":
					return Resource.String.coach;
				case "head_coach":
					return Resource.String.head_coach;
				case "just_now":
					return Resource.String.just_now;
				case "ago":
					return Resource.String.ago;
				// Plural forms numbered as GetCase produces them: suffixes 1, 2 and 5 for minute,
				// hour and day, so GetCase("ru", "hour", 22) resolves here as hour2.
				case "minute1":
					return Resource.String.minute1;
				case "minute2":
					return Resource.String.minute2;
				case "minute5":
					return Resource.String.minute5;
				case "hour1":
					return Resource.String.hour1;
				case "hour2":
					return Resource.String.hour2;
				case "hour5":
					return Resource.String.hour5;
				case "day1":
					return Resource.String.day1;
				case "day2":
					return Resource.String.day2;
				case "day5":
					return Resource.String.day5;
				case "yesterday":
					return Resource.String.yesterday;
				// Each month has a plain key and a separate key with a g suffix; the two map to
				// distinct resources and are not interchangeable.
				case "january":
					return Resource.String.january;
				case "januaryg":
					return Resource.String.januaryg;
				case "february":
					return Resource.String.february;
				case "februaryg":
					return Resource.String.februaryg;
				case "march":
					return Resource.String.march;
				case "marchg":
					return Resource.String.marchg;
				case "april":
					return Resource.String.april;
				case "aprilg":
					return Resource.String.aprilg;
				case "may":
					return Resource.String.may;
				case "mayg":
					return Resource.String.mayg;
				case "june":
					return Resource.String.june;
				case "juneg":
					return Resource.String.juneg;
				case "july":
					return Resource.String.july;
				case "julyg":
					return Resource.String.julyg;
				case "august":
					return Resource.String.august;
				case "augustg":
					return Resource.String.augustg;
				case "september":
					return Resource.String.september;
				case "septemberg":
					return Resource.String.septemberg;
				case "october":
					return Resource.String.october;
				case "octoberg":
					return Resource.String.octoberg;
				case "november":
					return Resource.String.november;
				case "novemberg":
					return Resource.String.novemberg;
				case "december":
					return Resource.String.december;
				case "decemberg":
					return Resource.String.decemberg;
				case "born":
					return Resource.String.born;
				case "country":
					return Resource.String.country;
				case "height":
					return Resource.String.height;
				case "cm":
					return Resource.String.cm;
				case "match_started":
					return Resource.String.match_started;
				case "half_time":
					return Resource.String.half_time;
				case "second_half_started":
					return Resource.String.second_half_started;
				case "match_finished":
					return Resource.String.match_finished;
				case "lineups":
					return Resource.String.lineups;
				// The single letters h, m and s are separate from the standings letters further
				// down; every key must be unique across the whole switch, because C# rejects
				// duplicate case labels.
				case "h":
					return Resource.String.h;
				case "m":
					return Resource.String.m;
				case "s":
					return Resource.String.s;
				case "about":
					return Resource.String.about;
				case "matches":
					return Resource.String.matches;
				case "all_matches":
					return Resource.String.all_matches;
				case "standings":
					return Resource.String.standings;
				case "topscorers":
					return Resource.String.topscorers;
				case "off":
					return Resource.String.off;
				case "fifteen_minutes":
					return Resource.String.fifteen_minutes;
				case "thirty_minutes":
					return Resource.String.thirty_minutes;
				case "one_hour":
					return Resource.String.one_hour;
				case "events":
					return Resource.String.events;
				case "groups":
					return Resource.String.groups;
				case "teams":
					return Resource.String.teams;
				case "settings":
					return Resource.String.settings;
				case "adverts":
					return Resource.String.adverts;
				case "our_applications":
					return Resource.String.our_applications;
				case "team":
					return Resource.String.team;
				// Match states
				case "finished":
					return Resource.String.finished;
				case "live":
					return Resource.String.live;
				case "abandoned":
					return Resource.String.abandoned;
				case "cancelled":
					return Resource.String.cancelled;
				case "postponed":
					return Resource.String.postponed;
				// Forecast text.
				case "str_in":
					return Resource.String.str_in;
				case "and":
					return Resource.String.and;
				// Goal event marks.
				case "pen":
					return Resource.String.pen;
				case "own":
					return Resource.String.own;
				// Standings.
				case "p":
					return Resource.String.p;
				case "mp":
					return Resource.String.mp;
				case "w":
					return Resource.String.w;
				case "d":
					return Resource.String.d;
				case "l":
					return Resource.String.l;
				// Player page tabs.
				case "player":
					return Resource.String.player;
				case "goals_count":
					return Resource.String.goals_count;
				case "assists_count":
					return Resource.String.assists_count;
				case "bookings_count":
					return Resource.String.bookings_count;
				// Goal event marks for live tab.
				case "goal_dot":
					return Resource.String.goal_dot;
				case "goal_exclamation":
					return Resource.String.goal_exclamation;
				case "own_goal_dot":
					return Resource.String.own_goal_dot;
				case "own_goal_exclamation":
					return Resource.String.own_goal_exclamation;
				case "penalty_dot":
					return Resource.String.penalty_dot;
				case "penalty_exclamation":
					return Resource.String.penalty_exclamation;
				case "share_with_friends":
					return Resource.String.share_with_friends;
				// Tabs.
				case "photos":
					return Resource.String.photos;
				// Players info.
				case "uefa_rating":
					return Resource.String.uefa_rating;
				case "fifa_rating":
					return Resource.String.fifa_rating;
				// Intro.
				case "ready":
					return Resource.String.ready;
				case "club_select_message":
					return Resource.String.club_select_message;
				case "select_team":
					return Resource.String.select_team;
				// Poll.
				case "poll":
					return Resource.String.poll;
				// Match stats.
				case "stats":
					return Resource.String.stats;
				case "height_one_letter":
					return Resource.String.height_one_letter;
				case "weight_one_letter":
					return Resource.String.weight_one_letter;
				case "reserve":
					return Resource.String.reserve;
				case "possession":
					return Resource.String.possession;
				case "shots":
					return Resource.String.shots;
				case "shots_on_target":
					return Resource.String.shots_on_target;
				case "corners":
					return Resource.String.corners;
				case "fouls":
					return Resource.String.fouls;
				case "yellow_cards":
					return Resource.String.yellow_cards;
				case "red_cards":
					return Resource.String.red_cards;
				case "offsides":
					return Resource.String.offsides;
				case "penalties":
					return Resource.String.penalties;
				case "substitutions":
					return Resource.String.substitutions;
				// No internet connection.
				case "no_connection_title":
					return Resource.String.no_connection_title;
				case "no_connection_text":
					return Resource.String.no_connection_text;
				// Match additional info.
				case "venue":
					return Resource.String.venue;
				case "referee":
					return Resource.String.referee;
				// Match events.
				case "yellow_card":
					return Resource.String.yellow_card;
				case "red_card":
					return Resource.String.red_card;
				case "substitution":
					return Resource.String.substitution;
				case "free":
					return Resource.String.free;
				case "installed":
					return Resource.String.installed;
				// Null data.
				case "no_data_match_stats":
					return Resource.String.no_data_match_stats;
				case "no_data_completition_stats":
					return Resource.String.no_data_completition_stats;
				case "no_data_live_commentary":
					return Resource.String.no_data_live_commentary;
				case "sponsored":
					return Resource.String.sponsored;
				// Dialog.
				case "who_will_win":
					return Resource.String.who_will_win;
				case "draw":
					return Resource.String.draw;
				// Prediction keys follow the GetCase 1, 2 and 5 suffix scheme, so
				// GetCase(language, "prediction", n) resolves here for any count.
				case "prediction1":
					return Resource.String.prediction1;
				case "prediction2":
					return Resource.String.prediction2;
				case "prediction5":
					return Resource.String.prediction5;
				case "i_predict_team_will_win":
					return Resource.String.i_predict_team_will_win;
				case "i_predict_draw":
					return Resource.String.i_predict_draw;
				case "log_in":
					return Resource.String.log_in;
				case "logged_in":
					return Resource.String.logged_in;
				case "user_invitation":
					return Resource.String.user_invitation;
				case "user_notification":
					return Resource.String.user_notification;
				case "user_agreement":
					return Resource.String.user_agreement;
				case "privacy_policy":
					return Resource.String.privacy_policy;
				case "terms_of_use":
					return Resource.String.terms_of_use;
				case "log_out":
					return Resource.String.log_out;
				case "str_continue":
					return Resource.String.str_continue;
				case "facebook_login":
					return Resource.String.facebook_login;
				case "google_login":
					return Resource.String.google_login;
				case "and_particle":
					return Resource.String.and_particle;
				case "euro_initial_text":
					return Resource.String.euro_initial_text;
				case "next":
					return Resource.String.next;
				case "initial_favorites_title":
					return Resource.String.initial_favorites_title;
				case "popular_teams":
					return Resource.String.popular_teams;
				case "all_tournaments_and_teams":
					return Resource.String.all_tournaments_and_teams;
				case "favorites":
					return Resource.String.favorites;
				case "tournaments":
					return Resource.String.tournaments;
				case "add":
					return Resource.String.add;
				case "new_messages":
					return Resource.String.new_messages;
				case "app_chat":
					return Resource.String.app_chat;
				case "reply_to":
					return Resource.String.reply_to;
				case "profile_no_notifications":
					return Resource.String.profile_no_notifications;
				case "profile_new_reply":
					return Resource.String.profile_new_reply;
				case "view_profile":
					return Resource.String.view_profile;
				case "user_replied_to_you":
					return Resource.String.user_replied_to_you;
				// These keys carry only the suffixes 1 and 2, so a GetCase-built key ending in 5
				// would fall through to the empty resource.
				case "reply_to_comment_by1":
					return Resource.String.reply_to_comment_by1;
				case "reply_to_comment_by2":
					return Resource.String.reply_to_comment_by2;
				case "comments":
					return Resource.String.comments;
				case "all_comments":
					return Resource.String.all_comments;
				// comment1, comment2 and comment5 complete the GetCase suffix set for "comment".
				case "comment1":
					return Resource.String.comment1;
				case "comment2":
					return Resource.String.comment2;
				case "comment5":
					return Resource.String.comment5;
				case "write_comment":
					return Resource.String.write_comment;
			}
			return Resource.String.empty;
		}

		/// <summary>
		/// Returns the plural heading for a member type; Forward gives the "forwards" text. Any
		/// value outside the five cases, including an undefined numeric cast, returns "NOT
		/// LOCALIZED: " followed by the value's ToString, so the gap shows on screen.
		/// </summary>
		public static string GetForTeamMember(TeamMemberType memberType)
		{
			switch (memberType)
			{
				case TeamMemberType.Coach:
					return Get("coaches");
				case TeamMemberType.Forward:
					return Get("forwards");
				case TeamMemberType.Defender:
					return Get("defenders");
				case TeamMemberType.Goalkeeper:
					return Get("goalkeepers");
				case TeamMemberType.Midfielder:
					return Get("midfielders");
			}
			return $"NOT LOCALIZED: {memberType}";
		}

		/// <summary>
		/// Maps eight statistic types to their labels; any other value returns the NOT LOCALIZED
		/// marker. Keys such as red_cards and penalties are reachable only by calling Get directly.
		/// </summary>
		public static string GetForMatchStatisticType(MatchStatisticType statType)
		{
			switch (statType)
			{
				case MatchStatisticType.Possession:
					return Get("possession");
				case MatchStatisticType.ShotsTotal:
					return Get("shots");
				case MatchStatisticType.ShotsOnTarget:
					return Get("shots_on_target");
				case MatchStatisticType.Corners:
					return Get("corners");
				case MatchStatisticType.Fouls:
					return Get("fouls");
				case MatchStatisticType.YellowCards:
					return Get("yellow_cards");
				case MatchStatisticType.Offsides:
					return Get("offsides");
				case MatchStatisticType.Substitutions:
					return Get("substitutions");
			}
			return $"NOT LOCALIZED: {statType}";
		}
	}
}
