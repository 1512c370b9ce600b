using Android.Content;
using Android.Views;

namespace XamarinAndroidPhotoViewer
{
	/// <summary>
	/// Adds the pinch: while two fingers are down, the change of their span is told to the
	/// listener as a scale about their centre.
	/// </summary>
	public class FroyoGestureDetector : EclairGestureDetector
	{
		private readonly ScaleGestureDetector mDetector;

		public FroyoGestureDetector (Context context) : base (context)
		{
			mDetector = new ScaleGestureDetector (context, new ScaleListener (this));
		}

		public override bool IsScaling ()
		{
			return mDetector.IsInProgress;
		}

		public override bool OnTouchEvent (MotionEvent ev)
		{
			mDetector.OnTouchEvent (ev);
			return base.OnTouchEvent (ev);
		}

		private class ScaleListener : Java.Lang.Object, ScaleGestureDetector.IOnScaleGestureListener
		{
			private readonly FroyoGestureDetector mOwner;

			public ScaleListener (FroyoGestureDetector owner)
			{
				mOwner = owner;
			}

			public bool OnScale (ScaleGestureDetector detector)
			{
				mOwner.mListener.OnScale (detector.ScaleFactor, detector.FocusX, detector.FocusY);
				return true;
			}

			public bool OnScaleBegin (ScaleGestureDetector detector)
			{
				return true;
			}

			public void OnScaleEnd (ScaleGestureDetector detector)
			{
			}
		}
	}
}
