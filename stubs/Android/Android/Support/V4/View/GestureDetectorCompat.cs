// Stand-in for the Support library's GestureDetectorCompat: tells its listener of a touch going down, of the fingers' centre
// scrolling once it has moved past the touch slop, and of a fling when they lift faster than the minimum fling velocity
// (no taps, presses or double taps: nothing asks for them).
using System;
using Android.Content;
using Android.Views;

namespace Android.Support.V4.View
{
	public class GestureDetectorCompat : Java.Lang.Object
	{
		readonly GestureDetector.IOnGestureListener _listener;
		readonly int _touchSlop, _minimumFlingVelocity;
		VelocityTracker _velocityTracker;
		MotionEvent _down;
		float _downX, _downY, _lastX, _lastY;
		bool _scrolling;

		public GestureDetectorCompat(Context context, GestureDetector.IOnGestureListener listener)
		{
			_listener = listener;
			var configuration = ViewConfiguration.Get(context);
			_touchSlop = configuration.ScaledTouchSlop;
			_minimumFlingVelocity = configuration.ScaledMinimumFlingVelocity;
		}

		public bool OnTouchEvent(MotionEvent e)
		{
			var action = e.ActionMasked;
			_velocityTracker ??= VelocityTracker.Obtain();
			_velocityTracker.AddMovement(e);
			var (x, y, _) = e.Centre();

			switch (action)
			{
				case MotionEventActions.Down:
					(_down, _downX, _downY, _lastX, _lastY, _scrolling) = (e, x, y, x, y, false);
					return _listener.OnDown(e);
				case MotionEventActions.PointerDown:
				case MotionEventActions.PointerUp:
					(_downX, _downY, _lastX, _lastY) = (x, y, x, y);
					return false;
				case MotionEventActions.Move when _down != null:
					if (!_scrolling && (x - _downX) * (x - _downX) + (y - _downY) * (y - _downY) <= _touchSlop * _touchSlop)
						return false;
					_scrolling = true;
					var handled = _listener.OnScroll(_down, e, _lastX - x, _lastY - y);
					(_lastX, _lastY) = (x, y);
					return handled;
				case MotionEventActions.Up when _down != null:
					var fling = false;
					if (_scrolling)
					{
						_velocityTracker.ComputeCurrentVelocity(1000);
						var velocityX = _velocityTracker.GetXVelocity(e.GetPointerId(0));
						var velocityY = _velocityTracker.GetYVelocity(e.GetPointerId(0));
						if (Math.Abs(velocityX) > _minimumFlingVelocity || Math.Abs(velocityY) > _minimumFlingVelocity)
							fling = _listener.OnFling(_down, e, velocityX, velocityY);
					}
					Reset();
					return fling;
				case MotionEventActions.Up:
				case MotionEventActions.Cancel:
					Reset();
					return false;
			}
			return false;
		}

		void Reset()
		{
			_velocityTracker.Recycle();
			_velocityTracker = null;
			_down = null;
		}
	}
}
