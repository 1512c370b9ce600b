// Stand-in for Android's PendingIntent: an intent kept to start an activity later (a notification tap).
using Android.Content;

namespace Android.App
{
	public sealed class PendingIntent : Java.Lang.Object
	{
		readonly Context _context;
		readonly Intent _intent;

		PendingIntent(Context context, Intent intent)
		{
			_context = context;
			_intent = intent;
		}

		public static PendingIntent GetActivity(Context context, int requestCode, Intent intent, PendingIntentFlags flags) => new PendingIntent(context, intent);

		public void Send() => _context.StartActivity(_intent);
	}

	[System.Flags]
	public enum PendingIntentFlags
	{
		OneShot = 0x40000000,
		UpdateCurrent = 0x8000000,
	}
}
