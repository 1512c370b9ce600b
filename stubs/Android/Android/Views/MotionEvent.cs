// Stand-in for Android's MotionEvent: a touch at a point.
namespace Android.Views
{
	public class MotionEvent : Java.Lang.Object
	{
		readonly float _x, _y;

		public MotionEvent(float x, float y)
		{
			_x = x;
			_y = y;
		}

		public float GetX() => _x;

		public float GetY() => _y;
	}
}
