// Stand-in for java.util.Date: the current instant.
using System;

namespace Java.Util
{
	public class Date
	{
		public long Time { get; } = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
	}
}
