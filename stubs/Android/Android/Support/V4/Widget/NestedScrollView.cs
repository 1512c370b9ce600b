// Stand-in for the Support library's NestedScrollView: a frame whose content is all on screen.
using Android.Content;
using Android.Util;
using Android.Widget;

namespace Android.Support.V4.Widget
{
	public class NestedScrollView : FrameLayout
	{
		public NestedScrollView(Context context) : base(context) { }
		public NestedScrollView(Context context, IAttributeSet attrs) : base(context, attrs) { }
	}
}
