// Stand-in for Xam.Plugins.Settings: CrossSettings.Current over the app's default preferences.
using Plugin.Settings.Abstractions;

namespace Plugin.Settings
{
	public static class CrossSettings
	{
		public static ISettings Current { get; } = new SharedPreferencesSettings();
	}
}
