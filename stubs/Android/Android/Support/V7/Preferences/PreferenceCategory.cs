// Stand-in for the Support library's PreferenceCategory: a titled group of preferences.
using Android.Content;
using Android.Util;

namespace Android.Support.V7.Preferences
{
	public class PreferenceCategory : PreferenceGroup
	{
		public PreferenceCategory(Context context, IAttributeSet attrs) : base(context, attrs) { }
	}
}
