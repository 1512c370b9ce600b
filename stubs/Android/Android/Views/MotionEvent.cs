// Stand-in for Android's MotionEvent: one touch event, its action, its fingers (pointer ids and positions) and its time.
using System;

namespace Android.Views
{
	public class MotionEvent : Java.Lang.Object
	{
		readonly int[] _ids;
		readonly float[] _x, _y;

		// For the host (the launcher's touches, tests): the index of the pointer that goes down or up, each pointer's id and place.
		public MotionEvent(long eventTime, MotionEventActions action, int actionIndex, int[] ids, float[] x, float[] y)
		{
			EventTime = eventTime;
			ActionMasked = action;
			ActionIndex = actionIndex;
			_ids = ids;
			_x = x;
			_y = y;
		}

		public long EventTime { get; }
		public MotionEventActions ActionMasked { get; }
		public int ActionIndex { get; }
		public int PointerCount => _ids.Length;

		// The view under the finger (set by the host); the view tree hands the event down toward it.
		internal View Target { get; set; }

		public int GetPointerId(int pointerIndex) => _ids[pointerIndex];

		public int FindPointerIndex(int pointerId) => Array.IndexOf(_ids, pointerId);

		public float GetX() => _x[0];

		public float GetY() => _y[0];

		public float GetX(int pointerIndex) => _x[pointerIndex];

		public float GetY(int pointerIndex) => _y[pointerIndex];

		// The index of the finger going up, else -1.
		internal int LiftedIndex => ActionMasked == MotionEventActions.PointerUp ? ActionIndex : -1;

		// The centre of the fingers that stay down (not the one going up), and how many they are.
		internal (float x, float y, int count) Centre()
		{
			var count = PointerCount - (LiftedIndex < 0 ? 0 : 1);
			float x = 0, y = 0;
			for (var i = 0; i < PointerCount; i++)
				if (i != LiftedIndex)
				{
					x += _x[i] / count;
					y += _y[i] / count;
				}
			return (x, y, count);
		}

		// The same fingers with the stream cancelled (a parent took it over).
		internal MotionEvent Cancelled() => new MotionEvent(EventTime, MotionEventActions.Cancel, 0, _ids, _x, _y) { Target = Target };
	}

	public enum MotionEventActions
	{
		Down = 0,
		Up = 1,
		Move = 2,
		Cancel = 3,
		PointerDown = 5,
		PointerUp = 6,
	}
}
