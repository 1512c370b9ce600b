// Stand-in for Android's ViewConfiguration: Android's touch slop and fling speeds on the fixed phone (density 3).
using Android.Content;

namespace Android.Views
{
	public class ViewConfiguration : Java.Lang.Object
	{
		public static ViewConfiguration Get(Context context) => new ViewConfiguration();

		// 8 dp.
		public int ScaledTouchSlop => 24;

		// 50 dp per second.
		public int ScaledMinimumFlingVelocity => 150;
	}
}
