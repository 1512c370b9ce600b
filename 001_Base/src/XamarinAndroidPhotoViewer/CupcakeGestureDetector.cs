using System;
using Android.Content;
using Android.Views;

namespace XamarinAndroidPhotoViewer
{
	/// <summary>
	/// One finger: drags once it has moved past the touch slop, and on lifting a fling when it
	/// moved faster than the minimum fling velocity. No pinch.
	/// </summary>
	public class CupcakeGestureDetector : IGestureDetector
	{
		protected IOnGestureListener mListener;

		protected float mLastTouchX;

		protected float mLastTouchY;

		private readonly float mTouchSlop;

		private readonly float mMinimumVelocity;

		private VelocityTracker mVelocityTracker;

		private bool mIsDragging;

		public CupcakeGestureDetector (Context context)
		{
			var configuration = ViewConfiguration.Get (context);
			mTouchSlop = configuration.ScaledTouchSlop;
			mMinimumVelocity = configuration.ScaledMinimumFlingVelocity;
		}

		public void SetOnGestureListener (IOnGestureListener listener)
		{
			mListener = listener;
		}

		public virtual bool IsScaling ()
		{
			return false;
		}

		/// <summary>
		/// The index of the finger that drags: here always the first one.
		/// </summary>
		protected virtual int GetActivePointerIndex (MotionEvent ev)
		{
			return 0;
		}

		public virtual bool OnTouchEvent (MotionEvent ev)
		{
			var index = GetActivePointerIndex (ev);
			var x = ev.GetX (index);
			var y = ev.GetY (index);

			switch (ev.ActionMasked) {
			case MotionEventActions.Down:
				mVelocityTracker = VelocityTracker.Obtain ();
				mVelocityTracker.AddMovement (ev);
				mLastTouchX = x;
				mLastTouchY = y;
				mIsDragging = false;
				break;

			case MotionEventActions.Move:
				var dx = x - mLastTouchX;
				var dy = y - mLastTouchY;
				// Until the finger has moved past the slop it may still be a tap; the first drag
				// then covers the whole way from the touch down.
				if (!mIsDragging) {
					mIsDragging = Math.Sqrt (dx * dx + dy * dy) >= mTouchSlop;
				}
				if (mIsDragging) {
					mListener.OnDrag (dx, dy);
					mLastTouchX = x;
					mLastTouchY = y;
				}
				mVelocityTracker?.AddMovement (ev);
				break;

			case MotionEventActions.Up:
				if (mIsDragging && mVelocityTracker != null) {
					mVelocityTracker.AddMovement (ev);
					mVelocityTracker.ComputeCurrentVelocity (1000);
					var velocityX = mVelocityTracker.GetXVelocity (ev.GetPointerId (index));
					var velocityY = mVelocityTracker.GetYVelocity (ev.GetPointerId (index));
					if (Math.Max (Math.Abs (velocityX), Math.Abs (velocityY)) >= mMinimumVelocity) {
						mListener.OnFling (velocityX, velocityY);
					}
				}
				mVelocityTracker?.Recycle ();
				mVelocityTracker = null;
				break;

			case MotionEventActions.Cancel:
				mVelocityTracker?.Recycle ();
				mVelocityTracker = null;
				break;
			}

			return true;
		}
	}
}
