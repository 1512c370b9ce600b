// Stand-in for java.util.concurrent.TimeUnit: the units the app converts between.
namespace Java.Util.Concurrent
{
	public sealed class TimeUnit
	{
		readonly long _ms;

		TimeUnit(long ms)
		{
			_ms = ms;
		}

		public static readonly TimeUnit Milliseconds = new TimeUnit(1);
		public static readonly TimeUnit Hours = new TimeUnit(3600000);

		/// <summary>Converts a duration in sourceUnit to this unit, truncating toward zero.</summary>
		public long Convert(long sourceDuration, TimeUnit sourceUnit)
		{
			return sourceDuration * sourceUnit._ms / _ms;
		}
	}
}
