// Stand-in for the Support library's AppCompatSpinner: Android's Spinner as inflated from layouts.
using Android.Content;
using Android.Util;
using Android.Widget;

namespace Android.Support.V7.Widget
{
	public class AppCompatSpinner : Spinner
	{
		public AppCompatSpinner(Context context) : base(context) { }
		public AppCompatSpinner(Context context, IAttributeSet attrs) : base(context, attrs) { }
	}
}
