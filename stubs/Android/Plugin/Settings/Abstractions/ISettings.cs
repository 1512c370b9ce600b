// Stand-in for Xam.Plugins.Settings 2.x ISettings: the members the app calls.
namespace Plugin.Settings.Abstractions
{
	public interface ISettings
	{
		T GetValueOrDefault<T>(string key, T defaultValue = default(T));
		bool AddOrUpdateValue<T>(string key, T value);
		void Remove(string key);
	}
}
