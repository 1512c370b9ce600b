// Stand-in for Android's RingtoneManager: the default sound is only an address.
namespace Android.Media
{
	public class RingtoneManager : Java.Lang.Object
	{
		public static Android.Net.Uri GetDefaultUri(RingtoneType type) => Android.Net.Uri.Parse("content://settings/system/notification_sound");
	}

	public enum RingtoneType
	{
		Notification = 2,
	}
}
