// Stand-in for java.util.TimeZone: the machine's local zone.
using System;

namespace Java.Util
{
	public class TimeZone
	{
		readonly TimeZoneInfo _zone;

		TimeZone(TimeZoneInfo zone)
		{
			_zone = zone;
		}

		public static TimeZone Default => new TimeZone(TimeZoneInfo.Local);

		/// <summary>Offset from UTC in ms at the given epoch ms, daylight saving included.</summary>
		public int GetOffset(long date)
		{
			return (int)_zone.GetUtcOffset(DateTimeOffset.FromUnixTimeMilliseconds(date)).TotalMilliseconds;
		}

		public int RawOffset => (int)_zone.BaseUtcOffset.TotalMilliseconds;
	}
}
