// Stand-in for the Support library's ListPreference: the user picks an entry (the launcher's SelectEntry) and the value is kept in the default shared preferences.
using System;
using Android.Content;
using Android.Util;

namespace Android.Support.V7.Preferences
{
	public class ListPreference : Preference
	{
		string[] _entries = new string[0];
		string[] _entryValues = new string[0];
		string _value;

		public ListPreference(Context context) : base(context) { }
		public ListPreference(Context context, IAttributeSet attrs) : base(context, attrs) { }

		public string Value
		{
			get => _value;
			set
			{
				_value = value;
				SharedPreferences.Edit().PutString(Key, value).Apply();
			}
		}

		public string Entry
		{
			get
			{
				var index = Array.IndexOf(_entryValues, _value);
				return index >= 0 && index < _entries.Length ? _entries[index] : null;
			}
		}

		public void SetEntries(string[] entries) => _entries = entries;

		public void SetEntryValues(string[] entryValues) => _entryValues = entryValues;

		internal override void Load(string defaultValue) => _value = SharedPreferences.GetString(Key, defaultValue);

		// For the launcher: the user picks the entry at this index from the list the tap opened.
		public void SelectEntry(int index)
		{
			var value = _entryValues[index];
			if (CallChangeListener(new Java.Lang.String(value)))
				Value = value;
		}
	}
}
