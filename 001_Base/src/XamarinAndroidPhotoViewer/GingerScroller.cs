using Android.Content;
using Android.Widget;

namespace XamarinAndroidPhotoViewer
{
	/// <summary>
	/// The photo view's fling, run by the platform's OverScroller (mScroller).
	/// </summary>
	public class GingerScroller
	{
		protected readonly OverScroller mScroller;

		public GingerScroller (Context context)
		{
			mScroller = new OverScroller (context);
		}

		public int CurrX => mScroller.CurrX;

		public int CurrY => mScroller.CurrY;

		/// <summary>
		/// Moves CurrX and CurrY to where the fling is now; false once it has stopped.
		/// </summary>
		public virtual bool ComputeScrollOffset ()
		{
			return mScroller.ComputeScrollOffset ();
		}

		public void Fling (int startX, int startY, int velocityX, int velocityY, int minX, int maxX, int minY, int maxY)
		{
			mScroller.Fling (startX, startY, velocityX, velocityY, minX, maxX, minY, maxY);
		}

		public void ForceFinished (bool finished)
		{
			mScroller.ForceFinished (finished);
		}
	}
}
