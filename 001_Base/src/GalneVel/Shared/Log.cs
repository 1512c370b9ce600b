/*
 * Static WriteLine overloads for a plain value or for a format string with one or two arguments.
 */
namespace GalneVel.Shared
{
	public static class Log
	{
		public static void WriteLine(object value)
		{
		}

		public static void WriteLine(string format, object arg0)
		{
		}

		public static void WriteLine(string format, object arg0, object arg1)
		{
		}
	}
}
