// Stand-in for the Support library's PreferenceScreen: the root of a settings XML.
using Android.Content;
using Android.Util;

namespace Android.Support.V7.Preferences
{
	public sealed class PreferenceScreen : PreferenceGroup
	{
		public PreferenceScreen(Context context, IAttributeSet attrs) : base(context, attrs) { }
	}
}
