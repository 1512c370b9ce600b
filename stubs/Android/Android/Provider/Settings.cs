// Stand-in for Android's Settings.Secure: ANDROID_ID is made once per ANDROID_DATA folder and kept.
using Android.Content;

namespace Android.Provider
{
	public static class Settings
	{
		public static class Secure
		{
			public const string AndroidId = "android_id";

			public static string GetString(ContentResolver resolver, string name)
			{
				var prefs = SharedPreferencesFile.Open("stand-in_settings_secure");
				var value = prefs.GetString(name, null);
				if (value == null && name == AndroidId)
				{
					value = System.Guid.NewGuid().ToString("N").Substring(0, 16);
					prefs.Edit().PutString(name, value).Commit();
				}
				return value;
			}
		}
	}
}
