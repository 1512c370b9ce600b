using Android.Content;
using Android.Views;

namespace XamarinAndroidPhotoViewer
{
	/// <summary>
	/// Several fingers: drags with the first finger down, and when that one lifts, goes on with a
	/// finger that stays, from where that finger is.
	/// </summary>
	public class EclairGestureDetector : CupcakeGestureDetector
	{
		private int mActivePointerId;

		public EclairGestureDetector (Context context) : base (context)
		{
		}

		protected override int GetActivePointerIndex (MotionEvent ev)
		{
			var index = ev.FindPointerIndex (mActivePointerId);
			return index < 0 ? 0 : index;
		}

		public override bool OnTouchEvent (MotionEvent ev)
		{
			switch (ev.ActionMasked) {
			case MotionEventActions.Down:
				mActivePointerId = ev.GetPointerId (0);
				break;

			case MotionEventActions.PointerUp:
				var index = ev.ActionIndex;
				if (ev.GetPointerId (index) == mActivePointerId) {
					var newIndex = index == 0 ? 1 : 0;
					mActivePointerId = ev.GetPointerId (newIndex);
					mLastTouchX = ev.GetX (newIndex);
					mLastTouchY = ev.GetY (newIndex);
				}
				break;
			}

			return base.OnTouchEvent (ev);
		}
	}
}
