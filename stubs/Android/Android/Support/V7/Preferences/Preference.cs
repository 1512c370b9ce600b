// Stand-in for the Support library's Preference: a row of the settings screen; the launcher's tap is PerformClick.
using System;
using Android.Content;
using Android.Util;

namespace Android.Support.V7.Preferences
{
	public class Preference : Java.Lang.Object
	{
		public class PreferenceChangeEventArgs : EventArgs
		{
			public PreferenceChangeEventArgs(bool handled, Preference preference, Java.Lang.Object newValue)
			{
				Handled = handled;
				Preference = preference;
				NewValue = newValue;
			}

			public bool Handled { get; set; }
			public Preference Preference { get; }
			public Java.Lang.Object NewValue { get; }
		}

		public class PreferenceClickEventArgs : EventArgs
		{
			public PreferenceClickEventArgs(bool handled, Preference preference)
			{
				Handled = handled;
				Preference = preference;
			}

			public bool Handled { get; set; }
			public Preference Preference { get; }
		}

		public Preference(Context context) { Context = context; }

		public Preference(Context context, IAttributeSet attrs) : this(context) { }

		public Context Context { get; }
		public string Key { get; set; }
		public string Title { get; set; }
		public string Summary { get; set; }
		public bool Visible { get; set; } = true;

		public event EventHandler<PreferenceChangeEventArgs> PreferenceChange;
		public event EventHandler<PreferenceClickEventArgs> PreferenceClick;

		internal ISharedPreferences SharedPreferences => Android.Preferences.PreferenceManager.GetDefaultSharedPreferences(Context);

		// Read from the screen's XML, then from what the user chose before.
		internal virtual void Load(string defaultValue) { }

		// For the launcher: the user taps the row.
		public void PerformClick()
		{
			OnClick();
			PreferenceClick?.Invoke(this, new PreferenceClickEventArgs(true, this));
		}

		protected virtual void OnClick() { }

		// The change is kept unless a PreferenceChange handler refuses it.
		protected bool CallChangeListener(Java.Lang.Object newValue)
		{
			var e = new PreferenceChangeEventArgs(true, this, newValue);
			PreferenceChange?.Invoke(this, e);
			return e.Handled;
		}
	}
}
