// Stand-in for the Support library's SwitchPreferenceCompat: a tap flips it and keeps the state in the default shared preferences.
using Android.Content;
using Android.Util;

namespace Android.Support.V7.Preferences
{
	public class SwitchPreferenceCompat : Preference
	{
		bool _checked;

		public SwitchPreferenceCompat(Context context) : base(context) { }
		public SwitchPreferenceCompat(Context context, IAttributeSet attrs) : base(context, attrs) { }

		public bool Checked
		{
			get => _checked;
			set
			{
				_checked = value;
				SharedPreferences.Edit().PutBoolean(Key, value).Apply();
			}
		}

		internal override void Load(string defaultValue) => _checked = SharedPreferences.GetBoolean(Key, defaultValue == "true");

		protected override void OnClick()
		{
			var newValue = !Checked;
			if (CallChangeListener(Java.Lang.Object.Box(newValue)))
				Checked = newValue;
		}
	}
}
