using System;
using System.Globalization;
using Base.Droid;

namespace GalneVel.Shared
{
	public static class StringUtil
	{
		static readonly NumberFormatInfo SpaceGroups = new NumberFormatInfo { NumberGroupSeparator = " " };

		/// <summary>
		/// A no-break space is a separator to the bidi algorithm, so the groups keep their order in
		/// right-to-left text, where plain spaces would swap them.
		/// </summary>
		static readonly NumberFormatInfo NoBreakSpaceGroups = new NumberFormatInfo { NumberGroupSeparator = "\u00A0" };

		/// <summary>
		/// Groups the digits of a whole number by three: "1234567" gives "1 234 567".
		/// </summary>
		public static string DivideDigits(this string number)
		{
			return long.Parse(number).ToString("N0", SpaceGroups);
		}

		public static string DivideOnlyAndroidArabicDigits(this string number)
		{
			return long.Parse(number).ToString("N0", NoBreakSpaceGroups);
		}

		public static string FormatCommentsCount(int? count)
		{
			return (count ?? 0).ToString().DivideDigits();
		}

		public static string FormatLikesCount(int count)
		{
			return count.ToString().DivideDigits();
		}

		/// <summary>
		/// The host of a source link without "www.", e.g. "twitter.com"; other text as it is.
		/// </summary>
		public static string FormatNewsSource(string source)
		{
			return Uri.TryCreate(source, UriKind.Absolute, out var uri) && uri.Host.Length > 0 ? uri.Host.Replace("www.", "") : source;
		}

		/// <summary>
		/// Time left to kick-off: "2 days" from a day on, else "5h 07m"; empty once it has started.
		/// </summary>
		public static string CalculateMatchCountdownText(Match match, Device device)
		{
			var timeSpan = DateUtility.ConvertToLocalTimeZone(match.Date, device.TimeZone) - DateUtility.NSNow;
			if (timeSpan.TotalSeconds <= 0)
				return string.Empty;
			if (timeSpan.Days > 0)
				return $"{timeSpan.Days} {Localization.Get(DateUtility.GetCase(device.Language, "day", timeSpan.Days))}";
			return $"{timeSpan.Hours}{Localization.Get("h")} {timeSpan.Minutes:D2}{Localization.Get("m")}";
		}
	}
}
