/*
 * Scroller subclass whose ComputeScrollOffset returns the inherited mScroller's own result.
 */
using Android.Content;

namespace XamarinAndroidPhotoViewer
{
	public class IcsScroller : GingerScroller
	{
		public IcsScroller (Context context) : base(context)
		{
		}

		public override bool ComputeScrollOffset ()
		{
			return mScroller.ComputeScrollOffset ();
		}
	}
}
