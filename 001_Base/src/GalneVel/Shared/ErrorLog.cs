/*
 * Writes an exception's message and stack trace as one line through Log.
 */
using System;

namespace GalneVel.Shared
{
	public static class ErrorLog
	{
		public static void Log(Exception ex)
		{
			GalneVel.Shared.Log.WriteLine("ERROR: {0} - {1}", ex.Message, ex.StackTrace);
		}
	}
}
