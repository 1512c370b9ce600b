// Stand-in for Android's shared preferences store: one XML file per name under ANDROID_DATA/shared_prefs, in Android's format.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace Android.Content
{
	/// <summary>
	/// Unlike Android, Apply writes at once on the caller's thread, and a failed write throws
	/// instead of making Commit return false.
	/// </summary>
	internal sealed class SharedPreferencesFile : Java.Lang.Object, ISharedPreferences
	{
		static readonly Dictionary<string, SharedPreferencesFile> _open = new Dictionary<string, SharedPreferencesFile>();

		readonly string _path;
		readonly Dictionary<string, object> _values = new Dictionary<string, object>();

		SharedPreferencesFile(string path)
		{
			_path = path;
			if (!File.Exists(path))
				return;
			foreach (var e in XDocument.Load(path).Root.Elements())
			{
				var key = (string)e.Attribute("name");
				var value = (string)e.Attribute("value");
				switch (e.Name.LocalName)
				{
					case "string": _values[key] = e.Value; break;
					case "int": _values[key] = int.Parse(value, CultureInfo.InvariantCulture); break;
					case "long": _values[key] = long.Parse(value, CultureInfo.InvariantCulture); break;
					case "float": _values[key] = float.Parse(value, CultureInfo.InvariantCulture); break;
					// Any other element, such as a string set, is skipped, although Android reads
					// those.
					case "boolean": _values[key] = bool.Parse(value); break;
				}
			}
		}

		internal static SharedPreferencesFile Open(string name)
		{
			var path = Path.Combine(Context.DataDir, "shared_prefs", name + ".xml");
			lock (_open)
			{
				if (!_open.TryGetValue(path, out var prefs))
					_open[path] = prefs = new SharedPreferencesFile(path);
				return prefs;
			}
		}

		public IDictionary<string, object> All
		{
			get { lock (_values) return new Dictionary<string, object>(_values); }
		}

		public bool Contains(string key)
		{
			lock (_values) return _values.ContainsKey(key);
		}

		T Get<T>(string key, T defValue)
		{
			lock (_values) return _values.TryGetValue(key, out var v) ? (T)v : defValue;
		}

		public bool GetBoolean(string key, bool defValue) => Get(key, defValue);
		public float GetFloat(string key, float defValue) => Get(key, defValue);
		public int GetInt(string key, int defValue) => Get(key, defValue);
		public long GetLong(string key, long defValue) => Get(key, defValue);
		public string GetString(string key, string defValue) => Get(key, defValue);

		public ISharedPreferencesEditor Edit() => new Editor(this);

		void Save()
		{
			var root = new XElement("map");
			lock (_values)
			{
				foreach (var pair in _values.OrderBy(p => p.Key, StringComparer.Ordinal))
				{
					var v = pair.Value;
					if (v is string s)
						root.Add(new XElement("string", new XAttribute("name", pair.Key), s));
					else
						root.Add(new XElement(v is int ? "int" : v is long ? "long" : v is float ? "float" : "boolean",
							new XAttribute("name", pair.Key),
							new XAttribute("value", v is bool b ? (b ? "true" : "false") : Convert.ToString(v, CultureInfo.InvariantCulture))));
				}
				Directory.CreateDirectory(Path.GetDirectoryName(_path));
				new XDocument(root).Save(_path);
			}
		}

		sealed class Editor : Java.Lang.Object, ISharedPreferencesEditor
		{
			readonly SharedPreferencesFile _prefs;
			readonly Dictionary<string, object> _changes = new Dictionary<string, object>();
			bool _clear;

			public Editor(SharedPreferencesFile prefs) { _prefs = prefs; }

			ISharedPreferencesEditor Put(string key, object value)
			{
				_changes[key] = value;
				return this;
			}

			public ISharedPreferencesEditor PutBoolean(string key, bool value) => Put(key, value);
			public ISharedPreferencesEditor PutFloat(string key, float value) => Put(key, value);
			public ISharedPreferencesEditor PutInt(string key, int value) => Put(key, value);
			public ISharedPreferencesEditor PutLong(string key, long value) => Put(key, value);
			public ISharedPreferencesEditor PutString(string key, string value) => Put(key, value);
			public ISharedPreferencesEditor Remove(string key) => Put(key, null);

			public ISharedPreferencesEditor Clear()
			{
				_clear = true;
				return this;
			}

			public bool Commit()
			{
				lock (_prefs._values)
				{
					if (_clear)
						_prefs._values.Clear();
					foreach (var pair in _changes)
					{
						if (pair.Value == null)
							_prefs._values.Remove(pair.Key);
						else
							_prefs._values[pair.Key] = pair.Value;
					}
					_prefs.Save();
				}
				return true;
			}

			public void Apply() => Commit();
		}
	}
}
