// Stand-in for Xam.Plugins.Settings' Android implementation: values kept in a JSON file under ANDROID_DATA.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using Plugin.Settings.Abstractions;

namespace Plugin.Settings
{
	class PreferencesSettings : ISettings
	{
		static string FilePath => Path.Combine(Environment.GetEnvironmentVariable("ANDROID_DATA") ?? Path.GetTempPath(), "settings.json");

		Dictionary<string, JsonElement> Read()
		{
			return File.Exists(FilePath) ? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(FilePath)) : new Dictionary<string, JsonElement>();
		}

		public T GetValueOrDefault<T>(string key, T defaultValue = default(T))
		{
			lock (this)
				return Read().TryGetValue(key, out var value) ? value.Deserialize<T>() : defaultValue;
		}

		public bool AddOrUpdateValue<T>(string key, T value)
		{
			lock (this)
			{
				var values = Read();
				values[key] = JsonSerializer.SerializeToElement(value);
				Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
				File.WriteAllText(FilePath, JsonSerializer.Serialize(values));
				return true;
			}
		}

		public void Remove(string key)
		{
			lock (this)
			{
				var values = Read();
				if (values.Remove(key))
					File.WriteAllText(FilePath, JsonSerializer.Serialize(values));
			}
		}
	}
}
