// Stand-in for java.util.Calendar: only its time zone.
namespace Java.Util
{
	public class Calendar
	{
		public static Calendar Instance => new Calendar();

		public TimeZone TimeZone { get; } = TimeZone.Default;
	}
}
