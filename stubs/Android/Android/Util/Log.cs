// Stand-in for Android's Log: lines go to standard error.
using System;

namespace Android.Util
{
	public static class Log
	{
		static int Write(string level, string tag, string msg, Java.Lang.Throwable tr = null)
		{
			// Appends the throwable's ToString, not Android's stack trace; returns this line's
			// length, not the bytes Android writes.
			var line = level + "/" + tag + ": " + msg + (tr == null ? "" : " " + tr);
			Console.Error.WriteLine(line);
			return line.Length;
		}

		public static int Verbose(string tag, string msg) => Write("V", tag, msg);
		public static int Verbose(string tag, string msg, Java.Lang.Throwable tr) => Write("V", tag, msg, tr);
		public static int Debug(string tag, string msg) => Write("D", tag, msg);
		public static int Debug(string tag, string msg, Java.Lang.Throwable tr) => Write("D", tag, msg, tr);
		public static int Info(string tag, string msg) => Write("I", tag, msg);
		public static int Info(string tag, string msg, Java.Lang.Throwable tr) => Write("I", tag, msg, tr);
		public static int Warn(string tag, string msg) => Write("W", tag, msg);
		public static int Warn(string tag, string msg, Java.Lang.Throwable tr) => Write("W", tag, msg, tr);
		public static int Error(string tag, string msg) => Write("E", tag, msg);
		public static int Error(string tag, string msg, Java.Lang.Throwable tr) => Write("E", tag, msg, tr);
	}
}
