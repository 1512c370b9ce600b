/*
 * Turns DateTime values into display strings for eight layouts, picking word order and separators
 * per two-letter language code and getting month names and relative-time words through
 * Localization.Get keys. The extension overloads read the language and time zone from
 * Base.Droid.Device.Instance and forward to the explicit overloads, which callers that already
 * know the language can call directly. Relative "ago" text is measured against NSNow, the same
 * clock ShouldUpdateDataFromApi uses. The time zone helpers work on Java.Util time zone objects.
 */
using System;
using System.Globalization;
using Java.Util;

namespace GalneVel.Shared
{
    public static class DateUtility
    {
        /// <summary>
        /// Localization keys for the genitive month forms, in calendar order so that index monthId
        /// - 1 picks the month; the strings are keys, not display text, and GetGenitiveMonthName
        /// passes them to Localization.Get.
        /// </summary>
        private static readonly string[] GenitiveMonths = new string[] {
            "januaryg",
            "februaryg",
            "marchg",
            "aprilg",
            "mayg",
            "juneg",
            "julyg",
            "augustg",
            "septemberg",
            "octoberg",
            "novemberg",
            "decemberg"
        };

        /// <summary>
        /// Keys for the nominative month names, also indexed by monthId - 1; only MatchListHeader
        /// uses them, through GetMonthName, while the other layouts use the genitive keys.
        /// </summary>
        private static readonly string[] Months = new string[] {
            "january",
            "february",
            "march",
            "april",
            "may",
            "june",
            "july",
            "august",
            "september",
            "october",
            "november",
            "december"
        };

        /// <summary>
        /// Selects the layout in Format; each of the eight values has its own case there, so the
        /// switch's default branch is reached only by a value cast from an undefined number.
        /// </summary>
        public enum DateFormat
        {
            MatchDateTime,
            NewsDateTime,
            MatchListHeader,
            HoursMinutes,
            TeamMemberBirthday,
            MatchResultsHeader,
            ChatDates,
            ChatCommentDate
        }

        /// <summary>
        /// Reads the language from the device singleton on every call, so a language change there
        /// takes effect on the next format.
        /// </summary>
        public static string Format(this DateTime date, DateFormat format)
        {
            return Format(date, format, Base.Droid.Device.Instance.Language);
        }

        /// <summary>
        /// Reads the device's Java time zone and forwards; the two-argument overload describes how
        /// the offset is applied.
        /// </summary>
        public static DateTime ConvertToLocalTimeZone (this DateTime date)
        {
            return ConvertToLocalTimeZone (date, Base.Droid.Device.Instance.TimeZone);
        }

        /// <summary>
        /// Pads month, day, hour and minute to two digits and prints the year as is: month 3, day
        /// 5, hour 9 and minute 7 become "03", "05", "09" and "07". Hour comes from DateTime.Hour,
        /// so the time is on a 24-hour clock, and seconds are dropped.
        /// </summary>
        public static string PrepareApiRequestDateString (DateTime date)
        {
            return string.Format ("{0}-{1}-{2} {3}:{4}", date.Year, date.Month.ToString ("00"), date.Day.ToString ("00"), date.Hour.ToString ("00"), date.Minute.ToString ("00"));
        }

        /// <summary>
        /// The layout is chosen first by format, then by language; languages not listed fall to the
        /// default branch, which gives the same text as pt in every layout except the weekday in
        /// MatchResultsHeader, whose culture falls back to en-US. The culture is built on every
        /// call but read only by MatchResultsHeader.
        /// </summary>
        public static string Format(DateTime date, DateFormat format, string deviceLanguage)
        {
            var lang = deviceLanguage;
            var culture = GetCultureInfo (lang);

            switch (format)
            {
                // Fixed day.month.year with zero padding in every language, so day 5 of month 3
                // gives "05.03." followed by the four-digit year.
                case DateFormat.TeamMemberBirthday:
                    return date.ToString("dd.MM.yyyy");

                // Full date plus 24-hour time. With day 5, month 3 and 14:30, de gives "5. " then
                // the genitive month, the year and ", 14:30"; es inserts "de" after the day; pt
                // and unlisted languages put the month before the day. pt, ar and the default put
                // two spaces before the time.
                case DateFormat.MatchDateTime:
                    {
                        switch (lang)
                        {
                            case "de":
                                return string.Format("{0}. {1} {2}, {3}", date.Day, GetGenitiveMonthName(date.Month), date.Year, date.ToString("HH:mm"));
                            case "es":
                                return string.Format("{0} de {1} {2}, {3}", date.Day, GetGenitiveMonthName(date.Month), date.Year, date.ToString("HH:mm"));
                            case "it":
                                return string.Format("{0} {1} {2}, {3}", date.Day, GetGenitiveMonthName(date.Month), date.Year, date.ToString("HH:mm"));
                            case "fr":
                                return string.Format("{0} {1} {2}, {3}", date.Day, GetGenitiveMonthName(date.Month), date.Year, date.ToString("HH:mm"));
                            case "ru":
                                return string.Format("{0} {1} {2}, {3}", date.Day, GetGenitiveMonthName(date.Month), date.Year, date.ToString("HH:mm"));
                            case "pt":
                                return string.Format("{1} {0}, {2}  {3}", date.Day, GetGenitiveMonthName(date.Month), date.Year, date.ToString("HH:mm"));
                            case "ar":
                                return string.Format("{0} {1}, {2}  {3}", date.Day, GetGenitiveMonthName(date.Month), date.Year, date.ToString("HH:mm"));
                            default:
                                return string.Format("{1} {0}, {2}  {3}", date.Day, GetGenitiveMonthName(date.Month), date.Year, date.ToString("HH:mm"));
                        }
                    }

                // Relative age of a past date, with thresholds in minutes: under 10 is "just now",
                // under 60 counts minutes, under 1440 counts hours, under 2880 is "yesterday",
                // under 7200 counts days, and anything older falls through to an absolute date.
                case DateFormat.NewsDateTime:
                    {
                        // The delta is taken against local wall-clock time, so a date from another
                        // zone shifts every bucket by that zone's difference. A future date gives
                        // a negative delta, which is under 10 and shows as just now.
                        var delta = NSNow - date;
                        var totalMinutes = delta.TotalMinutes;

                        // The tests run in ascending order, so each later branch's lower bound is
                        // already implied by the earlier ones having failed.
                        if (totalMinutes < 10)
                        {
                            return Localization.Get ("just_now");
                        }
                        else if (totalMinutes < 60)
                        {
                            // de, es, it and fr put the localized "ago" word before the number,
                            // and the others put it after. "{0:0.}" rounds to a whole number, so
                            // 59.6 minutes prints as 60 while still in the minutes bucket; GetCase
                            // gets the unrounded value and rounds it the same way.
                            switch (lang)
                            {
                                case "de":
                                    return string.Format("{2} {0:0.} {1}", delta.TotalMinutes, Localization.Get(GetCase(lang, "minute", delta.TotalMinutes)), Localization.Get("ago"));
                                case "es":
                                    return string.Format("{2} {0:0.} {1}", delta.TotalMinutes, Localization.Get(GetCase(lang, "minute", delta.TotalMinutes)), Localization.Get("ago"));
                                case "it":
                                    return string.Format("{2} {0:0.} {1}", delta.TotalMinutes, Localization.Get(GetCase(lang, "minute", delta.TotalMinutes)), Localization.Get("ago"));
                                case "fr":
                                    return string.Format("{2} {0:0.} {1}", delta.TotalMinutes, Localization.Get(GetCase(lang, "minute", delta.TotalMinutes)), Localization.Get("ago"));
                                case "ru":
                                    return string.Format("{0:0.} {1} {2}", delta.TotalMinutes, Localization.Get(GetCase(lang, "minute", delta.TotalMinutes)), Localization.Get("ago"));
                                case "pt":
                                    return string.Format("{0:0.} {1} {2}", delta.TotalMinutes, Localization.Get(GetCase(lang, "minute", delta.TotalMinutes)), Localization.Get("ago"));
                                case "ar":
                                    return string.Format("{0:0.} {1} {2}", delta.TotalMinutes, Localization.Get(GetCase(lang, "minute", delta.TotalMinutes)), Localization.Get("ago"));
                                default:
                                    return string.Format("{0:0.} {1} {2}", delta.TotalMinutes, Localization.Get(GetCase(lang, "minute", delta.TotalMinutes)), Localization.Get("ago"));
                            }
                        }
                        else if (totalMinutes >= 60 && totalMinutes < 1440)
                        {
                            // Counts in TotalHours: 160 minutes is 2.67 hours, which prints as 3,
                            // and GetCase turns 2.67 into "hour5", or into "hour2" for ru.
                            switch (lang)
                            {
                                case "de":
                                    return string.Format("{2} {0:0.} {1}", delta.TotalHours, Localization.Get(GetCase(lang, "hour", delta.TotalHours)), Localization.Get("ago"));
                                case "es":
                                    return string.Format("{2} {0:0.} {1}", delta.TotalHours, Localization.Get(GetCase(lang, "hour", delta.TotalHours)), Localization.Get("ago"));
                                case "it":
                                    return string.Format("{2} {0:0.} {1}", delta.TotalHours, Localization.Get(GetCase(lang, "hour", delta.TotalHours)), Localization.Get("ago"));
                                case "fr":
                                    return string.Format("{2} {0:0.} {1}", delta.TotalHours, Localization.Get(GetCase(lang, "hour", delta.TotalHours)), Localization.Get("ago"));
                                case "ru":
                                    return string.Format("{0:0.} {1} {2}", delta.TotalHours, Localization.Get(GetCase(lang, "hour", delta.TotalHours)), Localization.Get("ago"));
                                case "pt":
                                    return string.Format("{0:0.} {1} {2}", delta.TotalHours, Localization.Get(GetCase(lang, "hour", delta.TotalHours)), Localization.Get("ago"));
                                case "ar":
                                    return string.Format("{0:0.} {1} {2}", delta.TotalHours, Localization.Get(GetCase(lang, "hour", delta.TotalHours)), Localization.Get("ago"));
                                default:
                                    return string.Format("{0:0.} {1} {2}", delta.TotalHours, Localization.Get(GetCase(lang, "hour", delta.TotalHours)), Localization.Get("ago"));
                            }
                        }
                        else if (totalMinutes >= 1440 && totalMinutes < 2880)
                        {
                            // Covers 24 up to 48 elapsed hours, whatever the calendar day of date.
                            return Localization.Get("yesterday");
                        }
                        else if (totalMinutes >= 2880 && totalMinutes < 7200)
                        {
                            // Covers 2 up to 5 days by TotalDays; 7199 minutes is 4.999 days and
                            // prints as 5.
                            switch (lang)
                            {
                                case "de":
                                    return string.Format("{2} {0:0.} {1}", delta.TotalDays, Localization.Get(GetCase(lang, "day", delta.TotalDays)), Localization.Get("ago"));
                                case "es":
                                    return string.Format("{2} {0:0.} {1}", delta.TotalDays, Localization.Get(GetCase(lang, "day", delta.TotalDays)), Localization.Get("ago"));
                                case "it":
                                    return string.Format("{2} {0:0.} {1}", delta.TotalDays, Localization.Get(GetCase(lang, "day", delta.TotalDays)), Localization.Get("ago"));
                                case "fr":
                                    return string.Format("{2} {0:0.} {1}", delta.TotalDays, Localization.Get(GetCase(lang, "day", delta.TotalDays)), Localization.Get("ago"));
                                case "ru":
                                    return string.Format("{0:0.} {1} {2}", delta.TotalDays, Localization.Get(GetCase(lang, "day", delta.TotalDays)), Localization.Get("ago"));
                                case "pt":
                                    return string.Format("{0:0.} {1} {2}", delta.TotalDays, Localization.Get(GetCase(lang, "day", delta.TotalDays)), Localization.Get("ago"));
                                case "ar":
                                    return string.Format("{0:0.} {1} {2}", delta.TotalDays, Localization.Get(GetCase(lang, "day", delta.TotalDays)), Localization.Get("ago"));
                                default:
                                    return string.Format("{0:0.} {1} {2}", delta.TotalDays, Localization.Get(GetCase(lang, "day", delta.TotalDays)), Localization.Get("ago"));
                            }
                        }

                        // From 7200 minutes on: day, genitive month and year in the same order for
                        // every language, with no time.
                        return string.Format("{0} {1} {2}", date.Day, GetGenitiveMonthName(date.Month), date.Year);
                    }

                // Nominative month name and year, with no day; pt, ar and unlisted languages add a
                // comma between them.
                case DateFormat.MatchListHeader:
                    {
                        switch (lang)
                        {
                            case "de":
                                return string.Format("{0} {1}", GetMonthName(date.Month), date.Year);
                            case "es":
                                return string.Format("{0} {1}", GetMonthName(date.Month), date.Year);
                            case "it":
                                return string.Format("{0} {1}", GetMonthName(date.Month), date.Year);
                            case "fr":
                                return string.Format("{0} {1}", GetMonthName(date.Month), date.Year);
                            case "ru":
                                return string.Format("{0} {1}", GetMonthName(date.Month), date.Year);
                            case "pt":
                                return string.Format("{0}, {1}", GetMonthName(date.Month), date.Year);
                            case "ar":
                                return string.Format("{0}, {1}", GetMonthName(date.Month), date.Year);
                            default:
                                return string.Format("{0}, {1}", GetMonthName(date.Month), date.Year);
                        }
                    }

                // Like MatchDateTime, but it ends with the weekday abbreviation from the culture
                // picked by GetCultureInfo instead of the time. pt and unlisted languages lead
                // with the weekday and put the month before the day.
                case DateFormat.MatchResultsHeader:
                    {
                        switch (lang)
                        {
                            case "de":
                                return string.Format("{0}. {1} {2}, {3}", date.Day, GetGenitiveMonthName(date.Month), date.Year, date.ToString("ddd", culture));
                            case "es":
                                return string.Format("{0} de {1} {2}, {3}", date.Day, GetGenitiveMonthName(date.Month), date.Year, date.ToString("ddd", culture));
                            case "it":
                                return string.Format("{0} {1} {2}, {3}", date.Day, GetGenitiveMonthName(date.Month), date.Year, date.ToString("ddd", culture));
                            case "fr":
                                return string.Format("{0} {1} {2}, {3}", date.Day, GetGenitiveMonthName(date.Month), date.Year, date.ToString("ddd", culture));
                            case "ru":
                                return string.Format("{0} {1} {2}, {3}", date.Day, GetGenitiveMonthName(date.Month), date.Year, date.ToString("ddd", culture));
                            case "pt":
                                return string.Format("{3} {1} {0}, {2}", date.Day, GetGenitiveMonthName(date.Month), date.Year, date.ToString("ddd", culture));
                            case "ar":
                                return string.Format("{0} {1} {2}, {3}", date.Day, GetGenitiveMonthName(date.Month), date.Year, date.ToString("ddd", culture));
                            default:
                                return string.Format("{3} {1} {0}, {2}", date.Day, GetGenitiveMonthName(date.Month), date.Year, date.ToString("ddd", culture));
                        }
                    }

                // Day and genitive month only, with no year or time; separators follow the same
                // per-language pattern as MatchDateTime.
                case DateFormat.ChatDates:
                    {
                        switch (lang)
                        {
                            case "de":
                                return string.Format("{0}. {1}", date.Day, GetGenitiveMonthName(date.Month));
                            case "es":
                                return string.Format("{0} de {1}", date.Day, GetGenitiveMonthName(date.Month));
                            case "it":
                                return string.Format("{0} {1}", date.Day, GetGenitiveMonthName(date.Month));
                            case "fr":
                                return string.Format("{0} {1}", date.Day, GetGenitiveMonthName(date.Month));
                            case "ru":
                                return string.Format("{0} {1}", date.Day, GetGenitiveMonthName(date.Month));
                            case "pt":
                                return string.Format("{1} {0}", date.Day, GetGenitiveMonthName(date.Month));
                            case "ar":
                                return string.Format("{0} {1}", date.Day, GetGenitiveMonthName(date.Month));
                            default:
                                return string.Format("{1} {0}", date.Day, GetGenitiveMonthName(date.Month));
                        }
                    }

                // 24-hour hours and minutes, the same in every language.
                case DateFormat.HoursMinutes:
                    return date.ToString("HH:mm");

                // Day, genitive month and time without the year; pt and unlisted languages put the
                // month first.
                case DateFormat.ChatCommentDate:
                    {
                        switch (lang)
                        {
                            case "de":
                                return string.Format("{0}. {1}, {2}", date.Day, GetGenitiveMonthName(date.Month), date.ToString("HH:mm"));
                            case "es":
                                return string.Format("{0} de {1}, {2}", date.Day, GetGenitiveMonthName(date.Month), date.ToString("HH:mm"));
                            case "it":
                                return string.Format("{0} {1}, {2}", date.Day, GetGenitiveMonthName(date.Month), date.ToString("HH:mm"));
                            case "fr":
                                return string.Format("{0} {1}, {2}", date.Day, GetGenitiveMonthName(date.Month), date.ToString("HH:mm"));
                            case "ru":
                                return string.Format("{0} {1}, {2}", date.Day, GetGenitiveMonthName(date.Month), date.ToString("HH:mm"));
                            case "pt":
                                return string.Format("{1} {0}, {2}", date.Day, GetGenitiveMonthName(date.Month), date.ToString("HH:mm"));
                            case "ar":
                                return string.Format("{0} {1}, {2}", date.Day, GetGenitiveMonthName(date.Month), date.ToString("HH:mm"));
                            default:
                                return string.Format("{1} {0}, {2}", date.Day, GetGenitiveMonthName(date.Month), date.ToString("HH:mm"));
                        }
                    }

                // Reached only by an undefined enum value, since every defined value returns
                // above.
                default:
                    return date.ToString("d.MM.yyyy, HH:mm");
            }
        }

        /// <summary>
        /// Maps the two-letter code to a culture that is used only for the weekday abbreviation. ar
        /// gets a neutral culture, and any other code, including null, falls to en-US; a new
        /// CultureInfo is created on each call.
        /// </summary>
        private static CultureInfo GetCultureInfo (string language)
        {
            switch (language) 
            {
                case "de":
                    return new CultureInfo ("de-DE");
                case "es":
                    return new CultureInfo ("es-ES");
                case "it":
                    return new CultureInfo ("it-IT");
                case "fr":
                    return new CultureInfo ("fr-FR");
                case "ru":
                    return new CultureInfo ("ru-RU");
                case "pt":
                    return new CultureInfo ("pt-PT");
                case "ar":
                    return new CultureInfo ("ar");
                default:
                    return new CultureInfo ("en-US");
            }
        }

        /// <summary>
        /// Builds a localization key from periodName plus a plural-form digit of 1, 2 or 5. The
        /// value is first rounded with "0." like the displayed number, so the key matches the
        /// printed count.
        /// </summary>
        public static string GetCase(string language, string periodName, double periodValue)
        {
            var period = periodValue.ToString("0.");
            int periodNameCase = 5;

            // Russian forms follow the last digits. The first test runs before the others so that
            // 11 to 14 take form 5 even though they end in 1 to 4; 21 gives form 1, 22 form 2, and
            // 25 and 112 form 5.
            if (language == "ru")
            {
                if (period.EndsWith("0") || period.EndsWith("5") || period.EndsWith("6") || period.EndsWith("7") || period.EndsWith("8") || 
                    period.EndsWith("9") || period.EndsWith("11") || period.EndsWith("12") || period.EndsWith("13") || period.EndsWith("14"))
                    {
                        periodNameCase = 5;
                    }
                else if (period.EndsWith("2") || period.EndsWith("3") || period.EndsWith("4"))
                {
                    periodNameCase = 2;
                }
                else if (period.EndsWith("1"))
                {
                    periodNameCase = 1;
                }
            }
            else 
            if (period == "1")
            {
                periodNameCase = 1;
            }
            else
                periodNameCase = 5;
            
            // For example, "minute" with 3 gives "minute5" outside ru and "minute2" for ru.
            return string.Format("{0}{1}", periodName, periodNameCase);
        }

        /// <summary>
        /// Expects a month number from 1 to 12, as DateTime.Month gives; numbers above 12 return an
        /// empty string instead of a name.
        /// </summary>
        public static string GetGenitiveMonthName(int monthId)
        {
            if (GenitiveMonths.Length < monthId)
            {
                return string.Empty;
            }

            return Localization.Get(GenitiveMonths[monthId - 1]);
        }

        /// <summary>
        /// Follows the same range rule as GetGenitiveMonthName, over the nominative keys.
        /// </summary>
        public static string GetMonthName(int monthId)
        {
            if (Months.Length < monthId)
            {
                return string.Empty;
            }

            return Localization.Get(Months[monthId - 1]);
        }

        /// <summary>
        /// Shifts date by the zone's UTC offset, which turns a UTC time into that zone's local
        /// time. The offset is taken for the current instant, not for date, so a date across a
        /// daylight-saving change gets today's offset. An offset of 7,200,000 ms becomes 7200
        /// seconds, or two hours.
        /// </summary>
        public static DateTime ConvertToLocalTimeZone(DateTime date, Java.Util.TimeZone tz)
        {
            var universalDate = new Date ();
            var seconds = tz.GetOffset (universalDate.Time) / 1000; //get ms difference and convert it to seconds

            return date.AddSeconds (seconds);
        }

        /// <summary>
        /// Returns the zone's standard offset in whole hours. RawOffset leaves out daylight saving,
        /// and the TimeUnit conversion truncates, so a +5:30 zone (19,800,000 ms) gives 5.
        /// </summary>
        public static int GetLocalTimezoneOffsetHours()
        {
            var calendar = Java.Util.Calendar.Instance;
            var tz = calendar.TimeZone;
            var offset = tz.RawOffset;
            var offsetHours = Java.Util.Concurrent.TimeUnit.Hours.Convert(offset, Java.Util.Concurrent.TimeUnit.Milliseconds);
            return (int)offsetHours;
        }

        /// <summary>
        /// Local wall-clock time; NewsDateTime and ShouldUpdateDataFromApi both measure against it.
        /// </summary>
        public static DateTime NSNow
        {
            get
            {
                return DateTime.Now;
            }
        }

        /// <summary>
        /// True only when strictly more than updateFrequency has passed. A lastUpdate in the future
        /// gives a negative span and false, while default(DateTime) gives a huge span and true.
        /// </summary>
        public static bool ShouldUpdateDataFromApi (this DateTime lastUpdate, TimeSpan updateFrequency)
        {
            if (NSNow - lastUpdate > updateFrequency)
            {
                return true;
            }

            return false;
        }
    }
}
