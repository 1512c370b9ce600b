// Stand-in for Android's ScaleGestureDetector: while two or more fingers are down, tells its listener how their span grows or
// shrinks about their centre; a finger going down or up ends that scale and the fingers still down begin the next.
using System;
using Android.Content;

namespace Android.Views
{
	public class ScaleGestureDetector : Java.Lang.Object
	{
		public interface IOnScaleGestureListener
		{
			bool OnScale(ScaleGestureDetector detector);
			bool OnScaleBegin(ScaleGestureDetector detector);
			void OnScaleEnd(ScaleGestureDetector detector);
		}

		readonly IOnScaleGestureListener _listener;
		float _previousSpan, _currentSpan;

		public ScaleGestureDetector(Context context, IOnScaleGestureListener listener) { _listener = listener; }

		public bool IsInProgress { get; private set; }
		public float FocusX { get; private set; }
		public float FocusY { get; private set; }
		public float ScaleFactor => _previousSpan > 0 ? _currentSpan / _previousSpan : 1;

		public bool OnTouchEvent(MotionEvent ev)
		{
			var action = ev.ActionMasked;
			if (action != MotionEventActions.Move && IsInProgress)
			{
				IsInProgress = false;
				_listener.OnScaleEnd(this);
			}
			if (action == MotionEventActions.Up || action == MotionEventActions.Cancel)
				return true;

			// The centre and span of the fingers that stay down.
			int count;
			(FocusX, FocusY, count) = ev.Centre();
			float deviationX = 0, deviationY = 0;
			for (var i = 0; i < ev.PointerCount; i++)
				if (i != ev.LiftedIndex)
				{
					deviationX += Math.Abs(ev.GetX(i) - FocusX);
					deviationY += Math.Abs(ev.GetY(i) - FocusY);
				}
			var span = 2 * (float)Math.Sqrt(Math.Pow(deviationX / count, 2) + Math.Pow(deviationY / count, 2));

			if (action != MotionEventActions.Move)
			{
				_previousSpan = _currentSpan = span;
				IsInProgress = count >= 2 && _listener.OnScaleBegin(this);
				return true;
			}
			_currentSpan = span;
			if (IsInProgress && _listener.OnScale(this))
				_previousSpan = _currentSpan;
			return true;
		}
	}
}
