namespace XamarinAndroidPhotoViewer
{
	/// <summary>
	/// Logger of the photo viewer, one method per log level (LogManager hands out the one in use).
	/// </summary>
	public interface ILogger
	{
		int v (string tag, string msg);

		int v (string tag, string msg, Java.Lang.Throwable tr);

		int d (string tag, string msg);

		int d (string tag, string msg, Java.Lang.Throwable tr);

		int i (string tag, string msg);

		int i (string tag, string msg, Java.Lang.Throwable tr);

		int w (string tag, string msg);

		int w (string tag, string msg, Java.Lang.Throwable tr);

		int e (string tag, string msg);

		int e (string tag, string msg, Java.Lang.Throwable tr);
	}
}
