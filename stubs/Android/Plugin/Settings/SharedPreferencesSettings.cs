// Stand-in for Xam.Plugins.Settings' Android implementation: values in the app's default shared preferences.
using System;
using Android.App;
using Android.Content;
using Android.Preferences;
using Plugin.Settings.Abstractions;

namespace Plugin.Settings
{
	class SharedPreferencesSettings : ISettings
	{
		static ISharedPreferences Preferences => PreferenceManager.GetDefaultSharedPreferences(Application.Context);

		public T GetValueOrDefault<T>(string key, T defaultValue = default(T))
		{
			return Preferences.All.TryGetValue(key, out var value) ? (T)value : defaultValue;
		}

		public bool AddOrUpdateValue<T>(string key, T value)
		{
			var editor = Preferences.Edit();
			switch (value)
			{
				case bool b: editor.PutBoolean(key, b); break;
				case int i: editor.PutInt(key, i); break;
				case long l: editor.PutLong(key, l); break;
				case string s: editor.PutString(key, s); break;
				case null: editor.Remove(key); break;
				// Float, double, decimal, DateTime and Guid reach here and throw, though the
				// plugin itself stores them.
				default: throw new ArgumentException($"Value of type {typeof(T)} is not supported.");
			}
			return editor.Commit();
		}

		public void Remove(string key)
		{
			Preferences.Edit().Remove(key).Commit();
		}
	}
}
