// Stand-in for Android's Notification: what the status bar shows and the intent a tap sends.
namespace Android.App
{
	public class Notification : Java.Lang.Object
	{
		public const string CategoryAlarm = "alarm";

		internal string Title { get; set; }
		internal string Text { get; set; }
		internal bool AutoCancel { get; set; }
		internal PendingIntent ContentIntent { get; set; }

		public override string ToString() => Title + ": " + Text;
	}

	public enum NotificationPriority
	{
		High = 1,
	}

	public enum NotificationVisibility
	{
		Public = 1,
	}
}
