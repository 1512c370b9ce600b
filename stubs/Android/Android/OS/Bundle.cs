// Stand-in for Android's Bundle: a key/value map.
using System.Collections.Generic;

namespace Android.OS
{
	public sealed class Bundle : Java.Lang.Object
	{
		internal readonly Dictionary<string, object> Values = new Dictionary<string, object>();

		public Bundle() { }

		public Bundle(Bundle b)
		{
			PutAll(b);
		}

		public void PutAll(Bundle b)
		{
			foreach (var pair in b.Values)
				Values[pair.Key] = pair.Value;
		}

		public void PutInt(string key, int value) => Values[key] = value;
		public void PutLong(string key, long value) => Values[key] = value;
		public void PutString(string key, string value) => Values[key] = value;
		public void PutBoolean(string key, bool value) => Values[key] = value;
		public void PutStringArray(string key, string[] value) => Values[key] = value;

		public int GetInt(string key) => GetInt(key, 0);
		public int GetInt(string key, int defaultValue) => Values.TryGetValue(key, out var v) && v is int i ? i : defaultValue;
		public long GetLong(string key) => GetLong(key, 0);
		public long GetLong(string key, long defaultValue) => Values.TryGetValue(key, out var v) && v is long l ? l : defaultValue;
		public string GetString(string key) => Values.TryGetValue(key, out var v) ? v as string : null;
		public string GetString(string key, string defaultValue) => GetString(key) ?? defaultValue;
		public bool GetBoolean(string key) => GetBoolean(key, false);
		public bool GetBoolean(string key, bool defaultValue) => Values.TryGetValue(key, out var v) && v is bool b ? b : defaultValue;

		public Java.Lang.Object Get(string key) => Values.TryGetValue(key, out var v) ? Java.Lang.Object.Box(v) : null;

		public bool ContainsKey(string key) => Values.ContainsKey(key);

		public ICollection<string> KeySet() => Values.Keys;
	}
}
