// Stand-in for the Support library's PreferenceGroup: the preferences under it, in order.
using System.Collections.Generic;
using Android.Content;
using Android.Util;

namespace Android.Support.V7.Preferences
{
	public abstract class PreferenceGroup : Preference
	{
		readonly List<Preference> _preferences = new List<Preference>();

		protected PreferenceGroup(Context context, IAttributeSet attrs) : base(context, attrs) { }

		public int PreferenceCount => _preferences.Count;

		public Preference GetPreference(int index) => _preferences[index];

		public bool AddPreference(Preference preference)
		{
			// The same preference can be added twice here; Android skips one already in the group.
			_preferences.Add(preference);
			return true;
		}

		public Preference FindPreference(string key)
		{
			foreach (var preference in _preferences)
			{
				if (preference.Key == key)
					return preference;
				var found = (preference as PreferenceGroup)?.FindPreference(key);
				if (found != null)
					return found;
			}
			return null;
		}
	}
}
