/*
 * Keeps one process-wide ILogger behind static get and set methods. It starts with LoggerDefault,
 * which writes each call to the Android log at the matching level.
 */
namespace XamarinAndroidPhotoViewer
{
	public sealed class LogManager
	{
		/// <summary>
		/// Shared by all callers: SetLogger replaces it for everyone and stores even null as given,
		/// which GetLogger then returns.
		/// </summary>
		private static ILogger logger = new LoggerDefault ();

		public static void SetLogger (ILogger newLogger)
		{
			logger = newLogger;
		}

		public static ILogger GetLogger ()
		{
			return logger;
		}
	}

	/// <summary>
	/// Each method forwards the tag, the message and the optional Throwable to Android.Util.Log and
	/// passes back its int return value unchanged.
	/// </summary>
	public class LoggerDefault : ILogger
	{
		public int v (string tag, string msg)
		{
			return Android.Util.Log.Verbose (tag, msg);
		}

		public int v (string tag, string msg, Java.Lang.Throwable tr)
		{
			return Android.Util.Log.Verbose (tag, msg, tr);
		}

		public int d (string tag, string msg)
		{
			return Android.Util.Log.Debug (tag, msg);
		}

		public int d (string tag, string msg, Java.Lang.Throwable tr)
		{
			return Android.Util.Log.Debug (tag, msg, tr);
		}

		public int i (string tag, string msg)
		{
			return Android.Util.Log.Info (tag, msg);
		}

		public int i (string tag, string msg, Java.Lang.Throwable tr)
		{
			return Android.Util.Log.Info (tag, msg, tr);
		}

		public int w (string tag, string msg)
		{
			return Android.Util.Log.Warn (tag, msg);
		}

		public int w (string tag, string msg, Java.Lang.Throwable tr)
		{
			return Android.Util.Log.Warn (tag, msg, tr);
		}

		public int e (string tag, string msg)
		{
			return Android.Util.Log.Error (tag, msg);
		}

		public int e (string tag, string msg, Java.Lang.Throwable tr)
		{
			return Android.Util.Log.Error (tag, msg, tr);
		}
	}
}
