// Stand-in for the Support library's GestureDetectorCompat: no touch screen here, so no gesture is ever detected.
using Android.Content;
using Android.Views;

namespace Android.Support.V4.View
{
	public class GestureDetectorCompat : Java.Lang.Object
	{
		public GestureDetectorCompat(Context context, GestureDetector.IOnGestureListener listener) { }

		public bool OnTouchEvent(MotionEvent e) => false;
	}
}
